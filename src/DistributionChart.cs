/*
 * Draws a histogram control with a plot area, axis labels, optional shaded bands for power levels
 * or zones, grid lines and the bars. Callers fill it with SetData, which makes value bins that are
 * unit wide, or with SetZoneData, which makes one labelled bar per zone. Every setter stores its
 * state, sets the redraw flag and invalidates. OnPaint rebuilds the cached bitmap through Draw
 * only while that flag is set. Draw also recomputes rcArea, which OnMouseDown later uses to turn a
 * click into a bin index. Clicks and the Left and Right keys move the selected bin and raise
 * SelectedIndexChanged, but not in zone mode.
 */
namespace MorePower
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class DistributionChart : Control
    {
        /// <summary>
        /// Source of the six watt boundaries for the L1 to L7 bands; these bands win over hrZone
        /// when both are set.
        /// </summary>
        private PowerLevel powerLevel;
        /// <summary>
        /// Zone boundaries on the horizontal value scale, read up to five entries; a zero ends the
        /// list early.
        /// </summary>
        private int[] hrZone;

        /// <summary>
        /// Number of horizontal-axis values that each bin in data covers, so bin i spans i*unit up
        /// to (i+1)*unit.
        /// </summary>
        private int unit = 1;
        private int[] data;
        private int numData;
        private int horzMin;
        private int horzMax = 100;
        private int vertMin;
        private int vertMax = 1000;
        /// <summary>
        /// Percentage of the data total that the top of the vertical axis stands for; it is printed
        /// as the top label.
        /// </summary>
        private double vertScale;
        private Color barColor = Color.Red;
        private Color selectedColor = Color.Cyan;
        private string horzUnitText = "W";
        private int horzScaleUnit = 50;
        private string[] zoneLabels;

        /// <summary>
        /// Index of the highlighted bin; -1 means no bin is highlighted.
        /// </summary>
        private int selectedIndex = -1;

        /// <summary>
        /// When true, the next OnPaint redraws the whole chart into bmp; otherwise the cached image
        /// is only copied to the screen.
        /// </summary>
        private bool redraw = true;
        private bool zoneMode;

        /// <summary>
        /// Off-screen image of the last drawn chart, rebuilt whenever the client size changes.
        /// </summary>
        private Bitmap bmp;
        /// <summary>
        /// Plot rectangle from the last Draw, which is the client area minus the label margins;
        /// OnMouseDown maps clicks through it.
        /// </summary>
        private Rectangle rcArea;

        private IContainer components;

        public event EventHandler SelectedIndexChanged;

        public Color BarColor
        {
            set
            {
                if (barColor != value)
                {
                    barColor = value;
                    this.redraw = true;
                    this.Invalidate();
                }
            }
        }

        public Color SelectedColor
        {
            set
            {
                if (selectedColor != value)
                {
                    selectedColor = value;
                    this.redraw = true;
                    this.Invalidate();
                }
            }
        }

        public string HorzUnitText
        {
            set
            {
                horzUnitText = value;
                this.redraw = true;
                this.Invalidate();
            }
        }

        public int HorzScaleUnit
        {
            set
            {
                horzScaleUnit = value;
                this.redraw = true;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Setting this in code repaints but raises no SelectedIndexChanged; only mouse and key
        /// input raise that event.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return this.selectedIndex;
            }
            set
            {
                this.selectedIndex = value;
                this.redraw = true;
                this.Invalidate();
            }
        }

        public PowerLevel PowerLevel
        {
            set
            {
                powerLevel = value;
                this.redraw = true;
                this.Invalidate();
            }
        }

        public int[] HrZone
        {
            set
            {
                hrZone = value;
                this.redraw = true;
                this.Invalidate();
            }
        }

        public DistributionChart()
        {
            InitializeComponent();
            this.SelectedIndex = -1;
        }

        /// <summary>
        /// Ignores the call and keeps the old data when data is null or numData exceeds its length.
        /// It stores a reference to the caller's array, not a copy. vertMax is a count, and
        /// vertScale turns it into a share of the total: with vertMax 50 and bins that sum to 200,
        /// the top label reads 25.0.
        /// </summary>
        public void SetData(int[] data, int numData, int unit, int horzMin, int horzMax, int vertMin, int vertMax)
        {
            int i;

            if (data == null || numData > data.Length)
            {
                return;
            }
            this.data = data;
            this.numData = numData;
            this.unit = unit;
            this.horzMin = horzMin;
            this.horzMax = horzMax;
            this.vertMin = vertMin;
            this.vertMax = vertMax;

            int sum = 0;
            for (i = 0; i < numData; i++)
            {
                sum += data[i];
            }
            // An all-zero or empty data set would divide by zero, so the scale falls back to 0.
            if (sum > 0)
            {
                vertScale = (double)vertMax / sum * 100.0;
            }
            else
            {
                vertScale = 0.0;
            }

            zoneMode = false;

            this.redraw = true;
            this.Invalidate();
        }

        /// <summary>
        /// Lays out numData equal slots with zone labels, and fixes the vertical range at 0 to the
        /// largest count so the tallest bar fills the height. For data {10, 30, 60}, the sum is 100
        /// and the maximum is 60, so the top of the axis reads 60.0.
        /// </summary>
        public void SetZoneData(int[] data, int numData, string[] labels)
        {
            int i;

            if (data == null || numData > data.Length)
            {
                return;
            }
            this.data = data;
            this.numData = numData;
            this.zoneLabels = labels;

            int sum = 0;
            int maxData = 0;
            for (i = 0; i < numData; i++)
            {
                sum += data[i];
                if (data[i] > maxData)
                {
                    maxData = data[i];
                }
            }
            if (sum > 0)
            {
                vertScale = (double)maxData / sum * 100.0;
            }
            else
            {
                vertScale = 0.0;
            }


            this.unit = 1;
            this.horzMin = 0;
            // In zone mode these ranges only feed the early-return check in Draw; bar positions
            // come from the slot layout instead.
            this.horzMax = numData;
            this.vertMin = 0;
            this.vertMax = maxData;

            zoneMode = true;

            this.redraw = true;
            this.Invalidate();
        }

        /// <summary>
        /// Handlers receive the chart as sender and null in place of EventArgs.
        /// </summary>
        private void OnSelectIndexChanged()
        {
            if (this.SelectedIndexChanged != null)
            {
                this.SelectedIndexChanged(this, null);
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            Rectangle rc = this.ClientRectangle;
            // A missing or resized bitmap is replaced and forces a full redraw, because its old
            // contents no longer fit the client area.
            if (bmp == null || bmp.Size != rc.Size)
            {
                if (bmp != null)
                {
                    bmp.Dispose();
                }
                bmp = new Bitmap(rc.Size.Width, rc.Size.Height, pe.Graphics);
                this.redraw = true;
            }
            Graphics g = Graphics.FromImage(bmp);
            if (this.redraw)
            {
                this.Draw(g, rc);
                this.redraw = false;
            }
            // The cached image is copied even when nothing was redrawn, so plain invalidations
            // such as exposure stay cheap.
            pe.Graphics.DrawImage(bmp, new Point(0, 0));
            g.Dispose();
        }

        /// <summary>
        /// Paints the chart in layers in a fixed order: background, axes and labels, then the
        /// power-level or zone bands, then grid lines, then the bars. Each later layer covers the
        /// earlier ones. Along the way it sets rcArea. All coordinates come from integer linear
        /// interpolation, rcArea.Left + rcArea.Width * (value - horzMin) / (horzMax - horzMin).
        /// </summary>
        private void Draw(Graphics g, Rectangle rcClient)
        {
            int i;
            int x, y, x1, y2;
            Rectangle rc;
            Font font = new Font("ＭＳ ゴシック", 10.0f, FontStyle.Regular);
            SolidBrush brushText = new SolidBrush(Color.Black);
            StringFormat sf = new StringFormat();
            SizeF size;

            string text;
            double pt;


            Pen penText = new Pen(Color.Black);
            Pen penLine = new Pen(Color.LightGray);


            int n;

            SolidBrush brushWhite = new SolidBrush(Color.White);
            g.FillRectangle(brushWhite, rcClient);
            brushWhite.Dispose();

            // Areaをマージンを除いて描画領域設定する

            // 下のスケールの分を減らしておく
            int yBottom = (int)((10.0 / 72) * g.DpiY + 0.5);
            // This reserves a label row under the axis: 10 points converted to pixels at the
            // device resolution, plus the 5-pixel gap that the labels are drawn below. At 96 DPI
            // that is (int)(13.33 + 0.5) = 13, plus 5, for 18 pixels.
            yBottom += 5;
            rcArea = rcClient;
            if (rcArea.Height >= yBottom)
            {
                rcArea.Height -= yBottom;
            }
            // 左のスケールの分を減らしておく
            // スケールは 000.0% としておく

            text = "000.0";
            // The left margin is as wide as a sample percentage label, so labels drawn
            // right-aligned at rcArea.Left - 1 fit inside the client area.
            size = g.MeasureString(text, font);
            x = (int)(size.Width + 0.5);
            rcArea.X += x;
            rcArea.Width -= x;

            // 縦軸
            g.DrawLine(penText, rcArea.Left - 1, rcArea.Bottom, rcArea.Left - 1, rcArea.Top);

            text = string.Format("{0:f1}", vertScale);
            sf.Alignment = StringAlignment.Far;
            sf.LineAlignment = StringAlignment.Near;
            g.DrawString(text, font, brushText, rcArea.Left - 1, rcArea.Top, sf);

            text = "0";
            sf.Alignment = StringAlignment.Far;
            sf.LineAlignment = StringAlignment.Far;
            g.DrawString(text, font, brushText, rcArea.Left - 1, rcArea.Bottom, sf);

            text = "%";
            sf.Alignment = StringAlignment.Far;
            sf.LineAlignment = StringAlignment.Center;
            g.DrawString(text, font, brushText, rcArea.Left - 1, rcArea.Top + (rcArea.Height / 2), sf);

            // 横軸
            g.DrawLine(penText, rcArea.Left, rcArea.Bottom, rcArea.Right, rcArea.Bottom);
            if (zoneMode)
            {
                // Each label is centred in its slot, at (2i+1)/(2n) of the width. A tick marks
                // each inner slot boundary; the first slot has no tick on its left edge.
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Near;
                for (i = 0; i < numData; i++)
                {
                    if (zoneLabels != null && i < zoneLabels.Length)
                    {
                        x = rcArea.Left + (rcArea.Width * ((i * 2 + 1)) / (numData * 2));
                        g.DrawString(zoneLabels[i], font, brushText, x, rcArea.Bottom + 5, sf);
                    }
                    if (i > 0)
                    {
                        x = rcArea.Left + (rcArea.Width * i / numData);
                        g.DrawLine(penText, x, rcArea.Bottom, x, rcArea.Bottom + 5);
                    }
                }
            }
            else
            {
                text = string.Format("{0}{1}", horzMin, horzUnitText);
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Near;
                g.DrawString(text, font, brushText, rcArea.Left, rcArea.Bottom + 5, sf);

                size = g.MeasureString(text, font);
                // pt tracks the right edge of the last label drawn. A later label is drawn only
                // when its left edge lies past pt, so crowded labels are skipped, but every tick
                // is still drawn.
                pt = rcArea.Left + size.Width / 2;

                for (i = (horzMin + horzScaleUnit); i <= horzMax; i += horzScaleUnit)
                {
                    text = string.Format("{0}", i);
                    x = rcArea.Left + (rcArea.Width * (i - horzMin) / (horzMax - horzMin));
                    size = g.MeasureString(text, font);
                    if (x - (size.Width / 2) > pt)
                    {
                        g.DrawString(text, font, brushText, x, rcArea.Bottom + 5, sf);
                        pt = x + size.Width / 2;
                    }
                    g.DrawLine(penText, x, rcArea.Bottom, x, rcArea.Bottom + 5);
                }
            }

            //-------------------------------------------------
            // DistributionChartにパワーレベルを表示する
            if (!zoneMode && powerLevel != null)
            {
                // Draws seven alternating white and pale bands labelled L1 to L7. Each boundary is
                // GetWatt(i + 1) plus one pixel, and the seventh band runs to the right edge. The
                // loop stops as soon as a boundary reaches horzMax.
                SolidBrush wbrush = new SolidBrush(Color.White);
                SolidBrush lbrush = new SolidBrush(Color.FromArgb(255, 255, 192));
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Near;

                x = rcArea.Left;
                for (i = 0; i < 7; i++)
                {
                    x1 = x;
                    if (i == 6)
                    {
                        n = horzMax;
                        x = rcArea.Right;
                    }
                    else
                    {
                        n = powerLevel.GetWatt(i + 1);
                        x = rcArea.Left + (rcArea.Width * (n - horzMin) / (horzMax - horzMin));
                        x += 1;
                    }
                    rc = new Rectangle(x1, rcArea.Top, x - x1, rcArea.Height);
                    if (i % 2 == 0)
                    {
                        g.FillRectangle(wbrush, rc);
                    }
                    else
                    {
                        g.FillRectangle(lbrush, rc);
                    }
                    text = string.Format("L{0}", i + 1);
                    g.DrawString(text, font, brushText, rc.Left, rc.Top, sf);

                    if (n >= horzMax)
                    {
                        break;
                    }

                }
                // Two grey lines mark the sweet spot. The upper line goes at the right edge of the
                // SweetSpotMax value's pixel span. With a width of 400 and a range of 0 to 100,
                // each watt is 4 pixels, so SweetSpotMax 80 maps to Left+320, the next value maps
                // to Left+324, and the line goes at Left+323.
                n = powerLevel.SweetSpotMin;
                x = rcArea.Left + (rcArea.Width * (n - horzMin) / (horzMax - horzMin));
                g.DrawLine(penLine, x, rcArea.Bottom, x, rcArea.Top);

                n = powerLevel.SweetSpotMax;
                x = rcArea.Left + (rcArea.Width * (n - horzMin) / (horzMax - horzMin));
                n = powerLevel.SweetSpotMax + 1;
                x1 = rcArea.Left + (rcArea.Width * (n - horzMin) / (horzMax - horzMin));

                if (x1 > x)
                {
                    x = x1 - 1;
                }
                g.DrawLine(penLine, x, rcArea.Bottom, x, rcArea.Top);

                wbrush.Dispose();
                lbrush.Dispose();
            }

            //-------------------------------------------------
            // DistributionChartにパワーゾーンの帯を表示できる
            else if (!zoneMode && hrZone != null)
            {
                // Draws up to five alternating bands labelled Z1 to Z5. Each band ends one pixel
                // past hrZone[i]. Unless an earlier entry is zero or reaches horzMax, the code
                // reads hrZone[0] to hrZone[4].
                SolidBrush wbrush = new SolidBrush(Color.White);
                SolidBrush lbrush = new SolidBrush(Color.FromArgb(255, 208, 208));
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Near;

                x = rcArea.Left;

                for (i = 0; i < 5; i++)
                {
                    n = hrZone[i];

                    // 0が指定されるとグループ化しない
                    if (n == 0)
                    {
                        break;
                    }

                    //=========================
                    x1 = x;
                    x = rcArea.Left + (rcArea.Width * (n - horzMin) / (horzMax - horzMin));
                    x += 1;

                    rc = new Rectangle(x1, rcArea.Top, x - x1, rcArea.Height);

                    if (i % 2 == 0)
                    {
                        g.FillRectangle(wbrush, rc);
                    }
                    else
                    {
                        g.FillRectangle(lbrush, rc);
                    }
                    text = string.Format("Z{0}", i + 1);
                    g.DrawString(text, font, brushText, rc.Left, rc.Top, sf);

                    if (n >= horzMax)
                    {
                        break;
                    }
                }

                if (i >= 5)
                {
                    // After five full bands, i is 5 and the rest of the plot up to the right edge
                    // is filled in the tinted colour without a label.
                    rc = new Rectangle(x, rcArea.Top, rcArea.Right - x, rcArea.Height);
                    // 最後の帯
                    g.FillRectangle(lbrush, rc);
                }
                wbrush.Dispose();
                lbrush.Dispose();

            }

            // 横軸の目盛
            for (i = 1; i < 10; i++)
            {
                // Grid lines are drawn after the bands so they stay visible on top of the fills.
                y = rcArea.Bottom - (rcArea.Height * i / 10);
                g.DrawLine(penLine, rcArea.Left, y, rcArea.Right, y);
            }

            brushText.Dispose();
            font.Dispose();
            sf.Dispose();

            penText.Dispose();
            penLine.Dispose();

            // Without data or with an empty range, the bars are skipped; this also keeps the
            // divisions below from dividing by zero.
            if (numData == 0 || vertMin >= vertMax || horzMin >= horzMax)
            {
                return;
            }

            if (zoneMode)
            {
                // Zone bars use the bar colour at alpha 192. Each bar is three quarters of its
                // slot wide and centred in the slot. With a width of 400 and 4 zones, wid is 75,
                // zone 0 is centred at Left+50, and its bar spans Left+13 to Left+88.
                SolidBrush brushZoneLine = new SolidBrush(Color.FromArgb(192, barColor));
                int wid = rcArea.Width * 3 / 4 / numData;
                for (i = 0; i < numData; i++)
                {
                    y2 = rcArea.Bottom;
                    y = rcArea.Bottom - (rcArea.Height * (data[i] - vertMin) / (vertMax - vertMin));

                    x = rcArea.Left + (rcArea.Width * ((i * 2 + 1)) / (numData * 2));
                    x -= wid / 2;

                    x1 = x + wid;

                    rc = new Rectangle(x, y, x1 - x, y2 - y);
                    // A bar narrower than one pixel is widened to one, so it still shows when
                    // there are more bins than pixels.
                    if (rc.Width == 0)
                    {
                        rc.Width += 1;
                    }
                    g.FillRectangle(brushZoneLine, rc);
                }
                brushZoneLine.Dispose();
            }
            else
            {
                SolidBrush brushSelected = new SolidBrush(selectedColor);
                SolidBrush brushLine = new SolidBrush(barColor);
                for (i = 0; i < numData; i++)
                {
                    y2 = rcArea.Bottom;
                    y = rcArea.Bottom - (rcArea.Height * (data[i] - vertMin) / (vertMax - vertMin));
                    // Bin i covers values i*unit up to (i+1)*unit, so neighbouring bins share an
                    // edge pixel with no gap between them.
                    x = rcArea.Left + (rcArea.Width * ((i * unit) - horzMin) / (horzMax - horzMin));
                    x1 = rcArea.Left + (rcArea.Width * (((i + 1) * unit) - horzMin) / (horzMax - horzMin));

                    rc = new Rectangle(x, y, x1 - x, y2 - y);
                    if (rc.Width == 0)
                    {
                        rc.Width += 1;
                    }
                    g.FillRectangle(brushLine, rc);
                }

                // The selected bin is painted again in selectedColor after all bars, so it sits on
                // top of the normal colour.
                if (selectedIndex >= 0 && selectedIndex < numData)
                {
                    i = this.SelectedIndex;
                    y2 = rcArea.Bottom;
                    y = rcArea.Bottom - (rcArea.Height * (data[i] - vertMin) / (vertMax - vertMin));
                    x = rcArea.Left + (rcArea.Width * ((i * unit) - horzMin) / (horzMax - horzMin));
                    x1 = rcArea.Left + (rcArea.Width * (((i + 1) * unit) - horzMin) / (horzMax - horzMin));

                    rc = new Rectangle(x, y, x1 - x, y2 - y);
                    if (rc.Width == 0)
                    {
                        rc.Width += 1;
                    }
                    g.FillRectangle(brushSelected, rc);
                }
                brushSelected.Dispose();
                brushLine.Dispose();
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.redraw = true;
            this.Invalidate();
        }

        /// <summary>
        /// Uses the rcArea from the last Draw to map a click to a horizontal value, then divides
        /// that value by unit to get a bin index. With a range of 0 to 1000, a plot 500 pixels wide
        /// and unit 10, a click 250 pixels in gives value 500 and bin 50. The event fires only when
        /// the bin changes. Focus is taken so that arrow keys reach OnKeyDown afterwards.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (zoneMode)
            {
                return;
            }
            int i;
            if (e.X <= rcArea.Left)
            {
                i = horzMin;
            }
            else if (e.X >= rcArea.Right)
            {
                // The last value inside the range, so the index stays on the last bin.
                i = horzMax - 1;
            }
            else
            {
                i = horzMin + (horzMax - horzMin) * (e.X - rcArea.Left) / rcArea.Width;
            }
            int t = i / unit;
            if (t != selectedIndex)
            {
                selectedIndex = t;
                this.redraw = true;
                this.Invalidate();
                OnSelectIndexChanged();
            }
            this.Focus();
        }

        /// <summary>
        /// Nothing is erased here, because OnPaint copies the full-size bitmap over the whole
        /// client area.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // do nothing
        }

        /// <summary>
        /// Left and Right move the selection one bin within 0 to numData - 1. From -1, Right
        /// selects bin 0, while Left does nothing.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (zoneMode)
            {
                return;
            }

            bool change = false;
            if (e.KeyCode == Keys.Left)
            {
                if (selectedIndex > 0)
                {
                    selectedIndex--;
                    change = true;
                }
            }
            else if (e.KeyCode == Keys.Right)
            {
                if (selectedIndex < numData - 1)
                {
                    selectedIndex++;
                    change = true;
                }
            }
            if (change)
            {
                this.redraw = true;
                this.Invalidate();
                OnSelectIndexChanged();
            }
        }

        /// <summary>
        /// Reports the arrow keys as input keys so that they reach OnKeyDown and are not taken for
        /// focus navigation.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            if (keyData == Keys.Left || keyData == Keys.Right)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Releases the cached bitmap along with the designer container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (bmp != null)
                {
                    bmp.Dispose();
                    bmp = null;
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion        
    }
}
