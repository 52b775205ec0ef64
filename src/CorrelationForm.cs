/*
 * Shows power from one sampling data set against cadence, heart rate or gradient over a chosen
 * index range, with markers coloured by cadence or heart-rate zone. The constructor clamps the
 * range. Load labels the range, or names the lap that matches it, hides the gradient choice
 * without position data, sets the combo defaults and finds the cadence extremes. SetData builds
 * the point array once and refills it from the combo selections before handing it to the chart.
 * Both combo handlers call SetData again; the colour handler first rewrites the legend.
 */
namespace MorePower

{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// 相関グラフフォーム
	/// </summary>
	public class CorrelationForm : Form,IGraphView
	{
		/// <summary>ユーザー情報クラス</summary>
		private User user;

		/// <summary>サンプリングデータ</summary>
		private SamplingData data;

		/// <summary>選択開始インデックス</summary>
		private int selectedStartIndex = 0;

		/// <summary>選択終了インデックス</summary>
		private int selectedEndIndex = -1;

		/// <summary>グラフに渡すデータ</summary>
		private CorrelationChartData[] chartData;

		/// <summary>色分けに使う心拍ゾーンの色</summary>
		private Color[] hrColors = new Color[]
			{
				Color.Blue,
				Color.Cyan,
				Color.Lime,
				Color.Yellow,
				Color.Red
			};

		/// <summary>最低ケイデンス</summary>
		private int minCad;

		/// <summary>最高ケイデンス</summary>
		private int maxCad = 200;

		/// <summary>コンテナ</summary>
		private System.ComponentModel.IContainer components;

		/// <summary>相関グラフ</summary>
		private MorePower.CorrelationChart correlationChart;

		private System.Windows.Forms.ListView lvInfo;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cmbHorzAxis;
		private System.Windows.Forms.ComboBox cmbColor;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label lblColor1;
		private System.Windows.Forms.Label lblColor2;
		private System.Windows.Forms.Label lblColor3;
		private System.Windows.Forms.Label lblColor4;
		private System.Windows.Forms.Label lblColor5;

		/// <summary>コンストラクタ</summary>
		/// <param name="user">ユーザー情報クラス</param>
		/// <param name="data">サンプリングデータ</param>
		/// <param name="selectedStartIndex">選択開始インデックス</param>
		/// <param name="selectedEndIndex">選択終了インデックス</param>
		public CorrelationForm(User user, SamplingData data, int selectedStartIndex, int selectedEndIndex)
		{
			InitializeComponent();

			// ユーザー情報クラス
			this.user = user;

			// サンプリングデータのコピー
			this.data = data;

			// インデックスが有効範囲内かチェック
			if (selectedStartIndex < 0)
			{
				selectedStartIndex = 0;
			}
			// An end index that is out of range or negative means the last point. The start index
			// is only raised to 0.
			if (selectedEndIndex >= data.NumPoints || selectedEndIndex < 0)
			{
				selectedEndIndex = data.NumPoints - 1;
			}

			// 有効範囲内のインデックスから設定
			this.selectedStartIndex = selectedStartIndex;
			this.selectedEndIndex = selectedEndIndex;
		}

		/// <summary>
		/// ユーザー情報クラスを返す
		/// </summary>
		public User User
		{
			get
			{
				return this.user;
			}
		}

		/// <summary>
		/// サンプリングデータを返す
		/// </summary>
		public SamplingData Data
		{
			get
			{
				return this.data;
			}
		}

