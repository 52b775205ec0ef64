using System;
using System.Windows.Forms;

namespace MorePower
{
	public partial class TimeSeriesChart : System.Windows.Forms.Control
	{
		protected override void Dispose(bool disposing)
		{
			// The bitmap back buffer is released only on an explicit Dispose and only while the
			// component container exists; it is rebuilt lazily by OnPaint.
			if (disposing && (components != null)) {
				if (bmp != null) {
					bmp.Dispose();
					bmp=null;
				}
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Initialize code
		/// <summary>
		/// Builds the context menu (zoom, range selection, jump to range maximum, settings) and the
		/// drag timer; every menu item routes to a public method of the same name.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemZoomSelected = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemZoomAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemZoomIn = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemZoomOut = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemSetSelectStart = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemSetSelectEnd = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemSetSelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemSetSelectRangeByLap = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemSetSelectRangeByTrack = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemMoveToMaxPower = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemMoveToMaxTorq = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemMoveToMaxHr = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemMoveToMaxCadence = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemMoveToMaxSpeed = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemMoveToMaxAltitude = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemGraphSetting = new System.Windows.Forms.ToolStripMenuItem();
			this.timerCapture = new System.Windows.Forms.Timer(this.components);
			this.menuItemMoveToMaxAepf = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
						this.toolStripMenuItem1,
						this.toolStripMenuItem2,
						this.toolStripMenuItem3,
						this.toolStripSeparator3,
						this.menuItemGraphSetting});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(202, 98);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
						this.menuItemZoomSelected,
						this.menuItemZoomAll,
						this.menuItemZoomIn,
						this.menuItemZoomOut});
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(201, 22);
			this.toolStripMenuItem1.Text = "ズーム";
			// 
			// menuItemZoomSelected
			// 
			this.menuItemZoomSelected.Name = "menuItemZoomSelected";
			this.menuItemZoomSelected.Size = new System.Drawing.Size(127, 22);
			this.menuItemZoomSelected.Text = "区間を拡大";
			this.menuItemZoomSelected.Click += new System.EventHandler(this.menuItemZoomSelected_Click);
			// 
			// menuItemZoomAll
			// 
			this.menuItemZoomAll.Name = "menuItemZoomAll";
			this.menuItemZoomAll.Size = new System.Drawing.Size(127, 22);
			this.menuItemZoomAll.Text = "全データ";
			this.menuItemZoomAll.Click += new System.EventHandler(this.menuItemZoomAll_Click);
			// 
			// menuItemZoomIn
			// 
			this.menuItemZoomIn.Name = "menuItemZoomIn";
			this.menuItemZoomIn.Size = new System.Drawing.Size(127, 22);
			this.menuItemZoomIn.Text = "拡大";
			this.menuItemZoomIn.Click += new System.EventHandler(this.menuItemZoomIn_Click);
			// 
			// menuItemZoomOut
			// 
			this.menuItemZoomOut.Name = "menuItemZoomOut";
			this.menuItemZoomOut.Size = new System.Drawing.Size(127, 22);
			this.menuItemZoomOut.Text = "縮小";
			this.menuItemZoomOut.Click += new System.EventHandler(this.menuItemZoomOut_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
						this.menuItemSetSelectStart,
						this.menuItemSetSelectEnd,
						this.menuItemSetSelectAll,
						this.menuItemSetSelectRangeByLap,
						this.menuItemSetSelectRangeByTrack});
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(201, 22);
			this.toolStripMenuItem2.Text = "区間設定";
			// 
			// menuItemSetSelectStart
			// 
			this.menuItemSetSelectStart.Name = "menuItemSetSelectStart";
			this.menuItemSetSelectStart.Size = new System.Drawing.Size(231, 22);
			this.menuItemSetSelectStart.Text = "始点";
			this.menuItemSetSelectStart.Click += new System.EventHandler(this.menuItemSetSelectStart_Click);
			// 
			// menuItemSetSelectEnd
			// 
			this.menuItemSetSelectEnd.Name = "menuItemSetSelectEnd";
			this.menuItemSetSelectEnd.Size = new System.Drawing.Size(231, 22);
			this.menuItemSetSelectEnd.Text = "終点";
			this.menuItemSetSelectEnd.Click += new System.EventHandler(this.menuItemSetSelectEnd_Click);
			// 
			// menuItemSetSelectAll
			// 
			this.menuItemSetSelectAll.Name = "menuItemSetSelectAll";
			this.menuItemSetSelectAll.Size = new System.Drawing.Size(231, 22);
			this.menuItemSetSelectAll.Text = "全データ";
			this.menuItemSetSelectAll.Click += new System.EventHandler(this.menuItemSetSelectAll_Click);
			// 
			// menuItemSetSelectRangeByLap
			// 
			this.menuItemSetSelectRangeByLap.Name = "menuItemSetSelectRangeByLap";
			this.menuItemSetSelectRangeByLap.Size = new System.Drawing.Size(231, 22);
			this.menuItemSetSelectRangeByLap.Text = "カーソル位置が含まれるラップ";
			this.menuItemSetSelectRangeByLap.Click += new System.EventHandler(this.menuItemSetSelectRangeByLap_Click);
			// 
			// menuItemSetSelectRangeByTrack
			// 
			this.menuItemSetSelectRangeByTrack.Name = "menuItemSetSelectRangeByTrack";
			this.menuItemSetSelectRangeByTrack.Size = new System.Drawing.Size(231, 22);
			this.menuItemSetSelectRangeByTrack.Text = "カーソル位置が含まれる走行区間";
			this.menuItemSetSelectRangeByTrack.Click += new System.EventHandler(this.menuItemSetSelectRangeByTrack_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
						this.menuItemMoveToMaxPower,
						this.menuItemMoveToMaxTorq,
						this.menuItemMoveToMaxHr,
						this.menuItemMoveToMaxCadence,
						this.menuItemMoveToMaxSpeed,
						this.menuItemMoveToMaxAltitude,
						this.menuItemMoveToMaxAepf});
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(201, 22);
			this.toolStripMenuItem3.Text = "区間最大値にカーソル移動";
			// 
			// menuItemMoveToMaxPower
			// 
			this.menuItemMoveToMaxPower.Name = "menuItemMoveToMaxPower";
			this.menuItemMoveToMaxPower.Size = new System.Drawing.Size(116, 22);
			this.menuItemMoveToMaxPower.Text = "パワー";
			this.menuItemMoveToMaxPower.Click += new System.EventHandler(this.menuItemMoveToMaxPower_Click);
			// 
			// menuItemMoveToMaxTorq
			// 
			this.menuItemMoveToMaxTorq.Name = "menuItemMoveToMaxTorq";
			this.menuItemMoveToMaxTorq.Size = new System.Drawing.Size(116, 22);
			this.menuItemMoveToMaxTorq.Text = "トルク";
			this.menuItemMoveToMaxTorq.Click += new System.EventHandler(this.menuItemMoveToMaxTorq_Click);
			// 
			// menuItemMoveToMaxHr
			// 
			this.menuItemMoveToMaxHr.Name = "menuItemMoveToMaxHr";
			this.menuItemMoveToMaxHr.Size = new System.Drawing.Size(116, 22);
			this.menuItemMoveToMaxHr.Text = "心拍";
			this.menuItemMoveToMaxHr.Click += new System.EventHandler(this.menuItemMoveToMaxHr_Click);
			// 
			// menuItemMoveToMaxCadence
			// 
			this.menuItemMoveToMaxCadence.Name = "menuItemMoveToMaxCadence";
			this.menuItemMoveToMaxCadence.Size = new System.Drawing.Size(116, 22);
			this.menuItemMoveToMaxCadence.Text = "ケイデンス";
			this.menuItemMoveToMaxCadence.Click += new System.EventHandler(this.menuItemMoveToMaxCadence_Click);
			// 
			// menuItemMoveToMaxSpeed
			// 
			this.menuItemMoveToMaxSpeed.Name = "menuItemMoveToMaxSpeed";
			this.menuItemMoveToMaxSpeed.Size = new System.Drawing.Size(116, 22);
			this.menuItemMoveToMaxSpeed.Text = "速度";
			this.menuItemMoveToMaxSpeed.Click += new System.EventHandler(this.menuItemMoveToMaxSpeed_Click);
			// 
			// menuItemMoveToMaxAltitude
			// 
			this.menuItemMoveToMaxAltitude.Name = "menuItemMoveToMaxAltitude";
			this.menuItemMoveToMaxAltitude.Size = new System.Drawing.Size(116, 22);
			this.menuItemMoveToMaxAltitude.Text = "標高";
			this.menuItemMoveToMaxAltitude.Click += new System.EventHandler(this.menuItemMoveToMaxAltitude_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(198, 6);
			// 
			// menuItemGraphSetting
			// 
			this.menuItemGraphSetting.Name = "menuItemGraphSetting";
			this.menuItemGraphSetting.Size = new System.Drawing.Size(201, 22);
			this.menuItemGraphSetting.Text = "設定(&S)...";
			this.menuItemGraphSetting.Click += new System.EventHandler(this.menuItemGraphSetting_Click);
			// 
			// timerCapture
			// 
			this.timerCapture.Interval = 500;
			this.timerCapture.Tick += new System.EventHandler(this.timerCapture_Tick);
			// 
			// menuItemMoveToMaxAepf
			// 
			this.menuItemMoveToMaxAepf.Name = "menuItemMoveToMaxAepf";
			this.menuItemMoveToMaxAepf.Size = new System.Drawing.Size(152, 22);
			this.menuItemMoveToMaxAepf.Text = "AEPF";
			this.menuItemMoveToMaxAepf.Click += new System.EventHandler(this.menuItemMoveToMaxAepf_Click);
			this.contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Initialize code

		/// <summary>
		/// Off-screen copy of the whole chart, recreated when the client size changes and redrawn
		/// only while redraw is set.
		/// </summary>
		private System.Drawing.Bitmap bmp;

		private System.Collections.Generic.List<TimeSeriesData> dataset = new System.Collections.Generic.List<TimeSeriesData>();
		/// <summary>
		/// horzMin and horzMax are inclusive indices into the primary series and define the visible
		/// window; horzMin &gt;= horzMax means nothing is plotted.
		/// </summary>
		private int horzMin; // Data index
		private int horzMax; // Data index
		private VertScaleType vertType;
		private HorzScaleType horzType;
		private PowerLevel powerLevel;
		private int[] hrZone;

		private System.Drawing.Rectangle rcArea;
		private bool redraw = true;

		private bool capture; // Mouse Capture
		private bool dragging; // Dragging
		/// <summary>
		/// Mouse X and visible window at button-down; the drag offset is always measured from
		/// these, so panning does not accumulate rounding.
		/// </summary>
		private int captureX;
		private int captureHorzMin;
		private int captureHorzMax;

		/// <summary>
		/// Indexed by (int) TimeSeriesDataType; the Watt slot is also read as the power range by
		/// the power level scale.
		/// </summary>
		private double[] vertMin = new double[(int) TimeSeriesDataType.COUNT];
		private double[] vertMax = new double[(int) TimeSeriesDataType.COUNT];
		/// <summary>
		/// Headroom steps per data type: the axis top becomes the data maximum times (1 +
		/// step*0.5), e.g. step 2 gives twice the peak.
		/// </summary>
		private int[] vertScale = new int[(int) TimeSeriesDataType.COUNT];

		/// <summary>
		/// -1 means no active sample.
		/// </summary>
		private int selectedIndex = -1; // Data index
		/// <summary>
		/// Start and end of the selected range, inclusive; both -1 when there is no data.
		/// </summary>
		private int[] selectedRange = new int[2]; // Data index

		private System.Collections.Generic.List<LapInfo> laps = new System.Collections.Generic.List<LapInfo>();
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem menuItemGraphSetting;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.Timer timerCapture;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem menuItemZoomSelected;
		private System.Windows.Forms.ToolStripMenuItem menuItemZoomAll;
		private System.Windows.Forms.ToolStripMenuItem menuItemZoomIn;
		private System.Windows.Forms.ToolStripMenuItem menuItemZoomOut;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem menuItemSetSelectStart;
		private System.Windows.Forms.ToolStripMenuItem menuItemSetSelectEnd;
		private System.Windows.Forms.ToolStripMenuItem menuItemSetSelectAll;
		private System.Windows.Forms.ToolStripMenuItem menuItemSetSelectRangeByLap;
		private System.Windows.Forms.ToolStripMenuItem menuItemSetSelectRangeByTrack;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem menuItemMoveToMaxPower;
		private System.Windows.Forms.ToolStripMenuItem menuItemMoveToMaxTorq;
		private System.Windows.Forms.ToolStripMenuItem menuItemMoveToMaxHr;
		private System.Windows.Forms.ToolStripMenuItem menuItemMoveToMaxCadence;
		private System.Windows.Forms.ToolStripMenuItem menuItemMoveToMaxSpeed;
		private System.Windows.Forms.ToolStripMenuItem menuItemMoveToMaxAltitude;
		private System.Windows.Forms.ToolStripMenuItem menuItemMoveToMaxAepf;
    }

}
