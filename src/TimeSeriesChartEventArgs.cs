/*
 * Carries three change flags for a time-series chart event, each starting false so a handler sets
 * only the ones that apply.
 */
using System;

namespace MorePower
{
    public class TimeSeriesChartEventArgs : EventArgs
    {
        public TimeSeriesChartEventArgs()
        {
            this.SelectIndexChanged = false;
            this.SelectRangeChanged = false;
            this.ZoomChanged = false;
        }

        public bool SelectIndexChanged { get; set; }
        public bool SelectRangeChanged { get; set; }
        public bool ZoomChanged { get; set; }
    }

}