		/// <summary>
		/// フォームロード
		/// </summary>
		private void CorrelationForm_Load(object sender, System.EventArgs e)
		{
			// フレームタイトルの設定
			this.Text = this.Text + " - " + this.user.Name + " - " + SamplingData.FormatDate(this.data.Date) + " " + this.data.Name;

			// 対象データ、区間の設定
			int i;
			// The range counts as all data only when it covers every point from 0 to NumPoints−1.
			if (this.selectedStartIndex == 0 && this.selectedEndIndex == this.data.NumPoints - 1)
			{
				// 全データ
				this.lvInfo.Items[0].Text = "全データ";
				this.lvInfo.Items[0].SubItems[1].Text = string.Format("{0} - {1} ({2})", SamplingData.FormatTime(this.data.Time[this.selectedStartIndex]), SamplingData.FormatTime(this.data.Time[this.selectedEndIndex]), SamplingData.FormatTime(this.data.Time[this.selectedEndIndex] - this.data.Time[this.selectedStartIndex]));
			}
			else
			{
				// 区間データの特定作業
				string strType = "区間データ";
				// The first lap whose start and end equal the range exactly names it, numbered
				// from 1. Otherwise it stays a plain range.
				for (i = 0; i < this.data.NumLaps; i++)
				{
					LapInfo lInfo = this.data.GetLapInfo(i);
					if (lInfo.Start == this.selectedStartIndex && lInfo.End == this.selectedEndIndex)
					{
						strType = string.Format("ラップ{0}", i + 1);
						break;
					}
				}

				// 区間対象データ、区間の設定
				this.lvInfo.Items[0].Text = strType;
				this.lvInfo.Items[0].SubItems[1].Text = string.Format("{0} - {1} ({2})", SamplingData.FormatTime(this.data.Time[this.selectedStartIndex]), SamplingData.FormatTime(this.data.Time[this.selectedEndIndex]), SamplingData.FormatTime(this.data.Time[this.selectedEndIndex] - this.data.Time[this.selectedStartIndex]));
			}

			// 取得できないデータの処理
			if (!this.data.IsValidPositionExists)
			{
				// This removes the third entry, the gradient, so index 2 is never selected for
				// such data.
				this.cmbHorzAxis.Items.RemoveAt(2);
			}

			// コンボボックスの選択
			this.cmbHorzAxis.SelectedIndex = 0;
			this.cmbColor.SelectedIndex = 1;

			// 最大、最小ケイデンスを求める
			i = this.data.GetMinCadenceIndex(this.selectedStartIndex, this.selectedEndIndex);
			this.minCad = this.data.Cadence[i];
			i = this.data.GetMaxCadenceIndex(this.selectedStartIndex, this.selectedEndIndex);
			this.maxCad = this.data.Cadence[i];

			// 相関図にデータをセット
			SetData();
		}

