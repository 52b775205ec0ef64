/*
 * Holds one recorded ride: header values (start time, name, file format, compression, FTP, body
 * data, totals) plus per-sample arrays for time, torque, speed, power, distance, cadence, heart
 * rate, altitude, position, balance, temperature and AEPF. Convert turns a list of points into
 * these arrays, clamps negative readings, and then derives the sample interval, average power and
 * normalized power. Load and Save move only the header to and from an XML Data element, while
 * LoadData re-reads the samples from a file named after the start time. Most range queries take
 * inclusive start and end indices, where a negative end means the last sample. Laps added through
 * AddLapInfo mark timer restarts, which the interpolation and riding-time methods step over.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.Xml;

namespace MorePower
{
    // サンプリングデータ格納クラス
	public class SamplingData
	{
        /// <summary>
        /// One weekday label per entry, indexed by the integer value of DayOfWeek, so Sunday is at
        /// 0; FormatDate and FormatDateTime read it.
        /// </summary>
        private static readonly string[] dow = { "日", "月", "火", "水", "木", "金", "土" };

        private DateTime date = new DateTime();	// データ開始日時
        private string name = "";		        // データの名前

		/// <summary>
		/// Directory that FileSize, FilePath, LoadData, ExportFile and SetCompress combine with
		/// FileName; the static LoadData leaves it empty.
		/// </summary>
		private string fileDir;			// ファイル保存ディレクトリ
		/// <summary>
		/// Format key compared against "TCX", "PT" and "FIT" to pick a file extension and a reader;
		/// any other value makes LoadData return false.
		/// </summary>
		private string fileType;		// ファイルの書式
        /// <summary>
        /// When true, the sample file on disk carries an extra .zip suffix and must be unpacked
        /// before it is read.
        /// </summary>
        private bool compress = false;  // ファイル圧縮状態

        /// <summary>
        /// Functional threshold power, used as the divisor in IntensityFactor and Tss; its setter
        /// ignores values at or below zero.
        /// </summary>
        private int ftp = 200;          // FTP[W]

        // ユーザーデータ
        private double weight = 0;      // 体重[kg]
        private double fat = 0;         // 体脂肪率[%]

        /// <summary>
        /// Seconds; CalcProperty fills it from the time array only while it is still zero, so a
        /// value set earlier or read by Load is kept.
        /// </summary>
        private double totalTime = 0.0;		// トータル時間
        private double totalDistance = 0.0;	// トータル距離
        /// <summary>
        /// Base spacing between samples in seconds, rounded to 0.1 by CalcProperty; it sizes the
        /// 30-second window in GetNormalizedPower and the peak window in GetMaxAvgWattByCount.
        /// </summary>
        private double timeInterval = 1.0;  // サンプリング間隔

        private double avgPower = 0.0;      // 平均パワー
        private double normalizedPower = 0.0;   // 正規化パワー

        private bool smartRecording = false;    // スマートレコーディングの有無

        // その他
        private string author;
        private string creator;

        /// <summary>
        /// Set by the Name, Ftp, Weight and Fat setters when the value really changes, and by a
        /// successful SetCompress; cleared only by Load, so IsDirty tells whether the header
        /// differs from what was last loaded.
        /// </summary>
        private bool dirty = false;

        // 測定データ
        private int numPoints;              // 測定データポイント数
        private double[] time;              // 時刻
        private double[] torq;              // トルク（Nm）
        private double[] speed;             // スピード（km/h）
        private int[] watt;                 // パワー（ワット）
        private double[] dist;              // 距離（メートル）
        private int[] cadence;              // ケイデンス
        private int[] hr;                   // 心拍数
        private double[] altitude;          // 高度
        private GpsPoint[] position;        // 緯度、経度
        private int[] balance;              // 左右バランス
        private int[] temperature;          // 温度
        private double[] aepf;              // AEPF

        /// <summary>
        /// Laps in the order they were added; IsTimerStartPoint walks them and their tracks
        /// expecting ascending sample indices.
        /// </summary>
        private List<LapInfo> laps = new List<LapInfo>();

        /// <summary>
        /// Only the storage directory and format are set here; the sample arrays stay null until
        /// Convert fills them, so the query methods need Convert to have run first.
        /// </summary>
        public SamplingData(string dir, string fileType)
        {
            this.fileDir = dir;
            this.fileType = fileType;
        }

        // 平均パワー、正規化パワーの計算
        private void CalcProperty(bool calcTimeInterval)
        {
            // Totals are derived only while still zero: elapsed time is the last timestamp minus
            // the first, and distance is the last cumulative distance sample.
            if (totalTime == 0.0 && time != null) {
                totalTime = time[time.Length - 1] - time[0];
            }
            if (totalDistance == 0.0 && dist != null) {
                totalDistance = dist[dist.Length - 1];
            }

            // Time Intervalの計算
            if (calcTimeInterval) {
                // 各時間差の最小値を基本タイムインターバルとする
                double interval;
                // The smallest gap between neighbouring timestamps becomes the base interval, so
                // pauses, which only widen gaps, do not inflate it; with a single sample it falls
                // back to totalTime.
                if (time.Length >= 2) {
                    interval = time[1] - time[0];
                    for (int i = 2; i < time.Length; i++) {
                        if (time[i] - time[i - 1] < interval) {
                            interval = (time[i] - time[i - 1]);
                        }
                    }
                }
                else {
                    interval = totalTime;
                }
                // ベースタイムインターバルの時間として使用する
                interval *= 10;
                // Rounds to one decimal place: a smallest gap of 0.98 s becomes 9.8, plus 0.5
                // gives 10.3, truncated to 10, then divided back to 1.0 s.
                interval = (int)(interval + 0.5);
                interval /= 10.0;

                timeInterval = interval;
            }

            // Both figures are read with end -1, meaning "through the last sample".
            // GetNormalizedPower reads timeInterval, so it runs after the interval is worked out.
            avgPower = GetAvgWatt(0, -1, true);
            normalizedPower = GetNormalizedPower(0, -1);
        }

        // リストから配列に変換して取り込む
        public void Convert(List<SamplingDataPoint> pointList, bool calcTimeInterval)
        {
            // Every array is reallocated to the list length, so a second call replaces all earlier
            // samples; aepf is not touched and keeps whatever it held.
            time = new double[pointList.Count];
            torq = new double[pointList.Count];
            speed = new double[pointList.Count];
            watt = new int[pointList.Count];
            dist = new double[pointList.Count];
            cadence = new int[pointList.Count];
            hr = new int[pointList.Count];
            altitude = new double[pointList.Count];
            position = new GpsPoint[pointList.Count];
            balance = new int[pointList.Count];
            temperature = new int[pointList.Count];
            numPoints = pointList.Count;

            for (int i = 0; i < pointList.Count; i++)
            {
                SamplingDataPoint point = pointList[i];

                time[i] = point.Time;
                // Negative torque, speed, power, distance, cadence and heart rate are clamped to
                // zero, which the averaging methods then leave out when includeZero is false.
                if (point.Torq < 0) { torq[i] = 0; }
                else { torq[i] = point.Torq; }
                if (point.Speed < 0) { speed[i] = 0; }
                else { speed[i] = point.Speed; }
                if (point.Watt < 0) { watt[i] = 0; }
                else { watt[i] = point.Watt; }
                if (point.Dist < 0) { dist[i] = 0; }
                else { dist[i] = point.Dist; }
                if (point.Cadence < 0) { cadence[i] = 0; }
                else { cadence[i] = point.Cadence; }
                if (point.Hr < 0) { hr[i] = 0; }
                else { hr[i] = point.Hr; }
                // Altitude, position, balance and temperature are copied unchanged, so their own
                // out-of-range markers survive for GetAvgBalance and GetAvgTemperature to filter.
                altitude[i] = point.Altitude;
                position[i] = point.Position;
                balance[i] = point.Balance;
                temperature[i] = point.Temperature;
            }

            // Derived figures are computed last, once every array is filled.
            CalcProperty(calcTimeInterval);
        }

        // プロパティ
        public DateTime Date { get { return date; } set { date = value; }}
        public string Name { 
            get { return name; }
            // Only a real change marks the record dirty; assigning the same name leaves IsDirty as
            // it was.
            set { if (name != value) { name = value; dirty = true; }}
        }

        public string FileName { get {
                // Base file name from the start time: four-digit year, two-digit month and day, an
                // underscore, then two-digit hour, minute and second.
                return String.Format("{0:d4}{1:d2}{2:d2}_{3:d2}{4:d2}{5:d2}", date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
            }
        }
        public string FileNameWithExt { get {
                string ext = "";
                // The extension depends only on fileType; an unrecognised type yields the bare
                // FileName.
                if (fileType == "TCX") { ext = ".tcx"; }
                else if (fileType == "PT") { ext = ".csv"; }
                else if (fileType == "FIT") { ext = ".fit"; }

                return FileName + ext;
            }
        }
        /// <summary>
        /// Uses FileName without an extension and a backslash separator, the same form FileSize and
        /// LoadData build for uncompressed files.
        /// </summary>
        public string FilePath { get { return fileDir + "\\" + FileName; } }

        public string FileDir { set { fileDir = value; } }
        public string FileType { get { return fileType; } }
        public bool Compress { get { return compress; } set { compress = value; } }

        /// <summary>
        /// Zero, negative and unchanged values are all ignored, so dirty flips only on a real
        /// update.
        /// </summary>
        public int Ftp { get { return ftp; } set { if (value > 0 && ftp != value) { ftp = value; dirty = true; }}}

        /// <summary>
        /// Negative weight or fat rate is rejected; zero is accepted and means unknown, which Save
        /// then leaves out.
        /// </summary>
        public double Weight { get { return weight; } set { if (value >= 0 && weight != value) { weight = value; dirty = true; }}}
        public double Fat { get { return fat; } set { if (value >= 0 && fat != value) { fat = value; dirty = true; }}}

        /// <summary>
        /// Plain setters that do not touch dirty.
        /// </summary>
        public double TotalTime { get { return totalTime; } set { totalTime = value; }}
        public double TotalDistance { get { return totalDistance; } set { totalDistance = value; }}

        public double AvgPower { get { return avgPower; }}

        public double NormalizedPower { get { return normalizedPower; }}
        /// <summary>
        /// Ratio of normalized power to FTP: an NP of 250 with an FTP of 200 gives 1.25.
        /// </summary>
        public double IntensityFactor { get { return NormalizedPower / ftp; }}
        /// <summary>
        /// Training stress: seconds times NP times IF over one FTP-hour, scaled to 100. One hour
        /// (3600 s) at NP 200 with FTP 200 gives IF 1 and 3600*200*1/(200*3600)*100 = 100.
        /// </summary>
        public double Tss { get { return TotalTime * NormalizedPower * IntensityFactor / (ftp * 3600.0) * 100; }}
        
        /// <summary>
        /// Work in kilojoules from average power and total time: 200 W over 3600 s gives 720 kJ.
        /// </summary>
        public double KiloJoule { get { return AvgPower * TotalTime / 1000.0; }}

        public bool IsDirty { get { return dirty; }}

        public double TimeInterval { get { return timeInterval; }
               set { timeInterval = value; }}

        public bool SmartRecording { get { return smartRecording; } set { smartRecording = value; }}

        public string Author { get { return author; } set { author = value; }}
        public string Creator { get { return creator; } set { creator = value; }}

        public int NumPoints { get { return numPoints; } } // 測定データポイント数
        public double[] Time { get { return time; } }   // 時刻
        public double[] Torq { get { return torq; } }	// トルク（Nm）
        public double[] Speed { get { return speed; } }	// スピード（km/h）
		 public int[] Watt { get { return watt; } }		// パワー（ワット）
		public double[] Dist { get { return dist; } }	// 距離（メートル）
		public  int[] Cadence { get { return cadence; } }	// ケイデンス
		public  int[] Hr { get { return hr; } }			// 心拍数
		public double[] Altitude { get { return altitude; } }	// 高度
        public GpsPoint[] Position { get { return position; } }     // 緯度、経度
        public int[] Balance { get { return balance; } }    // 左右バランス
        public int[] Temperature { get { return temperature; } }    // 温度
        public double[] Aepf { get { return aepf; } }   // AEPF

        /// <summary>
        /// True as soon as any sample reports a valid position; position is null before Convert, so
        /// this needs Convert first.
        /// </summary>
        public bool IsValidPositionExists { get {
            for (int i = 0; i < position.Length; i++) {
                if (position[i].IsValid) { return true; }
            }
            return false;
        }}

        /// <summary>
        /// Power counts as present only when some sample is above zero, which after Convert's
        /// clamping means a positive reading; the heart-rate, cadence and torque checks below use
        /// the same rule.
        /// </summary>
        public bool IsPowerDataExists { get {
            for (int i = 0; i < watt.Length; i++) {
                if (watt[i] > 0) { return true; }
            }
            return false;
        }}

        public bool IsHrDataExists { get {
            for (int i = 0; i < hr.Length; i++) {
                if (hr[i] > 0) { return true; }
            }
            return false;
        }}

        public bool IsCadenceDataExists { get {
            for (int i = 0; i < cadence.Length; i++) {
                if (cadence[i] > 0) { return true; }
            }
            return false;
        }}

        public bool IsTorqDataExists { get {
            for (int i = 0; i < torq.Length; i++) {
                if (torq[i] > 0) { return true; }
            }
            return false;
        }}

        // ファイルサイズ
        public long FileSize
        {
            // Looks at the .zip file when compress is set, otherwise the bare FileName; any
            // failure, including a missing file, is swallowed and reported as size 0.
            get {
                long fileSize = 0;

                string path;
                if (compress) {
                    path = string.Format("{0}\\{1}.zip", fileDir, FileName); 
                }
                else {
                    path = string.Format("{0}\\{1}", fileDir, FileName);
                }

                try {
                    FileInfo fi = new FileInfo(path);
                    fileSize = fi.Length;
                }
                catch {
                }
                
                return fileSize;
            }
        }

        // ラップ数
        public int NumLaps { get { return laps.Count; } }

        // ラップ情報取得/追加
        public LapInfo GetLapInfo(int i) { return laps[i]; }
        /// <summary>
        /// Laps are appended in call order; IsTimerStartPoint expects that order to follow
        /// ascending sample indices.
        /// </summary>
        public void AddLapInfo(LapInfo info) { laps.Add(info); }

        // 指定範囲内でパワー最大のポイント検索
        public int GetMaxWattIndex(int start, int end)
        {
            // A negative end means the last sample. The scan starts from watt[start] and replaces
            // it only on a strictly larger value, so ties return the earliest index; start must be
            // a valid index. The other Min/Max index methods follow the same pattern.
            if (end < 0) { end = watt.Length - 1; }

            int i;
            int maxWatt = watt[start];
            int ret     = start;
            for (i = start + 1; i <= end; i++) {
                if (watt[i] > maxWatt) {
                    maxWatt = watt[i];
                    ret     = i;
                }
            }
            return ret;
        }

        // 指定範囲内でパワー最小のポイント検索
        public int GetMinWattIndex(int start, int end)
        {
            // Strict less-than keeps the earliest of equal minima.
            if (end < 0) { end = watt.Length - 1; }

            int i;
            int minWatt = watt[start];
            int ret     = start;
            for (i = start + 1; i <= end; i++) {
                if (watt[i] < minWatt) {
                    minWatt = watt[i];
                    ret     = i;
                }
            }
            return ret;

        }

        // 指定範囲内での平均パワーを計算
        public double GetAvgWatt(int start, int end, bool includeZero)
        {
            // Inclusive range; with includeZero false, zero samples are left out of both sum and
            // count, so 0, 200 and 100 W average to 100 with zeros and 150 without. A zero count
            // returns 0 rather than dividing.
            if (end < 0) { end = watt.Length - 1; }

            int i, n;
            double avgWatt = 0;
            n = 0;
            if (includeZero) {
                for (i = start; i <= end; i++) {
                    avgWatt += watt[i];
                    n++;
                }
            }
            else {
                for (i = start; i <= end; i++) {
                    if (watt[i] != 0) {
                        avgWatt += watt[i];
                        n++;
                    }
                }
            }
            if (n > 0) {
                avgWatt /= n;
            }

            return avgWatt;
        }

        // 指定範囲内でトルク最大のポイント検索
        public int GetMaxTorqIndex(int start, int end)
        {
            if (end < 0) { end = torq.Length - 1; }

            int i, ret;
            double maxTorq = torq[start];
            ret = start;
            for (i = start + 1; i <= end; i++) {
                if (torq[i] > maxTorq) {
                    maxTorq = torq[i];
                    ret     = i;
                }
            }
            return ret;
        }

        // 指定範囲内でトルク最小のポイント検索
        public int GetMinTorqIndex(int start, int end)
        {
            if (end < 0) { end = torq.Length - 1; }

            int i, ret;
            double minTorq = torq[start];
            ret = start;
            for (i = start + 1; i <= end; i++) {
                if (torq[i] < minTorq) {
                    minTorq = torq[i];
                    ret     = i;
                }
            }
            return ret;
        }

        // 指定範囲内での平均トルクを計算
        public double GetAvgTorq(int start, int end, bool includeZero)
        {
            // Same averaging rules as GetAvgWatt, applied to the double torque values.
            if (end < 0) { end = torq.Length - 1; }

            int i, n;
            double avgTorq = 0;
            n = 0;
            if (includeZero) {
                for (i = start; i <= end; i++) {
                    avgTorq += torq[i];
                    n++;
                }
            }
            else {
                for (i = start; i <= end; i++) {
                    if (torq[i] != 0) {
                        avgTorq += torq[i];
                        n++;
                    }
                }
            }
            if (n > 0) {
                avgTorq /= n;
            }

            return avgTorq;
        }

        // 指定範囲内で心拍数最大のポイント検索
        public int GetMaxHrIndex(int start, int end)
        {
            if (end < 0) { end = hr.Length - 1; }

            int i;
            int maxHr   = hr[start];
            int ret     = start;
            for (i = start + 1; i <= end; i++) {
                if (hr[i] > maxHr) {
                    maxHr = hr[i];
                    ret     = i;
                }
            }
            return ret;
        }

        // 指定範囲内で心拍数最小のポイント検索
        public int GetMinHrIndex(int start, int end)
        {
            if (end < 0) { end = hr.Length - 1; }

            int i;
            int minHr   = hr[start];
            int ret     = start;
            for (i = start + 1; i <= end; i++) {
                if (hr[i] < minHr) {
                    minHr = hr[i];
                    ret     = i;
                }
            }
            return ret;

        }

        // 指定範囲内での平均心拍数を計算
        public double GetAvgHr(int start, int end, bool includeZero)
        {
            // Same rules as GetAvgWatt; excluding zeros drops samples that had no reading or were
            // clamped by Convert.
            if (end < 0) { end = hr.Length - 1; }

            int i, n;
            double avgHr = 0;
            n = 0;
            if (includeZero) {
                for (i = start; i <= end; i++) {
                    avgHr += hr[i];
                    n++;
                }
            }
            else {
                for (i = start; i <= end; i++) {
                    if (hr[i] != 0) {
                        avgHr += hr[i];
                        n++;
                    }
                }
            }
            if (n > 0) {
                avgHr /= n;
            }

            return avgHr;
        }

        // 指定範囲内でケイデンス最大のポイント検索
        public int GetMaxCadenceIndex(int start, int end)
        {
            if (end < 0) { end = cadence.Length - 1; }

            int i;
            int maxCadence  = cadence[start];
            int ret         = start;
            for (i = start + 1; i <= end; i++) {
                if (cadence[i] > maxCadence) {
                    maxCadence = cadence[i];
                    ret        = i;
                }
            }
            return ret;
        }

        // 指定範囲内でケイデンス最小のポイント検索
        public int GetMinCadenceIndex(int start, int end)
        {
            if (end < 0) { end = cadence.Length - 1; }

            int i;
            int minCadence  = cadence[start];
            int ret         = start;
            for (i = start + 1; i <= end; i++) {
                if (cadence[i] < minCadence) {
                    minCadence = cadence[i];
                    ret        = i;
                }
            }
            return ret;

        }

        // 指定範囲内での平均ケイデンスを計算
        public double GetAvgCadence(int start, int end, bool includeZero)
        {
            if (end < 0) { end = cadence.Length - 1; }

            int i, n;
            double avgCadence = 0;
            n = 0;
            if (includeZero) {
                for (i = start; i <= end; i++) {
                    avgCadence += cadence[i];
                    n++;
                }
            }
            else {
                for (i = start; i <= end; i++) {
                    if (cadence[i] != 0) {
                        avgCadence += cadence[i];
                        n++;
                    }
                }
            }
            if (n > 0) {
                avgCadence /= n;
            }

            return avgCadence;
        }

        // 指定範囲内で速度最大のポイント検索
        public int GetMaxSpeedIndex(int start, int end)
        {
            if (end < 0) { end = speed.Length - 1; }

            int i, ret;
            double maxSpeed = speed[start];
            ret = start;
            for (i = start + 1; i <= end; i++) {
                if (speed[i] > maxSpeed) {
                    maxSpeed = speed[i];
                    ret = i;
                }
            }
            return ret;
        }

        // 指定範囲内で速度最小のポイント検索
        public int GetMinSpeedIndex(int start, int end)
        {
            if (end < 0) { end = speed.Length - 1; }

            int i, ret;
            double minSpeed = speed[start];
            ret = start;
            for (i = start + 1; i <= end; i++) {
                if (speed[i] < minSpeed) {
                    minSpeed = speed[i];
                    ret = i;
                }
            }
            return ret;

        }

        // 指定範囲内での平均速度を計算
        public double GetAvgSpeed(int start, int end, bool includeZero)
        {
            // With includeZero false this averages only moving samples, skipping every zero-speed
            // one.
            if (end < 0) { end = speed.Length - 1; }

            int i, n;
            double avgSpeed = 0;
            n = 0;
            if (includeZero) {
                for (i = start; i <= end; i++) {
                    avgSpeed += speed[i];
                    n++;
                }
            }
            else {
                for (i = start; i <= end; i++) {
                    if (speed[i] != 0) {
                        avgSpeed += speed[i];
                        n++;
                    }
                }
            }
            if (n > 0) {
                avgSpeed /= n;
            }

            return avgSpeed;
        }

        // バランスを計算
        public double GetAvgBalance(int start, int end)
        {
            // Only readings strictly between 0 and 100 are averaged, so 0, 100 and anything
            // outside count as missing; -1 signals that no sample qualified.
            if (end < 0) { end = balance.Length - 1; }

            double avgBalance = 0;
            int i;
            int n = 0;

            for (i = start; i <= end; i++) {
                if (balance[i] > 0 && balance[i] < 100) {
                    avgBalance += balance[i];
                    n++;    
                }
            }
            if (n > 0) {
                avgBalance /= n;
            }
            else {
                avgBalance = -1;
            }
            return avgBalance;
        }

        // 温度を計算
        public double GetAvgTemperature(int start, int end,
            out int minIndex, out int maxIndex)
        {
            // Readings at or below Int32.MinValue / 2 are treated as missing. minIndex and
            // maxIndex report the first coldest and first warmest valid sample; with no valid
            // sample both stay -1 and the average is Int32.MinValue.
            if (end < 0) { end = temperature.Length - 1; }

            double avgTemp = 0;
            int i;
            int n = 0;
            minIndex = -1;
            maxIndex = -1;

            for (i = start; i <= end; i++) {
                if (temperature[i] > Int32.MinValue / 2) {
                    avgTemp += temperature[i];
                    if (minIndex < 0 || temperature[i] < temperature[minIndex]) { 
                        minIndex = i;
                    }
                    if (maxIndex < 0 || temperature[i] > temperature[maxIndex]) {
                        maxIndex = i;
                    }
                    n++;
                }
            }
            if (n > 0) {
                avgTemp /= n;
            }
            else {
                avgTemp = Int32.MinValue;
            }
            return avgTemp;
        }

        // 指定範囲内でAEPF最大のポイント検索
        public int GetMaxAepfIndex(int start, int end)
        {
            // AEPF exists only after CalcAepf; before that the AEPF queries return -1 for indices
            // and 0 for the average.
            if (aepf == null) { return -1; }

            if (end < 0) { end = aepf.Length - 1; }

            int i, ret;
            double maxAepf = aepf[start];
            ret = start;
            for (i = start + 1; i <= end; i++) {
                if (aepf[i] > maxAepf) {
                    maxAepf = aepf[i];
                    ret     = i;
                }
            }
            return ret;
        }

        // 指定範囲内でAEPF最小のポイント検索
        public int GetMinAepfIndex(int start, int end)
        {
            if (aepf == null) { return -1; }

            if (end < 0) { end = aepf.Length - 1; }

            int i, ret;
            double minAepf = aepf[start];
            ret = start;
            for (i = start + 1; i <= end; i++) {
                if (aepf[i] < minAepf) {
                    minAepf = aepf[i];
                    ret     = i;
                }
            }
            return ret;
        }

        // 指定範囲内での平均AEPFを計算
        public double GetAvgAepf(int start, int end, bool includeZero)
        {
            if (aepf == null) { return 0; }
            if (end < 0) { end = aepf.Length - 1; }

            int i, n;
            double avgAepf = 0;
            n = 0;
            if (includeZero) {
                for (i = start; i <= end; i++) {
                    avgAepf += aepf[i];
                    n++;
                }
            }
            else {
                for (i = start; i <= end; i++) {
                    if (aepf[i] != 0) {
                        avgAepf += aepf[i];
                        n++;
                    }
                }
            }
            if (n > 0) {
                avgAepf /= n;
            }

            return avgAepf;
        }

        // 指定範囲内での獲得標高を計算
        public double GetTotalAltitude(int start, int end)
        {
            // Elevation gain adds only rising steps: altitudes 100, 105, 103, 110 give 5 + 7 = 12,
            // and the 2 m drop is ignored.
            if (end < 0) { end = altitude.Length - 1; }

            int i;
            double totalAltitude = 0;

            for (i = start + 1; i <= end; i++) {
                double diff = altitude[i] - altitude[i - 1];
                if (diff > 0) {
                    totalAltitude += diff;
                }
            }
            return totalAltitude;
        }

        // 指定範囲内でパワー最大の指定秒数の窓を検索する
        // 返り値は最大窓での平均パワー[W]
        // 平均パワーが同じ窓が複数存在する場合は最初のもの
        public double GetMaxAvgWattByCount(int sec, ref int startIndex, ref int endIndex)
        {
            // Returns -1 for no samples, a zero interval, a reversed or single-point range, an end
            // past the data, or a window wider than the range.
            if (NumPoints == 0 || timeInterval == 0.0) {
                return -1.0;
            }

            if (startIndex >= endIndex || endIndex >= NumPoints) { // 不正なパラメータチェック
                return -1.0;
            }

            int i;
            // Window length in samples is the rounded number of intervals in sec plus one, so its
            // first and last samples lie sec apart: 60 s at a 1.0 s interval gives 61 samples.
            int n = (int)((sec / timeInterval) + 0.5);
            n++; // 計算方法によっては窓が1ポイント分広がる場合がある
            if (n > (endIndex - startIndex + 1)) {
                return -1.0;
            }

            int start = startIndex;
            double sum = 0.0;
            // Sum of the first window; each later step drops the oldest sample and adds the next,
            // a running sum instead of re-adding every window.
            for (i = startIndex; i < startIndex + n; ++i) {
                sum += watt[i];
            }
            double tempSum = sum;
            for (i = startIndex + n; i <= endIndex; ++i) {
                tempSum -= watt[i - n];
                tempSum += watt[i];
                // Only a strictly larger sum moves the best window, so the earliest of equal
                // windows wins.
                if (tempSum > sum) {
                    start = i - n + 1;
                    sum = tempSum;
                }
            }
            // The ref parameters come back narrowed to the best window, inclusive on both ends.
            startIndex = start;
            endIndex = start + n - 1;

            return (sum / n);
        }

        // 正規化パワーを計算する
        public double GetNormalizedPower(int start, int end)
        {
            int i, j;
            double[] powers = null;

            // Calculate 30 second rolling average
            if (end < 0) { end = NumPoints - 1; }
            // Samples per 30-second window, rounded: 30 at a 1.0 s interval, 60 at 0.5 s. An
            // interval above 60 s rounds to 0 and the method returns 0.
            int num30SecWindow = (int)((30 / timeInterval) + 0.5);

            if (num30SecWindow < 1) {
                return 0;
            }

            // A range shorter than one window cannot be averaged, so NP is 0; an empty recording
            // lands here too.
            if (end - start + 1 < num30SecWindow) {
                return 0;
            }

            // One rolling average per window start: 100 samples with a 30-sample window give 71
            // averages.
            int numDataPoints = (end - start + 1) - num30SecWindow + 1;
            powers = new double[numDataPoints];
            for (i = 0; i < numDataPoints; i++) {
                double sum = 0;
                for (j = 0; j < num30SecWindow; j++) {
                    sum += watt[start + i + j];
                }
                sum /= num30SecWindow;
                powers[i] = sum;
            }

            // Raise each result to the fourth power
            for (i = 0; i < numDataPoints; i++) {
                // Squaring twice gives the fourth power, which weights hard efforts far more than
                // easy ones.
                powers[i] = powers[i] * powers[i];
                powers[i] = powers[i] * powers[i];
            }

            // Take the average of the fourth powers
            double avgPowers = 0.0;
            for (i = 0; i < numDataPoints; i++) {
                avgPowers += powers[i];
            }
            avgPowers /= numDataPoints;

            // Take the fourth root of this average.
            avgPowers = Math.Sqrt(avgPowers);
            // Two square roots make the fourth root, so a steady 200 W ride returns 200 W.
            avgPowers = Math.Sqrt(avgPowers);

            return avgPowers;
        }

        // データ読み込み
        public bool Load(XmlElement nodeData)
        {
            // 日時
            XmlAttribute attr = nodeData.Attributes["Date"];
            try {
                // Each required attribute that is missing or does not parse makes Load return
                // false at once; fields assigned before that point keep their new values and dirty
                // is not cleared.
                date = DateTime.Parse(attr.Value);
            }
            catch {
                return false;
            }

            // データの名前
            attr = nodeData.Attributes["Name"];
            name = attr.Value;

            // ファイルタイプ
            attr = nodeData.Attributes["FileType"];
            fileType = attr.Value;

            // ファイルの圧縮状態
            attr = nodeData.Attributes["Compress"];
            // Compression is signalled by the attribute's presence alone; Save writes it only when
            // compress is true.
            compress = (attr != null);

            // FTP
            attr = nodeData.Attributes["FTP"];
            try {
                ftp = Int32.Parse(attr.Value);
            }
            catch {
                return false;
            }

            // TotalTime
            attr = nodeData.Attributes["TotalTime"];
            try {
                totalTime = double.Parse(attr.Value);
            }
            catch {
                return false;
            }

            // TotalDistance
            attr = nodeData.Attributes["TotalDistance"];
            try {
                totalDistance = double.Parse(attr.Value);
            }
            catch {
                return false;
            }

            // Avgパワー
            attr = nodeData.Attributes["AvgPower"];
            try {
                avgPower = double.Parse(attr.Value);
            }
            catch {
                return false;
            }

            // 正規化パワー
            attr = nodeData.Attributes["NP"];
            try {
                normalizedPower = double.Parse(attr.Value);
            }
            catch {
                return false;
            }

            // 体重（不明な場合は0）
            attr = nodeData.Attributes["Weight"];
            // Weight and Fat are optional: when absent the field keeps its current value, when
            // present but unparseable the load fails.
            if (attr != null) {
                try {
                    weight = double.Parse(attr.Value);
                } catch {
                    return false;
                }
            }

            // 体脂肪率（不明な場合は0）
            attr = nodeData.Attributes["Fat"];
            if (attr != null) {
                try {
                    fat = double.Parse(attr.Value);
                } catch {
                    return false;
                }
            }

            // A successful load leaves the header matching the stored XML, so the record starts
            // clean.
            dirty = false;
            return true;
        }

        // データ保存
        public bool Save(XmlDocument doc, XmlElement nodeUser)
        {
            // Writes the header only; the sample data stays in its own file, and dirty is not
            // cleared here.
            XmlAttribute attr;

            // Data要素生成
            XmlElement nodeData = doc.CreateElement("Data");

            // 日時
            attr = doc.CreateAttribute("Date");
            // Date and time with slashes, a space and colons, which Load reads back with
            // DateTime.Parse.
            attr.Value = String.Format("{0:d2}/{1:d2}/{2:d2} {3:d2}:{4:d2}:{5:d2}",
                date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
            nodeData.Attributes.Append(attr);

            // データの名前
            attr = doc.CreateAttribute("Name");
            attr.Value = name;
            nodeData.Attributes.Append(attr);

            // ファイルの書式
            attr = doc.CreateAttribute("FileType");
            attr.Value = fileType;
            nodeData.Attributes.Append(attr);

            // ファイルの圧縮状態
            if (compress) {
                attr = doc.CreateAttribute("Compress");
                attr.Value = "zip";
                nodeData.Attributes.Append(attr);
            }

            // FTP
            attr = doc.CreateAttribute("FTP");
            // Numeric totals below are written with five decimals, weight and fat with two.
            attr.Value = ftp.ToString();
            nodeData.Attributes.Append(attr);

            // TotalTime
            attr = doc.CreateAttribute("TotalTime");
            attr.Value = String.Format("{0:f5}", totalTime);
            nodeData.Attributes.Append(attr);

            // TotalDistance
            attr = doc.CreateAttribute("TotalDistance");
            attr.Value = String.Format("{0:f5}", totalDistance);
            nodeData.Attributes.Append(attr);

            // Avgパワー
            attr = doc.CreateAttribute("AvgPower");
            attr.Value = String.Format("{0:f5}", avgPower);
            nodeData.Attributes.Append(attr);

            // 正規化パワー
            attr = doc.CreateAttribute("NP");
            attr.Value = String.Format("{0:f5}", normalizedPower);
            nodeData.Attributes.Append(attr);

            // 体重
            if (weight > 0) {
                // Zero weight and fat mean unknown and are left out, matching Load's optional
                // handling.
                attr = doc.CreateAttribute("Weight");
                attr.Value = String.Format("{0:f2}", weight);
                nodeData.Attributes.Append(attr);
            }

            // 体脂肪率
            if (fat > 0) {
                attr = doc.CreateAttribute("Fat");
                attr.Value = String.Format("{0:f2}", fat);
                nodeData.Attributes.Append(attr);
            }
            
            // ノードに追加
            nodeUser.AppendChild(nodeData);

            // Always reports success; any exception from the XML calls reaches the caller.
            return true;
        }

        // 測定データのファイル読み込み
        public bool LoadData()
        {
            bool ret;

            // 圧縮されている場合は、一旦展開する
            string path;
            if (compress) {
                // A compressed record is unpacked to a fresh temporary file first; if that fails
                // the temp file is removed and nothing is read.
                string src = string.Format("{0}\\{1}.zip", fileDir, FileName); 
                path = System.IO.Path.GetTempFileName();
                ret = FileManager.DecompressFile(src, path);
                if (!ret) { File.Delete(path); return false; }
            }
            else {
                path = string.Format("{0}\\{1}", fileDir, FileName);
            }

            // ファイルタイプによって開く処理を変える
            ret = false;
            DateTime dt;
            if (fileType == "TCX") {
                GarminTcxFile tcxFile = new GarminTcxFile();
                // In the TCX and FIT branches the start time is saved before reading and restored
                // after, so the record keeps its own date whatever the reader writes into it.
                dt = date;
                ret = tcxFile.Open(path);
                if (ret) {
                    // Read
                    ret = tcxFile.Read(this);
                }
                // Close runs whether Open or Read succeeded or not.
                tcxFile.Close();
                date = dt;
            }
            else if (fileType == "PT") {
                PowerTapCsvFile ptFile = new PowerTapCsvFile();
                ret = ptFile.Open(path);
                if (ret) {
                    // Read
                    ret = ptFile.Read(this);
                }
                ptFile.Close();
            }
            else if (fileType == "FIT") {
                GarminFitFile fitFile = new GarminFitFile();
                dt = date;
                ret = fitFile.Open(path);
                if (ret) { 
                    // Read
                    ret = fitFile.Read(this);
                }
                fitFile.Close();
                date = dt;
            }

            else {
                // An unknown type reads nothing; its temp file is still removed below.
                ret = false;
            }

            // 圧縮されている場合は、一時ファイルを削除して終了
            if (compress) {
                try {
                    // Removes only the unpacked copy; the compressed file stays in place.
                    File.Delete(path);
                }
                catch  {
                    // 削除に失敗しても問題ないのでtryで囲むのみ
                }
            }

            return ret;
        }

        // 測定データのファイルをエクスポート
        public bool ExportFile(string path)
        {
            string src;
            bool ret = false;

            // A compressed record is unpacked straight to the target; an uncompressed one is
            // copied over any existing file, and any copy error ends as false.
            if (compress) {
                src = string.Format("{0}\\{1}.zip", fileDir, FileName); 
                ret = FileManager.DecompressFile(src, path);
            }
            else {
                src = string.Format("{0}\\{1}", fileDir, FileName);
                try {
                    File.Copy(src, path, true);
                    ret = true;
                }
                catch {
                }
            }

            return ret;
        }

        // 圧縮ON/OFFを変更
        public bool SetCompress(bool value)
        {
            // Asking for the current state succeeds without touching files or dirty.
            if (compress == value) { return true; } // 前と同じ状態

            bool ret = false;
            string srcFile, tempFile;
            if (value) {
                // 非圧縮状態から圧縮状態へ
                srcFile = this.FilePath;
                tempFile = srcFile + ".zip";
                // Packs FilePath into the same name plus .zip; the other branch unpacks that .zip
                // back to FilePath.
                ret = FileManager.CompressFile(srcFile, tempFile);
            }
            else {
                // 圧縮状態から非圧縮状態へ
                tempFile = this.FilePath;
                srcFile = tempFile + ".zip";
                ret = FileManager.DecompressFile(srcFile, tempFile);
            }

            if (ret) {
                // After a successful conversion the source is deleted, ignoring errors, and only
                // then does the flag change and the record become dirty, so a later Save records
                // the new state.
                try {
                    // 変換元を削除
                    File.Delete(srcFile);
                } catch {
                }
                compress = value;
                dirty = true;
            }
            else {
                // 変換先のファイルがあれば削除する
                try {
                    // On failure any partly written target is removed and compress keeps its old
                    // value.
                    if (File.Exists(tempFile)) {
                        File.Delete(tempFile);
                    }
                }
                catch {
                }
            }

            return ret;
        }

        // AEPF係数を計算
        public void CalcAepf(double crankLength)
        {
            // Allocated only on first use; later calls overwrite the existing array sample by
            // sample.
            if (this.aepf == null) {
                this.aepf = new double[this.NumPoints];
            }
            // Crank length arrives in millimetres and is turned into metres.
            crankLength /= 1000.0;
            for (int i = 0; i < this.NumPoints; i++) {
                double value;
                if (this.cadence[i] != 0) {
                    // Pedal force from power and cadence: watts times 60 over cadence times 2
                    // times 3.14 times crank length. 200 W at 90 rpm with a 172.5 mm crank gives
                    // 12000 / (565.2 * 0.1725), about 123.1; zero cadence gives 0 instead of
                    // dividing by zero.
                    value = this.watt[i] * 60 / (this.cadence[i] * 2 * 3.14 * crankLength);
                }
                else {
                    value = 0;
                }
                this.aepf[i] = value;
            }
        }

        // 指定区間の補間されたケイデンスを算出する
        public int[] CalcInterpolatedCadence(int start, int end)
        {
            List<int> interpolatedCadence = new List<int>();

            // Out-of-range bounds fall back to the whole recording instead of throwing.
            if (start < 0 || start >= cadence.Length) { start = 0; }
            if (end < 0 || end >= cadence.Length) { end = cadence.Length - 1; }
            
            interpolatedCadence.Add(cadence[start]);
            for (int i = start + 1; i <= end; i++) {
                if (!IsTimerStartPoint(i)) {
                    // Fills gaps to about one value per second: the gap is rounded to whole
                    // seconds and n - 1 copies of the previous value go in before the current one.
                    // Times 10 and 13 with cadence 80 and 90 give 80, 80, 80, 90. The gap before a
                    // timer start point is not filled.
                    int n = (int)(time[i] - time[i - 1] + 0.5);
                    for (int j = n; j > 1; j--) {
                        interpolatedCadence.Add(cadence[i - 1]);
                    }
                }
                interpolatedCadence.Add(cadence[i]);
            }

            return interpolatedCadence.ToArray();
        }

        // 指定区間の補完された心拍数を算出する
        public int[] CalcInterpolatedHr(int start, int end)
        {
            List<int> interpolatedHr = new List<int>();

            if (start < 0 || start >= hr.Length) { start = 0; }
            if (end < 0 || end >= hr.Length) { end = hr.Length - 1; }
            
            interpolatedHr.Add(hr[start]);
            for (int i = start + 1; i <= end; i++) {
                if (!IsTimerStartPoint(i)) {
                    // Same per-second expansion as CalcInterpolatedCadence, applied to heart rate.
                    int n = (int)(time[i] - time[i - 1] + 0.5);
                    for (int j = n; j > 1; j--) {
                        interpolatedHr.Add(hr[i - 1]);
                    }
                }
                interpolatedHr.Add(hr[i]);
            }

            return interpolatedHr.ToArray();
        }

        // 指定区間の走行時間を算出する
        public double GetRidingTime(int start, int end)
        {
            int i;

            if (start < 0 || start >= time.Length) { start = 0; }
            if (end < 0 || end >= time.Length) { end = time.Length - 1; }

            // Elapsed span minus every gap leading into a timer start point: samples at 0, 10, 100
            // and 110 s with a restart at index 2 give 110 - 90 = 20 s.
            double riding = time[end] - time[start];
                
            for (i = start + 1; i <= end; i++) {
                if (IsTimerStartPoint(i)) {
                    riding -= (time[i] - time[i - 1]);
                }
            }

            return riding;
        }

        // 指定区間がストップしていたかどうか返す
        private bool IsTimerStartPoint(int i)
        {
            // ラップがない場合は常に区間がストップする前の点ではない
            if (this.laps.Count == 0) { return false; }

            // Laps and tracks are walked in order, and a lap starting after i ends the search.
            // Inside a lap, i is a start point when it equals some track's Start, and the first
            // track whose End reaches i ends that lap's scan.
            int j, k;
            for (j = 0; j < this.laps.Count; j++) {

                LapInfo lap = this.laps[j];

                if (lap.Start > i) { break; }
                
                for (k = 0; k < lap.NumTracks; k++) {

                    TrackInfo track = lap.GetTrackInfo(k);

                    if (i == track.Start) { return true; }
                    if (i <= track.End) { break; }
                }
            }
            return false;
        }

        // ファイルの読み込み
        public static SamplingData LoadData(string path, string type)
        {
            // サンプリングデータ生成
            SamplingData sd = new SamplingData("", type);
            // Builds a record whose storage directory is empty until FileDir is set; an open or
            // read failure, or an unknown type, returns null.
            bool ret;

            // ファイルタイプによって開く処理を変える
            if (type == "TCX") {
                GarminTcxFile tcxFile = new GarminTcxFile();
                ret = tcxFile.Open(path);
                if (!ret) { return null; }
                ret = tcxFile.Read(sd);
                tcxFile.Close();
                if (!ret) { return null; }
            }
            else if (type == "PT") {
                PowerTapCsvFile ptFile = new PowerTapCsvFile();
                ret = ptFile.Open(path);
                if (!ret) { return null; }
                ret = ptFile.Read(sd);
                ptFile.Close();
                if (!ret) { return null; }
            }
            else if (type == "FIT") {
                GarminFitFile fitFile = new GarminFitFile();
                ret = fitFile.Open(path);
                if (!ret) { return null; }
                ret = fitFile.Read(sd);
                fitFile.Close();
                if (!ret) { return null; }
            }

            else {
                // ファイルフォーマットが該当なし
                return null;
            }

            return sd;
        }

        // 秒数を時間の文字列に変換（秒以下の小数点以下は四捨五入）
        public static string FormatTime(double sec)
        {
            // Rounds to whole seconds and pads every field to two digits.
            return FormatTime(sec, false);
        }

        public static string FormatTime(double sec, bool zeroSuppress)
        {
            int h, m, s;

            // 四捨五入
            int integer = (int)(sec + 0.5);

            // Split by integer division: 3725.6 s rounds to 3726, giving 1 h with 126 s left, then
            // 2 min and 6 s, shown as 01:02:06, or 1:02:06 when zero-suppressed.
            h = integer / 3600;
            integer -= h * 3600;
            m = integer / 60;
            integer -= m * 60;
            s = integer;

            string buf;
            if (zeroSuppress) {
                // Zero suppression drops leading zero fields: 65 s shows as 1:05 and 7 s as 7.
                if (h == 0 && m == 0) {
                    buf = String.Format("{0:d}", s);
                }
                else if (h == 0 && m != 0) {
                    buf = String.Format("{0:d}:{1:d2}", m, s);
                }
                else {
                    buf = String.Format("{0:d}:{1:d2}:{2:d2}", h, m, s);
                }
            }
            else {
                buf = String.Format("{0:d2}:{1:d2}:{2:d2}", h, m, s);
            }
            return buf;
        }

        // 日付DateTimeを文字列に変換
        public static string FormatDate(DateTime dt)
        {
            // The weekday label from dow follows the date in parentheses.
            return String.Format("{0:d4}/{1:d2}/{2:d2} ({3})", 
                dt.Year, dt.Month, dt.Day, dow[(int)dt.DayOfWeek]);
        }

        // 日時DateTimeを文字列に変換
        public static string FormatDateTime(DateTime dt)
        {
            return String.Format("{0:d4}/{1:d2}/{2:d2} ({3}) {4:d2}:{5:d2}:{6:d2}",
                dt.Year, dt.Month, dt.Day, dow[(int)dt.DayOfWeek], dt.Hour, dt.Minute, dt.Second);
        }

        // 時刻DateTimeを文字列に変換
        public static string FormatTime(DateTime dt)
        {
            // Time of day only, two digits per field; fractional seconds are dropped, not rounded.
            return String.Format("{0:d2}:{1:d2}:{2:d2}", dt.Hour, dt.Minute, dt.Second);
        }
    }
}
