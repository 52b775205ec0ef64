/*
 * Holds a lap's date, total time and total distance, plus an inclusive Start..End index range and
 * an ordered list of track ranges. Tracks are appended with AddTrack and read back by position.
 * The default constructor leaves both ranges at 0..0, which counts as one item.
 */
using System;
using System.Collections.Generic;

namespace MorePower
{
    public class LapInfo
    {
        List<TrackInfo> tracks = new List<TrackInfo>();

        public LapInfo()
        {
            Start = 0;
            End = 0;
            Date = new DateTime();
            TotalTime = 0;
            TotalDistance = 0;
        }

        public int Start { get; set; }

        public int End { get; set; }

        public DateTime Date { get; set; }

        public double TotalTime { get; set; }

        public double TotalDistance { get; set; }

        public int NumData
        {
            get
            {
                if (Start > End)
                {
                    return 0;
                }

                // The range is inclusive. Start 5 and End 9 give 5 items, and Start equal to End
                // gives 1.
                return End - Start + 1;
            }
        }

        public int NumTracks
        {
            get
            {
                return tracks.Count;
            }
        }

        public TrackInfo GetTrackInfo(int i)
        {
            // The index i must be between 0 and NumTracks - 1, or the List indexer throws
            // ArgumentOutOfRangeException.
            return tracks[i];
        }

        public void AddTrack(TrackInfo track)
        {
            tracks.Add(track);
        }
    }
}