		/// <summary>
		/// グラフにデータをセットする
		/// </summary>
		private void SetData()
		{
			// The count is inclusive. Start 10 and end 19 give 10 points.
			int numData = this.selectedEndIndex - this.selectedStartIndex + 1;

			// チャートデータの確保
			if (this.chartData == null)
			{
				// The array is allocated only on the first call. The range is fixed after
				// construction, so the size stays valid on later calls.
				this.chartData = new CorrelationChartData[numData];
				for (int i = 0; i < numData; i++)
				{
					this.chartData[i] = new CorrelationChartData();
				}
			}

			for (int i = 0; i < numData; i++)
			{
				// 横軸の設定
				switch (this.cmbHorzAxis.SelectedIndex)
				{
					case 0:
						// The axis name and unit are set again for every point with the same
						// values. Each setter triggers a redraw request.
						this.correlationChart.HorzAxisName = "ケイデンス(rpm)";
						this.correlationChart.HorzAuxUnit = 10;
						this.chartData[i].X = this.data.Cadence[this.selectedStartIndex + i];
						break;

					case 1:
						this.correlationChart.HorzAxisName = "心拍(bpm)";
						this.correlationChart.HorzAuxUnit = 10;
						this.chartData[i].X = this.data.Hr[this.selectedStartIndex + i];
						break;

					case 2:
						this.correlationChart.HorzAxisName = "勾配(%)";
						this.correlationChart.HorzAuxUnit = 1;

						// 過去3m進んだ点と高度差を求める
						int j;
						double dist = 0.0, alt = 0.0;
						// This walks back from point i to the nearest earlier point that lies at
						// least 3 m behind, with Dist multiplied by 1000. If none is found within
						// the range, dist is reset to 0 and the gradient becomes 0.
						for (j = i - 1; j >= 0; j--)
						{
							dist = this.data.Dist[this.selectedStartIndex + i] - this.data.Dist[this.selectedStartIndex + j];
							dist *= 1000;
							alt = this.data.Altitude[this.selectedStartIndex + i] - this.data.Altitude[this.selectedStartIndex + j];
							if (dist >= 3.0)
							{
								break;
							}
							dist = 0;
						}

						// 勾配を求める
						if (dist <= 0.0)
						{
							this.chartData[i].X = 0.0;
						}
						else
						{
							// Example: 0.004 in Dist becomes 4 after the ×1000, and an altitude
							// difference of 0.2 then gives 0.2 × 100 / 4 = 5 %.
							this.chartData[i].X = alt * 100 / dist;	// 勾配（％）
							// Gradients beyond ±30 are treated as 0 rather than plotted.
							if (this.chartData[i].X < -30.0 || this.chartData[i].X > 30.0)
							{
								this.chartData[i].X = 0.0;
							}
						}
						break;
				}

				// 縦軸の設定
				this.chartData[i].Y = this.data.Watt[this.selectedStartIndex + i];

				// マーカータイプ
				this.chartData[i].MarkerType = MarkerType.Rectangle;

				// マーカーサイズ
				this.chartData[i].MarkerSize = 5;

				// マーカーの色
				switch (this.cmbColor.SelectedIndex)
				{
					case 0: // ケイデンス
						this.chartData[i].MarkerColor = this.GetCadenceColor(this.data.Cadence[this.selectedStartIndex + i]);
						break;

					case 1: // 心拍
						// Red, the fifth colour, is the fallback. The first of the four zone
						// thresholds that the heart rate does not exceed picks its colour instead.
						this.chartData[i].MarkerColor = this.hrColors[4];
						for (int j = 0; j < 4; j++)
						{
							if (this.data.Hr[this.selectedStartIndex + i] <= user.GetHrZone(j))
							{
								this.chartData[i].MarkerColor = this.hrColors[j];
								break;
							}
						}
						break;
				}
			}

			// The same array is handed over each time, and the chart keeps it by reference.
			this.correlationChart.SetData(this.chartData, numData);

		}

		/// <summary>
		/// ケイデンスの値を最低から最高までの範囲で
		/// 青→水色→緑→黄→赤の4区分にスケールした色を返す
		/// </summary>
		/// <param name="cad">ケイデンスの値</param>
		private Color GetCadenceColor(int cad)
		{
			double factor;

			if (this.maxCad <= this.minCad)
			{
				// When all cadences are equal the factor is 0, so every marker is blue.
				factor = 0.0;
			}
			else
			{
				// Example: min 60 and max 100 give 0.25 at cadence 70, which is g = 255, cyan.
				// Cadence 90 gives 0.75, which is r = 255 and g = 255, yellow.
				factor = (double)(cad - this.minCad) / (double)(this.maxCad - this.minCad);
			}

			int r, g, b;
			if (factor <= 0.25)
			{	// 青→水色 Green:0〜255
				r = 0;
				g = (int)(255 * (factor * 4.0));
				b = 255;
			}
			else if (factor <= 0.5)
			{	// 水色→緑 Blue:255〜0
				r = 0;
				g = 255;
				b = (int)(255 * (((0.25 - (factor - 0.25)) * 4.0)));
			}
			else if (factor <= 0.75)
			{	// 緑→黄 Red:0〜255
				r = (int)(255 * ((factor - 0.5) * 4.0));
				g = 255;
				b = 0;
			}
			else
			{	// 黄→赤 Green:255〜0
				r = 255;
				g = (int)(255 * (((0.25 - (factor - 0.75)) * 4.0)));
				b = 0;
			}

			return Color.FromArgb(r, g, b);
		}

