/*
 * Holds one point of the correlation chart: its X and Y values plus marker shape, colour and size.
 * The defaults are a black filled square 5 px wide. The style properties can only be written.
 * DrawMarker reads them to paint the marker centred on the pixel position the chart computes from
 * X and Y.
 */
namespace MorePower

{
	using System.Drawing;	

	/// <summary>
	/// CorrelationChartデータクラス
	/// </summary>
	public class CorrelationChartData
	{
		/// <summary>横座標値</summary>
		private double x;

		/// <summary>縦座標値</summary>
		private double y;

		/// <summary>マーカーの種類</summary>
		private MarkerType markerType = MarkerType.Rectangle;

		/// <summary>マーカーの色</summary>
		private Color markerColor = Color.Black;

		/// <summary>マーカーの大きさ</summary>
		private int markerSize = 5;

		public CorrelationChartData()
		{
		}

		/// <summary>
		/// 横座標の値
		/// </summary>
		public double X
		{
			get
			{
				return this.x;
			}

			set
			{
				this.x = value;
			}
		}

		/// <summary>
		/// 縦座標の値
		/// </summary>
		public double Y
		{
			get
			{
				return this.y;
			}

			set
			{
				this.y = value;
			}
		}

		/// <summary>
		/// マーカーの種類
		/// </summary>
		public MarkerType MarkerType
		{
			set
			{
				this.markerType = value;
			}
		}

		/// <summary>
		/// マーカーの色
		/// </summary>
		public Color MarkerColor
		{
			set
			{
				this.markerColor = value;
			}
		}

		/// <summary>
		/// マーカーの大きさ
		/// </summary>
		public int MarkerSize
		{
			set
			{
				this.markerSize = value;
			}
		}

		/// <summary>
		/// マーカーの描画
		/// </summary>
		/// <param name="g">グラフィックスオブジェクト</param>
		/// <param name="pt">マーカーの位置</param>
		public void DrawMarker(Graphics g, Point pt)
		{
			Rectangle rc;
			SolidBrush sb = new SolidBrush(this.markerColor);

			switch (this.markerType)
			{
				case MarkerType.Rectangle:
					// Centring uses integer halving. With size 5, 5/2 = 2, so the square spans
					// pt−2 to pt+2. With size 4 it spans pt−2 to pt+1, shifted up and left by one
					// pixel.
					rc = new Rectangle(pt.X - this.markerSize / 2, pt.Y - this.markerSize / 2, this.markerSize, this.markerSize);
					g.FillRectangle(sb, rc);
					break;

				case MarkerType.Ellipse:
					rc = new Rectangle(pt.X - this.markerSize / 2, pt.Y - this.markerSize / 2, this.markerSize, this.markerSize);
					g.FillEllipse(sb, rc);
					break;

				case MarkerType.Diamond:
					// The vertices go left, top, right, bottom. Right and bottom are placed at
					// left or top plus the size, so the diamond is exactly markerSize wide and
					// tall.
					Point[] pts = new Point[4];
					pts[0] = new Point(pt.X - this.markerSize / 2, pt.Y);
					pts[1] = new Point(pt.X, pt.Y - this.markerSize / 2);
					pts[2] = new Point(pts[0].X + this.markerSize, pt.Y);
					pts[3] = new Point(pt.X, pts[1].Y + this.markerSize);
					g.FillPolygon(sb, pts);
					break;

				// The switch has no default branch, so None or any other value draws nothing. The
				// brush is still created and disposed.
				case MarkerType.None:
					break;
			}

			sb.Dispose();
		}
	}
}
