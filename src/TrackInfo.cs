/*
 * Describes one track as an inclusive Start..End index range whose size NumData reports.
 */
namespace MorePower
{
    public class TrackInfo
    {
        public TrackInfo()
        {
            Start = 0;
            End = 0;
        }

        public int Start { get; set; }

        public int End { get; set; }

        public int NumData
        {
            get
            {
                if (Start > End)
                {
                    return 0;
                }

                // Start 3 and End 7 give 5, and the default 0..0 gives 1.
                return End - Start + 1;
            }
        }
    }
}
