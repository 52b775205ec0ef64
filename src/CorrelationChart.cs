/*
 * Draws power plotted against a second quantity as a scatter chart inside a Windows Forms control,
 * and keeps the rendered picture in an off-screen bitmap. SetData keeps the caller's point array
 * and scans its first numData entries for the X and Y minimum and maximum, which become the axis
 * ranges. Each property setter and SetData sets the redraw flag and invalidates the control.
 * OnPaint rebuilds the bitmap when the client size changes, and it calls Draw only while the flag
 * is set. Every paint copies the bitmap to the screen, so a repaint without a change reuses the
 * last image.
 */
namespace MorePower

{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// 相関グラフ
	/// </summary>
	public class CorrelationChart : Control
	{
		/// <summary>グラフの再描画が必要かどうか</summary>
		private bool redraw = true;

		/// <summary>メモリイメージのビットマップ</summary>
		private Bitmap bmp;

		/// <summary>データの個数</summary>
		private int numData;

		/// <summary>データ</summary>
		private CorrelationChartData[] data;

		/// <summary>グラフの垂直上限</summary>
		private double vertMax;

		/// <summary>グラフの垂直下限</summary>
		private double vertMin;

		/// <summary>グラフの横軸上限</summary>
		private double horzMax;

		/// <summary>グラフの横軸下限</summary>
		private double horzMin;

		/// <summary>垂直軸名</summary>
		private string vertAxisName = "パワー(W)";

		/// <summary>横軸名</summary>
		private string horzAxisName = "ケイデンス(rpm)";

		/// <summary>垂直軸補助線間隔</summary>
		private int vertAuxUnit = 50;

		/// <summary>横軸補助線間隔</summary>
		private int horzAuxUnit = 10;

		/// <summary>縦の基準線の横座標（NaNなら引かない）</summary>
		private double vertLineX = double.NaN;

		/// <summary>横の基準線の縦座標（NaNなら引かない）</summary>
		private double horzLineY = double.NaN;

		/// <summary>コンテナ</summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// 固定コンストラクタ
		/// </summary>
		public CorrelationChart()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 垂直軸名
		/// </summary>
		public string VertAxisName
		{
			set
			{
				this.vertAxisName = value;
				this.redraw = true;
				Invalidate();
			}
		}

		/// <summary>
		/// 横軸名
		/// </summary>
		public string HorzAxisName
		{
			set
			{
				this.horzAxisName = value;
				this.redraw = true;
				Invalidate();
			}
		}

		/// <summary>
		/// 垂直軸補助線間隔
		/// </summary>
		public int VertAuxUnit
		{
			set
			{
				this.vertAuxUnit = value;
				this.redraw = true;
				Invalidate();
			}
		}

		/// <summary>
		/// 横軸補助線間隔
		/// </summary>
		public int HorzAuxUnit
		{
			set
			{
				this.horzAuxUnit = value;
				this.redraw = true;
				Invalidate();
			}
		}

		/// <summary>
		/// 縦の基準線の横座標
		/// </summary>
		public double VertLineX
		{
			set
			{
				this.vertLineX = value;
				this.redraw = true;
				Invalidate();
			}
		}

		/// <summary>
		/// 横の基準線の縦座標
		/// </summary>
		public double HorzLineY
		{
			set
			{
				this.horzLineY = value;
				this.redraw = true;
				Invalidate();
			}
		}

		/// <summary>
		/// OnPaint オーバーライド
		/// </summary>
		/// <param name="pe"></param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);

			// クライアント領域サイズの取得
			Rectangle rc = ClientRectangle;

			// ビットマップのサイズがクライアントエリアのサイズと異なるとき
			// ビットマップを再生成
			if (this.bmp == null || this.bmp.Size != rc.Size)
			{
				if (this.bmp != null)
				{
					this.bmp.Dispose();
				}

				// The bitmap is created to match the paint Graphics. A new bitmap is blank, so
				// redraw is forced right after it.
				this.bmp = new Bitmap(rc.Size.Width, rc.Size.Height, pe.Graphics);

				this.redraw = true;
			}

			// A Graphics object is made on the bitmap on every paint, even when Draw is skipped
			// and only the copy to the screen happens.
			Graphics g = Graphics.FromImage(this.bmp);
			if (this.redraw)
			{
				Draw(g, rc);
				this.redraw = false;
			}

			// The cached image is copied to the screen on every paint. Because it covers the whole
			// client area, the empty OnPaintBackground never leaves unpainted gaps.
			pe.Graphics.DrawImage(this.bmp, new Point(0, 0));

