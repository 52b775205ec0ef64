using System;

namespace MorePower
{
    // 緯度、経度
    public class GpsPoint
    {
        public GpsPoint()
        {
            Latitude = 0.0;
            Longitude = 0.0;
        }

        public GpsPoint(GpsPoint src)
        {
            Latitude = src.Latitude;
            Longitude = src.Longitude;
        }

        public double Latitude { get; set; }    // 緯度[度]
        public double Longitude { get; set; }   // 経度[度]

        /// <summary>
        /// 0/0 is what the readers leave for a point without a position.
        /// </summary>
        public bool IsValid
        {
            get { return Latitude != 0.0 || Longitude != 0.0; }
        }
    }
}
