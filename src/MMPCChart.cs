/*
 * Plots named series of (time, power) points as line graphs, with a base-2 logarithmic time axis
 * and a linear power axis, and lets the user pick a time with the mouse or the arrow keys. SetData
 * and RemoveSeries update the sorted per-series lists and maxPower, then set the redraw flag and
 * invalidate. OnPaint rebuilds the cached bitmap through Draw only while that flag is set, and
 * otherwise just copies the bitmap to the screen. Draw also stores the plot rectangle rcArea,
 * which OnMouseDown later uses to turn a click back into a time, so clicks map correctly only
 * after a paint. Each selection change raises SelectedTimeChanged with null event arguments.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MorePower {
	/// <summary>
	/// MMPCチャートクラス
	/// </summary>
	public class MMPCChart : Control {
		#region 属性
		/// <summary>描画先ビットマップ</summary>
		private Bitmap bmp = null;
		/// <summary>再描画フラグ</summary>
		private bool redraw = true;
		/// <summary>データ系列</summary>
		private Dictionary<string, SortedList<int, MMPCChartData>> dataSeries = new Dictionary<string, SortedList<int, MMPCChartData>>();
		/// <summary>データ系列カラー</summary>
		private Dictionary<string, Color> dataSeriesColor = new Dictionary<string, Color>();
		/// <summary>最大パワー</summary>
		private double maxPower = 0;
		/// <summary>選択時間</summary>
		private int selectedTime;
		/// <summary>描画領域</summary>
		private Rectangle rcArea;
		#endregion

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// MMPCチャートクラスの新しいインスタンスを初期化します。
		/// </summary>
		public MMPCChart() {
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// 選択時間
		/// </summary>
		public int SelectedTime {
			get { return selectedTime; }
		}

		/// <summary>
		/// 最大時間
		/// </summary>
		private int MaxTime {
			get {
				int maxTime = 0;

				// Each list is sorted by time, so its last key is its largest time; with no
				// series, or only empty ones, the result stays 0.
				foreach (SortedList<int, MMPCChartData> dataList in dataSeries.Values) {
					if (dataList.Count > 0) {
						if (maxTime < dataList.Keys[dataList.Count - 1])
							maxTime = dataList.Keys[dataList.Count - 1];
					}
				}
				return maxTime;
			}
		}

		/// <summary>
		/// 最大時間の対数
		/// </summary>
		private double MaxLogTime {
			// When MaxTime is 1 this gives 0, and when it is 0 it gives negative infinity; Draw
			// draws the time ticks only when the value is above 0.
			get { return Math.Log(MaxTime, 2); }
		}

		public event System.EventHandler SelectedTimeChanged;

		#region 描画メソッド
		/// <summary>
		/// 描画処理
		/// </summary>
		/// <param name="pe">描画引数</param>
		protected override void OnPaint(PaintEventArgs pe) {
			base.OnPaint (pe);

			Rectangle rcClient = ClientRectangle;

			// A new bitmap is created only when none exists or the control has changed size, and a
			// new bitmap always forces a full redraw.
			if (bmp == null || bmp.Size != rcClient.Size) {
				if (bmp != null)
					bmp.Dispose();
				bmp = new Bitmap(rcClient.Size.Width, rcClient.Size.Height, pe.Graphics);
				redraw = true;
			}

			Graphics g = Graphics.FromImage(bmp);

			// While the flag is clear, the cached image is copied unchanged, so repeated paints
			// with no data change skip the drawing work.
			if (redraw) {
				Draw(g, rcClient);
				redraw = false;
			}

			pe.Graphics.DrawImage(bmp, new Point(0, 0));

			g.Dispose();
		}

		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="g">描画対象</param>
		/// <param name="rcClient">クライアント矩形</param>
		private void Draw(Graphics g, Rectangle rcClient) {
			Font font = new Font("ＭＳ ゴシック", 10f, FontStyle.Regular);
			Brush strBrush = new SolidBrush(Color.Black);
			StringFormat strFormat = new StringFormat();

			// Margins: one "0000" width on the left and another on the right; two text heights
			// above the plot; and below it room for the tick labels and the "Time" title plus 5
			// pixels. For example, a 400-pixel-wide client with txtWidth 30 gives a plot from x 30
			// to x 370.
			rcArea = rcClient;

			SizeF szF = g.MeasureString("0000", font);
			int txtWidth = (int)(szF.Width + 0.5);
			rcArea.X += txtWidth;
			rcArea.Width -= txtWidth * 2;

			szF = g.MeasureString("00:00", font);
			int txtHeight = (int)(szF.Height + 0.5);
			rcArea.Y += txtHeight * 2;
			rcArea.Height -= txtHeight * 4 + 5;

			#region 背景
			Brush bgBrush = new SolidBrush(Color.White);
			g.FillRectangle(bgBrush, rcClient);
			bgBrush.Dispose();
			#endregion

			#region 枠線
			Pen penAxis = new Pen(Color.Black);
			Pen penGrid = new Pen(Color.Black);
			penGrid.DashStyle = DashStyle.Dot;

			g.DrawLine(penAxis, rcArea.Left, rcArea.Bottom, rcArea.Right, rcArea.Bottom);
			g.DrawLine(penAxis, rcArea.Left, rcArea.Top, rcArea.Right, rcArea.Top);
			#endregion

			#region 横軸
			int pos, lastEndPos, rightEdge;
			double maxV, minV, v;
			string text;

			maxV = MaxLogTime;
			minV = 0;

			// This holds only when MaxTime is at least 2.
			if (maxV > minV) {
				lastEndPos = 0;
				rightEdge = rcClient.Right;

				strFormat.Alignment = StringAlignment.Center;
				strFormat.LineAlignment = StringAlignment.Near;

				// Ticks fall on powers of two below MaxTime. With MaxTime 16, maxV is 4, so time 4
				// (v = 2) lands halfway across and time 1 lands on the left edge.
				for (double time = 1; time < MaxTime; time *= 2) {
					v = Math.Log(time, 2);
					pos = (int)(rcArea.Left + rcArea.Width * (v - minV) / (maxV - minV));	// 位置揃えのため

					g.DrawLine(penGrid, pos, rcArea.Bottom, pos, rcArea.Top);

					text = SamplingData.FormatTime(time, true);
					szF = g.MeasureString(text, font);
					// lastEndPos is the right end of the last label drawn. A label that would
					// overlap it, or run past the client's right edge, is skipped, but its grid
					// line is still drawn.
					if (pos - szF.Width / 2 >= lastEndPos && pos + szF.Width / 2 <= rightEdge) {
						g.DrawString(text, font, strBrush, pos, rcArea.Bottom + 5, strFormat);
						lastEndPos = pos + (int)szF.Width / 2;
					}
				}
			}

			strFormat.Alignment = StringAlignment.Center;
			strFormat.LineAlignment = StringAlignment.Near;

			text = "Time";
			g.DrawString(text, font, strBrush, rcArea.Left + rcArea.Width / 2, rcArea.Bottom + txtHeight + 5, strFormat);
			#endregion

			#region パワー軸
			g.DrawLine(penAxis, rcArea.Left, rcArea.Bottom, rcArea.Left, rcArea.Top);
			g.DrawLine(penAxis, rcArea.Right, rcArea.Bottom, rcArea.Right, rcArea.Top);

			if (maxPower > 0) {
				strFormat.Alignment = StringAlignment.Far;
				strFormat.LineAlignment = StringAlignment.Center;

				int posV;

				// Grid lines are drawn every 50 W strictly below maxPower, which maps to the top
				// edge. With maxPower 180, lines fall at 50, 100 and 150, and 150 sits 5/6 of the
				// height above the bottom.
				for (double power = 50; power < maxPower; power += 50) {
					posV = (int)(rcArea.Bottom - rcArea.Height * power / maxPower);

					g.DrawLine(penGrid, rcArea.Left, posV, rcArea.Right, posV);

					text = string.Format("{0:f0}", power);
					g.DrawString(text, font, strBrush, rcArea.Left - 5, posV, strFormat);
				}
			}

			strFormat.Alignment = StringAlignment.Near;
			strFormat.LineAlignment = StringAlignment.Far;

			text = "Power (W)";
			// The title sits in the left margin, just above the top edge of the plot.
			g.DrawString(text, font, strBrush, rcArea.Left - txtWidth, rcArea.Top - txtHeight / 2, strFormat);

			penAxis.Dispose();
			penGrid.Dispose();
			#endregion

			#region 折れ線グラフ
			foreach (string seriesName in dataSeries.Keys) {
				SortedList<int, MMPCChartData> dataList = dataSeries[seriesName];
				// A series needs at least two points for DrawLines. The SortedList yields its
				// points in ascending time, so each line runs left to right.
				if (dataList.Count >= 2) {
					Pen pen = new Pen(GetColor(seriesName));
					Point[] points = new Point[dataList.Count];

					pos = 0;
					foreach (MMPCChartData d in dataList.Values) {
						v = Math.Log(d.Time, 2);
						// SetData keeps only positive times, so a series with two points makes
						// MaxTime at least 2, and maxV - minV is never zero here.
						points[pos].X = (int)(rcArea.Left + rcArea.Width * (v - minV) / (maxV - minV));
						// An all-zero series lies on the bottom axis.
						points[pos].Y = maxPower > 0 ? (int)(rcArea.Bottom - rcArea.Height * d.Power / maxPower) : rcArea.Bottom;
						pos++;
					}

					g.DrawLines(pen, points);

					pen.Dispose();
				}
			}
			#endregion

			#region 選択時間
			// A selection of 0, as set by RemoveSeries, falls outside this range, so no selection
			// line is drawn.
			if (selectedTime >= 1 && selectedTime <= MaxTime) {
				Pen pen = new Pen(Color.Blue);

				v = Math.Log(selectedTime, 2);
				pos = (int)(rcArea.Left + rcArea.Width * (v - minV) / (maxV - minV));

				g.DrawLine(pen, pos, rcArea.Bottom, pos, rcArea.Top);

				pen.Dispose();
			}
			#endregion

			font.Dispose();
			strBrush.Dispose();
			strFormat.Dispose();
		}
		#endregion

		/// <summary>
		/// データ設定
		/// </summary>
		/// <param name="data">データ</param>
		public void SetData(MMPCChartData data) {
			// The single-series overloads store and read the series whose name is the empty
			// string.
			SetData("", data);
		}

		/// <summary>
		/// データ取得
		/// </summary>
		/// <param name="time">時間</param>
		/// <returns>データ</returns>
		public MMPCChartData GetData(int time) {
			return GetData("", time);
		}

		/// <summary>
		/// 系列を指定してデータを設定
		/// </summary>
		/// <param name="seriesName">系列名</param>
		/// <param name="data">データ</param>
		public void SetData(string seriesName, MMPCChartData data) {
			// Rejecting times of 0 or less keeps Math.Log(time, 2) finite when Draw maps points.
			if (data.Time <= 0) return;

			SortedList<int, MMPCChartData> list;

			if (dataSeries.ContainsKey(seriesName)) {
				list = dataSeries[seriesName];
			}
			else {
				list = new SortedList<int, MMPCChartData>();
				dataSeries.Add(seriesName, list);
			}
			// A series holds at most one point per time; a new point at an existing time replaces
			// the old one.
			if (list.ContainsKey(data.Time))
				list.Remove(data.Time);
			list.Add(data.Time, data);

			// maxPower only grows here. Replacing a point with a lower power leaves it unchanged,
			// and it is recomputed only by CalcMaxPower.
			if (data.Power > maxPower)
				maxPower = data.Power;

			redraw = true;
			Invalidate();
		}

		/// <summary>
		/// 系列を指定してデータを取得
		/// </summary>
		/// <param name="seriesName">系列名</param>
		/// <param name="time">時間</param>
		/// <returns>データ</returns>
		public MMPCChartData GetData(string seriesName, int time) {
			if (!dataSeries.ContainsKey(seriesName)) return null;

			SortedList<int, MMPCChartData> list = dataSeries[seriesName];
			if (list.ContainsKey(time))
				return list[time];
			else
				return null;
		}

		/// <summary>
		/// 系列カラー設定
		/// </summary>
		/// <param name="seriesName">系列名</param>
		/// <param name="color">系列カラー</param>
		public void SetColor(string seriesName, Color color) {
			// Colors are kept apart from the data, so a color can be set before its series
			// receives any points.
			if (dataSeriesColor.ContainsKey(seriesName))
				dataSeriesColor[seriesName] = color;
			else
				dataSeriesColor.Add(seriesName, color);
		}

		/// <summary>
		/// 系列カラー取得
		/// </summary>
		/// <param name="seriesName">系列名</param>
		/// <returns>系列カラー</returns>
		public Color GetColor(string seriesName) {
			// Series with no color set are drawn in orange.
			Color color = Color.Orange;
			if (dataSeriesColor.ContainsKey(seriesName))
				color = dataSeriesColor[seriesName];
			return color;
		}

		/// <summary>
		/// 系列を削除
		/// </summary>
		/// <param name="seriesName">系列名</param>
		public void RemoveSeries(string seriesName) {
			if (dataSeries.ContainsKey(seriesName)) {
				dataSeries.Remove(seriesName);

				if (dataSeriesColor.ContainsKey(seriesName))
					dataSeriesColor.Remove(seriesName);

				// The removed series may have held the maximum, so maxPower is rebuilt from the
				// remaining points.
				CalcMaxPower();

				// When the last series is removed, the selection resets to 0. The Right key then
				// does nothing until a click sets a new time.
				if (dataSeries.Count == 0) {
					selectedTime = 0;
					if (SelectedTimeChanged != null)
						SelectedTimeChanged(this, null);
				}

				redraw = true;
				Invalidate();
			}
		}

		/// <summary>
		/// 最大パワーの計算
		/// </summary>
		private void CalcMaxPower() {
			maxPower = 0;
			foreach (SortedList<int, MMPCChartData> dataList in dataSeries.Values) {
				foreach (MMPCChartData d in dataList.Values) {
					if (d.Power > maxPower)
						maxPower = d.Power;
				}
			}
		}

		/// <summary>
		/// 背景描画
		/// </summary>
		/// <param name="pevent">描画引数</param>
		protected override void OnPaintBackground(PaintEventArgs pevent) {
			// チラチラ防止のため継承元を呼ばない
		}

		/// <summary>
		/// サイズ変更処理
		/// </summary>
		/// <param name="e">引数</param>
		protected override void OnResize(EventArgs e) {
			base.OnResize (e);

			// The margins and rcArea depend on the client size, so the whole chart is rebuilt.
			redraw = true;
			Invalidate();
		}

		/// <summary>
		/// マウスボタン押し下げ処理
		/// </summary>
		/// <param name="e">引数</param>
		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown (e);

			Focus();

			double v;
			// A click is mapped back through the log scale. Clicks at or left of the plot give
			// time 1, and clicks at or right of it give MaxTime. With MaxTime 16, a click three
			// quarters across gives v = 3, so time 8.
			if (e.Location.X <= rcArea.Left) v = 0;
			else if (e.Location.X >= rcArea.Right)
				v = MaxLogTime;
			else
				v = MaxLogTime * (e.Location.X - rcArea.Left) / rcArea.Width;

			// Adding 0.5 rounds to the nearest whole time; the event fires only when the value
			// actually changes.
			int newTime = (int)(Math.Pow(2.0, v) + 0.5);
			if (newTime != selectedTime) {
				selectedTime = newTime;

				redraw = true;
				Invalidate();

				if (SelectedTimeChanged != null)
					SelectedTimeChanged(this, null);
			}
		}

		/// <summary>
		/// カーソルキーを含んでいるかどうか
		/// </summary>
		/// <param name="keyData">キー情報</param>
		/// <returns>
		/// KeyEventArgs にカーソルキーが含まれている場合は true、それ以外の場合は false です
		/// </returns>
		protected override bool IsInputKey(Keys keyData) {
			// Marking Left and Right as input keys makes them reach OnKeyDown instead of moving
			// the focus.
			if (keyData == Keys.Left || keyData == Keys.Right)
				return true;
			else
				return false;
		}

		/// <summary>
		/// キー押し下げ処理
		/// </summary>
		/// <param name="e">引数</param>
		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);

			switch (e.KeyCode) {
				case Keys.Left:
					// Keys step the selection by one time unit, not by a power of two, and stop at
					// 1.
					if (selectedTime > 1) {
						selectedTime--;

						redraw = true;
						Invalidate();

						if (SelectedTimeChanged != null)
							SelectedTimeChanged(this, null);
					}
					break;
				case Keys.Right:
					// Right works only while a selection exists (above 0) and stops at MaxTime.
					if (selectedTime > 0 && selectedTime < MaxTime) {
						selectedTime++;

						redraw = true;
						Invalidate();

						if (SelectedTimeChanged != null)
							SelectedTimeChanged(this, null);
					}
					break;
			}
		}

		/// <summary>
		/// 使用されているすべてのコンポーネントをクリーンアップします。
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if(disposing) {
				// The cached paint bitmap is released along with the designer components.
				if (bmp != null) {
					bmp.Dispose();
					bmp = null;
				}

				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。コードエディタで
		/// このメソッドの内容を変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
		}
		#endregion
	}

	/// <summary>
	/// MMPCChartデータ
	/// </summary>
	public class MMPCChartData {
		/// <summary>時間</summary>
		private int time;
		/// <summary>パワー</summary>
		private double power;

		/// <summary>
		/// MMPCChartDataクラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="time">時間</param>
		public MMPCChartData(int time) {
			// Power starts at 0 until it is set.
			this.time = time;
		}

		/// <summary>
		/// 時間
		/// </summary>
		public int Time {
			get { return time; }
			set { time = value; }
		}

		/// <summary>
		/// パワー
		/// </summary>
		public double Power {
			get { return power; }
			set { power = value; }
		}
	}
}
