/*
 * Turns an FTP value into six power boundaries at 55, 75, 90, 105, 120 and 150 percent and a
 * sweet-spot band at 88 to 94 percent, each rounded to the nearest watt and recomputed whenever
 * FTP changes.
 */
namespace MorePower
{
    public class PowerLevel
    {
        private int ftp;
        private int[] watt = new int[6];
        private int[] ss = new int[2];

        public PowerLevel(int ftp)
        {
            this.ftp = ftp;
            CalcWatt();
        }

        /// <summary>
        /// FTPを設定、または取得する
        /// </summary>
        public int Ftp
        {
            get { return ftp; }
            set
            {
                // Zero or negative values are ignored and the old boundaries are kept.
                if (value <= 0)
                {
                    return;
                }
                ftp = value;
                CalcWatt();
            }
        }

        /// <summary>
        /// 指定されたレベルに対応するワットを得る
        /// </summary>
        /// <param name="level">レベル(1-6)</param>
        public int GetWatt(int level)
        {
            // Level 1 maps to index 0, and a level outside 1 to 6 throws IndexOutOfRangeException.
            return this.watt[level - 1];
        }


        /// <summary>
        /// 指定されたワットに対応するレベルを得る
        /// </summary>
        /// <param name="w">ワット</param>
        /// <returns>ワットに相当するレベル(1-7)</returns>
        public int GetLevel(int w)
        {
            int i;

            // Returns one plus the index of the first boundary at or above w, or 7 past the last.
            // With FTP 250 the boundaries are 138, 188, 225, 263, 300 and 375, so 200 gives 3, 138
            // gives 1 and 400 gives 7.
            for (i = 0; i < watt.Length; i++)
            {
                if (w <= watt[i])
                {
                    break;
                }
            }
            return i + 1;
        }

        /// <summary>
        /// スイートスポットの下限
        /// </summary>
        public int SweetSpotMin
        {
            get { return this.ss[0]; }
        }

        /// <summary>
        /// スイートスポットの上限
        /// </summary>
        public int SweetSpotMax
        {
            get { return this.ss[1]; }
        }

        /// <summary>
        /// 指定されたワットがスイートスポットの範囲内ならtrue
        /// </summary>
        /// <param name="w">ワット</param>
        public bool IsSweetSpot(int w)
        {
            return w >= ss[0] && w <= ss[1];
        }

        private void CalcWatt()
        {
            watt[0] = (int)(ftp * 55d / 100d + 0.5);
            watt[1] = (int)(ftp * 75d / 100d + 0.5);
            watt[2] = (int)(ftp * 90d / 100d + 0.5);
            watt[3] = (int)(ftp * 105d / 100d + 0.5);
            watt[4] = (int)(ftp * 120d / 100d + 0.5);
            watt[5] = (int)(ftp * 150d / 100d + 0.5);

            // For FTP 250 the band is 220 to 235, and IsSweetSpot includes both ends.
            ss[0] = (int)(ftp * 88d / 100d + 0.5);
            ss[1] = (int)(ftp * 94d / 100d + 0.5);
        }
    }
}
