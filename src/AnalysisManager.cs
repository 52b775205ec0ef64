/*
 * Computes per-ride analysis results and later combines them for any chosen set of rides. Callers
 * set the flags, run Analyze once per ride, then query GetAnalysisData or GetPowerDistribution
 * with a SortedList of rides. Rides that were never analysed are skipped by those queries. Samples
 * are loaded on demand inside Analyze.
 */
using System;
using System.Collections.Generic;

namespace MorePower
{
    /// <summary>
    /// Analyses a user's rides one at a time (AnalysisProgressForm calls Analyze for each ride)
    /// and keeps each ride's AnalysisData in memory. The flags choose what Analyze computes.
    /// </summary>
    public class AnalysisManager
    {
        /// <summary>
        /// One entry per ride that has gone through Analyze; analysing the same ride again updates
        /// that entry.
        /// </summary>
        private Dictionary<SamplingData, AnalysisData> dataset = new Dictionary<SamplingData, AnalysisData>();

        public AnalysisManager(User user)
        {
            PowerDistributionTime = false;
            MMP = false;
            PowerDistribution = false;
            LoadData = false;
        }

        public bool PowerDistributionTime { get; set; }    // パワーレベルごとの時間
        public bool MMP { get; set; }                      // 最大平均パワー
        public bool PowerDistribution { get; set; }        // パワー分布
        public bool LoadData { get; set; }                 // 測定データの読み込み

        public int NumAnalysisData
        {
            get { return dataset.Count; }
        }

        // 1件のデータを解析する
        public void Analyze(SamplingData data)
        {
            // Samples are read only when some flag needs them and none are loaded yet; the
            // LoadData flag on its own only forces this load.
            bool needSamples = LoadData || PowerDistributionTime || MMP || PowerDistribution;
            if (needSamples && data.NumPoints == 0)
            {
                data.LoadData();
            }

            // A part computed by an earlier call stays until it is computed again.
            AnalysisData ad;
            if (!dataset.TryGetValue(data, out ad))
            {
                ad = new AnalysisData();
                dataset[data] = ad;
            }
            // These totals are refreshed on every call, whatever the flags.
            ad.Date = data.Date;
            ad.TotalTime = data.TotalTime;
            ad.TotalDistance = data.TotalDistance;
            ad.TotalKj = data.KiloJoule;
            ad.TotalTss = data.Tss;
            ad.Name = data.Name;

            int[] watt = data.Watt;
            // Without a power array n is 0, so the per-sample loops below add nothing.
            int n = (watt == null) ? 0 : data.NumPoints;

            if (PowerDistributionTime)
            {
                // L1～L7はインデックス0～6、スイートスポットはインデックス7
                PowerLevel powerLevel = new PowerLevel(data.Ftp);
                double[] pdt = ad.PowerDistributionTime;
                Array.Clear(pdt, 0, pdt.Length);
                for (int i = 0; i < n; i++)
                {
                    // Each sample adds one TimeInterval to its level's slot; for example, 600
                    // samples at 1 s in L2 add 600 s to pdt[1].
                    pdt[powerLevel.GetLevel(watt[i]) - 1] += data.TimeInterval;
                    if (powerLevel.IsSweetSpot(watt[i]))
                    {
                        // A sweet-spot sample is counted twice, once in its level and once in slot
                        // 7, so the eight slots can add up to more than the ride's time.
                        pdt[7] += data.TimeInterval;
                    }
                }
            }

            if (MMP)
            {
                double[] mmp = ad.MMP;
                Array.Clear(mmp, 0, mmp.Length);
                for (int i = 0; i < AnalysisData.MMPTime.Length; i++)
                {
                    // The range is reset to the whole ride for each duration because the call
                    // takes start and end by ref.
                    int start = 0;
                    int end = n - 1;
                    double power = data.GetMaxAvgWattByCount(AnalysisData.MMPTime[i], ref start, ref end);
                    // A result of 0 or less leaves the cleared 0.
                    if (power > 0.0)
                    {
                        mmp[i] = power;
                    }
                }
            }

            if (PowerDistribution)
            {
                // 1W単位のヒストグラム（サンプル数）
                int maxWatt = 0;
                for (int i = 0; i < n; i++)
                {
                    if (watt[i] > maxWatt) { maxWatt = watt[i]; }
                }
                ad.MaxWatt = maxWatt;
                // One bin per watt from 0 to the ride's peak; for example, a peak of 850 W gives
                // 851 bins.
                ad.Watt = new int[maxWatt + 1];
                for (int i = 0; i < n; i++)
                {
                    ad.Watt[watt[i]]++;
                }
            }
        }

        // 指定されたデータの解析結果を集計する
        public AnalysisData GetAnalysisData(SortedList<DateTime, SamplingData> rides)
        {
            AnalysisData result = new AnalysisData();
            AnalysisData ad;

            foreach (SamplingData data in rides.Values)
            {
                if (dataset.TryGetValue(data, out ad))
                {
                    result.Merge(ad);
                }
            }
            // The start and end dates come from the rides at the first and last keys, which are
            // the earliest and latest given, whether or not they were analysed.
            if (rides.Count > 0)
            {
                result.StartDate = rides.Values[0].Date;
                result.EndDate = rides.Values[rides.Count - 1].Date;
            }

            return result;
        }

        // 指定されたデータのパワー分布をwattUnit[W]単位で合計する
        public int[] GetPowerDistribution(SortedList<DateTime, SamplingData> rides, int wattUnit)
        {
            AnalysisData ad;
            int maxWatt = 0;

            foreach (SamplingData data in rides.Values)
            {
                if (dataset.TryGetValue(data, out ad) && ad.Watt != null && ad.MaxWatt > maxWatt)
                {
                    maxWatt = ad.MaxWatt;
                }
            }

            // Each ride's histogram is at most the largest peak plus one long, so w / wattUnit
            // stays inside pd. For example, a peak of 850 with wattUnit 25 gives 35 bins, and 849
            // W falls into bin 33.
            int[] pd = new int[maxWatt / wattUnit + 1];
            foreach (SamplingData data in rides.Values)
            {
                if (dataset.TryGetValue(data, out ad) && ad.Watt != null)
                {
                    for (int w = 0; w < ad.Watt.Length; w++)
                    {
                        pd[w / wattUnit] += ad.Watt[w];
                    }
                }
            }

            return pd;
        }

        // グラフの縦軸の最大値
        public static int GetMaxPowerDistribution(int[] pd, int n)
        {
            // Only the first n entries count; the result is 0 when n is 0 or all counts are 0.
            int max = 0;
            for (int i = 0; i < n; i++)
            {
                if (pd[i] > max) { max = pd[i]; }
            }
            return max;
        }
    }
}
