/*
 * Shows the power ranges for levels L1 to L7 and the sweet spot, worked out from an FTP value. The
 * constructor builds the PowerLevel that holds the FTP, and InitializeComponent creates eight
 * rows: seven levels, then the sweet-spot row. SetLevels fills only the third column of those
 * rows. Both the Load handler and the Ftp setter call it, so the window can be refreshed while it
 * stays open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MorePower
{
    /// <summary>
    /// パワーレベルフォーム。FTPからL1～L7とスイートスポットのワット範囲を表示する。
    /// ユーザに属さないので IGraphView / IUserView ではない。
    /// </summary>
    public class PowerLevelForm : Form
    {
        /// <summary>
        /// Created in the constructor, so the Ftp setter and SetLevels can always use it.
        /// </summary>
        private PowerLevel powerLevel;
        private IContainer components;
        private Label lblFtp;
        private ListView lvLevel;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;

        /// <summary>
        /// Share of FTP for each level, as PowerLevel computes its thresholds.
        /// </summary>
        static readonly string[] levelRatios = {
            "～55%", "56～75%", "76～90%", "91～105%", "106～120%", "121～150%", "151%～" };

        public PowerLevelForm(int ftp)
        {
            InitializeComponent();

            powerLevel = new PowerLevel(ftp);
        }

        /// <summary>
        /// MainForm reuses one open window and gives it the new FTP. Zero or less is ignored, as
        /// PowerLevel.Ftp does.
        /// </summary>
        public int Ftp
        {
            set
            {
                powerLevel.Ftp = value;
                // Refreshes at once, because Load runs only the first time the window is shown.
                SetLevels();
            }
        }

        private void PowerLevelForm_Load(object sender, EventArgs e)
        {
            // Fills the values the first time; later FTP changes come through the Ftp setter.
            SetLevels();
        }

        /// <summary>
        /// GetLevel gives level i + 1 for watts up to GetWatt(i + 1), so each level starts 1 W
        /// above the previous upper bound. FTP 250 gives L1 0 - 138W, L2 139 - 188W, ... L7 376W -.
        /// </summary>
        private void SetLevels()
        {
            // Shows powerLevel.Ftp rather than the value passed in, so an ignored value still
            // displays the FTP actually in use.
            lblFtp.Text = string.Format("FTP: {0}W", powerLevel.Ftp);

            int lower = 0;
            for (int i = 0; i < 7; i++)
            {
                string range;
                // The seventh level has no upper bound, so only its lower bound is printed.
                if (i < 6)
                {
                    int upper = powerLevel.GetWatt(i + 1);
                    range = string.Format("{0} - {1}W", lower, upper);
                    lower = upper + 1;
                }
                else
                {
                    range = string.Format("{0}W - ", lower);
                }
                // Row i is the level row made from levelRatios[i], and column 2 is the power
                // column.
                lvLevel.Items[i].SubItems[2].Text = range;
            }
            // Row 7 is the sweet-spot row, which InitializeComponent adds after the seven level
            // rows.
            lvLevel.Items[7].SubItems[2].Text = string.Format("{0} - {1}W", powerLevel.SweetSpotMin, powerLevel.SweetSpotMax);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lblFtp = new Label();
            lvLevel = new ListView();
            columnHeader1 = new ColumnHeader();
            columnHeader2 = new ColumnHeader();
            columnHeader3 = new ColumnHeader();
            SuspendLayout();
            //
            // lblFtp
            //
            lblFtp.AutoSize = true;
            lblFtp.Location = new Point(12, 12);
            lblFtp.Name = "lblFtp";
            lblFtp.Size = new Size(59, 12);
            lblFtp.TabIndex = 0;
            lblFtp.Text = "FTP: 0W";
            //
            // lvLevel
            //
            lvLevel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvLevel.Columns.AddRange(new ColumnHeader[] { columnHeader1, columnHeader2, columnHeader3 });
            lvLevel.FullRowSelect = true;
            lvLevel.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            for (int i = 0; i < levelRatios.Length; i++)
            {
                lvLevel.Items.Add(new ListViewItem(new string[] { "L" + (i + 1), levelRatios[i], "" }));
            }
            lvLevel.Items.Add(new ListViewItem(new string[] { "Sweet spot", "88～94%", "" }));
            lvLevel.Location = new Point(12, 32);
            lvLevel.MultiSelect = false;
            lvLevel.Name = "lvLevel";
            lvLevel.Scrollable = false;
            lvLevel.Size = new Size(280, 170);
            lvLevel.TabIndex = 1;
            lvLevel.UseCompatibleStateImageBehavior = false;
            lvLevel.View = View.Details;
            //
            // columnHeader1
            //
            columnHeader1.Text = "レベル";
            columnHeader1.Width = 80;
            //
            // columnHeader2
            //
            columnHeader2.Text = "FTP比";
            columnHeader2.TextAlign = HorizontalAlignment.Right;
            columnHeader2.Width = 80;
            //
            // columnHeader3
            //
            columnHeader3.Text = "パワー";
            columnHeader3.TextAlign = HorizontalAlignment.Right;
            columnHeader3.Width = 100;
            //
            // PowerLevelForm
            //
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(304, 214);
            Controls.Add(lvLevel);
            Controls.Add(lblFtp);
            Name = "PowerLevelForm";
            Text = "パワーレベル";
            Load += PowerLevelForm_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
