/*
 * Dialog for choosing a crank, a cassette and a tire circumference from the preset tables in
 * GearRatioForm. The caller sets CrankName, CassetteName and TireLength before showing it, and
 * Load preselects the matching entries. Clicking OK copies the choices into Crank, Cassette and
 * TireLength. The Validating handler rejects non-numeric or non-positive tire text, and Cancel
 * bypasses it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MorePower
{
	public partial class GearSpecForm : Form
	{
		public GearSpecForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Stays null until OK is clicked.
		/// </summary>
		CrankInfo crank;
		public CrankInfo Crank
		{
			get { return crank; }
		}

		string crankName = "";
		public string CrankName
		{
			set { crankName = value; }
		}

		CassetteInfo cassette;
		public CassetteInfo Cassette
		{
			get { return cassette; }
		}

		string cassetteName = "";
		public string CassetteName
		{
			set { cassetteName = value; }
		}

		int tireLength = 2096;
		public int TireLength
		{
			get { return tireLength; }
			set { tireLength = value; }
		}

		private void GearSpecForm_Load(object sender, EventArgs e)
		{
			int index = 0;
			for (int i = 0; i < GearRatioForm.cranks.Length; i++)
			{
				this.cmbCrank.Items.Add(GearRatioForm.cranks[i].Title);
				// If titles repeat, the last match wins. If none match, the first entry is
				// selected.
				if (GearRatioForm.cranks[i].Title == crankName)
					index = i;
			}
			this.cmbCrank.SelectedIndex = index;

			index = 0;
			for (int i = 0; i < GearRatioForm.cassettes.Length; i++)
			{
				this.cmbCassette.Items.Add(GearRatioForm.cassettes[i].Title);
				if (GearRatioForm.cassettes[i].Title == cassetteName)
					index = i;
			}
			this.cmbCassette.SelectedIndex = index;

			this.cmbTireLength.Text = this.tireLength.ToString();
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			if (this.cmbCrank.SelectedIndex >= 0)
			{
				this.crank = GearRatioForm.cranks[this.cmbCrank.SelectedIndex];
			}
			else
			{
				// Falls back to the first preset when nothing is selected.
				this.crank = GearRatioForm.cranks[0];
			}

			if (this.cmbCassette.SelectedIndex >= 0)
			{
				this.cassette = GearRatioForm.cassettes[this.cmbCassette.SelectedIndex];
			}
			else
			{
				this.cassette = GearRatioForm.cassettes[0];
			}

			// int.Parse throws on non-numeric text. The Validating handler is what rejects such
			// text when focus leaves the box.
			tireLength = int.Parse(this.cmbTireLength.Text);
		}

		private void cmbTireLength_Validating(object sender, CancelEventArgs e)
		{
			int value;
			if (!int.TryParse(this.cmbTireLength.Text, out value) || value <= 0)
			{
				//警告を表示する
				MessageBox.Show("タイヤ周長が正しくありません", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				this.cmbTireLength.Focus();
				// Cancelling keeps focus in the box, which stops the OK click from proceeding.
				e.Cancel = true;
			}
		}
	}
}
