/*
 * Reads a comma-separated ride export into SamplingData. Call Open, then Read, then Close; Open
 * closes any earlier reader first. Read collects one point and one ID per data row, then, once the
 * whole file has been read, cuts the laps and passes the points to data.Convert. Speed, distance
 * and altitude are converted to km/h, km and metres, whatever units the header uses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace MorePower
{
    /// <summary>
    /// Reads a PowerTap PowerAgent CSV export into SamplingData. Lines before the header (whose
    /// first field is "Minutes") are skipped, and each run of equal ID becomes one lap. The date
    /// is not in the file, so data.Date is left as it is.
    /// </summary>
    public class PowerTapCsvFile
    {
        /// <summary>
        /// Null when no file is open; Read then fails inside its try block and returns false.
        /// </summary>
        private StreamReader reader = null;

        public PowerTapCsvFile()
        {
        }

        public bool Open(string path)
        {
            if (reader != null)
            {
                Close();
            }
            try
            {
                reader = new StreamReader(path);
            }
            catch
            {
                // A path that cannot be opened returns false; any earlier reader has already been
                // closed by this point.
                return false;
            }
            return true;
        }

        public void Close()
        {
            if (reader != null)
            {
                reader.Close();
                reader = null;
            }
        }

        public bool Read(SamplingData data)
        {
            List<SamplingDataPoint> pointList = new List<SamplingDataPoint>();
            List<int> ids = new List<int>();
            Dictionary<string, int> columns = null;
            // Metric is the default; the header replaces both flags once it is found.
            bool metric = true;
            bool altitudeMetric = true;
            string line;

            try
            {
                while ((line = reader.ReadLine()) != null)
                {
                    string[] fields = line.Split(',');
                    for (int i = 0; i < fields.Length; i++)
                    {
                        // Trimming lets header names and empty cells match exactly even when
                        // fields have spaces around them.
                        fields[i] = fields[i].Trim();
                    }

                    // ヘッダー行を探す
                    if (columns == null)
                    {
                        // Preamble lines are skipped until the first field is the header marker.
                        if (fields[0] != "Minutes")
                        {
                            continue;
                        }
                        columns = new Dictionary<string, int>();
                        for (int i = 0; i < fields.Length; i++)
                        {
                            // If a column name appears twice, the later index wins.
                            columns[fields[i]] = i;
                        }
                        // Speed and distance are metric only if a "Km/h" column exists. Altitude
                        // is decided separately and is in feet only when "Altitude (feet)" is
                        // present.
                        metric = columns.ContainsKey("Km/h");
                        altitudeMetric = !columns.ContainsKey("Altitude (feet)");
                        continue;
                    }

                    // Rows shorter than the header or with an empty first field are skipped, for
                    // example blank trailing lines.
                    if (fields.Length < columns.Count || fields[0] == "")
                    {
                        continue;
                    }

                    // Minutes are fractional, so 1.5 becomes 90.0 seconds.
                    SamplingDataPoint pt = new SamplingDataPoint(GetValue(fields, columns, "Minutes") * 60.0);
                    pt.Torq = GetValue(fields, columns, "Torq (N-m)");
                    // The casts truncate, so 250.7 W is stored as 250.
                    pt.Watt = (int)GetValue(fields, columns, "Watts");
                    pt.Cadence = (int)GetValue(fields, columns, "Cadence");
                    pt.Hr = (int)GetValue(fields, columns, "Hrate");
                    if (metric)
                    {
                        pt.Speed = GetValue(fields, columns, "Km/h");
                        pt.Dist = GetValue(fields, columns, "Km");
                    }
                    else
                    {
                        // マイルをkmに変換
                        pt.Speed = GetValue(fields, columns, "MPH") * 1.609344;
                        // 10 miles becomes 16.09344 km.
                        pt.Dist = GetValue(fields, columns, "Miles") * 1.609344;
                    }
                    if (altitudeMetric)
                    {
                        pt.Altitude = GetValue(fields, columns, "Altitude (m)");
                    }
                    else
                    {
                        // フィートをメートルに変換
                        pt.Altitude = GetValue(fields, columns, "Altitude (feet)") * 0.3048;
                    }
                    pt.IsValid = true;

                    pointList.Add(pt);
                    // Kept parallel to pointList, so ids[i] belongs to pointList[i].
                    ids.Add((int)GetValue(fields, columns, "ID"));
                }
            }
            catch
            {
                // Any parse or read error rejects the whole file; no laps have been added yet
                // because laps are built only after the loop.
                return false;
            }

            if (pointList.Count == 0)
            {
                // No header, or a header with no data rows, counts as failure.
                return false;
            }

            // IDが同じ区間をラップにする
            int start = 0;
            // i runs up to Count so the last run is closed at i == Count. IDs 1,1,2 give laps 0-1
            // and 2-2.
            for (int i = 1; i <= pointList.Count; i++)
            {
                if (i < pointList.Count && ids[i] == ids[start])
                {
                    continue;
                }
                LapInfo lap = new LapInfo();
                lap.Start = start;
                lap.End = i - 1;
                // Based on data.Date, which the caller must set beforehand because the file has no
                // date.
                lap.Date = data.Date.AddSeconds(pointList[start].Time);
                // Measured from the first to the last point of the run, so a one-point lap has
                // zero time and distance.
                lap.TotalTime = pointList[i - 1].Time - pointList[start].Time;
                lap.TotalDistance = pointList[i - 1].Dist - pointList[start].Dist;
                // Each lap gets a single track covering the same range.
                TrackInfo track = new TrackInfo();
                track.Start = lap.Start;
                track.End = lap.End;
                lap.AddTrack(track);
                data.AddLapInfo(lap);
                start = i;
            }

            // Runs after the laps are added.
            data.Convert(pointList, true);

            return true;
        }

        // 列が無い場合は0
        private double GetValue(string[] fields, Dictionary<string, int> columns, string name)
        {
            // A missing column or an empty cell gives 0. Invariant culture makes "1.5" parse the
            // same on every locale. Non-numeric text throws, and Read catches it.
            int index;
            if (!columns.TryGetValue(name, out index) || fields[index] == "")
            {
                return 0.0;
            }
            return double.Parse(fields[index], CultureInfo.InvariantCulture);
        }
    }
}