		private void cmbHorzAxis_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.SetData();
		}

		private void cmbColor_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// 色分けの凡例
			switch (this.cmbColor.SelectedIndex)
			{
				case 0:	// ケイデンス
					lblColor1.Text = this.minCad.ToString();
					// The legend shows the quarter points with integer division. For min 60 and
					// max 100 that is 60, 70, 80, 90 and 100, matching the colour band edges.
					int i = ((this.minCad + this.maxCad) / 2 + this.minCad) / 2;
					lblColor2.Text = i.ToString();
					i = (this.minCad + this.maxCad) / 2;
					lblColor3.Text = i.ToString();
					i = ((this.minCad + this.maxCad) / 2 + this.maxCad) / 2;
					lblColor4.Text = i.ToString();
					lblColor5.Text = this.maxCad.ToString();
					break;

				case 1:	// 心拍
					lblColor1.Text = "ゾーン1";
					lblColor2.Text = "ゾーン2";
					lblColor3.Text = "ゾーン3";
					lblColor4.Text = "ゾーン4";
					lblColor5.Text = "ゾーン5";
					break;
			}

			// SetData redraws the chart with the new colouring after the legend text changes.
			this.SetData();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// This disposes the designer container; the chart control is released as one of
				// the form's controls.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lvInfo = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.label1 = new System.Windows.Forms.Label();
			this.cmbHorzAxis = new System.Windows.Forms.ComboBox();
			this.cmbColor = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.lblColor1 = new System.Windows.Forms.Label();
			this.lblColor2 = new System.Windows.Forms.Label();
			this.lblColor3 = new System.Windows.Forms.Label();
			this.lblColor4 = new System.Windows.Forms.Label();
			this.lblColor5 = new System.Windows.Forms.Label();
			this.correlationChart = new MorePower.CorrelationChart();
			this.SuspendLayout();
			// 
			// lvInfo
			// 
			this.lvInfo.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.lvInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.columnHeader1,
																					  this.columnHeader2});
			this.lvInfo.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvInfo.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																				   new System.Windows.Forms.ListViewItem(new string[] {
																																		   "",
																																		   "00:00:00 - 00:00:00 (00:00:00)"}, -1)});
			this.lvInfo.Location = new System.Drawing.Point(12, 12);
			this.lvInfo.MultiSelect = false;
			this.lvInfo.Name = "lvInfo";
			this.lvInfo.Scrollable = false;
			this.lvInfo.Size = new System.Drawing.Size(608, 44);
			this.lvInfo.TabIndex = 15;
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
			this.label1.Location = new System.Drawing.Point(12, 68);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(29, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "横軸";
			// 
			// cmbHorzAxis
			// 
			this.cmbHorzAxis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbHorzAxis.FormattingEnabled = true;
			this.cmbHorzAxis.Items.AddRange(new object[] {
															 "ケイデンス",
															 "心拍",
															 "勾配"});
			this.cmbHorzAxis.Location = new System.Drawing.Point(57, 65);
			this.cmbHorzAxis.Name = "cmbHorzAxis";
			this.cmbHorzAxis.Size = new System.Drawing.Size(87, 20);
			this.cmbHorzAxis.TabIndex = 1;
			this.cmbHorzAxis.SelectedIndexChanged += new System.EventHandler(this.cmbHorzAxis_SelectedIndexChanged);
			// 
			// cmbColor
			// 
			this.cmbColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbColor.FormattingEnabled = true;
			this.cmbColor.Items.AddRange(new object[] {
														  "ケイデンス",
														  "心拍"});
			this.cmbColor.Location = new System.Drawing.Point(57, 92);
			this.cmbColor.Name = "cmbColor";
			this.cmbColor.Size = new System.Drawing.Size(87, 20);
			this.cmbColor.TabIndex = 3;
			this.cmbColor.SelectedIndexChanged += new System.EventHandler(this.cmbColor_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 95);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(39, 12);
			this.label2.TabIndex = 2;
			this.label2.Text = "色分け";
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Blue;
			this.label3.Location = new System.Drawing.Point(160, 95);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(14, 12);
			this.label3.TabIndex = 4;
			// 
			// label4
			// 
			this.label4.BackColor = System.Drawing.Color.Cyan;
			this.label4.Location = new System.Drawing.Point(230, 95);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(14, 12);
			this.label4.TabIndex = 6;
			// 
			// label5
			// 
			this.label5.BackColor = System.Drawing.Color.Lime;
			this.label5.Location = new System.Drawing.Point(300, 95);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(14, 12);
			this.label5.TabIndex = 8;
			// 
			// label6
			// 
			this.label6.BackColor = System.Drawing.Color.Yellow;
			this.label6.Location = new System.Drawing.Point(370, 95);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(14, 12);
			this.label6.TabIndex = 10;
			// 
			// label7
			// 
			this.label7.BackColor = System.Drawing.Color.Red;
			this.label7.Location = new System.Drawing.Point(440, 95);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(14, 12);
			this.label7.TabIndex = 12;
			// 
			// lblColor1
			// 
			this.lblColor1.AutoSize = true;
			this.lblColor1.Location = new System.Drawing.Point(180, 95);
			this.lblColor1.Name = "lblColor1";
			this.lblColor1.Size = new System.Drawing.Size(35, 12);
			this.lblColor1.TabIndex = 5;
			this.lblColor1.Text = "label8";
			// 
			// lblColor2
			// 
			this.lblColor2.AutoSize = true;
			this.lblColor2.Location = new System.Drawing.Point(250, 95);
			this.lblColor2.Name = "lblColor2";
			this.lblColor2.Size = new System.Drawing.Size(35, 12);
			this.lblColor2.TabIndex = 7;
			this.lblColor2.Text = "label9";
			// 
			// lblColor3
			// 
			this.lblColor3.AutoSize = true;
			this.lblColor3.Location = new System.Drawing.Point(320, 95);
			this.lblColor3.Name = "lblColor3";
			this.lblColor3.Size = new System.Drawing.Size(41, 12);
			this.lblColor3.TabIndex = 9;
			this.lblColor3.Text = "label10";
			// 
			// lblColor4
			// 
			this.lblColor4.AutoSize = true;
			this.lblColor4.Location = new System.Drawing.Point(390, 95);
			this.lblColor4.Name = "lblColor4";
			this.lblColor4.Size = new System.Drawing.Size(41, 12);
			this.lblColor4.TabIndex = 11;
			this.lblColor4.Text = "label11";
			// 
			// lblColor5
			// 
			this.lblColor5.AutoSize = true;
			this.lblColor5.Location = new System.Drawing.Point(460, 95);
			this.lblColor5.Name = "lblColor5";
			this.lblColor5.Size = new System.Drawing.Size(41, 12);
			this.lblColor5.TabIndex = 13;
			this.lblColor5.Text = "label12";
			// 
			// correlationChart
			// 
			this.correlationChart.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.correlationChart.Location = new System.Drawing.Point(12, 118);
			this.correlationChart.Name = "correlationChart";
			this.correlationChart.Size = new System.Drawing.Size(608, 396);
			this.correlationChart.TabIndex = 14;
			this.correlationChart.Text = "correlationChart1";
			// 
			// CorrelationForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(632, 526);
			this.Controls.Add(this.lblColor5);
			this.Controls.Add(this.lblColor4);
			this.Controls.Add(this.lblColor3);
			this.Controls.Add(this.lblColor2);
			this.Controls.Add(this.lblColor1);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.cmbColor);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cmbHorzAxis);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lvInfo);
			this.Controls.Add(this.correlationChart);
			this.Name = "CorrelationForm";
			this.Text = "相関グラフ";
			this.Load += new System.EventHandler(this.CorrelationForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
