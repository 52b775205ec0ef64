/*
 * Holds totals for one training or for several merged together: time, distance, kJ, TSS, a count,
 * a name, a maximum watt value and a watt array, plus two arrays that are allocated lazily. Merge
 * folds another instance in by summing the totals, keeping the larger value in each MMP slot and
 * adding up the power distribution buckets. Both arrays stay null until their property is read or
 * a merged source has them, which HaveMMP and HavePowerDistributionTime report.
 */
using System;
using System.Windows.Forms;

namespace MorePower
{
	public class AnalysisData
	{
		/// <summary>
		/// Shared by all instances; the MMP array gets one slot per entry, so it has four.
		/// </summary>
		private static readonly int[] mmpTime = new int[] { 5, 60, 300, 1200 };
        private double[] powerDistributionTime;
        private double[] mmp;

		public AnalysisData()
		{
			StartDate = new DateTime();
			EndDate = new DateTime();
			TotalTime = 0.0;
			TotalDistance = 0.0;
			TotalKj = 0.0;
			TotalTss = 0.0;
			NumTrainings = 0;
			Name = "";
			MaxWatt = 0;
			Watt = null;
		}


		public DateTime StartDate { get; set; }
		public DateTime EndDate { get; set; }
		public double TotalTime { get; set; }
		public double TotalDistance { get; set; }
		public double TotalKj { get; set; }
		public double TotalTss { get; set; }
		public int NumTrainings { get; set; }
		public string Name { get; set; }
		public int MaxWatt { get; set; }
		public int[] Watt { get; set; }

		/// <summary>
		/// Setting Date collapses the range to a single point by setting both start and end;
		/// reading it returns only the start.
		/// </summary>
		public DateTime Date {
			get {
				return StartDate;
			}
			set {
				StartDate = value;
				EndDate = value;
			}
		}

		public static int[] MMPTime {
			get {
				return mmpTime;
			}

		}

		/// <summary>
		/// Reading this allocates a zero-filled array if none exists, so HaveMMP turns true after
		/// the first read.
		/// </summary>
		public double[] MMP {
			get {
                if ( mmp == null ) {
                    AllocMMP();
                }
				return mmp;
			}
		}

        public double[] PowerDistributionTime {
            get {
                if ( powerDistributionTime == null ) {
                    AllocPowerDistributionTime();
                }
                return powerDistributionTime;
            }
        }

        public bool HaveMMP {
            get {
                return mmp != null;
            }
        }

        public bool HavePowerDistributionTime {
            get {
                return powerDistributionTime != null;
            }
        }


		public void Merge(AnalysisData ad)
		{
			TotalTime += ad.TotalTime;
			TotalDistance += ad.TotalDistance;
			TotalKj += ad.TotalKj;
			TotalTss += ad.TotalTss;
			// Counts one per call even if ad already holds several trainings. The name survives
			// only while exactly one training has been merged.
			NumTrainings++;
			if(NumTrainings > 1) {
				Name = "";
			} else {
				Name = ad.Name;
			}

            // Checking HaveMMP first keeps the getter from allocating in ad. Example: {200,150}
            // merged with {180,170} gives {200,170}.
            if ( ad.HaveMMP ) {
                AllocMMP();
                for ( int i = 0; i < mmp.Length; i++ ) {
                    if ( ad.MMP[i] > mmp[i] ) mmp[i] = ad.MMP[i];
                }
            }
            if ( ad.HavePowerDistributionTime ) {
                AllocPowerDistributionTime();
                for ( int i = 0; i < powerDistributionTime.Length; i++ ) {
                    powerDistributionTime[i] += ad.PowerDistributionTime[i];
                }
            }
		}

        private void AllocMMP()
        {
            // Returning early keeps existing values, so repeated merges accumulate instead of
            // resetting.
            if ( mmp != null ) return;
            mmp = new double[mmpTime.Length];
            for ( int i = 0; i < mmp.Length; i++ ) {
                mmp[i] = 0.0;
            }
        }

        private void AllocPowerDistributionTime()
        {
            if ( powerDistributionTime != null ) return;
            // The length is fixed at eight for every instance, so Merge can add the buckets index
            // by index.
            powerDistributionTime = new double[8];
            for ( int i = 0; i < powerDistributionTime.Length; i++ ) {
                powerDistributionTime[i] = 0.0;
            }
        }
	}
}
