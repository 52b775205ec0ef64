/*
 * Fills a list view with one column per fixed chainring size and one row per rear cog from 11 to
 * 36 teeth, and shows gear ratio, road speed or pedal cadence in each cell depending on the mode.
 * Load builds the columns, the rows and their empty cells before any other handler fills them. It
 * then sets default selections and calls OnModeChanged, which enables the relevant inputs and runs
 * UpdateList. UpdateList and UpdateColor both find a cell as row (rear teeth minus minRearGear)
 * and sub-item (front index plus one). The combo handlers update the shared mode, tireLength,
 * cadence and speed fields and redraw the table.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MorePower
{
	public partial class GearRatioForm : Form
	{
		/// <summary>
		/// Crank presets, also read by GearSpecForm. Load adds the titles in array order, so a
		/// combo's SelectedIndex is also the index into this array.
		/// </summary>
		public readonly static CrankInfo[] cranks = new CrankInfo[]{
			new CrankInfo("56-44" , 56, 44),
			new CrankInfo("55-42" , 55, 42),
			new CrankInfo("54-42" , 54, 42),
			new CrankInfo("53-42" , 53, 42),
			new CrankInfo("53-39" , 53, 39),
			new CrankInfo("52-39" , 52, 39),
			new CrankInfo("52-38" , 52, 38),
			new CrankInfo("52-36" , 52, 36),
			new CrankInfo("50-36" , 50, 36),
			new CrankInfo("50-34" , 50, 34),
			new CrankInfo("46-38" , 46, 38),
			new CrankInfo("46-36" , 46, 36),
		};

		/// <summary>
		/// Cassette presets with cogs listed in ascending teeth. They use the same index-to-combo
		/// mapping as cranks.
		/// </summary>
		public readonly static CassetteInfo[] cassettes = new CassetteInfo[]{
			new CassetteInfo("SHIMANO 11S 11-23" , new int[]{11,12,13,14,15,16,17,18,19,21,23}),
			new CassetteInfo("SHIMANO 11S 11-25" , new int[]{11,12,13,14,15,16,17,19,21,23,25}),
			new CassetteInfo("SHIMANO 11S 11-28" , new int[]{11,12,13,14,15,17,19,21,23,25,28}),
			new CassetteInfo("SHIMANO 11S 11-32" , new int[]{11,12,13,14,16,18,20,22,25,28,32}),
			new CassetteInfo("SHIMANO 11S 12-25" , new int[]{12,13,14,15,16,17,18,19,21,23,25}),
			new CassetteInfo("SHIMANO 11S 12-28" , new int[]{12,13,14,15,16,17,19,21,23,25,28}),
			new CassetteInfo("SHIMANO 10S 11-21" , new int[]{11,12,13,14,15,16,17,18,19,21}),
			new CassetteInfo("SHIMANO 10S 11-23" , new int[]{11,12,13,14,15,16,17,19,21,23}),
			new CassetteInfo("SHIMANO 10S 11-25" , new int[]{11,12,13,14,15,17,19,21,23,25}),
			new CassetteInfo("SHIMANO 10S 11-27" , new int[]{11,12,13,14,15,17,19,21,24,27}),
			new CassetteInfo("SHIMANO 10S 11-28" , new int[]{11,12,13,14,15,17,19,21,24,28}),
			new CassetteInfo("SHIMANO 10S 12-21" , new int[]{12,13,14,15,16,17,18,19,20,21}),
			new CassetteInfo("SHIMANO 10S 12-23" , new int[]{12,13,14,15,16,17,18,19,21,23}),
			new CassetteInfo("SHIMANO 10S 12-25" , new int[]{12,13,14,15,16,17,19,21,23,25}),
			new CassetteInfo("SHIMANO 10S 12-27" , new int[]{12,13,14,15,16,17,19,21,24,27}),
			new CassetteInfo("SHIMANO 10S 13-25" , new int[]{13,14,15,16,17,18,19,21,23,25}),
			new CassetteInfo("SHIMANO 10S 14-25" , new int[]{14,15,16,17,18,19,20,21,23,25}),
			new CassetteInfo("SHIMANO 10S 15-25" , new int[]{15,16,17,18,19,20,21,22,23,25}),
			new CassetteInfo("SHIMANO 10S 16-27" , new int[]{16,17,18,19,20,21,22,23,25,27}),
			new CassetteInfo("SRAM 10S 11-23" , new int[]{11,12,13,14,15,16,17,19,21,23}),
			new CassetteInfo("SRAM 10S 11-25" , new int[]{11,12,13,14,15,17,19,21,23,25}),
			new CassetteInfo("SRAM 10S 11-26" , new int[]{11,12,13,14,15,17,19,21,23,26}),
			new CassetteInfo("SRAM 10S 11-28" , new int[]{11,12,13,14,15,17,19,22,25,28}),
			new CassetteInfo("SRAM 10S 11-32" , new int[]{11,12,13,15,17,19,22,25,28,32}),
			new CassetteInfo("SRAM 10S 12-25" , new int[]{12,13,14,15,16,17,19,21,23,25}),
			new CassetteInfo("SRAM 10S 12-26" , new int[]{12,13,14,15,16,17,19,21,23,26}),
			new CassetteInfo("SRAM 10S 12-27" , new int[]{12,13,14,15,16,17,19,21,24,27}),
			new CassetteInfo("SRAM 10S 12-28" , new int[]{12,13,14,15,16,17,19,21,24,28}),
			new CassetteInfo("SRAM 10S 12-32" , new int[]{12,13,14,15,16,17,19,21,24,32}),
			new CassetteInfo("Campagnolo 11S 11-23" , new int[]{11,12,13,14,15,16,17,18,19,21,23}),
			new CassetteInfo("Campagnolo 11S 11-25" , new int[]{11,12,13,14,15,16,17,19,21,23,25}),
			new CassetteInfo("Campagnolo 11S 12-25" , new int[]{12,13,14,15,16,17,18,19,21,23,25}),
			new CassetteInfo("Campagnolo 11S 12-27" , new int[]{12,13,14,15,16,17,19,21,23,25,27}),
			new CassetteInfo("Campagnolo 11S 12-29" , new int[]{12,13,14,15,16,17,19,21,23,26,29}),
			new CassetteInfo("Campagnolo 10S 11-23" , new int[]{11,12,13,14,15,16,17,19,21,23}),
			new CassetteInfo("Campagnolo 10S 11-25" , new int[]{11,12,13,14,15,17,19,21,23,25}),
			new CassetteInfo("Campagnolo 10S 12-23" , new int[]{12,13,14,15,16,17,18,19,21,23}),
			new CassetteInfo("Campagnolo 10S 12-25" , new int[]{12,13,14,15,16,17,19,21,23,25}),
			new CassetteInfo("Campagnolo 10S 12-27" , new int[]{12,13,14,15,16,17,19,21,24,27}),
			new CassetteInfo("Campagnolo 10S 13-26" , new int[]{13,14,15,16,17,18,19,21,23,26}),
			new CassetteInfo("Campagnolo 10S 13-29" , new int[]{13,14,15,16,17,19,21,23,26,29}),
			new CassetteInfo("Campagnolo 10S 14-23" , new int[]{14,15,16,17,18,19,20,21,22,23}),
		};

		/// <summary>
		/// Rows run from minRearGear to maxRearGear inclusive, giving 26 rows. Row index equals
		/// teeth minus minRearGear, so 11 teeth is row 0.
		/// </summary>
		const int minRearGear = 11;
		const int maxRearGear = 36;
		/// <summary>
		/// 0 shows gear ratio, 1 shows speed and 2 shows cadence, matching the item order of
		/// cmbMode.
		/// </summary>
		int mode = 0;

		/// <summary>
		/// Column order for the table. Front gear f is shown in sub-item f + 1, because sub-item 0
		/// is the row's own text.
		/// </summary>
		private readonly int[] frontGears = new int[]{56,55,54,53,52,50,46,44,42,39,38,36,34};
		int tireLength = 2096;		//単位[mm]
		int cadence = 90;			//単位[rpm]
		int speed = 40;				//単位[km/h]

		public GearRatioForm()
		{
			InitializeComponent();
		}

		private void GearRatioForm_Load(object sender, EventArgs e)
		{
			for (int i = 0; i < cranks.Length; i++)
			{
				this.cmbFront.Items.Add(cranks[i].Title);
			}
			for (int i = 0; i < cassettes.Length; i++)
			{
				this.cmbRear.Items.Add(cassettes[i].Title);
			}
			for (int i = 0; i < frontGears.Length; i++)
			{
				this.lvRatio.Columns.Add(frontGears[i].ToString(), 50, HorizontalAlignment.Center);
			}

			//リヤギヤの項目追加
			for (int i = minRearGear; i <= maxRearGear; i++)
			{
				ListViewItem item = this.lvRatio.Items.Add(i.ToString());
				// Without this, the per-cell BackColor set in UpdateColor would be ignored in
				// favour of the item's style.
				item.UseItemStyleForSubItems = false;
				for (int j = 0; j < frontGears.Length; j++)
				{
					// Creates every cell up front so that SubItems[f + 1] exists when UpdateList
					// and UpdateColor write to it.
					item.SubItems.Add("");
				}
			}

			//速度の選択肢を追加
			for (int i = 10; i <= 100; ++i)
			{
				this.cmbSpeed.Items.Add(i.ToString());
			}

			// Setting Text to a title that matches an item selects it, which raises
			// SelectedIndexChanged and so UpdateColor.
			cmbFront.Text = "50-34";
			cmbRear.Text = "SHIMANO 10S 12-23";

			cmbTireLength.Text = tireLength.ToString();
			cmbCadence.Text = cadence.ToString();
			cmbSpeed.Text = speed.ToString();
			cmbMode.SelectedIndex = mode;
			// Called explicitly because setting SelectedIndex to its current value raises no
			// change event, and the cells would otherwise stay empty.
			OnModeChanged();
		}

		private void cmbFront_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateColor();
		}

		private void cmbRear_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateColor();
		}

		private void UpdateColor()
		{
			// Nothing is coloured until both a crank and a cassette are selected.
			if (cmbFront.SelectedIndex < 0)
				return;
			if (cmbRear.SelectedIndex < 0)
				return;

			CrankInfo crankInfo = GearRatioForm.cranks[cmbFront.SelectedIndex];
			CassetteInfo cassetteInfo= GearRatioForm.cassettes[cmbRear.SelectedIndex];

			this.lvRatio.SuspendLayout();

			for (int f = 0; f < frontGears.Length; f++)
			{
				bool exFront = crankInfo.IsGearExist(frontGears[f]);
				// Tracks the rear teeth of the current row, which depends on Load having added
				// rows in ascending order from minRearGear.
				int count = minRearGear;
				foreach (ListViewItem item in lvRatio.Items)
				{
					Color color = Color.White;
					// A cell turns cyan only when both of its gears exist. For example, with 50-34
					// and a 12-23 cassette, column 50 at row 12 is cyan, while column 52 stays
					// white.
					if (exFront && cassetteInfo.IsGearExist(count))
						color = Color.Cyan;
					item.SubItems[f + 1].BackColor = color;
					count++;
				}
			}
			this.lvRatio.ResumeLayout();
		}

		private void cmbMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			mode = cmbMode.SelectedIndex;
			OnModeChanged();
		}

		void OnModeChanged()
		{
			// Speed mode needs tire length and cadence, and cadence mode needs tire length and
			// speed. The disabled combo is the value being computed.
			switch(mode)
			{
			case 0:		//ギヤ比表示
				cmbTireLength.Enabled = false;
				cmbCadence.Enabled = false;
				cmbSpeed.Enabled = false;
				break;
			case 1:		//速度表示
				cmbTireLength.Enabled = true;
				cmbCadence.Enabled = true;
				cmbSpeed.Enabled = false;
				break;
			case 2:		//ケイデンス表示
				cmbTireLength.Enabled = true;
				cmbCadence.Enabled = false;
				cmbSpeed.Enabled = true;
				break;
			}
			UpdateList();
		}

		void UpdateList()
		{
			//速度を計算する
			for (int r = minRearGear; r <= maxRearGear; r++)
			{
				ListViewItem item = this.lvRatio.Items[r - minRearGear];

				for (int f = 0; f < frontGears.Length; f++)
				{
					string text;
					switch (mode)
					{
						case 0:		//ギヤ比表示
						{
							// For example, 50 front and 12 rear gives 4.1667, shown as "4.17".
							double gear = (double)frontGears[f] / (double)r;
							text = string.Format("{0:f2}", gear);
						}
						break;
						case 1:		//速度表示
						{
							double gear = (double)frontGears[f] / (double)r;
							// For example, 2096 mm × 90 rpm × 4.1667 = 786000 mm per minute.
							// Dividing by 1000000 gives 0.786 km per minute, and multiplying by 60
							// gives 47.16, shown as "47.2".
							double speedValue = tireLength * cadence * gear;		//mm * rev/m * ギヤ = mm/m
							speedValue /= 1000000;									//km/m
							speedValue *= 60;										//km/h
							text = string.Format("{0:f1}", speedValue);				//km/h
						}
						break;
						case 2:		//ケイデンス表示
						{
							double gear = (double)frontGears[f] / (double)r;
							// Inverts the speed formula. For example, 40 km/h / 60 × 1000000 =
							// 666667 mm per minute. Divided by 2096 that is 318.07 wheel
							// revolutions, and divided by a ratio of 4.1667 it is 76.3 rpm.
							double cadenceValue = speed / 60d;
							cadenceValue *= 1000000;
							cadenceValue /= tireLength;
							cadenceValue /= gear;
							text = string.Format("{0:f1}", cadenceValue);
						}
						break;
						// An unknown mode blanks every cell.
						default:
							text = "";
							break;
					}

					item.SubItems[f + 1].Text = text;
				}
			}
		}

		private void cmbTireLength_SelectedIndexChanged(object sender, EventArgs e)
		{
			//タイヤサイズを更新する。
			int tireLength;
			// If the text does not parse, the previous value is kept and the table is left as it
			// was.
			if (int.TryParse(this.cmbTireLength.Text, out tireLength))
			{
				this.tireLength = tireLength;
				UpdateList();
			}
		}

		private void cmbCadence_SelectedIndexChanged(object sender, EventArgs e)
		{
			int cadence;
			// Same parse-or-ignore rule as the tire length handler.
			if (int.TryParse(this.cmbCadence.Text, out cadence))
			{
				this.cadence = cadence;
				UpdateList();
			}
		}

		private void cmbSpeed_SelectedIndexChanged(object sender, EventArgs e)
		{
			int speed;
			// Same parse-or-ignore rule as the tire length handler.
			if (int.TryParse(this.cmbSpeed.Text, out speed))
			{
				this.speed = speed;
				UpdateList();
			}
		}
	}
}