			g.Dispose();
		}

		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="g">グラフィックスオブジェクト</param>
		/// <param name="rcClient"></param>
		private void Draw(Graphics g, Rectangle rcClient)
		{
			SizeF sz;

			Rectangle rc = rcClient;
			Font fnt = new Font("ＭＳ ゴシック", 10, FontStyle.Regular);
			SolidBrush brsBlack = new SolidBrush(Color.Black);
			StringFormat sf = new StringFormat();

			// 補助目盛システムの描画領域を計算
			sz = g.MeasureString("0000", fnt);
			// The left margin is the width of "0000" rounded, plus 5 px, and it is taken off both
			// sides. Example: a measured width of 27.6 gives 28 + 5 = 33, so rc.X grows by 33 and
			// rc.Width shrinks by 66.
			int left = (int)(sz.Width + 0.5) + 5;

			rc.X += left;
			rc.Width -= left * 2;

			sz = g.MeasureString("0.0", fnt);
			// One text line height. The top margin is two lines; the bottom margin gets two lines
			// plus 5 px for the tick labels and the axis name. With a height of 12, Y grows by 24
			// and Height shrinks by 53.
			int height = (int)(sz.Height + 0.5);
			rc.Y += height * 2;
			rc.Height -= height * 4 + 5;

			//
			// 背景領域の描画
			//
			SolidBrush brsWhite = new SolidBrush(Color.White);
			SolidBrush brsBg = new SolidBrush(Color.FromArgb(240, 240, 240));
			g.FillRectangle(brsWhite, rcClient);
			g.FillRectangle(brsBg, rc);
			brsWhite.Dispose();
			brsBg.Dispose();

			//
			// 補助線の描画
			//
			Pen penBlack = new Pen(Color.Black);
			Pen penDot = new Pen(Color.Black);
			penDot.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

			// 横軸
			g.DrawLine(penBlack, rc.Left, rc.Bottom, rc.Right, rc.Bottom);
			g.DrawLine(penBlack, rc.Left, rc.Top, rc.Right, rc.Top);

			//
			// 目盛の描画
			//
			if (this.horzMin < this.horzMax)
			{
				// 横軸の目盛
				int prev = 0;
				int right = rcClient.Right;
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Near;
				// The first tick is one unit below horzMin, truncated to a multiple of the unit.
				// Example: horzMin 63 with unit 10 gives (53/10) = 5.3, cast to 5, times 10 = 50.
				// Ticks 50, 60, … follow while they are below horzMax, and 50 is dropped by the x
				// check.
				int i = (int)((this.horzMin - this.horzAuxUnit) / this.horzAuxUnit);
				i *= this.horzAuxUnit;
				while (i < this.horzMax)
				{
					// This maps a value linearly from the range horzMin..horzMax onto the range
					// rc.Left..rc.Right.
					int x = (int)(rc.Left + rc.Width * (i - this.horzMin) / (this.horzMax - this.horzMin));
					if (x > rc.Left && x < rc.Right)
					{
						g.DrawLine(penDot, x, rc.Bottom, x, rc.Top);
						string s = i.ToString();
						sz = g.MeasureString(s, fnt);

						// A label is drawn only if its left edge does not overlap the right edge
						// of the last drawn label (prev) and it fits before the client's right
						// edge. Crowded ticks therefore keep their gridline but lose their label.
						if (x - sz.Width / 2 >= prev && x + sz.Width / 2 <= right)
						{
							g.DrawString(s, fnt, brsBlack, x, rc.Bottom + 5, sf);
							prev = x + (int)sz.Width / 2;
						}
					}

					i += this.horzAuxUnit;
				}
			}

			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Near;
			g.DrawString(this.horzAxisName, fnt, brsBlack, rc.Left + rc.Width / 2, rc.Bottom + height + 5, sf);

			// 垂直軸
			g.DrawLine(penBlack, rc.Left, rc.Bottom, rc.Left, rc.Top);
			g.DrawLine(penBlack, rc.Right, rc.Bottom, rc.Right, rc.Top);

			// 垂直軸の目盛
			if (this.vertMin < this.vertMax)
			{
				sf.Alignment = StringAlignment.Far;
				sf.LineAlignment = StringAlignment.Center;
				// The same tick start rule as the horizontal axis applies here. Vertical labels
				// have no overlap check.
				int i = (int)((this.vertMin - this.vertAuxUnit) / this.vertAuxUnit);
				i *= this.vertAuxUnit;
				while (i < this.vertMax)
				{
					// The result is subtracted from rc.Bottom because screen y grows downward, so
					// larger values sit higher.
					int y = (int)(rc.Bottom - rc.Height * (i - this.vertMin) / (this.vertMax - this.vertMin));
					if (y < rc.Bottom && y > rc.Top)
					{
						g.DrawLine(penDot, rc.Left, y, rc.Right, y);
						string s = i.ToString();

						g.DrawString(s, fnt, brsBlack, rc.Left - 5, y, sf);
					}

					i += this.vertAuxUnit;
				}
			}

			sf.Alignment = StringAlignment.Near;
			sf.LineAlignment = StringAlignment.Far;
			// The vertical axis name is anchored at the client's left edge, just above the plot
			// area.
			g.DrawString(this.vertAxisName, fnt, brsBlack, rc.Left - left, rc.Top - height / 2, sf);

			penBlack.Dispose();
			penDot.Dispose();

			//
			// データ点の描画
			//
			if (this.data != null && this.horzMin < this.horzMax && this.vertMin < this.vertMax)
			{
				for (int i = 0; i < this.numData; i++)
				{
					int x = (int)(rc.Left + rc.Width * (this.data[i].X - this.horzMin) / (this.horzMax - this.horzMin));
					int y = (int)(rc.Bottom - rc.Height * (this.data[i].Y - this.vertMin) / (this.vertMax - this.vertMin));

					this.data[i].DrawMarker(g, new Point(x, y));
				}

				// 基準線（グラフの範囲外なら引かない）
				Pen penLine = new Pen(Color.Black);
				// Comparisons with NaN are false, so the NaN default skips the line. A line
				// exactly on a range bound is skipped too.
				if (this.vertLineX > this.horzMin && this.vertLineX < this.horzMax)
				{
					int x = (int)(rc.Left + rc.Width * (this.vertLineX - this.horzMin) / (this.horzMax - this.horzMin));
					g.DrawLine(penLine, x, rc.Bottom, x, rc.Top);
				}
				if (this.horzLineY > this.vertMin && this.horzLineY < this.vertMax)
				{
					int y = (int)(rc.Bottom - rc.Height * (this.horzLineY - this.vertMin) / (this.vertMax - this.vertMin));
					g.DrawLine(penLine, rc.Left, y, rc.Right, y);
				}
				penLine.Dispose();
			}

			fnt.Dispose();
			brsBlack.Dispose();
			sf.Dispose();
		}

