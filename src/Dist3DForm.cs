/*
 * Builds an interactive 3D histogram for a range of samples. For the chosen pair of channels
 * (power × cadence, power × heart rate or cadence × heart rate), it counts samples into
 * fixed-width bins and passes the counts, axis labels and bar colours to the hosted dist3DChart1.
 * The constructor clamps the index range. The Load handler fills the info row, syncs the track
 * bars with the chart and sets the combo box, which raises cmbDataType_SelectedIndexChanged. That
 * handler runs CalcData and then CreateGraph. The track bars, mouse drag and wheel change only the
 * view angles and camera distance; each bar holds tenths, and the value is divided by 10 for the
 * chart.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows;
using System.Windows.Media.Effects;

namespace MorePower
{
    /// <summary>
    /// Form whose bin state (numX, numZ, distData) is rebuilt on each data-type change and is
    /// otherwise only read; the view handlers touch only angles and camera distance.
    /// </summary>
    public class Dist3DForm : Form, IGraphView
    {
        /// <summary>
        /// Supplies the heart-rate zone bounds that colour the bars in the cadence × heart-rate
        /// view.
        /// </summary>
        User user;
        /// <summary>
        /// Sample series read by index; Watt, Cadence, Hr and Time are all read with the same
        /// sample position.
        /// </summary>
        SamplingData data;

        /// <summary>
        /// Inclusive sample range. After the constructor, start is at least 0 and end lies within
        /// 0..NumPoints-1.
        /// </summary>
        int selectedStartIndex;
        int selectedEndIndex = -1;

        /// <summary>
        /// Bin counts. The first index is the X-channel bin (value / xUnit), the second the
        /// Z-channel bin, sized numX by numZ in CalcData.
        /// </summary>
        int[,] distData;
        int numX, numZ;
        /// <summary>
        /// Index of the channel pair, 0 to 2, copied from cmbDataType. It also selects entries in
        /// the label arrays below.
        /// </summary>
        int dataType;

        /// <summary>
        /// Bin widths: 10 W, 5 rpm and 5 bpm. powerUnit is also used directly for colour lookup in
        /// CreateGraph, so it has to match the X unit of the power views.
        /// </summary>
        int powerUnit = 10;
        int cadUnit = 5;
        int hrUnit = 5;

        // グラフレベルの色
        System.Drawing.Color[] powerLevelColors = new System.Drawing.Color[]
        {
            System.Drawing.Color.Blue,
            System.Drawing.Color.Cyan,
            System.Drawing.Color.Lime,
            System.Drawing.Color.Yellow,
            System.Drawing.Color.Orange,
            System.Drawing.Color.Red,
            System.Drawing.Color.DeepPink,
        };

        /// <summary>
        /// Axis titles and units indexed by dataType, so their order has to match the combo box
        /// items.
        /// </summary>
        string[] chartXLabels = new string[]{ "Power", "Power", "Cadence" };
        string[] chartZLabels = new string[]{ "Cadence", "HR", "HR" };

        string[] chartXUnitLabels = new string[] { "W", "W", "rpm" };
        string[] chartZUnitLabels = new string[] { "rpm", "bpm", "bpm" };
        
        /// <summary>
        /// Drag anchor. The pointer position and both rotation bar values are captured on mouse
        /// down, and each move is applied relative to them rather than added up.
        /// </summary>
        System.Windows.Point dragPoint;
        int rotateX;
        int rotateY;

        /// <summary>
        /// A negative end index, or one past the data, selects up to the last sample. For example,
        /// with 500 points, (-5, -1) becomes 0..499, which Load then shows as the whole-data case.
        /// </summary>
        public Dist3DForm(User user, SamplingData data, int selectedStartIndex, int selectedEndIndex)
        {
            InitializeComponent();

            this.user = user;
            this.data = data;

            if (selectedStartIndex < 0)
            {
                selectedStartIndex = 0;
            }

            if (selectedEndIndex >= data.NumPoints || selectedEndIndex < 0)
            {
                selectedEndIndex = data.NumPoints - 1;
            }

            this.selectedStartIndex = selectedStartIndex;
            this.selectedEndIndex = selectedEndIndex;
        }

        public User User { get { return user; } }

        public SamplingData Data { get { return data; } }

        /// <summary>
        /// Fills the single info row with a range title and the start, end and duration times, then
        /// syncs the controls with the chart before anything is drawn.
        /// </summary>
        private void Dist3DForm_Load(object sender, EventArgs e)
        {
            // Only a range that covers every sample is titled as all data; any other range is
            // looked up among the laps.
            if (selectedStartIndex == 0 && selectedEndIndex == data.NumPoints - 1)
            {
                lvInfo.Items[0].Text = "全データ";
                lvInfo.Items[0].SubItems[1].Text = string.Format(
                    "{0} - {1} ({2})",
                    SamplingData.FormatTime( data.Time[selectedStartIndex]),
                    SamplingData.FormatTime( data.Time[selectedEndIndex]),
                    SamplingData.FormatTime( data.Time[selectedEndIndex] - data.Time[selectedStartIndex]));
            }
            else
            {
                // ラップ番号獲得
                int i;
                string lapTitle = "区間データ";
                // A lap title, numbered from 1, is used only when both lap start and end match
                // exactly; any other range keeps the generic section title.
                for (i = 0; i < data.NumLaps; i++)
                {
                    LapInfo lapInfo = data.GetLapInfo(i);
                    if (lapInfo.Start == selectedStartIndex && lapInfo.End == selectedEndIndex)
                    {
                        lapTitle = string.Format("ラップ{0}", i + 1);
                        break;
                    }
                }

                lvInfo.Items[0].Text = lapTitle;
                lvInfo.Items[0].SubItems[1].Text = string.Format(
                    "{0} - {1} ({2})",
                    SamplingData.FormatTime(data.Time[selectedStartIndex]),
                    SamplingData.FormatTime(data.Time[selectedEndIndex]),
                    SamplingData.FormatTime(data.Time[selectedEndIndex] - data.Time[selectedStartIndex]));
            }

            // The chart's current angles and camera distance are copied into the bars, scaled by
            // 10, so later bar moves start from the chart's own values.
            trackBarRotateX.Value = (int)(dist3DChart1.RotationAngleX * 10);
            trackBarRotateY.Value = (int)(dist3DChart1.RotationAngleY * 10);
            trackBarCamera.Value = (int)(dist3DChart1.CameraZ * 10);

            // The combo box starts unselected and dataType starts at 0, so this changes the index
            // and raises cmbDataType_SelectedIndexChanged, which builds the first graph.
            cmbDataType.SelectedIndex = dataType;

            // イベント登録
            // Dist3DChart上にしたときでもグラフが回転する
            dist3DChart1.MouseDown += new System.Windows.Input.MouseButtonEventHandler(dist3DChart1_MouseDown);
            dist3DChart1.MouseMove += new System.Windows.Input.MouseEventHandler(dist3DChart1_MouseMove);
            dist3DChart1.MouseUp += new System.Windows.Input.MouseButtonEventHandler(dist3DChart1_MouseUp);
            dist3DChart1.MouseWheel += new System.Windows.Input.MouseWheelEventHandler(dist3DChart1_MouseWheel);

        }

        /// <summary>
        /// Recomputes numX, numZ and distData for the current dataType. The bin count per axis
        /// comes from the largest value of each channel divided by its bin width.
        /// </summary>
        private void CalcData()
        {
            int i, j, k, xUnit, zUnit, maxX, maxZ;

            GetDataUnit(out xUnit, out zUnit);
            
            // データ数獲得
            switch (dataType)
            {
                case 0:      // パワー×ケイデンス
                    i = data.GetMaxWattIndex(selectedStartIndex, -1);
                    maxX = data.Watt[i];
                    i = data.GetMaxCadenceIndex(selectedStartIndex, -1);
                    maxZ = data.Cadence[i];
                    break;
                case 1:      // パワー x 心拍数
                    i = data.GetMaxWattIndex(selectedStartIndex, -1);
                    maxX = data.Watt[i];
                    i = data.GetMaxHrIndex(selectedStartIndex, -1);
                    maxZ = data.Hr[i];
                    break;
                case 2:      // ケイデンス x 心拍数
                    i = data.GetMaxCadenceIndex(selectedStartIndex, -1);
                    maxX = data.Cadence[i];
                    i = data.GetMaxHrIndex(selectedStartIndex, -1);
                    maxZ = data.Hr[i];
                    break;
                default:
                    maxX = 0;
                    maxZ = 0;
                    break;
            }

            // 分布用配列領域
            // distDataの1次元目がX軸, 2次元目がZ軸
            numX = maxX / xUnit;
            numX++;     // X軸にOと1個分のデータ格納領域が必要（最大値を含まないがその分の格納領域も確保しておく）
            
            numZ = maxZ / zUnit;
            numZ++;     // Z軸にOと1個分のデータ格納領域が必要（最大値を含まないがその分の格納領域も確保しておく）

            // Example: a maximum power of 405 W with 10 W bins gives numX = 40 + 1 = 41. Bins
            // 0..40 then cover 0..409 W, and the maximum itself lands in the last bin.
            distData = new int[numX, numZ];

            for (j = 0; j < numX; j++)
            {
                for (k = 0; k < numZ; k++)
                {
                    distData[j, k] = 0;
                }
            }

            // 分布データ作成
            for (i = selectedStartIndex; i <= selectedEndIndex; i++)
            {
                // Samples with zero power are skipped in every view, including cadence × heart
                // rate.
                if (data.Watt[i] != 0)
                {
                    switch (dataType)
                    {
                        case 0:      // パワー × ケイデンス
                            j = data.Watt[i] / xUnit;
                            k = data.Cadence[i] / zUnit;
                            break;
                        case 1:      // パワー x 心拍数
                            j = data.Watt[i] / xUnit;
                            k = data.Hr[i] / zUnit;
                            break;
                        case 2:      // ケイデンス x 心拍数
                            j = data.Cadence[i] / xUnit;
                            k = data.Hr[i] / zUnit;
                            break;
                        default:
                            j = 0;
                            k = 0;
                            break;
                    }
                    // Each counted sample adds one to exactly one cell, so the cells sum to the
                    // number of non-zero-power samples in the range.
                    distData[j, k]++;
                }
            }
        }

        /// <summary>
        /// Turns distData into chart input. It picks the grid line count and label step per axis,
        /// measures text to size the labels, chooses one colour per bar row, then clears and
        /// rebuilds the chart.
        /// </summary>
        private void CreateGraph()
        {
            int i, j, k, g;
            int xGridCount, zGridCount;
            double stepX, stepZ;
            System.Drawing.Graphics graph;
            System.Drawing.Font font;
            System.Drawing.SizeF size;

            Dist3DChartLabel xLabelArrow;
            Dist3DChartLabel zLabelArrow;
            Dist3DChartLabel[] xLabels;
            Dist3DChartLabel[] zLabels;
            System.Windows.Media.Color[] barColors = null;
            int colorAxis = 0;      // 表示色　0:パワーレベル  1:心拍ゾーン

            // i and j hold the X and Z bin widths only until the steps are computed. The label
            // loops reuse i, so the steps have to be calculated first.
            GetDataUnit(out i, out j);

            g = 10;
            // Halves the bin count until it is below 10, so an axis gets 2 to 10 grid lines.
            // Example: numX 41 goes 41, 20, 10, 5, giving 6 lines and stepX = 410 / 5 = 82.0 W.
            for (k = numX; k >= g; k = k / 2) ;
            xGridCount = k + 1;
            stepX = (double)(numX *  i) / ((double)xGridCount - 1);

            g = 10;
            for (k = numZ; k >= g; k = k / 2) ;
            zGridCount = k + 1;
            stepZ = (double)(numZ * j) / ((double)zGridCount - 1);

            // A screen Graphics is used only to measure label text; it and the font are disposed
            // once every label is sized.
            graph = this.CreateGraphics();

            // X,Y,Z軸の矢印ラベル作成
            font = new Font( "Arial", 10);
            // Label sizes are in chart units: the height is fixed and the width follows the
            // measured text aspect ratio. For example, text measuring 60 × 15 px at height 0.25
            // gets width 1.0.
            xLabelArrow = new Dist3DChartLabel();
            xLabelArrow.Text = chartXLabels[dataType];
            xLabelArrow.Height = 0.25;
            size = graph.MeasureString(xLabelArrow.Text, font);
            xLabelArrow.Width = xLabelArrow.Height * size.Width / size.Height;

            zLabelArrow = new Dist3DChartLabel();
            zLabelArrow.Text = chartZLabels[dataType];
            zLabelArrow.Height = 0.25;
            size = graph.MeasureString(zLabelArrow.Text, font);
            zLabelArrow.Width = zLabelArrow.Height * size.Width / size.Height;

            /* 使用軸定義
                        
            Z             Y
                      |   
                      | /
          ------------+------------- X
                    / |
                   /  |
                      */
            xLabels = new Dist3DChartLabel[xGridCount];
            // Index 0 stays null, so the origin has no value label. Label i reads stepX × i with
            // one decimal plus the unit, e.g. 164.0W for i = 2 at 82 W per step.
            for (i = 0; i < xGridCount; i++)
            {
                if (i == 0)
                {
                    xLabels[i] = null;
                    continue;
                }

                xLabels[i] = new Dist3DChartLabel();
                xLabels[i].Text = string.Format("{0:f1}{1}", stepX * i, chartXUnitLabels[dataType]);
                xLabels[i].Height = 0.1;
                size = graph.MeasureString(xLabels[i].Text, font);
                xLabels[i].Width = xLabels[i].Height * size.Width / size.Height;
            }

            zLabels = new Dist3DChartLabel[zGridCount];
            for (i = 0; i < zGridCount; i++)
            {
                if (i == 0)
                {
                    zLabels[i] = null;
                    continue;
                }

                zLabels[i] = new Dist3DChartLabel();
                zLabels[i].Text = string.Format("{0:f1}{1}", stepZ * i, chartZUnitLabels[dataType]);
                zLabels[i].Height = 0.1;
                size = graph.MeasureString(zLabels[i].Text, font);
                zLabels[i].Width = zLabels[i].Height * size.Width / size.Height;
            }

            font.Dispose();
            graph.Dispose();

            /* 軸の値のレベルにより色を変える */
            switch (dataType)
            {
                // Power views colour per X bin. The bin centre, i × 10 + 5 W, is mapped to a level
                // from the FTP, and level n takes colour n - 1 of powerLevelColors.
                case 0:         // パワー x ケイデンス
                    colorAxis = 0;
                    barColors = new System.Windows.Media.Color[numX];
                    PowerLevel pl = new PowerLevel(data.Ftp);
                    for (i = 0; i < numX; i++)
                    {
                        g = i * powerUnit + powerUnit / 2;
                        j = pl.GetLevel(g);
                        j--;
                        barColors[i] = System.Windows.Media.Color.FromRgb(powerLevelColors[j].R, powerLevelColors[j].G, powerLevelColors[j].B);
                    }
                    break;
                case 1:         // パワー x 心拍
                    colorAxis = 0;
                    barColors = new System.Windows.Media.Color[numX];
                    PowerLevel pl2 = new PowerLevel(data.Ftp);
                    for (i = 0; i < numX; i++)
                    {
                        g = i * powerUnit + powerUnit / 2;
                        j = pl2.GetLevel(g);
                        j--;
                        barColors[i] = System.Windows.Media.Color.FromRgb(powerLevelColors[j].R, powerLevelColors[j].G, powerLevelColors[j].B);
                    }
                    break;        
                case 2:         // ケイデンス x 心拍
                    // colorAxis 1 goes with the numZ-long colour array built below, so here one
                    // colour is chosen per heart-rate bin.
                    colorAxis = 1;
                    // Five zone bounds read from the user. The search below treats a zero bound as
                    // the end of the list.
                    int[] hrValues = new int[5];

                    // 心拍ゾーン
                    for (i = 0; i < hrValues.Length; i++)
                    {
                        hrValues[i] = user.GetHrZone(i);
                    }

                    // 配色
                    barColors = new System.Windows.Media.Color[numZ];       // 3Dで使用するのは軸方向
                    for (i = 0; i < numZ; i++)
                    {
                        // 値算出
                        g = i * hrUnit + hrUnit / 2;

                        // ゾーン番号取得
                        for (j = 0; j < hrValues.Length; j++)
                        {
                            // The first bound at or above the bin centre gives the colour index.
                            // With no match, j ends at 5, the sixth colour, labelled as above the
                            // zones. Example: bin 30 has centre 152 bpm, and bounds 120, 140, 160
                            // give j = 2.
                            if (hrValues[j] == 0 || g <= hrValues[j])
                            {
                                break;
                            }
                        }

                        // 色
                        barColors[i] = System.Windows.Media.Color.FromRgb(powerLevelColors[j].R, powerLevelColors[j].G, powerLevelColors[j].B);
                    }
                    break;
            }

            // The chart is cleared and then rebuilt in order: grid, value labels, bars; both
            // arrow-label arguments are passed as null.
            dist3DChart1.RemoveGraph();
            dist3DChart1.CreateAxisGrid(xGridCount, zGridCount, 11);

            dist3DChart1.CreateLabel( null, null, xLabels, zLabels);

            // Bars take the counts and the colour array, whose length is numX or numZ depending on
            // colorAxis.
            dist3DChart1.CreateBar(distData, numX, numZ, barColors, colorAxis);
        }

        /// <summary>
        /// Track bar values are tenths: tilt 0–900 maps to 0–90.0, rotation 0–3600 to 0–360.0, and
        /// camera 20–200 to 2.0–20.0.
        /// </summary>
        private void trackBarRotateX_Scroll(object sender, EventArgs e)
        {
            dist3DChart1.RotationAngleX = (double)trackBarRotateX.Value / 10.0;
        }

        private void trackBarRotateY_Scroll(object sender, EventArgs e)
        {
            dist3DChart1.RotationAngleY = (double)trackBarRotateY.Value / 10.0;
        }

        private void trackBarCamera_Scroll(object sender, EventArgs e)
        {
            dist3DChart1.CameraZ = (double)trackBarCamera.Value / 10.0;
        }

        /// <summary>
        /// Relabels the colour legend for power levels or heart-rate zones, then recomputes the
        /// bins and redraws. CalcData has to run before CreateGraph, which reads the new numX, numZ
        /// and distData.
        /// </summary>
        private void cmbDataType_SelectedIndexChanged(object sender, EventArgs e)
        {
            dataType = cmbDataType.SelectedIndex;

            // ラベル変更
            switch( dataType)
            {
                case 0:     // パワー x ケイデンス
                case 1:     // パワー x 心拍
                    lblColor.Text = "パワーレベル";
                    lblColor1.Text = "Lv.1";
                    lblColor2.Text = "Lv.2";
                    lblColor3.Text = "Lv.3";
                    lblColor4.Text = "Lv.4";
                    lblColor5.Text = "Lv.5";
                    lblColor6.Text = "Lv.6";
                    lblColor7.Text = "Lv.7";
                    break;
                case 2:     // ケイデンス x 心拍
                    lblColor.Text = "心拍ゾーン";
                    lblColor1.Text = "Zone1";
                    lblColor2.Text = "Zone2";
                    lblColor3.Text = "Zone3";
                    lblColor4.Text = "Zone4";
                    lblColor5.Text = "Zone5";
                    // The sixth swatch marks heart rates above every zone bound; the seventh
                    // colour is not used in this view.
                    lblColor6.Text = "超";
                    lblColor7.Text = "";
                    break;
            }

            // グラフ再計算
            CalcData();
            // グラフ表示
            CreateGraph();
        }

        /// <summary>
        /// Returns the bin widths for the current channel pair. The default of 1 keeps the
        /// divisions in CalcData and CreateGraph defined for any other dataType.
        /// </summary>
        private void GetDataUnit(out int xUnit, out int zUnit)
        {
            switch (dataType)
            {
                case 0:      // パワー×ケイデンス
                    xUnit = powerUnit;
                    zUnit = cadUnit;
                    break;
                case 1:      // パワー x 心拍数
                    xUnit = powerUnit;
                    zUnit = hrUnit;
                    break;
                case 2:      // ケイデンス x 心拍数
                    xUnit = cadUnit;
                    zUnit = hrUnit;
                    break;
                default:
                    xUnit = 1;
                    zUnit = 1;
                    break;
            }
        }
        
        /// <summary>
        /// Starts a drag. Focus moves to the form, and the start point and current bar values are
        /// kept so that each move is measured from them.
        /// </summary>
        private void dist3DChart1_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Focus();

            dragPoint = e.GetPosition(dist3DChart1);

            rotateX = trackBarRotateX.Value;
            rotateY = trackBarRotateY.Value;

            // Capture keeps move events arriving while the pointer is outside the chart; MouseMove
            // ignores events unless capture is held.
            dist3DChart1.CaptureMouse();
            dist3DChart1.Cursor = System.Windows.Input.Cursors.Hand;
        }

        private void dist3DChart1_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!dist3DChart1.IsMouseCaptured)
            {
                return;
            }

            int dx;
            int dy;
            System.Windows.Point nowPoint;
            int val;

            nowPoint = e.GetPosition(dist3DChart1);

            // Offsets are whole pixels from the drag start; one pixel changes a bar by 1, that is
            // 0.1 degree.
            dx = (int)(nowPoint.X - dragPoint.X);
            dy = (int)(nowPoint.Y - dragPoint.Y);

            // 傾きスクロールバー変更
            val = rotateX + dy;
            // Vertical drag tilts the chart: dragging down 50 px from a tilt of 300 sets 350,
            // shown as 35.0. The result is clamped because assigning an out-of-range TrackBar
            // value throws.
            if (val < trackBarRotateX.Minimum)
            {
                val = trackBarRotateX.Minimum;
            }
            if (val > trackBarRotateX.Maximum)
            {
                val = trackBarRotateX.Maximum;
            }
            trackBarRotateX.Value = val;
            // Setting Value in code does not raise Scroll, so the chart is updated here directly.
            dist3DChart1.RotationAngleX = (double)trackBarRotateX.Value / 10.0;

            // 回転スクロールバー変更
            val = rotateY - dx;
            // Horizontal drag works in the opposite direction, so moving right lowers the value.
            // Clamping stops at the bar limits rather than wrapping around.
            if (val < trackBarRotateY.Minimum)
            {
                val = trackBarRotateY.Minimum;
            }
            if (val > trackBarRotateY.Maximum)
            {
                val = trackBarRotateY.Maximum;
            }
            trackBarRotateY.Value = val;
            dist3DChart1.RotationAngleY = (double)trackBarRotateY.Value / 10.0;
        }

        /// <summary>
        /// Ends the drag. Once capture is released, moves are ignored until the next press.
        /// </summary>
        private void dist3DChart1_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            dist3DChart1.Cursor = System.Windows.Input.Cursors.Arrow;
            dist3DChart1.ReleaseMouseCapture();
        }

        /// <summary>
        /// Wheel forward lowers the camera bar by one LargeChange (10, i.e. 1.0), and wheel back
        /// raises it, within 20..200. A zero delta leaves the bar unchanged, but CameraZ is still
        /// reassigned.
        /// </summary>
        private void dist3DChart1_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            int val;

            // TBによるカメラ移動
            if (e.Delta > 0)
            {
                val = trackBarCamera.Value - trackBarCamera.LargeChange;
                if (val < trackBarCamera.Minimum)
                {
                    val = trackBarCamera.Minimum;
                }
                trackBarCamera.Value = val;
            }
            else if (e.Delta < 0)
            {
                val = trackBarCamera.Value + trackBarCamera.LargeChange;
                if (val > trackBarCamera.Maximum)
                {
                    val = trackBarCamera.Maximum;
                }
                trackBarCamera.Value = val;
            }
            dist3DChart1.CameraZ = (double)trackBarCamera.Value / 10.0;
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose; the base call runs in
            // both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ListViewItem listViewItem29 = new System.Windows.Forms.ListViewItem(new string[] {
            "",
            "00:00:00 - 00:00:00 (00:00:00)"}, -1);
            this.lvInfo = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.trackBarRotateX = new System.Windows.Forms.TrackBar();
            this.trackBarCamera = new System.Windows.Forms.TrackBar();
            this.trackBarRotateY = new System.Windows.Forms.TrackBar();
            this.lblColor = new System.Windows.Forms.Label();
            this.lblColor5 = new System.Windows.Forms.Label();
            this.lblColor4 = new System.Windows.Forms.Label();
            this.lblColor3 = new System.Windows.Forms.Label();
            this.lblColor2 = new System.Windows.Forms.Label();
            this.lblColor1 = new System.Windows.Forms.Label();
            this.lblColor6 = new System.Windows.Forms.Label();
            this.lblColor7 = new System.Windows.Forms.Label();
            this.cmbDataType = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.dist3DChart1 = new MorePower.Dist3DChart();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarRotateX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarCamera)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarRotateY)).BeginInit();
            this.SuspendLayout();
            // 
            // lvInfo
            // 
            this.lvInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvInfo.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvInfo.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem29});
            this.lvInfo.Location = new System.Drawing.Point(12, 12);
            this.lvInfo.MultiSelect = false;
            this.lvInfo.Name = "lvInfo";
            this.lvInfo.Scrollable = false;
            this.lvInfo.Size = new System.Drawing.Size(567, 44);
            this.lvInfo.TabIndex = 1;
            this.lvInfo.TabStop = false;
            this.lvInfo.UseCompatibleStateImageBehavior = false;
            this.lvInfo.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "対象データ";
            this.columnHeader1.Width = 70;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "時間範囲";
            this.columnHeader2.Width = 170;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 101);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(26, 12);
            this.label1.TabIndex = 17;
            this.label1.Text = "傾き";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(178, 101);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 19;
            this.label2.Text = "回転";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(415, 101);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 21;
            this.label3.Text = "視点";
            // 
            // trackBarRotateX
            // 
            this.trackBarRotateX.AutoSize = false;
            this.trackBarRotateX.LargeChange = 100;
            this.trackBarRotateX.Location = new System.Drawing.Point(45, 95);
            this.trackBarRotateX.Maximum = 900;
            this.trackBarRotateX.Name = "trackBarRotateX";
            this.trackBarRotateX.Size = new System.Drawing.Size(126, 27);
            this.trackBarRotateX.TabIndex = 18;
            this.trackBarRotateX.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarRotateX.Scroll += new System.EventHandler(this.trackBarRotateX_Scroll);
            // 
            // trackBarCamera
            // 
            this.trackBarCamera.AutoSize = false;
            this.trackBarCamera.LargeChange = 10;
            this.trackBarCamera.Location = new System.Drawing.Point(450, 95);
            this.trackBarCamera.Maximum = 200;
            this.trackBarCamera.Minimum = 20;
            this.trackBarCamera.Name = "trackBarCamera";
            this.trackBarCamera.Size = new System.Drawing.Size(126, 27);
            this.trackBarCamera.TabIndex = 22;
            this.trackBarCamera.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarCamera.Value = 20;
            this.trackBarCamera.Scroll += new System.EventHandler(this.trackBarCamera_Scroll);
            // 
            // trackBarRotateY
            // 
            this.trackBarRotateY.AutoSize = false;
            this.trackBarRotateY.LargeChange = 100;
            this.trackBarRotateY.Location = new System.Drawing.Point(213, 95);
            this.trackBarRotateY.Maximum = 3600;
            this.trackBarRotateY.Name = "trackBarRotateY";
            this.trackBarRotateY.Size = new System.Drawing.Size(126, 27);
            this.trackBarRotateY.TabIndex = 20;
            this.trackBarRotateY.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarRotateY.Scroll += new System.EventHandler(this.trackBarRotateY_Scroll);
            // 
            // lblColor
            // 
            this.lblColor.AutoSize = true;
            this.lblColor.Location = new System.Drawing.Point(197, 69);
            this.lblColor.Name = "lblColor";
            this.lblColor.Size = new System.Drawing.Size(63, 12);
            this.lblColor.TabIndex = 2;
            this.lblColor.Text = "パワーレベル";
            // 
            // lblColor5
            // 
            this.lblColor5.BackColor = System.Drawing.Color.Orange;
            this.lblColor5.Location = new System.Drawing.Point(426, 69);
            this.lblColor5.Name = "lblColor5";
            this.lblColor5.Size = new System.Drawing.Size(40, 12);
            this.lblColor5.TabIndex = 11;
            this.lblColor5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblColor4
            // 
            this.lblColor4.BackColor = System.Drawing.Color.Yellow;
            this.lblColor4.Location = new System.Drawing.Point(386, 69);
            this.lblColor4.Name = "lblColor4";
            this.lblColor4.Size = new System.Drawing.Size(40, 12);
            this.lblColor4.TabIndex = 9;
            this.lblColor4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblColor3
            // 
            this.lblColor3.BackColor = System.Drawing.Color.Lime;
            this.lblColor3.Location = new System.Drawing.Point(346, 69);
            this.lblColor3.Name = "lblColor3";
            this.lblColor3.Size = new System.Drawing.Size(40, 12);
            this.lblColor3.TabIndex = 7;
            this.lblColor3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblColor2
            // 
            this.lblColor2.BackColor = System.Drawing.Color.Cyan;
            this.lblColor2.Location = new System.Drawing.Point(306, 69);
            this.lblColor2.Name = "lblColor2";
            this.lblColor2.Size = new System.Drawing.Size(40, 12);
            this.lblColor2.TabIndex = 5;
            this.lblColor2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblColor1
            // 
            this.lblColor1.BackColor = System.Drawing.Color.Blue;
            this.lblColor1.ForeColor = System.Drawing.Color.White;
            this.lblColor1.Location = new System.Drawing.Point(266, 69);
            this.lblColor1.Name = "lblColor1";
            this.lblColor1.Size = new System.Drawing.Size(40, 12);
            this.lblColor1.TabIndex = 3;
            this.lblColor1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblColor6
            // 
            this.lblColor6.BackColor = System.Drawing.Color.Red;
            this.lblColor6.Location = new System.Drawing.Point(466, 69);
            this.lblColor6.Name = "lblColor6";
            this.lblColor6.Size = new System.Drawing.Size(40, 12);
            this.lblColor6.TabIndex = 13;
            this.lblColor6.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblColor7
            // 
            this.lblColor7.BackColor = System.Drawing.Color.DeepPink;
            this.lblColor7.Location = new System.Drawing.Point(506, 69);
            this.lblColor7.Name = "lblColor7";
            this.lblColor7.Size = new System.Drawing.Size(40, 12);
            this.lblColor7.TabIndex = 15;
            this.lblColor7.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cmbDataType
            // 
            this.cmbDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDataType.FormattingEnabled = true;
            this.cmbDataType.Items.AddRange(new object[] {
            "パワー x ケイデンス",
            "パワー x 心拍",
            "ケイデンス x 心拍"});
            this.cmbDataType.Location = new System.Drawing.Point(52, 66);
            this.cmbDataType.Name = "cmbDataType";
            this.cmbDataType.Size = new System.Drawing.Size(121, 20);
            this.cmbDataType.TabIndex = 23;
            this.cmbDataType.SelectedIndexChanged += new System.EventHandler(this.cmbDataType_SelectedIndexChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(13, 69);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(33, 12);
            this.label14.TabIndex = 24;
            this.label14.Text = "データ";
            // 
            // elementHost1
            // 
            this.elementHost1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.elementHost1.Location = new System.Drawing.Point(15, 128);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(563, 424);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.dist3DChart1;
            // 
            // Dist3DForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(592, 566);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.cmbDataType);
            this.Controls.Add(this.lblColor7);
            this.Controls.Add(this.lblColor6);
            this.Controls.Add(this.lblColor5);
            this.Controls.Add(this.lblColor4);
            this.Controls.Add(this.lblColor3);
            this.Controls.Add(this.lblColor2);
            this.Controls.Add(this.lblColor1);
            this.Controls.Add(this.lblColor);
            this.Controls.Add(this.trackBarRotateY);
            this.Controls.Add(this.trackBarCamera);
            this.Controls.Add(this.trackBarRotateX);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.elementHost1);
            this.Controls.Add(this.lvInfo);
            this.Name = "Dist3DForm";
            this.Text = "3D分布図";
            this.Load += new System.EventHandler(this.Dist3DForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarRotateX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarCamera)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarRotateY)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView lvInfo;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        /// <summary>
        /// WPF chart hosted in elementHost1. Its mouse events are WPF events, wired in the Load
        /// handler rather than by the designer.
        /// </summary>
        private Dist3DChart dist3DChart1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TrackBar trackBarRotateX;
        private System.Windows.Forms.TrackBar trackBarCamera;
        private System.Windows.Forms.TrackBar trackBarRotateY;
        private System.Windows.Forms.Label lblColor;
        private System.Windows.Forms.Label lblColor5;
        private System.Windows.Forms.Label lblColor4;
        private System.Windows.Forms.Label lblColor3;
        private System.Windows.Forms.Label lblColor2;
        private System.Windows.Forms.Label lblColor1;
        private System.Windows.Forms.Label lblColor6;
        private System.Windows.Forms.Label lblColor7;
        private System.Windows.Forms.ComboBox cmbDataType;
        private System.Windows.Forms.Label label14;

        #endregion


    }
}
