/*
 * Reads a TCX activity file into a SamplingData. Open creates the XML reader for a path, and Read
 * loads the whole document and passes its first TrainingCenterDatabase element to
 * ReadTrainingCenterDatabase. That method walks the first Activity, and ReadLap adds each track's
 * points to one shared list, recording lap and track Start and End indices into it. ReadTrackPoint
 * builds each point with its Time in seconds from the Activity Id time. Lap totals and the speed
 * and power presence flags build up in instance fields during that walk, so they are reset before
 * it. Open must come before Read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

namespace MorePower {
    public class GarminTcxFile {
        // プライベート フィールド
        private XmlTextReader reader = null;
        /// <summary>
        /// Activity start parsed from the Activity Id; every trackpoint's Time is measured in
        /// seconds after it.
        /// </summary>
        private DateTime startTime;
        /// <summary>
        /// Sum of the lap TotalTimeSeconds values in seconds, and below it the sum of lap distances
        /// in kilometres.
        /// </summary>
        private double totalTime;
        private double totalDistance;
        /// <summary>
        /// Set when any trackpoint carries Speed or SpeedKph; when still false after all laps,
        /// speeds are derived from distances by CalcSpeed.
        /// </summary>
        private bool speedExist;
        /// <summary>
        /// Set when any trackpoint carries Watts; it decides the Edge 500 recording mode.
        /// </summary>
        private bool powerExist;
        /// <summary>
        /// Author is taken from Author/Name and creator from the Activity's Creator/Name; both
        /// start empty so the IndexOf device checks work when those elements are absent.
        /// </summary>
        private string author = "";
        private string creator = "";

        /// <summary>
        /// このクラスの instance を新しく初期化します。
        /// </summary>
        public GarminTcxFile() {
            this.startTime = new DateTime();
        }

        /// <summary>
        /// Any reader left from an earlier Open is closed first; false is returned only when
        /// constructing the reader throws.
        /// </summary>
        public bool Open(string path) {
            if (this.reader != null) {
                this.Close();
            }
            try {
                this.reader = new XmlTextReader(path);
                // With a null resolver the reader does not fetch external resources such as DTDs.
                this.reader.XmlResolver = null;
            }
            catch {
                return false;
            }
            return true;
        }

        public void Close() {
            if (this.reader != null) {
                this.reader.Close();
                this.reader = null;
            }
        }

        /// <summary>
        /// Loads the whole document from the reader set by Open; a load error returns false without
        /// touching data.
        /// </summary>
        public bool Read(SamplingData data) {
            XmlDocument document = new XmlDocument();
            bool ret = false;
            try {
                document.Load(this.reader);
            }
            catch {
                return false;
            }

            // The break limits this to the first TrainingCenterDatabase element; when there is
            // none, ret stays false.
            foreach (XmlElement node_db in document.GetElementsByTagName("TrainingCenterDatabase")) {
                ret = this.ReadTrainingCenterDatabase(data, node_db);
                break;
            }
            return ret;
        }

        /// 指定された名称と一致する最初の子要素を取得する.
        private XmlElement FindChildElement(XmlElement node, string name) {
            // A null parent yields null, so lookups such as HeartRateBpm then Value can be chained
            // without a check between them.
            if (node == null) {
                return null;
            }
            // Only direct children are searched and the namespace prefix is ignored because
            // LocalName is compared; non-element nodes are skipped.
            foreach (XmlNode node_child in node.ChildNodes) {
                if (node_child.LocalName!= name) {
                    continue;
                }
                if (node_child.NodeType != XmlNodeType.Element) {
                    continue;
                }
                return (XmlElement)node_child;
            }
            return null;
        }

        /// <summary>
        /// Reads the author, the first Activity, its Id time and all laps, then copies the summary
        /// into data and converts the point list. Any missing or unparsable required part returns
        /// false before the summary is written, though laps already passed to AddLapInfo remain in
        /// data.
        /// </summary>
        private bool ReadTrainingCenterDatabase(SamplingData data, XmlElement dbNode) {
            XmlElement node_author;
            XmlElement node_activities;
            XmlElement node_activity;
            XmlElement node;
            XmlNodeList nodes_lap;
            List<SamplingDataPoint> pointList = new List<SamplingDataPoint>();

            node_author = this.FindChildElement(dbNode, "Author");
            if (node_author != null) {
                node_author = this.FindChildElement(node_author, "Name");
            }
            if (node_author != null) {
                this.author = node_author.InnerText;
            }

            node_activities = this.FindChildElement(dbNode, "Activities");
            // A missing Activities element also ends here, because FindChildElement returns null
            // for a null parent.
            node_activity = this.FindChildElement(node_activities, "Activity");
            if (node_activity == null) {
                return false;
            }

            node_author = this.FindChildElement(node_activity, "Creator");
            if (node_author != null) {
                node_author = this.FindChildElement(node_author, "Name");
            }
            if (node_author != null) {
                this.creator = node_author.InnerText;
            }

            node = this.FindChildElement(node_activity, "Id");
            if (node == null) {
                return false;
            }
            try {
                // The Id must parse as a date, since every point time is measured from it.
                this.startTime = DateTime.Parse(node.InnerText);
            }
            catch {
                return false;
            }
            // Lap elements are found at any depth below the Activity, not only as direct children.
            nodes_lap = node_activity.GetElementsByTagName("Lap");
            if (nodes_lap.Count == 0) {
                return false;
            }
            // Reset here because ReadLap and ReadTrackPoint add to these totals and only ever set
            // the flags to true.
            this.totalTime = 0.0;
            this.totalDistance = 0.0;
            this.speedExist = false;
            this.powerExist = false;
            foreach (XmlElement node_lap in nodes_lap) {
                LapInfo lapInfo = this.ReadLap(data, pointList, node_lap);
                if (lapInfo == null) {
                    return false;
                }
                data.AddLapInfo(lapInfo);
            }

            // Laps can exist while every point was dropped as empty or out of order; that also
            // fails.
            if (pointList.Count == 0) {
                return false;
            }

            if (!this.speedExist) {
                this.CalcSpeed(pointList);
            }

            // Later checks override earlier ones, so a creator match wins over the author match.
            // Example: an Edge 500 without Watts gives smart and measured true; with Watts both
            // are false and TimeInterval is set below.
            bool smart = false;
            bool measured = true;
            // デバイスに応じて判定する
            if (this.author.IndexOf("PowerAgent") >= 0) {
                smart = false;
                measured = true;
            }
            if (this.creator.IndexOf("Edge 500") >= 0) {
                // 推定値しか取得できない
                smart = !this.powerExist;
                measured = smart;
            }
            if (this.creator.IndexOf("EDGE705") >= 0) {
                // スマートレコーディング
                smart = IsSmartRecording(data, pointList);
                measured = smart;
            }

            data.Date = this.startTime;
            data.TotalTime = this.totalTime;
            data.TotalDistance = this.totalDistance;
            data.SmartRecording = smart;
            if (!measured) {
                data.TimeInterval = 1.0; // パワーなどをテキストに記録するときの出力間隔を1[s]に調整
            }
            data.Author = this.author;
            data.Creator = this.creator;

            // Called only after all summary fields are set, with the merged point list.
            data.Convert(pointList, measured);

            return true;
        }

        /// <summary>
        /// Finds the smallest interval between consecutive points over the whole list, then returns
        /// true at the first step inside a track that exceeds 2.5 times it. Example: minimum 1 s, a
        /// 3 s gap gives true, a 2 s gap does not. Gaps between tracks are not checked, and track
        /// Start and End must index this same list, as ReadLap sets them.
        /// </summary>
        private bool IsSmartRecording(SamplingData data, List<SamplingDataPoint> points) {
            if (points.Count <= 2) {
                return false;
            }
            double min = points[1].Time - points[0].Time;
            for (int i = 2; i < points.Count; i++) {
                if (points[i].Time - points[i - 1].Time < min) {
                    min = points[i].Time - points[i - 1].Time;
                }
            }
            for (int l = 0; l < data.NumLaps; l++) {
                LapInfo lap = data.GetLapInfo(l);
                for (int t = 0; t < lap.NumTracks; t++) {
                    TrackInfo track = lap.GetTrackInfo(t);
                    if (track.NumData <= 2) {
                        continue;
                    }
                    for (int i = track.Start + 1; i <= track.End; i++) {
                        if (points[i].Time - points[i - 1].Time > min*2.0+min/2.0) {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Parses the lap's StartTime, its optional TotalTimeSeconds and DistanceMeters, then
        /// appends its tracks' points to the shared list. A missing StartTime or any parse failure
        /// returns null. Example: with 10 points already stored and 5 added here, Start is 10 and
        /// End is 14; a lap adding none has End equal to Start - 1.
        /// </summary>
        private LapInfo ReadLap(SamplingData data, List<SamplingDataPoint> pointList, XmlElement lapNode) {
            LapInfo lapInfo = new LapInfo();
            XmlElement node;
            XmlAttribute attr;
            TrackInfo trackInfo = null;

            lapInfo.Start = pointList.Count;
            attr = lapNode.Attributes["StartTime"];
            if (attr == null) {
                return null;
            }
            try {
                lapInfo.Date = DateTime.Parse(attr.Value);
            }
            catch {
                return null;
            }

            node = this.FindChildElement(lapNode, "TotalTimeSeconds");
            if (node != null) {
                try {
                    lapInfo.TotalTime = double.Parse(node.InnerText, CultureInfo.InvariantCulture);
                    // Added to the running total only after a successful parse; an absent element
                    // leaves the lap time zero and the total unchanged.
                    this.totalTime += lapInfo.TotalTime;
                }
                catch {
                    return null;
                }
            }
            else {
                lapInfo.TotalTime = 0.0;
            }

            node = this.FindChildElement(lapNode, "DistanceMeters");
            if (node != null) {
                try {
                    lapInfo.TotalDistance = double.Parse(node.InnerText, CultureInfo.InvariantCulture);
                    // Metres become kilometres, the same unit as each trackpoint's Dist.
                    lapInfo.TotalDistance /= 1000.0;
                    this.totalDistance += lapInfo.TotalDistance;
                }
                catch {
                    return null;
                }
            }
            else {
                lapInfo.TotalDistance = 0.0;
            }

            // Each Track gets a TrackInfo even when all its points are dropped; its End is then
            // Start - 1.
            foreach (XmlElement node_track in lapNode.GetElementsByTagName("Track")) {
                trackInfo = new TrackInfo();
                trackInfo.Start = pointList.Count;
                foreach (XmlElement node_trackpoint in node_track.GetElementsByTagName("Trackpoint")) {
                    SamplingDataPoint pt = this.ReadTrackPoint(node_trackpoint, this.startTime);
                    if (pt == null) {
                        return null;
                    }

                    // Times must keep rising across all laps and tracks, since the check is
                    // against the last stored point. Earlier times are dropped, and an equal time
                    // replaces the last point only if the new one carries data.
                    if (pointList.Count > 0) {
                        if (pt.Time < pointList[pointList.Count - 1].Time) {
                            // 誤データ
                            continue;
                        }
                        if (pointList[pointList.Count - 1].Time == pt.Time) {
                            if (!pt.IsValid) {
                                continue;
                            }
                            pointList[pointList.Count - 1] = pt;
                            continue;
                        }
                    }

                    // A point with only a Time element is not stored.
                    if (pt.IsValid) {
                        pointList.Add(pt);
                    }
                }
                trackInfo.End = pointList.Count - 1;
                lapInfo.AddTrack(trackInfo);
            }
            lapInfo.End = pointList.Count - 1;
            return lapInfo;
        }

        /// <summary>
        /// Builds a point whose Time is seconds since startTime and marks it valid once any data
        /// element is present. A missing Time or any element that fails to parse returns null,
        /// which aborts the lap. Example: 10:00:05 with a start of 10:00:00 gives Time 5.0.
        /// </summary>
        private SamplingDataPoint ReadTrackPoint(XmlElement tpNode, DateTime startTime) {
            XmlElement node = this.FindChildElement(tpNode, "Time");
            if (node == null) {
                return null;
            }
            DateTime timestamp;
            try {
                timestamp = DateTime.Parse(node.InnerText);
            }
            catch {
                return null;
            }
            TimeSpan span = timestamp.Subtract(startTime);
            SamplingDataPoint pt = new SamplingDataPoint(span.TotalSeconds);
            pt.Timestamp = timestamp;

            node = this.FindChildElement(tpNode, "Position");
            // Position makes the point valid even if latitude or longitude is missing; coordinates
            // are set only when both exist.
            if (node != null) {
                XmlElement node_lat = this.FindChildElement(node, "LatitudeDegrees");
                XmlElement node_lon = this.FindChildElement(node, "LongitudeDegrees");
                if (node_lat != null && node_lon != null) {
                    try {
                        pt.Position.Latitude = double.Parse(node_lat.InnerText, CultureInfo.InvariantCulture);
                        pt.Position.Longitude = double.Parse(node_lon.InnerText, CultureInfo.InvariantCulture);
                    }
                    catch {
                        return null;
                    }
                }
                pt.IsValid = true;
            }

            node = this.FindChildElement(tpNode, "AltitudeMeters");
            if (node != null) {
                try {
                    pt.Altitude = double.Parse(node.InnerText, CultureInfo.InvariantCulture);
                }
                catch {
                    return null;
                }
                pt.IsValid = true;
            }

            node = this.FindChildElement(tpNode, "DistanceMeters");
            if (node != null) {
                try {
                    pt.Dist = double.Parse(node.InnerText, CultureInfo.InvariantCulture);
                    // Metres become kilometres, as CalcSpeed expects.
                    pt.Dist /= 1000.0;
                }
                catch {
                    return null;
                }
                pt.IsValid = true;
            }

            node = this.FindChildElement(tpNode, "HeartRateBpm");
            // When HeartRateBpm is absent the chained lookup returns null and heart rate is
            // skipped.
            node = this.FindChildElement(node, "Value");
            if (node != null) {
                try {
                    pt.Hr = int.Parse(node.InnerText);
                }
                catch {
                    return null;
                }
                pt.IsValid = true;
            }

            node = this.FindChildElement(tpNode, "Cadence");
            if (node != null) {
                try {
                    pt.Cadence = int.Parse(node.InnerText);
                }
                catch {
                    return null;
                }
                pt.IsValid = true;
            }

            node = this.FindChildElement(tpNode, "Extensions");
            if (node != null) {
                // Only TPX elements in the Garmin ActivityExtension v2 namespace are read; their
                // children are matched by local name.
                foreach (XmlElement node_tpx in node.GetElementsByTagName("TPX", "http://www.garmin.com/xmlschemas/ActivityExtension/v2")) {
                    node = this.FindChildElement(node_tpx, "Watts");
                    if (node != null) {
                        try {
                            pt.Watt = int.Parse(node.InnerText);
                        }
                        catch {
                            return null;
                        }
                        pt.IsValid = true;
                        this.powerExist = true;
                    }
                    node = this.FindChildElement(node_tpx, "Speed");
                    if (node != null) {
                        try {
                            pt.Speed = double.Parse(node.InnerText, CultureInfo.InvariantCulture);
                            // Metres per second become km/h: 10 m/s gives 36.
                            pt.Speed *= 3.6;
                        }
                        catch {
                            return null;
                        }
                        pt.IsValid = true;
                        this.speedExist = true;
                    }
                    node = this.FindChildElement(node_tpx, "TorqueNewtonMeters");
                    if (node != null) {
                        try {
                            pt.Torq = double.Parse(node.InnerText, CultureInfo.InvariantCulture);
                        }
                        catch {
                            return null;
                        }
                        pt.IsValid = true;
                    }
                    // Read after Speed, so when both are present SpeedKph wins.
                    node = this.FindChildElement(node_tpx, "SpeedKph");
                    if (node != null) {
                        try {
                            // Already in km/h.
                            pt.Speed = double.Parse(node.InnerText, CultureInfo.InvariantCulture);
                        }
                        catch {
                            return null;
                        }
                        pt.IsValid = true;
                        this.speedExist = true;
                    }
                }
            }

            return pt;
        }

        /// <summary>
        /// Speed is the distance step in kilometres times 3600 over the time step in seconds,
        /// giving km/h: 0.01 km over 2 s gives 18. The first point keeps its speed, and a zero time
        /// step leaves the speed unchanged. The caller ensures the list is not empty.
        /// </summary>
        private void CalcSpeed(List<SamplingDataPoint> pointList) {
            double time;
            SamplingDataPoint pt1 = pointList[0];
            for (int i = 1; i < pointList.Count; i++) {
                SamplingDataPoint pt2 = pointList[i];
                time = pt2.Time - pt1.Time;
                if (time > 0.0) {
                    pt2.Speed = (pt2.Dist - pt1.Dist) * 3600.0 / time;
                }
                pt1 = pt2;
            }
        }

    }

}
