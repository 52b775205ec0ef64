/*
 * Draws a line-and-marker chart on a Windows Forms control, for several named series of points
 * plotted by index against a Y value. Each series picks one vertical-scale type, and the chart
 * keeps one maximum per type. A new series, a removal, a scale-type change or a resize sets a
 * redraw flag and invalidates the control. OnPaint then redraws into an off-screen bitmap only
 * when the flag is set, and copies that bitmap to the screen on every paint. Draw lays out the
 * axes, grid, rotated bottom labels and vertical-axis text, then hands each visible series to
 * DrawSeries for its polyline, markers and legend row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace MorePower
{
    public class ScatterChart : Control
    {
        /// <summary>
        /// Kept in insertion order, which is also the order of the legend rows and the order in
        /// which series are drawn over each other.
        /// </summary>
        List<ScatterChartSeries> seriesList = new List<ScatterChartSeries>();
        /// <summary>
        /// Cached rendering of the whole client area, replaced whenever the client size changes and
        /// released in Dispose.
        /// </summary>
        private Bitmap bmp;
        /// <summary>
        /// Set by every change that affects the picture; OnPaint clears it after redrawing, so
        /// plain repaints just copy the cached bitmap.
        /// </summary>
        private bool redraw = true;

        /// <summary>
        /// Largest point index over all series, i.e. the longest Data length minus one; x positions
        /// are i * width / horzMax, so with 7 points index 3 lands at the middle of the plot area.
        /// </summary>
        int horzMax;
        ScatterChartVertType vertType = ScatterChartVertType.Time;
        /// <summary>
        /// One maximum Y per vertical-scale type, indexed by casting the enum to int; the COUNT
        /// member sizes the array.
        /// </summary>
        double[] vertMax = new double[(int)ScatterChartVertType.COUNT];

        public ScatterChart()
        {
            InitializeComponent();
            for (int i = 0; i < vertMax.Length; i++) {
                vertMax[i] = 0;
            }
        }

        /// <summary>
        /// Changes only which maximum the grid and its labels use; the stored maxima are kept per
        /// type, so no rescan is needed, only a redraw.
        /// </summary>
        public ScatterChartVertType VertType
        {
            set
            {
                vertType = value;
                redraw = true;
                Invalidate();
            }
        }

        /// <summary>
        /// 名前からScatterChartSeriesオブジェクトを取得
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public ScatterChartSeries GetSeries(string name)
        {
            // Returns the first series with a matching name, so with duplicate names the
            // earlier-added series wins; returns null when none matches.
            foreach (ScatterChartSeries series in seriesList) {
                if (series.Name == name) {
                    return series;
                }
            }

            return null;
        }

        /// <summary>
        /// 横スケールを更新
        /// </summary>
        public void RefreshHorzScale()
        {
            // Does not set redraw or invalidate, so call RefreshVertScale afterwards, or make
            // another change that repaints, to show the new horizontal scale.
            horzMax = 0;
            foreach (ScatterChartSeries series in seriesList) {
                // Compares a length against a largest index, so the result ends up as the longest
                // length minus one; an empty series leaves it at 0.
                if (series.Data.Length > horzMax) {
                    horzMax = series.Data.Length - 1;
                }
            }
        }


        /// <summary>
        /// 縦スケールを更新
        /// </summary>
        public void RefreshVertScale()
        {
            int i;
            for (i = 0; i < vertMax.Length; i++) {
                vertMax[i] = 0;
            }

            foreach (ScatterChartSeries series in seriesList) {
                // Hidden series do not count toward the vertical maxima, so hiding the tallest
                // series and calling this method rescales the others to fill the height.
                if (series.Visible) {
                    i = series.MaxData;
                    // MaxData is -1 for an empty series, which the i >= 0 test skips; a maximum of
                    // 0 or less leaves that type's scale at 0.
                    if (i >= 0 && vertMax[(int)series.VertType] < series.Data[i].Y) {
                        vertMax[(int)series.VertType] = series.Data[i].Y;
                    }
                }
            }

            redraw = true;
            Invalidate();
        }

        /// <summary>
        /// OnPaint
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            Rectangle rc = ClientRectangle;

            // Resizing changes the client size, so the cached bitmap is replaced and has to be
            // fully redrawn.
            if (bmp == null || bmp.Size != rc.Size) {
                if (bmp != null) {
                    bmp.Dispose();
                }

                bmp = new Bitmap(rc.Size.Width, rc.Size.Height, pe.Graphics);
                redraw = true;
            }

            Graphics g = Graphics.FromImage(bmp);

            // Without redraw set, the bitmap still holds the last drawing and is copied unchanged.
            if (redraw) {
                Draw(g, rc);

                redraw = false;
            }

            pe.Graphics.DrawImage(bmp, new Point(0, 0));

            g.Dispose();
        }

        /// <summary>
        /// グラフ本体の描画
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rcClient"></param>
        private void Draw(Graphics g, Rectangle rcClient)
        {
            SizeF sz;

            Rectangle rcArea = rcClient;

            Rectangle rcLegend;

            Font font = new Font("ＭＳ ゴシック", 10, FontStyle.Regular);
            Brush brFont = new SolidBrush(Color.Black);

            StringFormat sf = new StringFormat();

            // Width and height of a time-formatted label set the left margin for the vertical-axis
            // text and the height of one legend row.
            sz = g.MeasureString("00:00:00", font);
            int xTextSize = (int)(sz.Width + 0.5);

            int yTextSize = (int)(sz.Height + 0.5);

            // Moves the plot area right by the label width; the labels are right-aligned so that
            // they end at rcArea.Left.
            rcArea.X += xTextSize;
            rcArea.Width -= xTextSize;
            xTextSize += 20;      // ちょっとマージンあけて景観を良くする

            // 最長データ長さに応じてマージンを調整
            foreach (ScatterChartSeries series in seriesList) {
                // The legend column grows to the widest series name but never shrinks below the
                // label width plus 20.
                sz = g.MeasureString(series.Name, font);
                if (sz.Width > xTextSize) {
                    xTextSize = (int)(sz.Width + 0.5);
                }
            }

            rcArea.Width -= xTextSize;          // 凡例用のスペースを確保

            // The height of this label gives the top margin, and its width is the room left for
            // the bottom labels after they are rotated.
            sz = g.MeasureString("00/00/00～", font);
            rcArea.Y += (int)(sz.Height * 2 + 0.5);
            rcArea.Height -= (int)(sz.Height * 2 + sz.Width + 0.5);       // 上部ラベル(1行)と、下部ラベル(「00/00/00～」を90°傾けて2行分)、凡例(1行)の分を引く

            // Legend box sits 5 pixels right of the plot area and stops 5 pixels short of the
            // client's right edge.
            rcLegend = new Rectangle(rcArea.Right + 5, rcArea.Top, rcClient.Right - rcArea.Right - 10, rcArea.Height);

            Brush brWhite = new SolidBrush(Color.White);
            Brush brBkgnd = new SolidBrush(Color.FromArgb(240, 240, 240));
            g.FillRectangle(brWhite, rcClient);
            g.FillRectangle(brBkgnd, rcArea);
            g.FillRectangle(brBkgnd, rcLegend);
            brWhite.Dispose();
            brBkgnd.Dispose();

            Pen pnAxis = new Pen(Color.Black);
            Pen pnGrid = new Pen(Color.Black);
            pnGrid.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

            // 横軸の描画
            g.DrawLine(pnAxis, rcArea.Left, rcArea.Bottom, rcArea.Right, rcArea.Bottom);
            // 下のラベル
            ScatterChartSeries seriesMax = GetMaxNumDataSeries();
            // Bottom labels come from the series with the most points, so a shorter series' XLabel
            // values are never drawn.
            if (seriesMax != null) {
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Center;
                for (int i = 0; i < seriesMax.NumData; i++) {
                    ScatterChartData d = seriesMax.Data[i];
                    if (d.XLabel != null) {
                        int x;
                        if (horzMax != 0) {
                            // Integer arithmetic: with width 600 and horzMax 6, index 4 gives 400;
                            // DrawSeries uses the same formula, so labels line up with points.
                            x = rcArea.Left + rcArea.Width * i / horzMax;
                        } else {
                            x = rcArea.Left;
                        }
                        // 90°回転して描画
                        g.TranslateTransform(x, rcArea.Bottom);
                        // Rotating by 90 degrees makes the text run downward from the axis,
                        // starting at the point's x position.
                        g.RotateTransform(90);
                        g.DrawString(d.XLabel, font, brFont, 0, 0, sf);
                        g.ResetTransform();
                    }
                }
            }

            // 縦軸の描画
            g.DrawLine(pnAxis, rcArea.Left, rcArea.Bottom, rcArea.Left, rcArea.Top);
            g.DrawLine(pnAxis, rcArea.Right, rcArea.Bottom, rcArea.Right, rcArea.Top);
            // The first grid label is aligned Far vertically so it sits above the axis line; each
            // loop switches later labels to centred on their lines.
            sf.Alignment = StringAlignment.Far;
            sf.LineAlignment = StringAlignment.Far;

            string text;
            int value, lineY;
            int step;

            switch (vertType) {
                case ScatterChartVertType.NumTrainings:         // 回数
                    // Grid step is a tenth of the integer part of the maximum, at least 1: for a
                    // maximum of 37 the step is 3, giving lines at 0, 3, ..., 36, the last one
                    // just below the top.
                    step = (int)vertMax[(int)vertType] / 10;
                    if (step < 1) { step = 1; }
                    for (value = 0; value <= vertMax[(int)vertType]; value += step) {
                    if (vertMax[(int)vertType] > 0) {
                        // Divides by a double, so the line lands between pixel rows in proportion;
                        // with a maximum of 0 the loop runs once, for value 0 at the bottom.
                        lineY = (int)(rcArea.Bottom - rcArea.Height * value / vertMax[(int)vertType]);
                    } else {
                        lineY = rcArea.Bottom;
                    }
                    g.DrawLine(pnGrid, rcArea.Left, lineY, rcArea.Right, lineY);
                    text = value.ToString();
                    g.DrawString(text, font, brFont, rcArea.Left, lineY, sf);
                    sf.LineAlignment = StringAlignment.Center;
                }
                break;

                case ScatterChartVertType.Time:              // 時間
                    for (value = 0; value <= 10; value++) {
                        // Always 11 lines at tenths of the height, computed with integer division,
                        // so labels are tenths of the maximum, not round values.
                        lineY = rcArea.Bottom - rcArea.Height * value / 10;
                        g.DrawLine(pnGrid, rcArea.Left, lineY, rcArea.Right, lineY);
                        text = SamplingData.FormatTime(vertMax[(int)vertType] * value / 10);
                        g.DrawString(text, font, brFont, rcArea.Left, lineY, sf);
                        sf.LineAlignment = StringAlignment.Center;
                    }
                    break;

                case ScatterChartVertType.Distance:
                case ScatterChartVertType.Kj:
                case ScatterChartVertType.Tss:
                case ScatterChartVertType.Watt:
                case ScatterChartVertType.Weight:
                case ScatterChartVertType.Fat:
                    for (value = 0; value <= 10; value++) {
                        lineY = rcArea.Bottom - rcArea.Height * value / 10;
                        g.DrawLine(pnGrid, rcArea.Left, lineY, rcArea.Right, lineY);
                        // Same ten-step grid as the time case, with labels printed to one decimal
                        // place.
                        text = string.Format("{0:f1}", vertMax[(int)vertType] * value / 10);
                        g.DrawString(text, font, brFont, rcArea.Left, lineY, sf);
                        sf.LineAlignment = StringAlignment.Center;
                    }
                    break;
            }

            switch (vertType) {
                case ScatterChartVertType.NumTrainings: text = "回数"; break;
                case ScatterChartVertType.Time: text = "時間"; break;
                case ScatterChartVertType.Distance: text = "km"; break;
                case ScatterChartVertType.Kj: text = "kJ"; break;
                case ScatterChartVertType.Tss: text = "TSS"; break;
                case ScatterChartVertType.Watt: text = "ワット"; break;
                case ScatterChartVertType.Weight: text = "体重"; break;
                case ScatterChartVertType.Fat: text = "体脂肪率"; break;
                default: text = ""; break;
            }
            sf.Alignment = StringAlignment.Far;
            sf.LineAlignment = StringAlignment.Center;
            // Unit caption sits one text line above the top of the plot area, right-aligned at the
            // vertical axis.
            g.DrawString(text, font, brFont, rcArea.Left, rcArea.Top - yTextSize, sf);

            pnAxis.Dispose();
            pnGrid.Dispose();

            // 凡例部分
            rcLegend.Height = yTextSize;
            // Only visible series get a legend row, and the row moves down only after one is
            // drawn, so hidden series leave no gaps.
            foreach (ScatterChartSeries series in seriesList) {
                if (series.Visible) {
                    DrawSeries(g, rcArea, rcLegend, series, font, brFont);

                    rcLegend.Offset(0, yTextSize);
                }
            }

            font.Dispose();
            brFont.Dispose();
            sf.Dispose();
        }

        private void DrawSeries(Graphics g, Rectangle rcArea, Rectangle rcLegend, ScatterChartSeries series, Font font, Brush brFont)
        {
            Pen pn = new Pen(series.PenColor, series.PenWidth);
            // One screen point per data item; NumData reads Data.Length, so Data must be set
            // before the chart draws.
            Point[] pt = new Point[series.NumData];
            int i, x, y;

            // x,y座標に変換
            StringFormat sf = new StringFormat();
            for (i = 0; i < series.NumData; i++) {
                if (horzMax != 0) {
                    x = rcArea.Left + rcArea.Width * i / horzMax;
                } else {
                    x = rcArea.Left;
                }

                if (vertMax[(int)series.VertType] != 0) {
                    // Each series is scaled by the maximum for its own VertType, while the grid
                    // labels show the chart's selected type: Height 400, Bottom 450, Y 30 and a
                    // maximum of 120 give y = 350.
                    y = (int)(rcArea.Bottom - rcArea.Height * series.Data[i].Y / vertMax[(int)series.VertType]);
                } else {
                    y = rcArea.Bottom;
                }

                pt[i].X = x;
                pt[i].Y = y;
            }

            // DrawLines needs at least two points, so a single-point series shows only its marker.
            if (series.NumData > 1) {
                g.DrawLines(pn, pt);
            }

            // Markers are drawn after the lines, so they sit on top of them.
            for (i = 0; i < series.NumData; i++) {
                series.Data[i].DrawMarker(g, pt[i]);
            }

            // 凡例部分
            y = rcLegend.Top + rcLegend.Height / 2;
            // Legend sample line runs from 5 pixels inside the legend box to its middle, and the
            // name starts at the middle, vertically centred in the row.
            g.DrawLine(pn, rcLegend.Left + 5, y,
                rcLegend.Left + rcLegend.Width / 2, y);
            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Center;
            g.DrawString(series.Name, font, brFont,
                rcLegend.Left + rcLegend.Width / 2, y, sf);

            pn.Dispose();
            sf.Dispose();
        }

        /// <summary>
        /// Ties keep the earlier series because the comparison is strict; hidden series are
        /// included.
        /// </summary>
        private ScatterChartSeries GetMaxNumDataSeries()
        {
            if (seriesList.Count == 0) {
                return null;
            }

            int i;

            ScatterChartSeries seriesMax = seriesList[0];
            for (i = 1; i < seriesList.Count; i++) {
                if (seriesList[i].NumData > seriesMax.NumData) {
                    seriesMax = seriesList[i];
                }
            }

            return seriesMax;
        }

        /// <summary>
        /// A size change needs a full redraw even though the bitmap check in OnPaint also catches
        /// it.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            redraw = true;
            Invalidate();
        }

        /// <summary>
        /// Left empty so nothing is painted under the bitmap, which OnPaint draws over the whole
        /// client area.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        /// <summary>
        /// Can only raise horzMax and the maxima; unlike RefreshVertScale, it also counts a hidden
        /// series' maximum, and it skips the scan when Data is null.
        /// </summary>
        public void AddSeries(ScatterChartSeries series)
        {
            seriesList.Add(series);
            if (series.Data != null) {
                if (series.Data.Length > horzMax) {
                    horzMax = series.Data.Length - 1;
                }

                int i = series.MaxData;
                if (i >= 0 && vertMax[(int)series.VertType] < series.Data[i].Y) {
                    vertMax[(int)series.VertType] = series.Data[i].Y;
                }
            }

            redraw = true;
            Invalidate();
        }

        /// <summary>
        /// Resets every scale to 0 along with the list, so the next series added sets the scales
        /// from its own data alone.
        /// </summary>
        public void RemoveAllSeries()
        {
            seriesList.Clear();
            horzMax = 0;
            for (int i = 0; i < vertMax.Length; i++) {
                vertMax[i] = 0;
            }

            redraw = true;
            Invalidate();
        }

        /// <summary>
        /// The cached bitmap is released only on explicit disposal, and is set to null so that it
        /// is not disposed twice.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                if (bmp != null) {
                    bmp.Dispose();
                    bmp = null;
                }

                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region コンポーネント デザイナで生成されたコード

        private IContainer components;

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

    /// <summary>
    /// One plotted point: Y sets the height and XLabel the rotated bottom label, while X and YLabel
    /// are stored but not used by the chart's drawing.
    /// </summary>
    public class ScatterChartData
    {
        double x;
        double y;
        string xLabel;
        string yLabel;

        MarkerType markerType;
        Color markerColor = Color.Black;
        int markerSize = 5;

        public ScatterChartData()
        {
        }

        public double X
        {
            get { return x; }
            set { x = value; }
        }

        public double Y
        {
            get { return y; }
            set { y = value; }
        }

        public string XLabel
        {
            get { return xLabel; }
            set { xLabel = value; }
        }

        public string YLabel
        {
            get { return yLabel; }
            set { yLabel = value; }
        }

        public MarkerType MarkerType
        {
            set { markerType = value; }
        }

        public Color MarkerColor
        {
            set { markerColor = value; }
        }

        public int MarkerSize
        {
            set { markerSize = value; }
        }

        /// <summary>
        /// Marker is centred on pt using integer halves: a size of 5 gives offset 2, so the box
        /// spans pt - 2 to pt + 3; a marker type that matches no case draws nothing.
        /// </summary>
        public void DrawMarker(Graphics g, Point pt)
        {
            Rectangle rc;
            SolidBrush br = new SolidBrush(markerColor);
            switch (markerType) {
                case MarkerType.Rectangle:
                    rc = new Rectangle(pt.X - markerSize / 2, pt.Y - markerSize / 2, markerSize, markerSize);
                    g.FillRectangle(br, rc);
                    break;

                case MarkerType.Ellipse:
                    rc = new Rectangle(pt.X - markerSize / 2, pt.Y - markerSize / 2, markerSize, markerSize);
                    g.FillEllipse(br, rc);
                    break;

                case MarkerType.Diamond:
                    Point[] pts = new Point[4];
                    pts[0] = new Point(pt.X - markerSize / 2, pt.Y);
                    pts[1] = new Point(pt.X, pt.Y - markerSize / 2);
                    // Opposite corners are placed one full size from the first corners, so with
                    // size 5 the diamond spans x - 2 to x + 3 and y - 2 to y + 3.
                    pts[2] = new Point(pts[0].X + markerSize, pt.Y);
                    pts[3] = new Point(pt.X, pts[1].Y + markerSize);
                    g.FillPolygon(br, pts);
                    break;

                case MarkerType.None:
                    break;
            }

            br.Dispose();
        }
    }

    /// <summary>
    /// One named line on the chart, holding its points, the vertical-scale type it is measured
    /// against, and the pen used for both its line and its legend sample.
    /// </summary>
    public class ScatterChartSeries
    {
        string name = "";
        bool visible = true;

        ScatterChartData[] data;

        ScatterChartVertType vertType = ScatterChartVertType.Time;

        Color penColor = Color.Black;
        int penWidth = 1;

        public ScatterChartSeries(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public int NumData
        {
            get { return data.Length; }
        }

        public ScatterChartData[] Data
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// Index of the largest Y, keeping the first one on ties, or -1 when there are no points;
        /// callers read Data[MaxData].Y to update the scale maxima.
        /// </summary>
        public int MaxData
        {
            get
            {
                if (data.Length == 0) {
                    return -1;
                }

                int i;

                int max = 0;
                for (i = 1; i < data.Length; i++) {
                    if (data[i].Y > data[max].Y) {
                        max = i;
                    }
                }

                return max;
            }
        }

        public ScatterChartVertType VertType
        {
            get { return vertType; }
            set { vertType = value; }
        }

        public Color PenColor
        {
            get { return penColor; }
            set { penColor = value; }
        }

        public int PenWidth
        {
            get { return penWidth; }
            set { penWidth = value; }
        }
    }
}
