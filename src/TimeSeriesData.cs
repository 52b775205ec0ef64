/*
 * Holds one dated, named and numbered series of samples as parallel time, distance, data and flag
 * arrays, plus display settings for visibility and pen colour. The time array sets the point
 * count, so the other arrays are accepted only when at least that long. Visible and PenColor raise
 * PropertyChanged only when the value differs, while Flag and SetData raise it on every accepted
 * assignment. Arrays are stored by reference.
 */
using System;
using System.Drawing;

namespace MorePower
{
    public class TimeSeriesData
    {
        private DateTime date;
        private string name;
        private int id;
        private TimeSeriesDataType type;
        private bool visible;
        private Color penColor;
        private double[] time;
        private double[] dist;
        private double[] data;
        private byte[] flag;
        private string tag;

        public TimeSeriesData(DateTime date, string name, int id, TimeSeriesDataType type)
        {
            this.date = date;
            this.name = name;
            this.id = id;
            this.type = type;

            this.visible = true;
            this.penColor = Color.White;
            this.time = null;
            this.dist = null;
            this.data = null;
            this.flag = null;
            this.tag = null;
        }

        public bool Visible
        {
            get { return visible; }
            set { 
                // Comparing first keeps a redundant assignment from notifying listeners.
                if (visible != value)
                {
                    visible = value;
                    OnPropertyChanged();
                }
            }
        }

        public Color PenColor
        {
            get { return penColor; }
            set
            {
                if (penColor != value)
                {
                    penColor = value;
                    OnPropertyChanged();
                }
            }
        }
        
        public DateTime Date
        {
            get { return date; }
        }
        
        public string Name
        {
            get { return name; }
        }
        
        public int Id
        {
            get { return id; }
        }

        public TimeSeriesDataType Type
        {
            get { return type; }
        }

        /// <summary>
        /// The point count comes from the time array alone; dist and data may be longer, and their
        /// extra entries lie beyond it.
        /// </summary>
        public int NumPoints
        {
            get { return time.Length; }
        }

        public double[] Time
        {
            get { return time; }
        }

        public double[] Dist
        {
            get { return dist; }
        }

        public double[] Data
        {
            get { return data; }
        }

        public byte[] Flag
        {
            get { return flag; }
            set {
                // A shorter array is ignored without an event, e.g. 99 flags against 100 times
                // leaves flag unchanged.
                if (value.Length < time.Length) return;
                flag = value;           
                // This fires even when the same array is assigned again.
                OnPropertyChanged();
            }
        }

        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public void SetData(double[] time, double[] dist, double[] data, byte[] flag)
        {
            // Flag may be null and is not length-checked, unlike the other three arrays.
            if (time == null || dist == null || data == null) return;
            // For example, 100 times with 100 distances and 120 data values is accepted, while 99
            // distances rejects the whole call with no event.
            if (dist.Length < time.Length || data.Length < time.Length) return;

            this.time = time;
            this.dist = dist;
            this.data = data;
            // The caller's arrays are kept by reference, so later edits to them show here without
            // an event.
            this.flag = flag;

            OnPropertyChanged();
        }

        public void SetData(double[] time, double[] dist, int[] data, byte[] flag)
        {
            if (time == null || dist == null || data == null) return;
            if (dist.Length < time.Length || data.Length < time.Length) return;

            this.time = time;
            this.dist = dist;
            // Each int is copied into a new double array of the full input length, not trimmed to
            // the time length.
            this.data = new double[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                this.data[i] = data[i];
            }
            this.flag = flag;

            OnPropertyChanged();

        }

        public event EventHandler PropertyChanged;

        private void OnPropertyChanged()
        {
            if (PropertyChanged != null)
            {
                // Listeners receive null event data and must read the changed values from the
                // sender.
                PropertyChanged(this, null);
            }
        }
    }
}
