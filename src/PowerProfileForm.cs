/*
 * Shows a user's stored power profile for four durations in a read-only list, as W/kg and as watts
 * at the user's current weight. InitializeComponent makes one row per label. The Load handler
 * looks up each duration with user.GetPowerProfile and fills columns 1 and 2. Values are read
 * once, at load, so later changes to the user need a new window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MorePower
{
    /// <summary>
    /// パワープロファイルフォーム。ユーザに保存された5秒、1分、5分、FTのW/kgとワットを表示する。
    /// </summary>
    public class PowerProfileForm : Form, IUserView
    {
        private User user;
        private IContainer components;
        private Label lblWeight;
        private ListView lvProfile;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;

        /// <summary>
        /// Profile durations in seconds, in row order. FT is stored as 3600 s, as MMPCForm and
        /// UserInfoForm do.
        /// </summary>
        static readonly int[] profileSec = { 5, 60, 300, 3600 };
        /// <summary>
        /// Must keep the same length and order as profileSec, because row i is filled from
        /// profileSec[i].
        /// </summary>
        static readonly string[] profileLabels = { "5秒", "1分", "5分", "FT" };

        public PowerProfileForm(User user)
        {
            InitializeComponent();

            this.user = user;
        }

        /// <summary>
        /// Lets callers, through IUserView, tell which user this window belongs to.
        /// </summary>
        public User User
        {
            get { return user; }
        }

        private void PowerProfileForm_Load(object sender, EventArgs e)
        {
            // Appends the user name to the caption set in InitializeComponent.
            Text = Text + " - " + user.Name;

            lblWeight.Text = string.Format("体重: {0:f1}kg", user.Weight);

            // Watts are the stored ratio times the user's current weight, e.g. 4.00 W/kg at 60 kg
            // gives 240.0W, as UserInfoForm shows them.
            for (int i = 0; i < profileSec.Length; i++)
            {
                PowerProfile pp = user.GetPowerProfile(profileSec[i]);
                ListViewItem lvi = lvProfile.Items[i];
                // Null means no profile is stored for this duration, so both cells show dashes.
                if (pp == null)
                {
                    lvi.SubItems[1].Text = "-----";
                    lvi.SubItems[2].Text = "-----";
                }
                else
                {
                    lvi.SubItems[1].Text = string.Format("{0:f2}W/kg", pp.Ratio);
                    lvi.SubItems[2].Text = string.Format("{0:f1}W", pp.Ratio * user.Weight);
                }
            }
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
            lblWeight = new Label();
            lvProfile = new ListView();
            columnHeader1 = new ColumnHeader();
            columnHeader2 = new ColumnHeader();
            columnHeader3 = new ColumnHeader();
            SuspendLayout();
            //
            // lblWeight
            //
            lblWeight.AutoSize = true;
            lblWeight.Location = new Point(12, 12);
            lblWeight.Name = "lblWeight";
            lblWeight.Size = new Size(71, 12);
            lblWeight.TabIndex = 0;
            lblWeight.Text = "体重: 0.0kg";
            //
            // lvProfile
            //
            lvProfile.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvProfile.Columns.AddRange(new ColumnHeader[] { columnHeader1, columnHeader2, columnHeader3 });
            lvProfile.FullRowSelect = true;
            lvProfile.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            for (int i = 0; i < profileLabels.Length; i++)
            {
                lvProfile.Items.Add(new ListViewItem(new string[] { profileLabels[i], "", "" }));
            }
            lvProfile.Location = new Point(12, 32);
            lvProfile.MultiSelect = false;
            lvProfile.Name = "lvProfile";
            lvProfile.Scrollable = false;
            lvProfile.Size = new Size(280, 100);
            lvProfile.TabIndex = 1;
            lvProfile.UseCompatibleStateImageBehavior = false;
            lvProfile.View = View.Details;
            //
            // columnHeader1
            //
            columnHeader1.Text = "時間";
            columnHeader1.Width = 80;
            //
            // columnHeader2
            //
            columnHeader2.Text = "W/kg";
            columnHeader2.TextAlign = HorizontalAlignment.Right;
            columnHeader2.Width = 90;
            //
            // columnHeader3
            //
            columnHeader3.Text = "パワー";
            columnHeader3.TextAlign = HorizontalAlignment.Right;
            columnHeader3.Width = 90;
            //
            // PowerProfileForm
            //
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(304, 144);
            Controls.Add(lvProfile);
            Controls.Add(lblWeight);
            Name = "PowerProfileForm";
            Text = "パワープロファイル";
            Load += PowerProfileForm_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
