/*
 * Reads a FIT activity file into a SamplingData object. Open attaches a reader, and Read checks
 * the whole-file CRC, checks the header, decodes every record and then turns timestamps into
 * seconds from the session start. Definition messages are stored by local type in messages, and
 * each data message is decoded against the latest definition for its type, with a handler chosen
 * by global message number. Record messages fill the points list, lap and timer events close
 * tracks and laps as index ranges over that list, and session messages supply the start time and
 * totals. All handlers share one reader position, so each must consume exactly the bytes its
 * definition declares.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace MorePower
{
    class GarminFitFile
    {
        // CRC‚ÌÚ×‚ÍA‚±‚¿‚ç‚ª‚í‚©‚è‚â‚·‚¢
        // http://forum.thisisant.com/index.php?showtopic=2133

        protected FileStream stream;
        /// <summary>
        /// Open creates this reader over stream; every read method uses its position, so the steps
        /// in Read must run in order.
        /// </summary>
        protected BinaryReader reader;
        /// <summary>
        /// Maps a local message type to its latest definition; a new definition for the same type
        /// replaces the old one.
        /// </summary>
        protected Dictionary<byte, FitMessage> messages = new Dictionary<byte, FitMessage>();
        /// <summary>
        /// Decoded samples in time order; laps and tracks refer to them by index.
        /// </summary>
        protected List<SamplingDataPoint> points = new List<SamplingDataPoint>();
        protected List<LapInfo> laps = new List<LapInfo>();
        /// <summary>
        /// Set from the first session's start time; CalcTime measures every point from it.
        /// </summary>
        protected DateTime startTime;
        /// <summary>
        /// Sums of all sessions: seconds and kilometres.
        /// </summary>
        protected double totalTime;
        protected double totalDistance;
        /// <summary>
        /// Zero point of FIT timestamps: a raw value is whole seconds added to this date.
        /// </summary>
        protected DateTime originDate = new DateTime(1989, 12, 31);
        protected ushort manufacturer;
        protected ushort product;
        /// <summary>
        /// Lap and track currently open. A null track means the timer is stopped; the next
        /// timer-start event or first record opens a new one.
        /// </summary>
        protected LapInfo lap;
        protected TrackInfo track;
        /// <summary>
        /// Counts session messages decoded so far, so only the first one sets startTime.
        /// </summary>
        protected int numSessions;
        /// <summary>
        /// These keep the last timestamp, full or rebuilt from a compressed header, which
        /// compressed-timestamp headers need to rebuild the absolute time of later records.
        /// </summary>
        protected uint prevTimestamp;
        protected uint compressedTimestamp;
        /// <summary>
        /// Stays true unless a record carries a valid power value.
        /// </summary>
        protected bool smartRecording = true;

        public GarminFitFile()
        {
            startTime = new DateTime();
        }

        public bool Open(string path)
        {
            // Opening again releases any file already open first.
            if (stream != null)
            {
                Close();
            }

            try
            {
                stream = new FileStream(path, FileMode.Open, FileAccess.Read);
            }
            catch
            {
                // Any failure to open the file gives false and leaves stream and reader null.
                return false;
            }

            // Binary fields are read little-endian by BinaryReader.
            reader = new BinaryReader(stream, Encoding.ASCII);
            return true;
        }

        public void Close()
        {
            if (reader != null)
            {
                // stream ‚à‹­§“I‚ÉŠJ•ú‚³‚êAŠù‚É CLOSE ‚³‚ê‚Ä‚¢‚é‚¾‚ë‚¤‚ 
                reader.Close();
                // Both references are cleared so a later Close or Open skips them.
                reader = null;
            }

            if (stream != null)
            {
                stream.Close();
                stream = null;
            }
        }

        /// <summary>
        /// Returns false if the CRC, header or data step fails; data is filled only on success.
        /// </summary>
        public bool Read(SamplingData data)
        {
            // 1. CRC ‚ðƒ`ƒFƒbƒN
            if (!CheckCrc())
            {
                return false;
            }

            // 2. ƒwƒbƒ_‚ð“Ç‚Þ
            if (!ReadHeader())
            {
                return false;
            }

            // 3. ƒf[ƒ^‚ð“Ç‚Þ
            if (!ReadDataRecords())
            {
                return false;
            }

            // 5. Œo‰ßŽžŠÔ‚ðŒvŽZ
            CalcTime();

            // TimeInterval is set to one second regardless of the file.
            data.Date = startTime;
            data.TotalTime = totalTime;
            data.TotalDistance = totalDistance;
            data.SmartRecording = smartRecording;
            data.TimeInterval = 1.0;

            data.Author = GetProductString(manufacturer, product);
            // Without a known product name the manufacturer name is used, and with neither the
            // author stays empty.
            if (data.Author == "")
            {
                data.Author = GetManufacturerString(manufacturer);
            }
            data.Creator = data.Author;

            data.Convert(points, false);

            foreach (LapInfo l in laps)
            {
                data.AddLapInfo(l);
            }

            return true;
        }

        // CRC‚ÌŒvŽZ
        protected static readonly ushort[] crc_table = new ushort[] {
            0x0000, 0xCC01, 0xD801, 0x1400, 0xF001, 0x3C00, 0x2800, 0xE401,
            0xA001, 0x6C00, 0x7800, 0xB401, 0x5000, 0x9C01, 0x8801, 0x4400
        };

        // ¢‚Ìƒ`ƒFƒbƒN
        protected bool CheckCrc()
        {
            // Computes a CRC over every byte except the last two, starting from zero, and compares
            // it with those two bytes read as a little-endian value. For an empty or one-byte file
            // the loop does not run and the final read throws, giving false. The stream is left at
            // its end, which is why ReadHeader seeks back to the start.
            byte r;
            uint i;
            ushort crc = 0;
            ushort filecrc;

            try
            {
                reader.BaseStream.Seek(0, SeekOrigin.Begin);
                for (i = 0; i < stream.Length - 2; i++)
                {
                    r = reader.ReadByte();
                    crc = GetCrc16(crc, r);
                }

                filecrc = reader.ReadUInt16();
            }
            catch
            {
                return false;
            }

            return (crc == filecrc);
        }

        /// <summary>
        /// Folds one byte into the running CRC in two passes, low four bits first, then high four
        /// bits. Each pass shifts the CRC right by four and XORs in the table entries for the
        /// nibble shifted out and for the data nibble.
        /// </summary>
        protected ushort GetCrc16(ushort crc, byte byteData)
        {
            // compute checksum of lower four bits of byte
            ushort tmp = crc_table[crc & 0xF];
            crc = (ushort)((crc >> 4) & 0x0FFF);
            crc = (ushort)(crc ^ tmp ^ crc_table[byteData & 0xF]);

            // now compute checksum of upper four bits of byte
            tmp = crc_table[crc & 0xF];
            crc = (ushort)((crc >> 4) & 0x0FFF);
            crc = (ushort)(crc ^ tmp ^ crc_table[(byteData >> 4) & 0xF]);

            return crc;
        }


        // ƒwƒbƒ_‚Ì“Ç‚Ýž‚Ý
        protected bool ReadHeader()
        {
            // Accepts only header sizes 12 and 14. On success the stream sits at the first data
            // record, which ReadDataRecords depends on.
            try
            {
                reader.BaseStream.Seek(0, SeekOrigin.Begin);

                byte headerSize = reader.ReadByte();
                switch (headerSize)
                {
                    case 12:
                    case 14:
                        {
                            // Ver >= 2.0, do nothing
                            byte protocolVer = reader.ReadByte();

                            reader.ReadBytes(2); // ProfileVersion

                            // The data size must account for the whole file besides the header and
                            // the two trailing CRC bytes; with a 14-byte header and 1000 data
                            // bytes, the file must be exactly 1016 bytes.
                            uint dataSize = reader.ReadUInt32();
                            if (dataSize + headerSize + 2 != stream.Length)
                            {
                                return false;
                            }

                            byte[] h = reader.ReadBytes(4);
                            string s = Encoding.ASCII.GetString(h);
                            if (s != ".FIT")
                            {
                                return false;
                            }

                            if (headerSize > 12)
                            {
                                // The extra two bytes of a 14-byte header are skipped without
                                // being checked.
                                reader.ReadBytes(2); // CRC
                            }
                        }
                        break;
                    default:
                        return false;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        // ƒf[ƒ^‚Ì“Ç‚Ýž‚Ý
        protected bool ReadDataRecords()
        {
            // Stops two bytes before the end so the trailing file CRC is not parsed as a record. A
            // failing record ends the loop but still returns true, so the points and laps gathered
            // up to then are kept, including when a file-type check stops decoding.
            while (reader.BaseStream.Position < reader.BaseStream.Length - 2)
            {
                // EOF‚©‚çCRC•ª‚ðƒXƒLƒbƒv
                if (!ReadDataRecord())
                {
                    // XV‚É¸”s‚µ‚½‚Æ‚«‚Í‚»‚±‚Ü‚Å‚Ì”O‚Í“Ç‚ÝŒü‚·
                    return true;
                }
            }

            return true;
        }

        // ƒf[ƒ^Uƒbƒhî•ñ‚Ì“Ç‚Ýž‚Ý
        protected bool ReadDataRecord()
        {
            // Dispatches on the record header byte. With bit 7 clear, the low four bits are the
            // local type, bit 6 marks a definition, and bit 5 marks developer fields. With bit 7
            // set, bits 5-6 are the local type and the low five bits a time offset.
            byte r;

            try
            {
                r = reader.ReadByte();
            }
            catch
            {
                return false;
            }

            if (r >> 7 == 0)
            {
                // ’Êíƒwƒbƒ_
                byte localMsgType = (byte)(r & 0x0F);
                if ((r >> 6 & 1) == 1)
                {
                    if (!ReadDefinitionMessage(localMsgType, (r >> 5 & 1) == 1))
                    {
                        return false;
                    }
                }
                else
                {
                    if (!ReadDataMessage(localMsgType))
                    {
                        return false;
                    }
                }
            }
            else
            {
                // ˜¡ˆø‚«ƒ^ƒCƒ€ƒXƒ^ƒ“ƒvƒwƒbƒ_
                byte localMsgType = (byte)((r >> 5) & 3);
                uint timeOffset = (uint)(r & 0x1F);
                // The 5-bit offset replaces the low 5 bits of the last timestamp. If it is
                // smaller than those bits, it has wrapped, so 32 is added. For example, with a
                // previous value of 1000 (low bits 8), an offset of 12 gives 1004 and an offset of
                // 3 gives 1027.
                if (timeOffset >= (prevTimestamp & 0x1F))
                {
                    compressedTimestamp = (prevTimestamp & 0xFFFFFFE0) + timeOffset;
                }
                else
                {
                    compressedTimestamp = (prevTimestamp & 0xFFFFFFE0) + timeOffset + 0x20;
                }
                // The rebuilt time becomes the base for the next compressed header, so offsets
                // keep counting past 31 seconds from the last full timestamp.
                prevTimestamp = compressedTimestamp;

                // The time is rebuilt before the data message is read, so a RECORD decoded here
                // gets this header's time.
                if (!ReadDataMessage(localMsgType))
                {
                    return false;
                }
            }

            return true;
        }

        // ÎÙÃÞ¾µ¢ÌÇÝ‚±‚Ý
        protected bool ReadDefinitionMessage(byte localMsgType, bool developerFlag)
        {
            // Layout after the header byte: one byte skipped, architecture byte, two-byte global
            // number, field count, three bytes per field, then, only with the developer flag, a
            // developer count and three bytes per developer field.
            FitMessage m = new FitMessage(localMsgType);

            try
            {
                reader.ReadByte();
                m.Arch = reader.ReadByte();
                m.GlobalMsgNo = reader.ReadUInt16();
                m.NumFields = reader.ReadByte();
                for (byte i = 0; i < m.NumFields; i++)
                {
                    byte[] f = reader.ReadBytes(3);
                    m.AddField(f);
                }

                if (developerFlag)
                {
                    m.NumDeveloperFields = reader.ReadByte();
                    for (byte i = 0; i < m.NumDeveloperFields; i++)
                    {
                        byte[] developerField = reader.ReadBytes(3);
                        m.AddDeveloperField(developerField);
                    }
                }
            }
            catch
            {
                return false;
            }

            // Storing under the local type means later data messages of that type use this layout
            // until it is redefined.
            if (messages.ContainsKey(localMsgType))
            {
                messages[localMsgType] = m;
            }
            else
            {
                messages.Add(localMsgType, m);
            }

            return true;
        }

        /// <summary>
        /// Maps a manufacturer code to a display name; an unknown code gives an empty string, which
        /// Read treats as no name.
        /// </summary>
        protected static string GetManufacturerString(ushort manufac)
        {
            string s;

            switch (manufac)
            {
                case 1:
                    s = "GARMIN";
                    break;
                case 6:
                    s = "SRM";
                    break;
                case 7:
                    s = "QUARQ";
                    break;
                case 8:
                    s = "iBike";
                    break;
                case 9:
                    s = "SARIS";
                    break;
                case 48:
                    s = "Pioneer";
                    break;
                case 267:
                    s = "Bryton";
                    break;
                default:
                    s = "";
                    break;
            }

            return s;
        }

        /// <summary>
        /// Gives a product name only for known pairs of manufacturer and product codes; any other
        /// pair gives an empty string.
        /// </summary>
        protected static string GetProductString(ushort manufac, ushort prod)
        {
            string s;

            switch (manufac)
            {
                case 1: // Garmin
                    switch (prod)
                    {
                        case 1036: // Edge 500
                            s = "Edge 500";
                            break;
                        default:
                            s = "";
                            break;
                    }
                    break;
                case 267: // Bryton
                    switch (prod)
                    {
                        case 1505: // Rider 310
                            s = "Rider 310";
                            break;
                        default:
                            s = "";
                            break;
                    }
                    break;
                default:
                    s = "";
                    break;
            }

            return s;
        }

        protected bool ReadDataMessage(byte localMsgType)
        {
            // A data message whose local type has no definition yet cannot be sized, so decoding
            // stops here.
            if (!messages.ContainsKey(localMsgType))
            {
                return false;
            }

            FitMessage m = messages[localMsgType];
            bool result;

            switch (m.GlobalMsgNo)
            {
                case 0: // FILE_ID
                    result = ReadDataMessageFileId(m);
                    break;
                case 6: // BIKE_PROFILE
                    // Message 6 carries nothing used here; its fields are skipped.
                    result = ReadDataMessageIgnore(m);
                    break;
                case 18: // SESSION
                    result = ReadDataMessageSession(m);
                    // Incremented after the handler, so ReadDataMessageSession sees zero while
                    // decoding the first session.
                    numSessions++;
                    break;
                case 19: // LAP
                    result = ReadDataMessageLap(m);
                    break;
                case 20: // RECORD
                    result = ReadDataMessageRecord(m);
                    break;
                case 21: // EVENT
                    result = ReadDataMessageEvent(m);
                    break;
                case 23: // DEVICE_INFO
                    result = ReadDataMessageDeviceInfo(m);
                    break;
                case 34: // ACTIVITY
                    result = ReadDataMessageActivity(m);
                    break;
                default:
                    result = ReadDataMessageIgnore(m);
                    break;
            }

            // “Æ©Šg’£ƒf[ƒ^‚ÌƒXƒLƒbƒv
            for (byte i = 0; i < m.NumDeveloperFields; i++)
            {
                FitDeveloperField dvf = m.GetDeveloperField(i);
                reader.ReadBytes(dvf.Size);
            }

            return result;
        }


        /// <summary>
        /// Known fields are read at fixed widths (one byte for the type, two for the codes); this
        /// keeps the stream aligned only while the definition declares those same sizes, and other
        /// fields are skipped by size.
        /// </summary>
        protected bool ReadDataMessageFileId(FitMessage message)
        {
            for (byte i = 0; i < message.NumFields; i++)
            {
                FitField f = message.GetField(i);
                try
                {
                    switch (f.DefNo)
                    {
                        case 0: // FILE_TYPE
                            byte fileType = reader.ReadByte();
                            // Only file type 4 is accepted; any other type ends decoding through
                            // ReadDataRecords.
                            if (fileType != 4)
                            {
                                // ACTIVITY FILE ˆÈŠO‚Í–¢ƒTƒ|[ƒg
                                return false;
                            }
                            break;
                        case 1: // MANUFACTURER
                            manufacturer = reader.ReadUInt16();
                            break;
                        case 2: // PRODUCT
                            product = reader.ReadUInt16();
                            break;
                        default:
                            reader.ReadBytes(f.Size);
                            break;
                    }
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }

        protected bool ReadDataMessageSession(FitMessage message)
        {
            for (byte i = 0; i < message.NumFields; i++)
            {
                FitField f = message.GetField(i);
                try
                {
                    switch (f.DefNo)
                    {
                        case 2: // START_TIME
                            uint v = reader.ReadUInt32();
                            // Only the first session sets the start time; later sessions add only
                            // to the totals.
                            if (numSessions == 0)
                            {
                                DateTime date = originDate.AddSeconds(v);
                                startTime = TimeZone.CurrentTimeZone.ToLocalTime(date);
                            }
                            break;
                        case 8: // TOTAL_ELAPSED_TIME
                            v = reader.ReadUInt32();
                            // Elapsed time is stored in milliseconds, so 5,400,000 becomes 5400
                            // seconds.
                            totalTime += (double)v / 1000.0;
                            break;
                        case 9: // TOTAL_DISTANCE
                            v = reader.ReadUInt32();
                            // Distance is stored in centimetres; dividing by 100 and then 1000
                            // gives kilometres, so 2,550,000 becomes 25.5.
                            totalDistance += (double)v / 100.0 / 1000.0;
                            break;
                        case 26: // NUM_LAPS
                            reader.ReadBytes(f.Size);
                            break;
                        case 253: // TIMESTAMP
                            reader.ReadBytes(f.Size);
                            break;
                        default:
                            reader.ReadBytes(f.Size);
                            break;
                    }
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Each LAP message closes the lap collected since the previous one, using the dates and
        /// totals decoded here, then opens a fresh lap and track.
        /// </summary>
        protected bool ReadDataMessageLap(FitMessage message)
        {
            DateTime lapDate = new DateTime();
            double lapTotalTime = 0;
            double lapTotalDist = 0;

            for (byte i = 0; i < message.NumFields; i++)
            {
                FitField f = message.GetField(i);
                try
                {
                    switch (f.DefNo)
                    {
                        case 2: // START_TIME
                            uint v = reader.ReadUInt32();
                            DateTime date = originDate.AddSeconds(v);
                            lapDate = TimeZone.CurrentTimeZone.ToLocalTime(date);
                            break;
                        case 8: // TOTAL_ELAPSED_TIME
                            v = reader.ReadUInt32();
                            lapTotalTime = (double)v / 1000.0;
                            break;
                        case 9: // TOTAL_DISTANCE
                            v = reader.ReadUInt32();
                            lapTotalDist = (double)v / 100.0 / 1000.0;
                            break;
                        case 253: // TIMESTAMP
                            reader.ReadBytes(f.Size);
                            break;
                        default:
                            reader.ReadBytes(f.Size);
                            break;
                    }
                }
                catch
                {
                    return false;
                }
            }


            // With 120 points read, both the open track and the lap end at index 119. Either is
            // kept only if it holds data.
            if (lap != null)
            {
                if (track != null)
                {
                    track.End = points.Count - 1;
                    if (track.NumData > 0)
                    {
                        lap.AddTrack(track);
                    }
                }

                lap.Date = lapDate;
                lap.TotalTime = lapTotalTime;
                lap.TotalDistance = lapTotalDist;
                lap.End = points.Count - 1;

                if (lap.NumData > 0)
                {
                    laps.Add(lap);
                }
            }

            // The next lap and track begin at the index the next point will take.
            lap = new LapInfo();
            lap.Start = points.Count;

            track = new TrackInfo();
            track.Start = points.Count;

            return true;
        }

        protected bool ReadDataMessageRecord(FitMessage message)
        {
            SamplingDataPoint d = new SamplingDataPoint();

            for (byte i = 0; i < message.NumFields; i++)
            {
                FitField f = message.GetField(i);
                try
                {
                    switch (f.DefNo)
                    {
                        // Coordinates are signed 32-bit values scaled to ±180 degrees, so
                        // 0x40000000 gives about 90.0; 0x7FFFFFFF means no value and is stored as
                        // 0.
                        case 0: // POSITION_LAT
                            int lat = reader.ReadInt32();
                            if (lat == 0x7FFFFFFF)
                            {
                                d.Position.Latitude = 0;
                            }
                            else
                            {
                                d.Position.Latitude = 180.0 * lat / int.MaxValue;
                            }
                            break;
                        case 1: // POSITION_LONG
                            int lng = reader.ReadInt32();
                            if (lng == 0x7FFFFFFF)
                            {
                                d.Position.Longitude = 0;
                            }
                            else
                            {
                                d.Position.Longitude = 180.0 * lng / int.MaxValue;
                            }
                            break;
                        case 2: // ALTITUDE
                            ushort alt = reader.ReadUInt16();
                            // Stored with scale 5 and offset 500 m, so a raw 3000 gives 100 m.
                            d.Altitude = alt / 5.0 - 500.0;
                            break;
                        case 3: // HEART_RATE
                            byte hr = reader.ReadByte();
                            if (hr == 0xFF)
                            {
                                d.Hr = 0;
                            }
                            else
                            {
                                d.Hr = hr;
                            }
                            break;
                        case 4: // CADENCE
                            byte cad = reader.ReadByte();
                            if (cad == 0xFF)
                            {
                                d.Cadence = 0;
                            }
                            else
                            {
                                d.Cadence = cad;
                            }
                            break;
                        case 5: // DISTANCE
                            uint dist = reader.ReadUInt32();
                            // Centimetres to kilometres, then shifted by the distance of the
                            // sessions already decoded.
                            d.Dist = (double)dist / 100.0 / 1000.0;
                            d.Dist += totalDistance;
                            break;
                        case 6: // SPEED
                            ushort speed = reader.ReadUInt16();
                            if (speed == 0xFFFF)
                            {
                                d.Speed = 0;
                            }
                            else
                            {
                                // Millimetres per second to km/h, so 5000 gives 18.0.
                                d.Speed = speed / 1000.0 * 3600.0 / 1000.0;
                            }
                            break;
                        case 7: // POWER
                            ushort power = reader.ReadUInt16();
                            if (power == 0xFFFF)
                            {
                                d.Watt = 0;
                            }
                            else
                            {
                                d.Watt = power;
                                // A valid power value clears smartRecording for the whole file.
                                smartRecording = false;
                            }
                            break;
                        case 8: // COMPRESSED_SPEED_DISTANCE
                            {
                                // Packs two 12-bit values into three bytes. Speed is byte 0 plus
                                // the low nibble of byte 1, in 0.01 m/s; distance is the high
                                // nibble of byte 1 plus byte 2 shifted left four, in 1/16 m. For
                                // bytes F4 21 03, speed is 500, which gives 18.0 km/h, and
                                // distance is 50, which gives 0.003125 km. This distance is not
                                // shifted by totalDistance.
                                byte[] csd = reader.ReadBytes(f.Size);
                                ushort tmp = csd[0];
                                tmp |= (ushort)((csd[1] & 0xF) << 8);
                                d.Speed = tmp / 100.0 * 3600.0 / 1000.0;
                                tmp = (ushort)(csd[1] >> 4);
                                tmp |= (ushort)(csd[2] << 4);
                                d.Dist = tmp / 16.0 / 1000.0;
                            }
                            break;
                        case 253: // TIMESTAMP
                            uint v = reader.ReadUInt32();
                            DateTime date = originDate.AddSeconds(v);
                            d.Timestamp = TimeZone.CurrentTimeZone.ToLocalTime(date);
                            // A full timestamp resets the base that later compressed headers build
                            // on.
                            prevTimestamp = v;
                            compressedTimestamp = prevTimestamp;
                            break;
                        case 13: // TEMPERATURE
                            d.Temperature = reader.ReadSByte();
                            break;
                        case 30: // LEFT_RIGHT_BALANCE
                            byte bal = reader.ReadByte();
                            // Balance is kept only when bit 7 is set, with that bit removed, so
                            // 0xB2 is stored as 50.
                            if ((bal & 0x80) == 0x80)
                            {
                                bal &= 0x7F;
                                d.Balance = bal;
                            }
                            break;
                        default:
                            reader.ReadBytes(f.Size);
                            break;
                    }
                }
                catch
                {
                    return false;
                }
            }

            // Without a TIMESTAMP field, the point takes the time rebuilt from the compressed
            // header just read.
            if (d.Timestamp == DateTime.MinValue)
            {
                DateTime date = originDate.AddSeconds(compressedTimestamp);
                d.Timestamp = TimeZone.CurrentTimeZone.ToLocalTime(date);
            }

            // The first point opens a lap and track at index 0 if no timer-start event has opened
            // them.
            if (points.Count == 0)
            {
                points.Add(d);

                if (lap == null)
                {
                    lap = new LapInfo();
                    lap.Start = 0;
                }
                if (track == null)
                {
                    track = new TrackInfo();
                    track.Start = 0;
                }
            }
            else
            {
                SamplingDataPoint prev = points[points.Count - 1];
                // Only a strictly later time adds a point, after Borrow from the previous one; a
                // record with the same or an earlier time is merged into the previous point
                // instead, so records sharing a second become one point.
                if (d.Timestamp > prev.Timestamp)
                {
                    d.Borrow(prev);
                    points.Add(d);
                }
                else
                {
                    prev.Merge(d);
                }
            }
            return true;
        }

        protected bool ReadDataMessageEvent(FitMessage message)
        {
            // Both start at 255 so that a message missing either field matches no branch below.
            byte evt = 255;
            byte eventType = 255;

            for (byte i = 0; i < message.NumFields; i++)
            {
                FitField f = message.GetField(i);
                try
                {
                    switch (f.DefNo)
                    {
                        case 0: // EVENT
                            evt = reader.ReadByte();
                            break;
                        case 1: // EVENT_TYPE
                            eventType = reader.ReadByte();
                            break;
                        case 2: // DATA16
                            reader.ReadBytes(f.Size);
                            break;
                        case 3: // DATA
                            reader.ReadBytes(f.Size);
                            break;
                        case 253: // TIMESTAMP
                            reader.ReadBytes(f.Size);
                            break;
                        default:
                            reader.ReadBytes(f.Size);
                            break;
                    }
                }
                catch
                {
                    return false;
                }
            }

            if (evt == 0)
            {
                // A timer start opens a lap or track only where none is open, so a restart after a
                // stop keeps the current lap and opens a new track.
                if (eventType == 0) // ƒ^ƒCƒ}[ŠJŽn
                {
                    if (lap == null)
                    {
                        lap = new LapInfo();
                        lap.Start = points.Count;
                    }
                    if (track == null)
                    {
                        track = new TrackInfo();
                        track.Start = points.Count;
                    }
                }
                else if (eventType == 1 || eventType == 4) // ƒ^ƒCƒ}[’âŽ~ || ƒ^ƒCƒ}[“€’â
                {
                    // A stop closes the track at the last point read and adds it to the current
                    // lap if it holds data. Clearing track lets the next start open a new one,
                    // while the lap stays open until the next LAP message.
                    if (track != null)
                    {
                        track.End = points.Count - 1;
                        if (track.NumData > 0 && lap != null)
                        {
                            lap.AddTrack(track);
                        }
                        track = null;
                    }
                }
            }

            return true;
        }


        protected bool ReadDataMessageDeviceInfo(FitMessage message)
        {
            for (byte i = 0; i < message.NumFields; i++)
            {
                FitField f = message.GetField(i);
                try
                {
                    switch (f.DefNo)
                    {
                        case 1: // DEVICE_INDEX
                            reader.ReadByte();
                            break;
                        case 2: // MANUFACTURER
                            // These values are read only to advance the stream and are not stored.
                            reader.ReadUInt16();
                            break;
                        case 4: // PRODUCT
                            reader.ReadUInt16();
                            break;
                        default:
                            reader.ReadBytes(f.Size);
                            break;
                    }
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }

        protected bool ReadDataMessageActivity(FitMessage message)
        {
            for (byte i = 0; i < message.NumFields; i++)
            {
                FitField f = message.GetField(i);
                try
                {
                    switch (f.DefNo)
                    {
                        case 0: // TOTAL_TIMER_TIME
                            reader.ReadBytes(f.Size);
                            break;
                        case 1: // NUM_SESSIONS
                            reader.ReadBytes(f.Size);
                            break;
                        case 2: // TYPE
                            reader.ReadBytes(f.Size);
                            break;
                        case 253: // TIMESTAMP
                            reader.ReadBytes(f.Size);
                            break;
                        default:
                            reader.ReadBytes(f.Size);
                            break;
                    }
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Skips every field by its declared size; used for global numbers without their own
        /// handler.
        /// </summary>
        protected bool ReadDataMessageIgnore(FitMessage message)
        {
            for (byte i = 0; i < message.NumFields; i++)
            {
                FitField f = message.GetField(i);
                try
                {
                    reader.ReadBytes(f.Size);
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }

        // í“–ŽžŠÔ
        protected void CalcTime()
        {
            // Each point's Time becomes seconds since startTime, so a point 90 seconds after the
            // first session's start gets 90; points before that start get negative values.
            for (int i = 0; i < points.Count; i++)
            {
                SamplingDataPoint point = points[i];
                TimeSpan ts = point.Timestamp.Subtract(startTime);
                point.Time = ts.TotalSeconds;
            }
        }
    }
}
