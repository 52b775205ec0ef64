/*
 * Holds the values read for one sampling instant while a file is parsed, and remembers which of
 * them a record actually supplied. Each value setter stores the value and raises its own flag, so
 * Merge copies only what another point received for the same time, and Borrow fills cumulative
 * distance, altitude and position from the previous point where this one got none. Time, Timestamp
 * and IsValid are plain properties with no flag.
 */
using System;

namespace MorePower
{
    // サンプリングデータの1ポイント（ファイル読み込み時に使用）
    public class SamplingDataPoint
    {
        /// <summary>
        /// These defaults are what the getters return until a setter runs; Borrow writes the fields
        /// directly and so leaves the flags false.
        /// </summary>
        private double torq = 0.0;
        private double speed = 0.0;
        private int watt = 0;
        private double dist = 0.0;
        private int cadence = 0;
        private int hr = 0;
        private double altitude = 0.0;
        private int balance = -1;                       // 範囲外は無効
        private int temperature = Int32.MinValue;       // 無効

        // 値を受け取った項目
        private bool hasTorq, hasSpeed, hasWatt, hasDist, hasCadence, hasHr, hasAltitude, hasBalance, hasTemperature;

        /// <summary>
        /// The position starts as a fresh GpsPoint, whose IsValid Borrow and Merge test before
        /// replacing it.
        /// </summary>
        public SamplingDataPoint()
        {
            Time = 0.0;
            Timestamp = DateTime.MinValue;
            Position = new GpsPoint();
            IsValid = false;
        }

        public SamplingDataPoint(double time) : this()
        {
            Time = time;
        }

        public double Time { get; set; }           // 時刻[秒]
        public DateTime Timestamp { get; set; }     // 日時
        /// <summary>
        /// The setter is private, so only Borrow and Merge replace the position, each time with a
        /// new GpsPoint built from the other point's.
        /// </summary>
        public GpsPoint Position { get; private set; }  // 緯度、経度
        public bool IsValid { get; set; }

        /// <summary>
        /// Writing through a property counts as receiving the value even when it equals the
        /// default, since the flag is raised regardless of the value.
        /// </summary>
        public double Torq { get { return torq; } set { torq = value; hasTorq = true; } }                 // トルク[Nm]
        public double Speed { get { return speed; } set { speed = value; hasSpeed = true; } }             // スピード[km/h]
        public int Watt { get { return watt; } set { watt = value; hasWatt = true; } }                    // パワー[W]
        public double Dist { get { return dist; } set { dist = value; hasDist = true; } }                 // 距離[km]
        public int Cadence { get { return cadence; } set { cadence = value; hasCadence = true; } }        // ケイデンス
        public int Hr { get { return hr; } set { hr = value; hasHr = true; } }                            // 心拍数
        public double Altitude { get { return altitude; } set { altitude = value; hasAltitude = true; } } // 高度[m]
        public int Balance { get { return balance; } set { balance = value; hasBalance = true; } }        // 左右バランス
        public int Temperature { get { return temperature; } set { temperature = value; hasTemperature = true; } } // 温度

        /// <summary>
        /// A later point takes from the previous one the cumulative distance, altitude and
        /// position that it did not receive itself. The position is copied by value.
        /// </summary>
        public void Borrow(SamplingDataPoint prev)
        {
            // The previous point's fields are read directly, so its value is taken even if it was
            // itself borrowed. Because borrowing sets no flag here, a Merge that later uses this
            // point as its source does not copy the borrowed values.
            if (!hasDist) { dist = prev.dist; }
            if (!hasAltitude) { altitude = prev.altitude; }
            if (!Position.IsValid) { Position = new GpsPoint(prev.Position); }
        }

        /// <summary>
        /// A point with the same time takes every value the other point received.
        /// </summary>
        public void Merge(SamplingDataPoint other)
        {
            // The values go through the setters, so they also raise this point's flags; anything
            // the other point lacks keeps this point's value.
            if (other.hasTorq) { Torq = other.torq; }
            if (other.hasSpeed) { Speed = other.speed; }
            if (other.hasWatt) { Watt = other.watt; }
            if (other.hasDist) { Dist = other.dist; }
            if (other.hasCadence) { Cadence = other.cadence; }
            if (other.hasHr) { Hr = other.hr; }
            if (other.hasAltitude) { Altitude = other.altitude; }
            if (other.hasBalance) { Balance = other.balance; }
            if (other.hasTemperature) { Temperature = other.temperature; }
            if (other.Position.IsValid) { Position = new GpsPoint(other.Position); }
        }
    }
}
