/*
 * Draws one or more time series as lines on a black chart, with one vertical scale chosen from
 * several value types and a horizontal axis by data point, time or distance. Paint output goes to
 * an off-screen bitmap that is rebuilt only while `redraw` is set, so every method that changes
 * state sets `redraw`, calls Invalidate, and usually raises TimeSeriesChartEvent through
 * FireEvent. Series with Id 0 are primary: their point count and time and distance arrays define
 * the indices held in horzMin, horzMax, selectedIndex and selectedRange. Series with any other Id
 * are overlays that are placed by time or distance. Mouse, wheel, keyboard and context menu all
 * call the same public zoom and selection methods.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MorePower {
	public partial class TimeSeriesChart: System.Windows.Forms.Control {
		#region TimeSeriesChartEventHandler    

		/// <summary>
		/// Listeners get three flags in the args telling which of cursor index, selection range or
		/// visible window changed; several can be set at once.
		/// </summary>
		public delegate void
		TimeSeriesChartEventHandler(object sender, TimeSeriesChartEventArgs args);

		/// <summary>
		/// Raised only through FireEvent, which skips the call when no handler is attached.
		/// </summary>
		public event TimeSeriesChartEventHandler TimeSeriesChartEvent;

		#endregion TimeSeriesChartEventHandler

		/// <summary>
		/// InitializeComponent runs first because it creates the menu and the capture timer that
		/// later code uses.
		/// </summary>
		public TimeSeriesChart() : base() {
			InitializeComponent();

			// With min and max both zero, each scale method and DrawSeries sees tMin >= tMax and
			// draws nothing for that type until a series widens the range.
			for(int i = 0 ; i < vertMin.Length ; i++) {
				vertMin[i] = 0.0;
				vertMax[i] = 0.0;
				vertScale[i] = 0;
			}

			// vertScale feeds the headroom factor 1 + scale*0.5 in SetVertMinMax, so torque gets a
			// factor of 2.0 and cadence 1.5, while the other types keep their data maximum.
			vertScale[(int) TimeSeriesDataType.Torq] = 2;
			vertScale[(int) TimeSeriesDataType.Cadence] = 1;

			// -1 means no selection; ZoomSelected, DrawMark and SetSelectStart/End all test for
			// negative values.
			selectedRange[0] = -1;
			selectedRange[1] = -1;
		}

		/// <summary>
		/// Write-only. Repaints only when the power-level scale is showing, because no other
		/// drawing code reads powerLevel.
		/// </summary>
		public PowerLevel PowerLevel {
			set {
				powerLevel = value;

				if( vertType == VertScaleType.PowerLevel ) {
					redraw = true;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Write-only. The array is read only by DrawHrZoneScale, so a repaint is requested only
		/// when that scale is active.
		/// </summary>
		public int[] HrZone {
			set {
				hrZone = value;

				if( vertType == VertScaleType.HrZone ) {
					redraw = true;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// The equality check avoids a needless full redraw; no event is raised for scale type
		/// changes.
		/// </summary>
		public VertScaleType VertType {
			get {
				return vertType;
			}
			set {
				if( vertType != value ) {
					vertType = value;
					redraw = true;
					Invalidate();
				}
			}
		}

		public HorzScaleType HorzType {
			get {
				return horzType;
			}
			set {
				if( horzType != value ) {
					horzType = value;
					redraw = true;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Any value is accepted, including ones outside the data or the visible window; DrawMark
		/// draws the cursor only when it lies within horzMin..horzMax.
		/// </summary>
		public int SelectedIndex {
			get {
				return selectedIndex;
			}
			set {
				if( selectedIndex != value ) {
					selectedIndex = value;
					redraw = true;
					Invalidate();

					FireEvent(true, false, false);
				}
			}
		}

		/// <summary>
		/// Unlike SetSelectedRange, these setters take the value without checking that start stays
		/// below end.
		/// </summary>
		public int SelectedStartIndex {
			get {
				return selectedRange[0];
			}
			set {
				if( selectedRange[0] != value ) {
					selectedRange[0] = value;
					redraw = true;
					Invalidate();

					FireEvent(false, true, false);
				}
			}
		}

		public int SelectedEndIndex {
			get {
				return selectedRange[1];
			}
			set {
				if( selectedRange[1] != value ) {
					selectedRange[1] = value;
					redraw = true;
					Invalidate();

					FireEvent(false, true, false);
				}
			}
		}

		/// <summary>
		/// Read-only; the window changes through SetHorzMinMax, the zoom methods and mouse
		/// dragging.
		/// </summary>
		public int HorzMin {
			get {
				return horzMin;
			}
		}

		public int HorzMax {
			get {
				return horzMax;
			}
		}

		/// <summary>
		/// AddSeries lets only primaries with the same point count in, so the first primary found
		/// stands for all of them; returns 0 when there are none.
		/// </summary>
		public int NumPoints {
			get {
				foreach( TimeSeriesData series in dataset ) {
					if( series.Id == 0 ) {
						return series.NumPoints;
					}
				}

				return 0;
			}
		}

		/// <summary>
		/// Time array of the first primary series, or null when there is none; drawing and click
		/// mapping index it with horzMin and horzMax.
		/// </summary>
		public double[] PrimaryTime {
			get {
				foreach( TimeSeriesData series in dataset ) {
					if( series.Id == 0 ) {
						return series.Time;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Distance array of the first primary series, or null. Distance labels print these values
		/// with a "km" suffix.
		/// </summary>
		public double[] PrimaryDist {
			get {
				foreach( TimeSeriesData series in dataset ) {
					if( series.Id == 0 ) {
						return series.Dist;
					}
				}

				return null;
			}
		}

		public int NumLaps {
			get {
				return laps.Count;
			}
		}

		/// <summary>
		/// Laps are appended without any check and are not cleared by RemoveAllSeries; the lap and
		/// track selection methods search them in insertion order.
		/// </summary>
		public void AddLap(LapInfo lap) {
			laps.Add(lap);
		}

		/// <summary>
		/// Shortcut for the primary series (Id 0) of a type.
		/// </summary>
		public TimeSeriesData GetSeriesData(TimeSeriesDataType type) {
			return GetSeriesData(type, 0);
		}

		/// <summary>
		/// Linear search; when several series share type and Id, the first in the list wins.
		/// Returns null when none matches.
		/// </summary>
		public TimeSeriesData GetSeriesData(TimeSeriesDataType type, int id) {
			foreach( TimeSeriesData series in dataset ) {
				if( series.Type == type && series.Id == id ) {
					return series;
				}
			}

			return null;
		}

		public void SetSelectedRange(int start, int end) {
			// Rejects negative bounds and empty or reversed ranges, so (10, 10) or (20, 10) leave
			// the selection unchanged; there is no check against NumPoints.
			if( start < 0 || end < 0 || start >= end ) {
				return;
			}
			if( start == selectedRange[0] && end == selectedRange[1] ) {
				return;
			}

			selectedRange[0] = start;
			selectedRange[1] = end;

			redraw = true;
			Invalidate();

			FireEvent(false, true, false);
		}

		/// <summary>
		/// Takes the window without any check. Refresh paints at once, so the chart is already
		/// updated when the zoom event is raised.
		/// </summary>
		public void SetHorzMinMax(int min, int max) {
			if( horzMin == min && horzMax == max ) {
				return;
			}

			horzMin = min;
			horzMax = max;

			redraw = true;
			Invalidate();
			Refresh();

			FireEvent(false, false, true);
		}

		/// <summary>
		/// Listeners read the three flags to decide what to refresh.
		/// </summary>
		private void FireEvent(bool index, bool range, bool zoom) {
			if( TimeSeriesChartEvent != null ) {
				TimeSeriesChartEventArgs args = new TimeSeriesChartEventArgs();

				args.SelectIndexChanged = index;
				args.SelectRangeChanged = range;
				args.ZoomChanged = zoom;

				TimeSeriesChartEvent(this, args);
			}
		}

		/// <summary>
		/// Double buffering: the bitmap holds the whole chart and is copied to the screen on each
		/// paint, so a paint without `redraw` costs only the copy.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe) {
			base.OnPaint(pe);

			Rectangle rcClient = ClientRectangle;

			// Redraw the complete graph to the bitmap buffer.
			if( bmp == null || bmp.Size != rcClient.Size ) {
				if( bmp != null ) {
					bmp.Dispose();
				}
				// Building the bitmap from the screen Graphics gives it the screen resolution,
				// which Draw reads through DpiY for margins and font heights.
				bmp = new Bitmap(rcClient.Size.Width, rcClient.Size.Height, pe.Graphics);
				redraw = true;
			}

			// Opened on each paint even when nothing is redrawn, and disposed once the copy is
			// done.
			Graphics bmpGraphics = Graphics.FromImage(bmp);
			if( redraw ) {
				Draw(bmpGraphics, rcClient);
				redraw = false;
			}

			// Copy the bitmap buffer to the window
			pe.Graphics.DrawImage(bmp, new Point(0,0));
			bmpGraphics.Dispose();
		}

		/// <summary>
		/// Paints the full chart into the bitmap in a fixed order: background, vertical scale,
		/// axes, horizontal scale, altitude fill, other series, missing-data shading, then markers.
		/// It also stores rcArea, which GetAreaX and the mouse click mapping read afterwards.
		/// </summary>
		private void Draw(Graphics g, Rectangle rcClient) {
			
			var brBackground = new SolidBrush(Color.Black);
			var fontText = new Font("ＭＳ 明朝", 10, FontStyle.Regular);
			var brText = new SolidBrush(Color.White);
			var penAxis = new Pen(Color.White);
			var penAux = new Pen(Color.FromArgb(64, 64, 64));

			// Draw the background
			g.FillRectangle(brBackground, rcClient);

			// Calculate the drawing area
			rcArea = rcClient;

			// A 10-point margin converted to pixels, rounded: at 96 DPI, 10/72*96 + 0.5 = 13.83,
			// giving 13 px above and below the plot.
			int margin = (int) (10.0 / 72.0 * g.DpiY + 0.5);
			rcArea.Y+=margin;
			rcArea.Height-=margin * 2;

			// The side margins equal the width of "0000" in the label font; value labels are
			// right-aligned into the left margin and the rotated unit title sits in the right one.
			SizeF size = g.MeasureString("0000", fontText);
			margin = (int) (size.Width + 0.5);
			rcArea.X+=margin;
			rcArea.Width-=margin * 2;

			// Draw the vertical scale
			switch( vertType ) {
				case VertScaleType.PowerLevel:
					DrawPowerLevelScale(g, rcArea, fontText, brText, penAux);
					break;
				case VertScaleType.HrZone:
					DrawHrZoneScale(g, rcArea, fontText, brText, penAux);
					break;
				case VertScaleType.Power:
					DrawPowerScale(g, rcArea, fontText, brText, penAux);
					break;
				case VertScaleType.Torq:
					DrawTorqScale(g, rcArea, fontText, brText, penAux);
					break;
				case VertScaleType.Hr:
					DrawHrScale(g, rcArea, fontText, brText, penAux);
					break;
				case VertScaleType.Cadence:
					DrawCadenceScale(g, rcArea, fontText, brText, penAux);
					break;
				case VertScaleType.Speed:
					DrawSpeedScale(g, rcArea, fontText, brText, penAux);
					break;
				case VertScaleType.Altitude:
					DrawAltitudeScale(g, rcArea, fontText, brText, penAux);
					break;
				case VertScaleType.Aepf:
					DrawAepfScale(g, rcArea, fontText, brText, penAux);
					break;
			}

			// Draw the axis
			g.DrawLine(penAxis, rcArea.Left - 1, rcArea.Bottom, rcArea.Right, rcArea.Bottom);
			// The side axes sit one pixel outside rcArea, so series clipped to rcArea do not draw
			// over them.
			g.DrawLine(penAxis, rcArea.Left - 1, rcArea.Bottom, rcArea.Left - 1, rcArea.Top - 1);
			g.DrawLine(penAxis, rcArea.Right + 1, rcArea.Bottom, rcArea.Right + 1, rcArea.Top - 1);

			// Released resources
			brBackground.Dispose();
			penAxis.Dispose();

			// If there is no data, no processing is required
			if( horzMin >= horzMax || dataset.Count == 0 ) {
				fontText.Dispose();
				brText.Dispose();
				penAux.Dispose();
				return;
			}

			// Draw the horizontal scale
			DrawHorzScale(g, rcArea, fontText, brText, penAux);

			fontText.Dispose();
			brText.Dispose();
			penAux.Dispose();

			// The altitude is drawn at the bottom.
			foreach( TimeSeriesData series in dataset ) {
				if( series.Type == TimeSeriesDataType.Altitude && series.Visible ) {
					DrawSeries(g, rcArea, series);
				}
			}

			// Remaining series are drawn in list order; InsertSeries puts overlays at the front,
			// so primaries are drawn over them.
			foreach( TimeSeriesData series in dataset ) {
				if( series.Type != TimeSeriesDataType.Altitude && series.Visible ) {
					DrawSeries(g, rcArea, series);
				}
			}

			// The shading uses a translucent brush and comes after the series, so it tints the
			// lines under it.
			DrawLackArea(g, rcArea);

			DrawMark(g, rcArea);
		}

		/// <summary>
		/// Maps a data index to an x pixel in rcArea. In DataPoint mode the math is integer: Left
		/// 40, Width 500, window 100..200, index 150 gives 40 + 500*50/100 = 290. Time and Distance
		/// modes place the index linearly between the array values at horzMin and horzMax, so
		/// callers pass the primary arrays.
		/// </summary>
		private int GetAreaX(int horzIndex, double[] time, double[] dist) {
			int ax = 0;

			switch( horzType ) {
				case HorzScaleType.DataPoint:
					ax = rcArea.Left + rcArea.Width*(horzIndex-horzMin)/(horzMax-horzMin);
					break;
				case HorzScaleType.Time:
					ax = (int) (rcArea.Left + rcArea.Width*(time[horzIndex]-time[horzMin])/(time[horzMax]-time[horzMin]));
					break;
				case HorzScaleType.Distance:
					ax = (int) (rcArea.Left + rcArea.Width*(dist[horzIndex]-dist[horzMin])/(dist[horzMax]-dist[horzMin]));
					break;
			}

			return ax;
		}

		/// <summary>
		/// Places a point by its own time or distance against the window ends taken from the
		/// primary arrays; overlay series need this because their indices do not match primary
		/// indices. DataPoint mode still uses the raw index.
		/// </summary>
		private int GetAreaX(int horzIndex, double[] time, double[] dist, double[] primaryTime, double[] primaryDist) {
			int ax = 0;

			switch( horzType ) {
				case HorzScaleType.DataPoint:
					ax = rcArea.Left + rcArea.Width*(horzIndex-horzMin)/(horzMax-horzMin);
					break;
				case HorzScaleType.Time:
					ax = (int) (rcArea.Left + rcArea.Width*(time[horzIndex]-primaryTime[horzMin])/(primaryTime[horzMax]-primaryTime[horzMin]));
					break;
				case HorzScaleType.Distance:
					ax = (int) (rcArea.Left + rcArea.Width*(dist[horzIndex]-primaryDist[horzMin])/(primaryDist[horzMax]-primaryDist[horzMin]));
					break;
			}

			return ax;
		}

		/// <summary>
		/// Labels both window ends first, then draws up to nine interior grid lines. An interior
		/// label is drawn only when it fits between x0, the right edge of the last drawn label, and
		/// x1, the left edge of the right end label, so labels never overlap.
		/// </summary>
		private void DrawHorzScale(Graphics g, Rectangle rcArea, Font font, Brush brText, Pen penAux) {
			int ax;
			int numSections;
			int index;
			string text;
			StringFormat fmt = new StringFormat();

			double[] primaryTime=PrimaryTime;
			double[] primaryDist=PrimaryDist;

			fmt.Alignment = StringAlignment.Center;
			fmt.LineAlignment = StringAlignment.Near;

			if( dataset.Count == 0 ) {
				return;
			}

			// first and last data, these are not overlapped.
			double x0 = 0.0;
			double x1 = 0.0;

			switch( horzType ) {
				case HorzScaleType.DataPoint:
				case HorzScaleType.Time:
					// DataPoint mode also labels the ends with primary time values.
					text=SamplingData.FormatTime(primaryTime[horzMin],true);
					g.DrawString(text,font,brText,rcArea.Left,rcArea.Bottom,fmt);
					SizeF size = g.MeasureString(text, font);
					x0=rcArea.Left+size.Width/2;

					text=SamplingData.FormatTime(primaryTime[horzMax],true);
					g.DrawString(text,font,brText,rcArea.Right,rcArea.Bottom,fmt);
					size = g.MeasureString(text, font);
					x1=rcArea.Right-size.Width/2;
					break;
				case HorzScaleType.Distance:
					text=string.Format("{0:f1}km",primaryDist[horzMin]);
					g.DrawString(text,font,brText,rcArea.Left,rcArea.Bottom,fmt);
					size = g.MeasureString(text, font);
					x0=rcArea.Left+size.Width/2;

					text=string.Format("{0:f1}km",primaryDist[horzMax]);
					g.DrawString(text,font,brText,rcArea.Right,rcArea.Bottom,fmt);
					size = g.MeasureString(text, font);
					x1=rcArea.Right-size.Width/2;
					break;
			}

			switch( horzType ) {
				case HorzScaleType.DataPoint:
					// One section per data point, capped at 10: a span of 4 points gives 3
					// interior lines, a span of 1 gives none.
					numSections = horzMax-horzMin;
					if( numSections > 10 ) numSections = 10;

					for( int i = 1 ; i < numSections ; i++ ) {
						// Grid positions are rounded down to whole indices so each line falls on a
						// sample and is labeled with that sample's time.
						index = horzMin + (horzMax-horzMin)*i/numSections;
						ax = rcArea.Left + rcArea.Width*(index-horzMin)/(horzMax-horzMin);
						g.DrawLine(penAux, ax, rcArea.Bottom - 1, ax, rcArea.Top);

						text=SamplingData.FormatTime(primaryTime[index],true);

						SizeF size = g.MeasureString(text, font);
						// A label that would touch the previous label or the right end label is
						// skipped, but its grid line stays.
						if( ax-size.Width/2 > x0 && ax+size.Width/2 < x1 ) {
							g.DrawString(text,font,brText,ax,rcArea.Bottom,fmt);
							x0 = ax+size.Width/2;
						}
					}
					break;
				case HorzScaleType.Time:
					// Section count is the time span rounded to a whole number and capped at 10: a
					// span of 3.4 gives 3 sections and 2 interior lines; a span under 1.5 gives
					// none.
					numSections = (int) ((primaryTime[horzMax]-primaryTime[horzMin]) + 0.5);
					if( numSections > 10 ) numSections = 10;

					for( int i = 1 ; i < numSections ; i++ ) {
						double t = primaryTime[horzMin] + (primaryTime[horzMax]-primaryTime[horzMin])*i/numSections;
						ax = (int) (rcArea.Left + rcArea.Width*(t-primaryTime[horzMin])/(primaryTime[horzMax]-primaryTime[horzMin]));
						g.DrawLine(penAux, ax, rcArea.Bottom - 1, ax, rcArea.Top);

						text= SamplingData.FormatTime(t,true);

						SizeF size = g.MeasureString(text, font);
						if( ax-size.Width/2 > x0 && ax+size.Width/2 < x1 ) {
							g.DrawString(text,font,brText,ax,rcArea.Bottom,fmt);
							x0 = ax+size.Width/2;
						}
					}
					break;
				case HorzScaleType.Distance:
					// The distance span is counted in tenths: a span of 0.35 gives (int)(3.5 +
					// 0.5) = 4 sections and 3 lines, 0.0875 apart, labeled to one decimal.
					numSections = (int) ((primaryDist[horzMax]-primaryDist[horzMin])*10.0 + 0.5);
					if( numSections > 10 ) numSections = 10;

					for( int i = 1 ; i < numSections ; i++ ) {
						double t = primaryDist[horzMin] + (primaryDist[horzMax]-primaryDist[horzMin])*i/numSections;
						ax = (int) (rcArea.Left + rcArea.Width*(t-primaryDist[horzMin])/(primaryDist[horzMax]-primaryDist[horzMin]));
						g.DrawLine(penAux, ax, rcArea.Bottom - 1, ax, rcArea.Top);

						text= string.Format("{0:f1}",t);

						SizeF size = g.MeasureString(text, font);
						if( ax-size.Width/2 > x0 && ax+size.Width/2 < x1 ) {
							g.DrawString(text,font,brText,ax,rcArea.Bottom,fmt);
							x0 = ax+size.Width/2;
						}
					}
					break;
			}
		}

		/// <summary>
		/// Draws the cursor as a solid vertical line with a downward arrow in the top margin, and
		/// the selection bounds as dotted lines from y = 1. Each mark is drawn only when its index
		/// lies inside the window.
		/// </summary>
		private void DrawMark(Graphics g, Rectangle rcArea) {
			var penAxis = new Pen(Color.White);
			var penAux = new Pen(Color.White);
			double[] primaryTime=PrimaryTime;
			double[] primaryDist=PrimaryDist;

			penAux.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

			int ax;
			int half = 2;
			// Draw an arrow indicating the active time
			if( selectedIndex >= horzMin && selectedIndex <= horzMax ) {
				ax = GetAreaX(selectedIndex, primaryTime, primaryDist);
				g.DrawLine(penAxis, ax, rcArea.Top, ax, rcArea.Bottom - 1);
				g.DrawLine(penAxis, ax, rcArea.Top - 2, ax, 1);
				// Arrowhead strokes run from just above the plot to 2 px either side at half the
				// top margin's height.
				g.DrawLine(penAxis, ax, rcArea.Top - 2, ax - half, rcArea.Top/2);
				g.DrawLine(penAxis, ax, rcArea.Top - 2, ax + half, rcArea.Top/2);
			}

			if( selectedRange[0] >= horzMin && selectedRange[0] <= horzMax ) {
				ax = GetAreaX(selectedRange[0], primaryTime, primaryDist);
				g.DrawLine(penAux, ax, 1, ax, rcArea.Bottom - 1);
			}

			if( selectedRange[1] >= horzMin && selectedRange[1] <= horzMax ) {
				ax = GetAreaX(selectedRange[1], primaryTime, primaryDist);
				g.DrawLine(penAux, ax, 1, ax, rcArea.Bottom - 1);
			}

			penAxis.Dispose();
			penAux.Dispose();
		}

		/// <summary>
		/// Shades spans where the primary Watt series has a nonzero Flag. A flag at index i shades
		/// the interval from point i-1 to point i; touching or overlapping pixel spans are merged
		/// into one rectangle so the translucent brush is applied once per run.
		/// </summary>
		private void DrawLackArea(Graphics g, Rectangle rcArea) {
			// Draws a shadow where data is missing
			TimeSeriesData dataPower = GetSeriesData(TimeSeriesDataType.Watt);
			if( dataPower == null ) {
				return;
			}
			if( dataPower.Flag == null ) {
				return;
			}
			var brLack = new SolidBrush(Color.FromArgb(64, Color.DarkGray));
			int i;
			int start=-1;
			int end=-1;
			int startInsert;
			int endInsert;
			double[] primaryTime=PrimaryTime;
			double[] primaryDist=PrimaryDist;

			for( i = horzMin+1 ; i <= horzMax ; i++ ) {
				// Flag may be shorter than the data; the scan stops at its end.
				if( i >= dataPower.Flag.Length ) {
					break;
				}
				if( dataPower.Flag[i] != 0 ) {
					startInsert=GetAreaX(i-1,primaryTime,primaryDist);
					endInsert=GetAreaX(i,primaryTime,primaryDist);

					// start < 0 means no run is open yet.
					if( start < 0) {
						// Drawing starts
						start=startInsert;
						end=endInsert;
					} else if( startInsert <= end ) {
						// Draw continues except the boundary of data.
						// Write without draw.
						end=endInsert;
					} else {
						// End of range
						// Drawing range when it is determined
						g.FillRectangle(brLack, start, rcArea.Top, end-start+1, rcArea.Height);
						start=startInsert;
						end=endInsert;
					}
				}
			}

			// Flushes the last open run, which the loop never closes itself.
			if( start >= 0 ) {
				g.FillRectangle(brLack, start, rcArea.Top, end-start+1, rcArea.Height);
			}

			brLack.Dispose();
		}

		/// <summary>
		/// Draws reference lines at powerLevel.GetWatt(1) through GetWatt(6), stopping at the first
		/// value above the Watt maximum, and labels each line in the left margin. The range comes
		/// from the Watt slot of vertMin/vertMax.
		/// </summary>
		private void DrawPowerLevelScale(Graphics g, Rectangle rcArea, Font fontText, Brush brText, Pen penAux) {
			if( powerLevel == null ) {
				return;
			}

			StringFormat fmt = new StringFormat();
			string text;

			int ay;
			double t;
			int fontSize;
			int num;

			double tMin = vertMin[(int) TimeSeriesDataType.Watt];
			double tMax = vertMax[(int) TimeSeriesDataType.Watt];
			if( tMin >= tMax ) {
				return;
			}

			const int textMargin = 3;

			// Font height in pixels, used as the minimum spacing: 10 pt at 96 DPI gives 13 px.
			fontSize = (int) (fontText.SizeInPoints / 72.0 * g.DpiY);

			fmt.Alignment = StringAlignment.Far;
			fmt.LineAlignment = StringAlignment.Center;

			// First draw the original point.
			ay = rcArea.Bottom;

			// Auxiliary line and value
			for( num = 1 ; num <= 6 ; num++ ) {
				t = powerLevel.GetWatt(num);
				if( t > tMax ) {
					break;
				}
				ay = (int) (rcArea.Bottom - rcArea.Height*(t-tMin)/(tMax-tMin));

				g.DrawLine(penAux, rcArea.Left, ay, rcArea.Right, ay);

				text= string.Format("{0}",t);

				g.DrawString(text,fontText,brText,rcArea.Left,ay,fmt);
			}

			// The maximum is labeled at the top only when the last reference line is at least one
			// font height below it, so the two labels cannot overlap; if no level fits, ay is
			// still Bottom and the label is drawn.
			if( ay-rcArea.Top >= fontSize ) {
				text= string.Format("{0}",tMax);

				g.DrawString(text,fontText,brText,rcArea.Left,rcArea.Top,fmt);
			}

			// Title
			fmt.Alignment = StringAlignment.Center;
			fmt.LineAlignment = StringAlignment.Far;

			// The origin moves to the middle of the right edge and the axes turn 90 degrees
			// clockwise, so text reads top to bottom; drawing at y = -3 with far line alignment
			// puts the title in the right margin, 3 px outside the plot. ResetTransform undoes
			// this for later drawing.
			g.TranslateTransform(rcArea.Right, rcArea.Top+rcArea.Height/2);
			g.RotateTransform(90f);
			text="Watts";
			g.DrawString(text,fontText,brText,0,-textMargin,fmt);
			g.ResetTransform();
		}

		/// <summary>
		/// Draws one labeled line per heart-rate zone boundary taken from hrZone, using the Hr
		/// range. Entries that are zero or negative, or not strictly inside tMin..tMax, are
		/// skipped. No top label is drawn.
		/// </summary>
		private void DrawHrZoneScale(Graphics g, Rectangle rcArea, Font fontText, Brush brText, Pen penAux) {
			if( hrZone == null ) {
				return;
			}

			int i;
			int ay;
			double t;
			string text;

			StringFormat fmt = new StringFormat();

			double tMin = vertMin[(int) TimeSeriesDataType.Hr];
			double tMax = vertMax[(int) TimeSeriesDataType.Hr];
			if( tMin >= tMax ) {
				return;
			}

			const int textMargin = 3;

			fmt.Alignment = StringAlignment.Far;
			fmt.LineAlignment = StringAlignment.Center;

			for( i = 0 ; i < hrZone.Length ; i++ ) {
				if( hrZone[i] <= 0 ) {
					continue;
				}

				if( hrZone[i] <= tMin ) {
					continue;
				}

				if( hrZone[i] >= tMax ) {
					continue;
				}

				// Show the boundary value
				ay = (int) (rcArea.Bottom - rcArea.Height*(hrZone[i]-tMin)/(tMax-tMin));
				t = hrZone[i];

				text= string.Format("{0}",t);

				g.DrawString(text,fontText,brText,rcArea.Left,ay,fmt);

				// Draw a reference line
				g.DrawLine(penAux, rcArea.Left+1, ay, rcArea.Right, ay);
			}

			fmt.Alignment = StringAlignment.Center;
			fmt.LineAlignment = StringAlignment.Far;

			g.TranslateTransform(rcArea.Right, rcArea.Top+rcArea.Height/2);
			g.RotateTransform(90f);
			text="bpm";
			g.DrawString(text,fontText,brText,0,-textMargin,fmt);
			g.ResetTransform();
		}

		/// <summary>
		/// Starts with a 50-unit step and doubles it until neighbouring lines are at least one font
		/// height apart, then draws lines at multiples of the step up to tMax, skipping those below
		/// tMin. Height 300 px, range 0..600, 13 px font: 300*50/600 = 25 px, so the step stays 50
		/// and 12 lines are drawn. With height 100 px the spacing is 8 px, so the step doubles to
		/// 100.
		/// </summary>
		private void DrawPowerScale(Graphics g, Rectangle rcArea, Font fontText, Brush brText, Pen penAux) {
			int i;
			int ay;
			int d;
			double t;
			int fontSize;
			string text;

			StringFormat fmt = new StringFormat();

			double tMin = vertMin[(int) TimeSeriesDataType.Watt];
			double tMax = vertMax[(int) TimeSeriesDataType.Watt];
			// The height check matters: with Height 0 the computed spacing stays 0 and the
			// doubling loop below would never end.
			if( tMin >= tMax || rcArea.Height <= 0 ) {
				return;
			}

			const int textMargin = 3;

			// Decide the reference line width
			d = 50;

			// Widen the interval until the lines are at least one text line apart
			ay = (int) (rcArea.Height*d/(tMax-tMin));
			fontSize = (int) (fontText.SizeInPoints / 72.0 * g.DpiY);

			while(ay < fontSize) {
				d*=2;
				ay=(int) (rcArea.Height*d/(tMax-tMin));
			}

			fmt.Alignment = StringAlignment.Far;
			fmt.LineAlignment = StringAlignment.Center;

			// draw a reference line
			i = d;
			// Zero is never labeled because the first line is at one step.
			while( i <= tMax ) {
				t = i;

				if( t >= tMin ) {
					// watt
					ay = (int) (rcArea.Bottom - rcArea.Height*(t-tMin)/(tMax-tMin));

					text= string.Format("{0}",t);

					g.DrawString(text,fontText,brText,rcArea.Left,ay,fmt);
					g.DrawLine(penAux, rcArea.Left+1, ay, rcArea.Right, ay);
				}

				i+=d;
			}

			// Title
			fmt.Alignment = StringAlignment.Center;
			fmt.LineAlignment = StringAlignment.Far;

			g.TranslateTransform(rcArea.Right, rcArea.Top+rcArea.Height/2);
			g.RotateTransform(90f);
			text="Watts";
			g.DrawString(text,fontText,brText,0,-textMargin,fmt);
			g.ResetTransform();
		}

		/// <summary>
		/// Same step-doubling layout as the power scale, starting at 5 units on the torque range:
		/// 300 px over 0..60 gives 25 px, so lines fall at 5, 10 and so on up to 60.
		/// </summary>
		private void DrawTorqScale(Graphics g, Rectangle rcArea, Font fontText, Brush brText, Pen penAux) {
			int i;
			int ay;
			int d;
			double t;
			int fontSize;
			string text;

			StringFormat fmt = new StringFormat();

			double tMin = vertMin[(int) TimeSeriesDataType.Torq];
			double tMax = vertMax[(int) TimeSeriesDataType.Torq];
			if( tMin >= tMax || rcArea.Height <= 0 ) {
				return;
			}

			const int textMargin = 3;

			// Decide the reference line width
			d = 5;

			// Widen the interval until the lines are at least one text line apart
			ay = (int) (rcArea.Height*d/(tMax-tMin));
			fontSize = (int) (fontText.SizeInPoints / 72.0 * g.DpiY);

			while(ay < fontSize) {
				d*=2;
				ay=(int) (rcArea.Height*d/(tMax-tMin));
			}

			fmt.Alignment = StringAlignment.Far;
			fmt.LineAlignment = StringAlignment.Center;

			// draw a reference line
			i = d;
			while( i <= tMax ) {
				t = i;

				if( t >= tMin ) {
					ay = (int) (rcArea.Bottom - rcArea.Height*(t-tMin)/(tMax-tMin));

					text= string.Format("{0}",t);

					g.DrawString(text,fontText,brText,rcArea.Left,ay,fmt);
					g.DrawLine(penAux, rcArea.Left+1, ay, rcArea.Right, ay);
				}

				i+=d;
			}

			// Title
			fmt.Alignment = StringAlignment.Center;
			fmt.LineAlignment = StringAlignment.Far;

			g.TranslateTransform(rcArea.Right, rcArea.Top+rcArea.Height/2);
			g.RotateTransform(90f);
			text="N・m";
			g.DrawString(text,fontText,brText,0,-textMargin,fmt);
			g.ResetTransform();
		}

		/// <summary>
		/// Same layout as the power scale, starting at 50 units, on the Aepf range.
		/// </summary>
		private void DrawAepfScale(Graphics g, Rectangle rcArea, Font fontText, Brush brText, Pen penAux) {
			int i;
			int ay;
			int d;
			double t;
			int fontSize;
			string text;

			StringFormat fmt = new StringFormat();

			double tMin = vertMin[(int) TimeSeriesDataType.Aepf];
			double tMax = vertMax[(int) TimeSeriesDataType.Aepf];
			if( tMin >= tMax || rcArea.Height <= 0 ) {
				return;
			}

			const int textMargin = 3;

			// Decide the reference line width
			d = 50;

			// Widen the interval until the lines are at least one text line apart
			ay = (int) (rcArea.Height*d/(tMax-tMin));
			fontSize = (int) (fontText.SizeInPoints / 72.0 * g.DpiY);

			while(ay < fontSize) {
				d*=2;
				ay=(int) (rcArea.Height*d/(tMax-tMin));
			}

			fmt.Alignment = StringAlignment.Far;
			fmt.LineAlignment = StringAlignment.Center;

			// draw a reference line
			i = d;
			while( i <= tMax ) {
				t = i;

				if( t >= tMin ) {
					ay = (int) (rcArea.Bottom - rcArea.Height*(t-tMin)/(tMax-tMin));

					text= string.Format("{0}",t);

					g.DrawString(text,fontText,brText,rcArea.Left,ay,fmt);
					g.DrawLine(penAux, rcArea.Left+1, ay, rcArea.Right, ay);
				}

				i+=d;
			}

			// Title
			fmt.Alignment = StringAlignment.Center;
			fmt.LineAlignment = StringAlignment.Far;

			g.TranslateTransform(rcArea.Right, rcArea.Top+rcArea.Height/2);
			g.RotateTransform(90f);
			text="N";
			g.DrawString(text,fontText,brText,0,-textMargin,fmt);
			g.ResetTransform();
		}

		/// <summary>
		/// Same layout, starting at 10 on the Hr range: 300 px over 0..200 gives 15 px, so the step
		/// stays 10 with a 13 px font.
		/// </summary>
		private void DrawHrScale(Graphics g, Rectangle rcArea, Font fontText, Brush brText, Pen penAux) {
			int i;
			int ay;
			int d;
			double t;
			int fontSize;
			string text;

			StringFormat fmt = new StringFormat();

			double tMin = vertMin[(int) TimeSeriesDataType.Hr];
			double tMax = vertMax[(int) TimeSeriesDataType.Hr];
			if( tMin >= tMax || rcArea.Height <= 0 ) {
				return;
			}

			const int textMargin = 3;

			// Decide the reference line width
			d = 10;

			// Widen the interval until the lines are at least one text line apart
			ay = (int) (rcArea.Height*d/(tMax-tMin));
			fontSize = (int) (fontText.SizeInPoints / 72.0 * g.DpiY);

			while(ay < fontSize) {
				d*=2;
				ay=(int) (rcArea.Height*d/(tMax-tMin));
			}

			fmt.Alignment = StringAlignment.Far;
			fmt.LineAlignment = StringAlignment.Center;

			// draw a reference line
			i = d;
			while( i <= tMax ) {
				t = i;

				if( t >= tMin ) {
					ay = (int) (rcArea.Bottom - rcArea.Height*(t-tMin)/(tMax-tMin));

					text= string.Format("{0}",t);

					g.DrawString(text,fontText,brText,rcArea.Left,ay,fmt);
					g.DrawLine(penAux, rcArea.Left+1, ay, rcArea.Right, ay);
				}

				i+=d;
			}

			// Title
			fmt.Alignment = StringAlignment.Center;
			fmt.LineAlignment = StringAlignment.Far;

			g.TranslateTransform(rcArea.Right, rcArea.Top+rcArea.Height/2);
			g.RotateTransform(90f);
			text="bpm";
			g.DrawString(text,fontText,brText,0,-textMargin,fmt);
			g.ResetTransform();
		}

		/// <summary>
		/// Same layout, starting at 10 on the cadence range.
		/// </summary>
		private void DrawCadenceScale(Graphics g, Rectangle rcArea, Font fontText, Brush brText, Pen penAux) {
			int i;
			int ay;
			int d;
			double t;
			int fontSize;
			string text;

			StringFormat fmt = new StringFormat();

			double tMin = vertMin[(int) TimeSeriesDataType.Cadence];
			double tMax = vertMax[(int) TimeSeriesDataType.Cadence];
			if( tMin >= tMax || rcArea.Height <= 0 ) {
				return;
			}

			const int textMargin = 3;

			// Decide the reference line width
			d = 10;

			// Widen the interval until the lines are at least one text line apart
			ay = (int) (rcArea.Height*d/(tMax-tMin));
			fontSize = (int) (fontText.SizeInPoints / 72.0 * g.DpiY);

			while(ay < fontSize) {
				d*=2;
				ay=(int) (rcArea.Height*d/(tMax-tMin));
			}

			fmt.Alignment = StringAlignment.Far;
			fmt.LineAlignment = StringAlignment.Center;

			// draw a reference line
			i = d;
			while( i <= tMax ) {
				t = i;

				if( t >= tMin ) {
					ay = (int) (rcArea.Bottom - rcArea.Height*(t-tMin)/(tMax-tMin));

					text= string.Format("{0}",t);

					g.DrawString(text,fontText,brText,rcArea.Left,ay,fmt);
					g.DrawLine(penAux, rcArea.Left+1, ay, rcArea.Right, ay);
				}

				i+=d;
			}

			// Title
			fmt.Alignment = StringAlignment.Center;
			fmt.LineAlignment = StringAlignment.Far;

			g.TranslateTransform(rcArea.Right, rcArea.Top+rcArea.Height/2);
			g.RotateTransform(90f);
			text="rpm";
			g.DrawString(text,fontText,brText,0,-textMargin,fmt);
			g.ResetTransform();
		}

		/// <summary>
		/// Same layout, starting at 5 on the speed range.
		/// </summary>
		private void DrawSpeedScale(Graphics g, Rectangle rcArea, Font fontText, Brush brText, Pen penAux) {
			int i;
			int ay;
			int d;
			double t;
			int fontSize;
			string text;

			StringFormat fmt = new StringFormat();

			double tMin = vertMin[(int) TimeSeriesDataType.Speed];
			double tMax = vertMax[(int) TimeSeriesDataType.Speed];
			if( tMin >= tMax || rcArea.Height <= 0 ) {
				return;
			}

			const int textMargin = 3;

			// Decide the reference line width
			d = 5;

			// Widen the interval until the lines are at least one text line apart
			ay = (int) (rcArea.Height*d/(tMax-tMin));
			fontSize = (int) (fontText.SizeInPoints / 72.0 * g.DpiY);

			while(ay < fontSize) {
				d*=2;
				ay=(int) (rcArea.Height*d/(tMax-tMin));
			}

			fmt.Alignment = StringAlignment.Far;
			fmt.LineAlignment = StringAlignment.Center;

			// draw a reference line
			i = d;
			while( i <= tMax ) {
				t = i;

				if( t >= tMin ) {
					ay = (int) (rcArea.Bottom - rcArea.Height*(t-tMin)/(tMax-tMin));

					text= string.Format("{0}",t);

					g.DrawString(text,fontText,brText,rcArea.Left,ay,fmt);
					g.DrawLine(penAux, rcArea.Left+1, ay, rcArea.Right, ay);
				}

				i+=d;
			}

			// Title
			fmt.Alignment = StringAlignment.Center;
			fmt.LineAlignment = StringAlignment.Far;

			g.TranslateTransform(rcArea.Right, rcArea.Top+rcArea.Height/2);
			g.RotateTransform(90f);
			text="km/h";
			g.DrawString(text,fontText,brText,0,-textMargin,fmt);
			g.ResetTransform();
		}

		/// <summary>
		/// Same layout, starting at 25 on the altitude range. Since SetVertMinMax rounds the
		/// altitude maximum to 250 doubled, a range of 0..500 over 300 px gives 15 px spacing and
		/// lines every 25.
		/// </summary>
		private void DrawAltitudeScale(Graphics g, Rectangle rcArea, Font fontText, Brush brText, Pen penAux) {
			int i;
			int ay;
			int d;
			double t;
			int fontSize;
			string text;

			StringFormat fmt = new StringFormat();

			double tMin = vertMin[(int) TimeSeriesDataType.Altitude];
			double tMax = vertMax[(int) TimeSeriesDataType.Altitude];
			if( tMin >= tMax || rcArea.Height <= 0 ) {
				return;
			}

			const int textMargin = 3;

			// Decide the reference line width
			d = 25;

			// Widen the interval until the lines are at least one text line apart
			ay = (int) (rcArea.Height*d/(tMax-tMin));
			fontSize = (int) (fontText.SizeInPoints / 72.0 * g.DpiY);

			while(ay < fontSize) {
				d*=2;
				ay=(int) (rcArea.Height*d/(tMax-tMin));
			}

			fmt.Alignment = StringAlignment.Far;
			fmt.LineAlignment = StringAlignment.Center;

			// draw a reference line
			i = d;
			while( i <= tMax ) {
				t = i;

				if( t >= tMin ) {
					ay = (int) (rcArea.Bottom - rcArea.Height*(t-tMin)/(tMax-tMin));

					text= string.Format("{0}",t);

					g.DrawString(text,fontText,brText,rcArea.Left,ay,fmt);
					g.DrawLine(penAux, rcArea.Left+1, ay, rcArea.Right, ay);
				}

				i+=d;
			}

			// Title
			fmt.Alignment = StringAlignment.Center;
			fmt.LineAlignment = StringAlignment.Far;

			g.TranslateTransform(rcArea.Right, rcArea.Top+rcArea.Height/2);
			g.RotateTransform(90f);
			text="m";
			g.DrawString(text,fontText,brText,0,-textMargin,fmt);
			g.ResetTransform();
		}

		/// <summary>
		/// Plots one series against its own vertical range, clipped to rcArea so out-of-range
		/// values and overlay points beyond the window stay out of the margins. Altitude is filled
		/// as a polygon; other types are polylines.
		/// </summary>
		private void DrawSeries(Graphics g, Rectangle rcArea, TimeSeriesData series) {
			int i;
			Point[] points;
			double tMin;
			double tMax;
			double[] time=series.Time;
			double[] dist=series.Dist;
			double[] primaryTime=PrimaryTime;
			double[] primaryDist=PrimaryDist;

			// Overlay indices do not match primary indices, so overlays are not drawn in DataPoint
			// mode.
			if( series.Id != 0 && horzType == HorzScaleType.DataPoint ) {
				return;
			}

			tMin = vertMin[(int) series.Type];
			tMax = vertMax[(int) series.Type];
			if( tMin >= tMax ) {
				return;
			}

			var save = g.Clip;
			g.SetClip( rcArea );

			if( series.Type == TimeSeriesDataType.Altitude ) {
				var brAlt = new SolidBrush(Color.FromArgb(64, 0, 255, 255));

				// The window's points plus two bottom corners that close the shape: window 0..99
				// gives 102 points.
				points=new Point[horzMax-horzMin+1+2];

				for( i = horzMin ; i <= horzMax ; i++ ) {
					int ax = GetAreaX(i,series.Time,series.Dist);
					int ay = (int) (rcArea.Bottom-rcArea.Height*(series.Data[i]-tMin)/(tMax-tMin));
					points[i - horzMin] = new Point(ax, ay);
				}

				// Closed area
				points[horzMax-horzMin+1] = new Point(rcArea.Right, rcArea.Bottom);
				points[horzMax-horzMin+2] = new Point(rcArea.Left, rcArea.Bottom);

				g.FillPolygon(brAlt, points);
				brAlt.Dispose();
			} else {
				int start=horzMin;
				int end=horzMax;
				// For overlays, finds the last point at or before the window start and the first
				// point at or after the window end, so the line runs off both edges. Times 0, 10,
				// 20, 30 with a window of 15..25 give start 1 and end 3, drawing 10, 20 and 30.
				if( series.Id != 0 ) {
					// Overlapping data
					// The corresponding range is interpolated and overlapped.
					time=primaryTime;
					dist=primaryDist;

					if( horzType == HorzScaleType.Time ) {
						start = 0;
						for( ; start < series.NumPoints ; start++ ) {
							if( series.Time[start] > primaryTime[horzMin] ) {
								break;
							}
						}
						if( start > 0 ) {
							start--;
						}

						end = series.NumPoints-1;
						// The scan stops at start + 1, so at least two points remain when the
						// series has them.
						for( ; end > start+1 ; end-- ) {
							if( series.Time[end] < primaryTime[horzMax] ) {
								break;
							}
						}
						if( end < series.NumPoints-1 ) {
							end++;
						}
					} else {
						start = 0;
						for( ; start < series.NumPoints ; start++ ) {
							if( series.Dist[start] > primaryDist[horzMin] ) {
								break;
							}
						}
						if( start > 0 ) {
							start--;
						}

						end = series.NumPoints-1;
						for( ; end > start+1 ; end-- ) {
							if( series.Dist[end] < primaryDist[horzMax] ) {
								break;
							}
						}
						if( end < series.NumPoints-1 ) {
							end++;
						}
					}
				}

				// DrawLines needs at least two points.
				if( end-start >= 1 ) {
					points=new Point[end-start+1];

					for( i = start ; i <= end ; i++ ) {
						// time and dist still hold the series' own arrays for a primary, and the
						// primary arrays for an overlay.
						int ax = GetAreaX(i,series.Time,series.Dist,time,dist);
						int ay = (int) (rcArea.Bottom-rcArea.Height*(series.Data[i]-tMin)/(tMax-tMin));
						points[i-start] = new Point(ax, ay);
					}

					var pnSeries = new Pen(series.PenColor);
					g.DrawLines(pnSeries,points);
					pnSeries.Dispose();
				}
			}

			// Release the drawing area
			g.SetClip( save, System.Drawing.Drawing2D.CombineMode.Replace );
			save.Dispose();
		}

		/// <summary>
		/// OnPaint copies a full-size bitmap over the whole client area, so erasing the background
		/// first is not needed.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent) {
			// do nothing to suppress background redraw
		}

		/// <summary>
		/// OnPaint also rebuilds the bitmap when the size changes; setting `redraw` here covers a
		/// resize that keeps the bitmap.
		/// </summary>
		protected override void OnResize(EventArgs e) {
			base.OnResize(e);

			// Redraw everything.
			redraw=true;
			Invalidate();
		}

		/// <summary>
		/// Takes only primary series, and only when their point count matches every primary already
		/// added. The first series sets both the window and the selection to the full data range
		/// and raises range and zoom events. Each series widens, and never narrows, the range of
		/// its type.
		/// </summary>
		public void AddSeries(TimeSeriesData series) {
			if( series.Id != 0 ) {
				return;
			}

			foreach( TimeSeriesData tempSeries in dataset ) {
				if( tempSeries.Id == 0 && tempSeries.NumPoints != series.NumPoints ) {
					// Primary data must match the number of data.
					return;
				}
			}

			dataset.Add(series);
			// The chart recomputes the range and repaints whenever the series reports a property
			// change.
			series.PropertyChanged += new EventHandler(series_OnPropertyChanged);

			if( dataset.Count == 1 ) {
				// Init horzMin and horzMax when first insert
				horzMin = 0;
				horzMax = series.NumPoints-1;
				selectedRange[0]=horzMin;
				selectedRange[1]=horzMax;

				FireEvent(false, true, true);
			}

			SetVertMinMax(series);
			redraw=true;
			Invalidate();
		}

		/// <summary>
		/// Adds an overlay (Id other than 0) at the front of the list. It is not subscribed to
		/// property changes and does not change vertMin/vertMax, so it is drawn against the range
		/// set by the primary of its type.
		/// </summary>
		public void InsertSeries(TimeSeriesData series) {
			if( series.Id == 0 ) {
				return;
			}

			dataset.Insert(0,series);

			redraw=true;
			Invalidate();
		}

		/// <summary>
		/// Resets the type's range to zero and rebuilds it from the first primary of that type
		/// only, so a smaller scale factor can shrink it.
		/// </summary>
		private void SetVertMinMax(TimeSeriesDataType type) {
			TimeSeriesData series = GetSeriesData(type);

			if( series == null ) {
				return;
			}

			vertMin[(int) type] = 0.0;
			vertMax[(int) type] = 0.0;

			SetVertMinMax(series);
		}

		/// <summary>
		/// Finds the data maximum and, for altitude, the minimum. Other types start at 0 with the
		/// maximum scaled by 1 + vertScale*0.5: a peak of 400 with scale 2 gives 800. For altitude
		/// the maximum is rounded up to 250 doubled: a peak of 612 gives 1000. The result only
		/// widens the stored range.
		/// </summary>
		private void SetVertMinMax(TimeSeriesData series) {
			if( series.NumPoints > 0 ) {
				int i;
				double tMin = 0.0;
				double tMax = series.Data[0];

				for( i = 1 ; i < series.NumPoints ; i++ ) {
					if( series.Data[i] < tMin ) {
						tMin = series.Data[i];
					}
					if( series.Data[i] > tMax ) {
						tMax = series.Data[i];
					}
				}

				double ratio;
				if( series.Type != TimeSeriesDataType.Altitude ) {
					tMin = 0.0;
					ratio = 1.0+vertScale[(int) series.Type]*0.5;
					tMax = tMin+(tMax-tMin)*ratio;
				} else {
					ratio = 250.0;
					while( ratio < tMax ) {
						ratio*=2;
					}
					tMax = ratio;
				}

				if( tMin < vertMin[(int) series.Type] ) {
					vertMin[(int) series.Type] = tMin;
				}
				if( tMax > vertMax[(int) series.Type] ) {
					vertMax[(int) series.Type] = tMax;
				}
			}
		}

		/// <summary>
		/// Clears all series, the cursor, the selection and the window, and raises all three
		/// events; laps and vertMin/vertMax are left as they are.
		/// </summary>
		public void RemoveAllSeries() {
			if( dataset.Count == 0 ) {
				return;
			}
			foreach( TimeSeriesData series in dataset ) {
				// A new delegate with the same target and method compares equal, so this removes
				// the handler added in AddSeries.
				series.PropertyChanged -= new EventHandler(series_OnPropertyChanged);
			}

			// The predicate matches every element, so the list is emptied.
			dataset.RemoveAll( delegate( TimeSeriesData a ) {
				return true;
			}
			);
			selectedIndex = -1;
			selectedRange[0]=-1;
			selectedRange[1]=-1;
			horzMin = 0;
			horzMax = 0;

			redraw=true;
			Invalidate();
			FireEvent(true, true, true);
		}

		/// <summary>
		/// Halves the visible point count, centered on the cursor when it is visible, otherwise
		/// shrinking evenly from both sides, then shifts the window back inside 0..NumPoints-1
		/// keeping its width. Window 0..99 with the cursor at 30 gives 5..54; without a visible
		/// cursor it gives 25..74.
		/// </summary>
		public void ZoomIn() {
			int num;
			int onePage;
			int half;

			if( dataset.Count == 0 ) {
				return;
			}

			// Refused when the window spans two points or fewer.
			if( horzMin+1 >= horzMax ) {
				return;
			}

			num = horzMax-horzMin+1;
			onePage = num/2;
			if( onePage < 2 ) {
				onePage = 2;
			}

			if( selectedIndex >= horzMin && selectedIndex <= horzMax ) {
				// Positioning for active data
				half = onePage/2;
				horzMin = selectedIndex-half;
				horzMax = horzMin+onePage-1;
			} else {
				// Place in the center of the current range.
				half = (num-onePage)/2;
				horzMax = horzMax-half;
				horzMin = horzMax-onePage+1;
			}

			// Adjustment from the range
			if( horzMin < 0 ) {
				// The less than lower limit
				horzMax=horzMax-horzMin;
				horzMin=0;
			}
			if( horzMax > NumPoints-1 ) {
				// Exceeds the upper limit
				horzMin=horzMin-(horzMax-(NumPoints-1));
				horzMax=NumPoints-1;
			}

			redraw=true;
			Invalidate();
			FireEvent(false, false, true);
		}

		/// <summary>
		/// Doubles the visible point count, capped at NumPoints, centered on the cursor when it is
		/// visible, then shifts the window into the data range. Window 90..99 with the cursor at 95
		/// and 100 points gives 85..104, shifted to 80..99.
		/// </summary>
		public void ZoomOut() {
			int num;
			int half;
			int zoomNum;

			if( dataset.Count == 0 ) {
				return;
			}

			num = horzMax-horzMin+1;
			half = num/2;

			zoomNum=num*2;
			if( zoomNum > NumPoints ) {
				zoomNum=NumPoints;
			}

			if( selectedIndex >= horzMin && selectedIndex <= horzMax ) {
				// Positioning for active data
				horzMin=selectedIndex-zoomNum/2;
				horzMax=horzMin+zoomNum-1;
			} else {
				// Place in the center of the current range.
				horzMin=horzMin-half;
				horzMax=horzMin+zoomNum-1;
			}

			// Adjustment from the range
			if( horzMin < 0 ) {
				// The less than lower limit
				horzMax=horzMax-horzMin;
				horzMin=0;
			}
			if( horzMax > NumPoints-1 ) {
				// Exceeds the upper limit
				horzMin=horzMin-(horzMax-(NumPoints-1));
				horzMax=NumPoints-1;
			}

			redraw=true;
			Invalidate();
			FireEvent(false, false, true);
		}

		/// <summary>
		/// Shows every point, from 0 to NumPoints-1.
		/// </summary>
		public void ZoomAll() {
			if( dataset.Count == 0 ) {
				return;
			}

			// Put the entire range.
			horzMin=0;
			horzMax=NumPoints-1;

			redraw=true;
			Invalidate();
			FireEvent(false, false, true);
		}

		/// <summary>
		/// Makes the selection the visible window; unset, empty or reversed selections and a window
		/// already equal to it are ignored.
		/// </summary>
		public void ZoomSelected() {
			if( selectedRange[0] < 0 || selectedRange[1] < 0 ) {
				return;
			}
			if( selectedRange[0] >= selectedRange[1] ) {
				// range check
				return;
			}
			if( horzMin == selectedRange[0] && horzMax == selectedRange[1] ) {
				// there is no change
				return;
			}
			horzMin=selectedRange[0];
			horzMax=selectedRange[1];

			redraw=true;
			Invalidate();
			FireEvent(false, false, true);
		}

		/// <summary>
		/// Makes the cursor the range start. Refused without a cursor, when it already is the
		/// start, or on the last point, which could not precede an end. If the cursor lands at or
		/// past the old end, the end moves to keep the old width, clamped: range 10..20 with the
		/// cursor at 25 becomes 25..35. An unset end becomes the last point.
		/// </summary>
		public void SetSelectStart() {
			if( selectedIndex < 0 || selectedIndex == selectedRange[0] || selectedIndex >= NumPoints-1 ) {
				return;
			}
			int width = 0;
			if( selectedRange[0] >= 0 && selectedRange[1] >= 0 ) {
				width=selectedRange[1]-selectedRange[0];
			}
			selectedRange[0]=selectedIndex;

			if( selectedRange[1] < 0 ) {
				selectedRange[1]=NumPoints-1;
			}

			if( selectedRange[0] >= selectedRange[1] ) {
				selectedRange[1]=selectedRange[0]+width;
				if( selectedRange[1] > NumPoints-1 ) {
					selectedRange[1]=NumPoints-1;
				}
			}

			redraw=true;
			Invalidate();
			FireEvent(false, true, false);
		}

		/// <summary>
		/// Makes the cursor the range end; refused at index 0 or below and when it already is the
		/// end. If the cursor lands at or before the start, the start moves to keep the old width,
		/// clamped at 0: range 10..20 with the cursor at 5 becomes 0..5.
		/// </summary>
		public void SetSelectEnd() {
			if( selectedIndex <= 0 || selectedIndex == selectedRange[1] ) {
				return;
			}
			int width = 0;
			if( selectedRange[0] >= 0 && selectedRange[1] >= 0 ) {
				width=selectedRange[1]-selectedRange[0];
			}
			selectedRange[1]=selectedIndex;

			if( selectedRange[0] < 0 ) {
				selectedRange[0]=0;
			}

			if( selectedRange[1] <= selectedRange[0] ) {
				selectedRange[0]=selectedRange[1]-width;
				if( selectedRange[0] < 0 ) {
					selectedRange[0]=0;
				}
			}

			redraw=true;
			Invalidate();
			FireEvent(false, true, false);
		}

		/// <summary>
		/// Selects every point, from 0 to NumPoints-1.
		/// </summary>
		public void SetSelectAll() {
			if( dataset.Count == 0 ) {
				return;
			}

			selectedRange[0]=0;
			selectedRange[1]=NumPoints-1;
			redraw=true;
			Invalidate();
			FireEvent(false, true, false);
		}

		/// <summary>
		/// Selects the first lap, in insertion order, whose inclusive Start..End holds the cursor;
		/// nothing changes if none does.
		/// </summary>
		public void SetSelectRangeByLap() {
			if( selectedIndex < 0 ) {
				return;
			}

			if( laps.Count == 0 ) {
				return;
			}

			for( int i = 0 ; i < laps.Count ; i++ ) {
				LapInfo lap = laps[i];

				if( selectedIndex >= lap.Start && selectedIndex <= lap.End ) {
					selectedRange[0]=lap.Start;
					selectedRange[1]=lap.End;
					redraw=true;
					Invalidate();
					FireEvent(false, true, false);
					return;
				}
			}
		}

		/// <summary>
		/// Looks only at the tracks of the first lap holding the cursor; if none of its tracks
		/// holds the cursor, the method returns without trying later laps.
		/// </summary>
		public void SetSelectRangeByTrack() {
			if( selectedIndex < 0 ) {
				return;
			}

			if( laps.Count == 0 ) {
				return;
			}

			for( int i = 0 ; i < laps.Count ; i++ ) {
				int j;
				LapInfo lap = laps[i];

				if( selectedIndex >= lap.Start && selectedIndex <= lap.End ) {
					for( j = 0 ; j < lap.NumTracks ; j++ ) {
						TrackInfo track = lap.GetTrackInfo(j);

						if( selectedIndex >= track.Start && selectedIndex <= track.End ) {
							selectedRange[0]=track.Start;
							selectedRange[1]=track.End;
							redraw=true;
							Invalidate();
							FireEvent(false, true, false);
							return;
						}
					}
					return;
				}
			}
		}

		/// <summary>
		/// Opens a modal settings dialog filled with the visibility of the primary series, the
		/// scale factors of five types and both axis types. On OK it writes them back, rebuilds
		/// those five vertical ranges and repaints; no chart event is raised.
		/// </summary>
		public void GraphSetting() {
			GraphSettingForm dlg = new GraphSettingForm();
			TimeSeriesData series;

			series = GetSeriesData(TimeSeriesDataType.Watt);
			if( series != null ) {
				dlg.WattVisible = series.Visible;
			}
			series = GetSeriesData(TimeSeriesDataType.Torq);
			if( series != null ) {
				dlg.TorqVisible = series.Visible;
			}
			series = GetSeriesData(TimeSeriesDataType.Hr);
			if( series != null ) {
				dlg.HrVisible = series.Visible;
			}
			series = GetSeriesData(TimeSeriesDataType.Cadence);
			if( series != null ) {
				dlg.CadenceVisible = series.Visible;
			}
			series = GetSeriesData(TimeSeriesDataType.Speed);
			if( series != null ) {
				dlg.SpeedVisible = series.Visible;
			}

			dlg.WattScale = vertScale[(int) TimeSeriesDataType.Watt];
			dlg.TorqScale = vertScale[(int) TimeSeriesDataType.Torq];
			dlg.HrScale = vertScale[(int) TimeSeriesDataType.Hr];
			dlg.CadenceScale = vertScale[(int) TimeSeriesDataType.Cadence];
			dlg.SpeedScale = vertScale[(int) TimeSeriesDataType.Speed];

			series = GetSeriesData(TimeSeriesDataType.Altitude);
			if( series != null ) {
				dlg.AltitudeVisible = series.Visible;
			}

			dlg.HorzType = horzType;
			dlg.VertType = vertType;

			if( dlg.ShowDialog() != DialogResult.OK ) {
				return;
			}

			series = GetSeriesData(TimeSeriesDataType.Watt);
			if( series != null ) {
				series.Visible = dlg.WattVisible;
			}
			series = GetSeriesData(TimeSeriesDataType.Torq);
			if( series != null ) {
				series.Visible = dlg.TorqVisible;
			}
			series = GetSeriesData(TimeSeriesDataType.Hr);
			if( series != null ) {
				series.Visible = dlg.HrVisible;
			}
			series = GetSeriesData(TimeSeriesDataType.Cadence);
			if( series != null ) {
				series.Visible = dlg.CadenceVisible;
			}
			series = GetSeriesData(TimeSeriesDataType.Speed);
			if( series != null ) {
				series.Visible = dlg.SpeedVisible;
			}

			vertScale[(int) TimeSeriesDataType.Watt] = dlg.WattScale;
			vertScale[(int) TimeSeriesDataType.Torq] = dlg.TorqScale;
			vertScale[(int) TimeSeriesDataType.Hr] = dlg.HrScale;
			vertScale[(int) TimeSeriesDataType.Cadence] = dlg.CadenceScale;
			vertScale[(int) TimeSeriesDataType.Speed] = dlg.SpeedScale;

			// Each call resets the range before rebuilding it, so lowering a scale factor shrinks
			// the range.
			SetVertMinMax(TimeSeriesDataType.Watt);
			SetVertMinMax(TimeSeriesDataType.Torq);
			SetVertMinMax(TimeSeriesDataType.Hr);
			SetVertMinMax(TimeSeriesDataType.Cadence);
			SetVertMinMax(TimeSeriesDataType.Speed);

			series = GetSeriesData(TimeSeriesDataType.Altitude);
			if( series != null ) {
				series.Visible = dlg.AltitudeVisible;
			}

			// The fields are set directly rather than through the properties, so the single
			// repaint below covers both.
			horzType = dlg.HorzType;
			vertType = dlg.VertType;

			redraw = true;
			Invalidate();
		}

		/// <summary>
		/// Rebuilds the range of the changed series' type from its first primary and repaints; a
		/// sender of another type still causes a repaint.
		/// </summary>
		private void series_OnPropertyChanged(object sender, EventArgs args) {
			var series = sender as TimeSeriesData;

			if( series != null ) {
				SetVertMinMax(series.Type);
			}

			redraw = true;
			Invalidate();
		}

		/// <summary>
		/// Needs data and a cursor. Left and Right move the cursor one point; with Shift they slide
		/// the whole selection one point keeping its width; Escape ends a pending press or drag,
		/// leaving the window where the drag put it. The cursor may move out of the visible window,
		/// which DrawMark then skips.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);

			if( dataset.Count == 0 || selectedIndex < 0 ) {
				return;
			}

			if( e.KeyCode == Keys.Left ) {
				// Left
				if( e.Shift ) {
					// Shift+Left
					// Move to left the range by one
					if( selectedRange[0] > 0 ) {
						// The selection slides only while start is below end.
						if( selectedRange[0] < selectedRange[1] ) {
							selectedRange[0]--;
							selectedRange[1]--;

							redraw = true;
							Invalidate();
							Refresh();
							FireEvent(false, true, false);
						}
					}
				} else {
					// Move to the left an active index at 1:
					if( selectedIndex > 0 ) {
						selectedIndex--;

						redraw = true;
						Invalidate();

						FireEvent(true, false, false);
					}
				}
			} else if( e.KeyCode == Keys.Right ) {
				// right
				if( e.Shift ) {
					// Shift+Right
					// Moving the right range by one
					if( selectedRange[1] < NumPoints-1 ) {
						if( selectedRange[0] >= 0 && selectedRange[0] < selectedRange[1] ) {
							selectedRange[0]++;
							selectedRange[1]++;

							redraw = true;
							Invalidate();
							Refresh();
							FireEvent(false, true, false);
						}
					}
				} else {
					// Moving the right an active index at 1:
					if( selectedIndex < NumPoints-1 ) {
						selectedIndex++;

						redraw = true;
						Invalidate();

						FireEvent(true, false, false);
					}
				}
			} else if( e.KeyCode == Keys.Escape ) {
				// Cancel drag
				if( capture ) {
					capture=false;
					Capture=false;
					// Stopping the timer keeps a pending press from turning into a drag.
					timerCapture.Stop();
					if( dragging ) {
						Cursor = Cursors.Default;
						dragging=false;
					}
				}
			}
		}

		/// <summary>
		/// Records the press position and window so OnMouseMove can compute the pan from fixed
		/// values. Capture keeps mouse events coming when the pointer leaves the control.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);

			if( e.Button != MouseButtons.Left ) {
				return;
			}

			if( dataset.Count == 0 ) {
				return;
			}

			// Start mouse drag
			Capture = true;
			capture = true;
			dragging = false;
			captureX=e.X;
			captureHorzMin=horzMin;
			captureHorzMax=horzMax;

			// dragging is possible only when zoomed in
			if( horzMin != 0 || horzMax != NumPoints-1 ) {
				timerCapture.Start();
			}
		}

		/// <summary>
		/// Pans only after the timer has set `dragging`. The offset in points is the captured span
		/// times the pixel movement over the plot width: span 100, width 500, pointer moved 50 px
		/// left gives dx = 10, moving the window later. It is clamped to keep the window inside the
		/// data, and is computed from the captured state so rounding does not add up over moves.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);

			if( !dragging ) {
				return;
			}

			int dx;
			dx = (captureHorzMax-captureHorzMin)*(captureX-e.X)/rcArea.Width;
			if( dx > 0 ) {
				// check by maximum
				if( dx > (NumPoints-1)-captureHorzMax ) {
					dx = (NumPoints-1)-captureHorzMax;
				}
			} else if( dx < 0 ) {
				// check by minimum
				if( -dx > captureHorzMin ) {
					dx = -captureHorzMin;
				}
			}

			horzMin = captureHorzMin+dx;
			horzMax = captureHorzMax+dx;

			redraw=true;
			Invalidate();
			Refresh();
			FireEvent(false, false, true);
		}

		/// <summary>
		/// Ends a capture started by a left press: after a drag it restores the cursor; otherwise
		/// it turns the click position into the cursor index. A right press never sets capture,
		/// since OnMouseDown returns early for it, so right releases go to the context menu branch.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);

			if( capture ) {
				capture = false;

				Capture = false;
				timerCapture.Stop();
				if( dragging ) {
					Cursor = Cursors.Default;
					dragging=false;
				} else {
					// One click is selected data
					if( e.Button == MouseButtons.Left ) {
						if( dataset.Count == 0 ) {
							return;
						}

						Focus();

						// Clicks in the side margins snap to the window ends.
						if( e.X < rcArea.Left ) {
							selectedIndex=horzMin;
						} else if( e.X >= rcArea.Right ) {
							selectedIndex=horzMax;
						} else {
							int index;

							switch( horzType ) {
								case HorzScaleType.DataPoint:
									// Integer mapping: window 100..200, plot Left 40, Width 500,
									// click at x = 290 gives 100 + 100*250/500 = 150.
									selectedIndex=horzMin+(horzMax-horzMin)*(e.X-rcArea.Left)/rcArea.Width;
									break;
								case HorzScaleType.Time:
									double[] time=PrimaryTime;
									// Converts x to a time, then picks the last index whose time
									// is at or before it. Times 0, 2, 4, 6 with t = 3 stop the
									// scan at index 2, giving index 1.
									double t = time[horzMin]+(time[horzMax]-time[horzMin])*(e.X-rcArea.Left)/rcArea.Width;
									index=horzMin+1;
									for( ; index <= horzMax ; index++ ) {
										if( time[index] > t ) {
											break;
										}
									}
									selectedIndex=index-1;
									break;
								case HorzScaleType.Distance:
									double[] dist=PrimaryDist;
									double d = dist[horzMin]+(dist[horzMax]-dist[horzMin])*(e.X-rcArea.Left)/rcArea.Width;
									index=horzMin+1;
									for( ; index <= horzMax ; index++ ) {
										if( dist[index] > d ) {
											break;
										}
									}
									selectedIndex=index-1;
									break;
							}
						}
						// Keeps the result inside the window when the computed index lands past
						// it.
						if( selectedIndex > horzMax ) {
							selectedIndex = horzMax;
						}

						redraw = true;
						Invalidate();

						FireEvent(true, false, false);
					}
				}
			} else {
				if( e.Button == MouseButtons.Right ) {
					// Each item is enabled only when its action would change something or has the
					// data it needs.
					menuItemZoomSelected.Enabled = (HorzMin != SelectedStartIndex || HorzMax != SelectedEndIndex);
					menuItemZoomAll.Enabled = (HorzMin != 0 || HorzMax != NumPoints-1);
					menuItemZoomIn.Enabled = (HorzMin < HorzMax-1);
					menuItemZoomOut.Enabled = (HorzMin != 0 || HorzMax != NumPoints-1);

					menuItemSetSelectStart.Enabled = (selectedIndex >= 0 && selectedIndex != SelectedStartIndex && selectedIndex != SelectedEndIndex);
					menuItemSetSelectEnd.Enabled = (selectedIndex >= 0 && selectedIndex != SelectedStartIndex && selectedIndex != SelectedEndIndex);
					menuItemSetSelectAll.Enabled = (SelectedStartIndex != 0 || SelectedEndIndex != NumPoints-1);

					menuItemSetSelectRangeByLap.Enabled = (selectedIndex >= 0 && laps.Count > 0);
					menuItemSetSelectRangeByTrack.Enabled = (selectedIndex >= 0 && laps.Count > 0);

					menuItemMoveToMaxPower.Enabled = (SelectedStartIndex < SelectedEndIndex);
					menuItemMoveToMaxTorq.Enabled = (SelectedStartIndex < SelectedEndIndex);
					menuItemMoveToMaxHr.Enabled = (SelectedStartIndex < SelectedEndIndex);
					menuItemMoveToMaxCadence.Enabled = (SelectedStartIndex < SelectedEndIndex);
					menuItemMoveToMaxSpeed.Enabled = (SelectedStartIndex < SelectedEndIndex);
					menuItemMoveToMaxAltitude.Enabled = (SelectedStartIndex < SelectedEndIndex);

					// The Aepf item also needs a visible primary Aepf series.
					TimeSeriesData series = GetSeriesData( TimeSeriesDataType.Aepf );
					if( series != null && series.Visible ) {
						menuItemMoveToMaxAepf.Enabled = (SelectedStartIndex < SelectedEndIndex);
					} else {
						menuItemMoveToMaxAepf.Enabled = false;
					}

					// The menu is shown at the click point converted to screen coordinates.
					contextMenuStrip.Show( PointToScreen(e.Location) );
				}
			}
		}

		/// <summary>
		/// Wheel forward zooms in, backward zooms out, both around the cursor when it is visible.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e) {
			base.OnMouseWheel(e);

			if( e.Delta > 0 ) {
				ZoomIn();
			} else if( e.Delta < 0 ) {
				ZoomOut();
			}
		}

		/// <summary>
		/// Marks these keys as input keys so they reach OnKeyDown rather than being used for focus
		/// navigation; Up and Down are accepted but OnKeyDown does nothing with them.
		/// </summary>
		protected override bool IsInputKey(System.Windows.Forms.Keys keyData) {
			switch( keyData ) {
				case Keys.Escape:
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
				case Keys.Shift | Keys.Left:
				case Keys.Shift | Keys.Right:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Menu handlers only forward to the public methods, so menu, keyboard and outside callers
		/// go through the same checks.
		/// </summary>
		private void menuItemSetSelectStart_Click(object sender, EventArgs e) {
			SetSelectStart();
		}

		private void menuItemSetSelectEnd_Click(object sender, EventArgs e) {
			SetSelectEnd();
		}

		private void menuItemZoomAll_Click(object sender, EventArgs e) {
			ZoomAll();
		}

		private void menuItemZoomSelected_Click(object sender, EventArgs e) {
			ZoomSelected();
		}

		private void menuItemZoomIn_Click(object sender, EventArgs e) {
			ZoomIn();
		}

		private void menuItemZoomOut_Click(object sender, EventArgs e) {
			ZoomOut();
		}

		private void menuItemSetSelectAll_Click(object sender, EventArgs e) {
			SetSelectAll();
		}

		private void menuItemGraphSetting_Click(object sender, EventArgs e) {
			GraphSetting();
		}

		private void menuItemSetSelectRangeByLap_Click(object sender, EventArgs e) {
			SetSelectRangeByLap();
		}

		private void menuItemSetSelectRangeByTrack_Click(object sender, EventArgs e) {
			SetSelectRangeByTrack();
		}

		private void menuItemMoveToMaxPower_Click(object sender, EventArgs e) {
			MoveToMaxPower();
		}

		private void menuItemMoveToMaxTorq_Click( object sender, EventArgs e ) {
			MoveToMaxTorq();
		}

		private void menuItemMoveToMaxHr_Click(object sender, EventArgs e) {
			MoveToMaxHr();
		}

		private void menuItemMoveToMaxCadence_Click(object sender, EventArgs e) {
			MoveToMaxCadence();
		}

		private void menuItemMoveToMaxSpeed_Click(object sender, EventArgs e) {
			MoveToMaxSpeed();
		}

		private void menuItemMoveToMaxAltitude_Click(object sender, EventArgs e) {
			MoveToMaxAltitude();
		}

		private void menuItemMoveToMaxAepf_Click( object sender, EventArgs e ) {
			MoveToMaxAepf();
		}

		/// <summary>
		/// Moves the cursor to the highest value of the series within the inclusive selection. Ties
		/// keep the earliest index: values 3, 7, 7, 5 over 0..3 give index 1. An event is raised
		/// only when the cursor actually moves.
		/// </summary>
		private void MoveToMaxData( TimeSeriesData series ) {
			if( series == null ) {
				return;
			}

			// Refused for an unset start or an end past the data.
			if( SelectedStartIndex < 0 || SelectedEndIndex >= NumPoints ) {
				return;
			}

			int idx = SelectedStartIndex;
			
			double v = series.Data[idx];
			
			for( int i = SelectedStartIndex + 1;i <= SelectedEndIndex;i++ ) {
				if( series.Data[i] > v ) {
					v = series.Data[i];
					idx = i;
				}
			}

			if( idx != selectedIndex ) {
				selectedIndex = idx;
				redraw = true;
				Invalidate();

				FireEvent( true, false, false );
			}					
		}

		/// <summary>
		/// Each of these picks the primary series of one type; the null check is repeated inside
		/// MoveToMaxData.
		/// </summary>
		public void MoveToMaxPower() {
			TimeSeriesData series = GetSeriesData(TimeSeriesDataType.Watt);

			if( series != null ) {
				MoveToMaxData( series );
			}
		}

		public void MoveToMaxTorq() {
			TimeSeriesData series = GetSeriesData(TimeSeriesDataType.Torq);

			if( series != null ) {
				MoveToMaxData( series );
			}
		}

		public void MoveToMaxHr() {
			TimeSeriesData series = GetSeriesData(TimeSeriesDataType.Hr);

			if( series != null ) {
				MoveToMaxData( series );
			}
		}

		public void MoveToMaxCadence() {
			TimeSeriesData series = GetSeriesData(TimeSeriesDataType.Cadence);

			if( series != null ) {
				MoveToMaxData( series );
			}
		}

		public void MoveToMaxSpeed() {
			TimeSeriesData series = GetSeriesData(TimeSeriesDataType.Speed);

			if( series != null ) {
				MoveToMaxData( series );
			}
		}

		public void MoveToMaxAltitude() {
			TimeSeriesData series = GetSeriesData(TimeSeriesDataType.Altitude);

			if( series != null ) {
				MoveToMaxData( series );
			}
		}

		public void MoveToMaxAepf() {
			TimeSeriesData series = GetSeriesData( TimeSeriesDataType.Aepf );

			if( series != null ) {
				MoveToMaxData( series );
			}
		}

		/// <summary>
		/// One-shot: fires once the timer interval set in InitializeComponent has passed since a
		/// press, stops itself, shows the hand cursor and enables panning. A release before that
		/// counts as a click.
		/// </summary>
		private void timerCapture_Tick(object sender, EventArgs e) {
			timerCapture.Stop();
			Cursor = Cursors.Hand;
			dragging = true;
		}
	}
}