		/// <summary>データのセット</summary>
		/// <remarks>
		/// メンバ変数にデータをコピーし、垂直軸、横軸の
		/// 最大、最小を求める。
		/// </remarks>
		public void SetData(CorrelationChartData[] data, int numData)
		{
			// If the array is shorter than numData, the call is ignored and the previous data
			// stays shown.
			if (data.Length < numData)
			{
				return;
			}

			// The array is kept by reference, so changes to its elements appear on the next
			// redraw.
			this.data = data;
			this.numData = numData;

			// For zero or a negative count, all ranges are set to 0, which makes Draw skip the
			// ticks and the points.
			if (numData <= 0)
			{
				this.vertMax = 0.0;
				this.vertMin = 0.0;
				this.horzMax = 0.0;
				this.horzMin = 0.0;
				this.redraw = true;
				Invalidate();
				return;
			}

			// The ranges are the exact data extremes, so the extreme points land on the plot
			// border.
			this.vertMax = data[0].Y;
			this.vertMin = data[0].Y;
			this.horzMax = data[0].X;
			this.horzMin = data[0].X;

			for (int i = 1; i < numData; i++)
			{
				if (data[i].Y > this.vertMax)
				{
					this.vertMax = data[i].Y;
				}
				if (data[i].Y < this.vertMin)
				{
					this.vertMin = data[i].Y;
				}
				if (data[i].X > this.horzMax)
				{
					this.horzMax = data[i].X;
				}
				if (data[i].X < this.horzMin)
				{
					this.horzMin = data[i].X;
				}
			}

			this.redraw = true;
			Invalidate();
		}

		/// <summary>
		/// OnPaintBackground オーバーライド
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		/// <summary>
		/// OnResize オーバーライド
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			// OnPaint would also notice the size change, but setting the flag and invalidating
			// here makes the repaint happen at once.
			this.redraw = true;
			Invalidate();
		}

		/// <summary>
		/// 後始末
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// This releases the cached bitmap; it is set to null so a later paint would
				// recreate it.
				if (this.bmp != null)
				{
					this.bmp.Dispose();
					this.bmp = null;
				}

				if (this.components != null)
				{
					this.components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region コンポーネント デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#endregion
	}
}
