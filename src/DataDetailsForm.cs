/*
 * Lists whole-ride facts for one SamplingData in a two-column list view: file facts, durations,
 * distance, and the average and maximum of each channel. The user and the data come in through the
 * constructor and are exposed read-only. Load adds the user's name, the ride's date and its name
 * to the caption, then fills the list once through SetDetails. Every row goes through AddItem, and
 * a channel the ride lacks shows NoValue in place of a figure.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MorePower
{
    /// <summary>
    /// データ詳細フォーム。ライド全体について、ファイルの情報と各チャンネルの平均・最大を一覧にする。
    /// </summary>
    public class DataDetailsForm : Form, IGraphView
    {
        /// <summary>Shown for a channel the ride does not record.</summary>
        private const string NoValue = "-----";

        private User user;
        private SamplingData data;
        private IContainer components;
        private ListView lvDetails;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;

        public DataDetailsForm(User user, SamplingData data)
        {
            InitializeComponent();

            this.user = user;
            this.data = data;
        }

        public User User
        {
            get { return user; }
        }

        public SamplingData Data
        {
            get { return data; }
        }

        private void DataDetailsForm_Load(object sender, EventArgs e)
        {
            // Appends to the designer caption, so the title reads データ詳細 - user name - formatted
            // date, then the ride name.
            Text = Text + " - " + user.Name + " - " + SamplingData.FormatDate(data.Date) + " " + data.Name;

            SetDetails();
        }

        /// <summary>
        /// Every figure covers the whole ride (0 to -1). Averages include zero samples, as LapForm
        /// does.
        /// </summary>
        private void SetDetails()
        {
            // Redraw is suspended until EndUpdate, so the list repaints once. Clearing first lets
            // SetDetails run again without duplicating rows.
            lvDetails.BeginUpdate();
            lvDetails.Items.Clear();

            AddItem("ファイル形式", GetFileTypeName(data.FileType));
            AddItem("Author", string.IsNullOrEmpty(data.Author) ? NoValue : data.Author);
            AddItem("Creator", string.IsNullOrEmpty(data.Creator) ? NoValue : data.Creator);
            AddItem("サンプリング間隔", string.Format("{0:f1}秒", data.TimeInterval));
            // FileSize gives 0 when the stored file cannot be found.
            long size = data.FileSize;
            AddItem("ファイルサイズ", size > 0 ? string.Format("{0:#,0}バイト", size) : NoValue);
            AddItem("データ点数", data.NumPoints.ToString());

            // The per-sample figures below read the arrays, which need at least one point.
            bool hasPoints = data.NumPoints > 0;
            // Elapsed time is the last sample's time minus the first's, so stops are included,
            // unlike the riding time below. For example, Time[0] = 10 and a last time of 3610 pass
            // 3600 to FormatTime.
            AddItem("経過時間", hasPoints ? SamplingData.FormatTime(data.Time[data.NumPoints - 1] - data.Time[0]) : NoValue);
            AddItem("走行時間", hasPoints ? SamplingData.FormatTime(data.GetRidingTime(0, -1)) : NoValue);
            AddItem("距離", string.Format("{0:f2}km", data.TotalDistance));

            bool exists = hasPoints && data.IsPowerDataExists;
            AddItem("平均パワー", exists ? string.Format("{0:f1}W", data.GetAvgWatt(0, -1, true)) : NoValue);
            // The maximum shown is the sample at the index GetMaxWattIndex finds over the whole
            // ride. The cadence, heart-rate and torque rows read their arrays the same way.
            AddItem("最大パワー", exists ? string.Format("{0}W", data.Watt[data.GetMaxWattIndex(0, -1)]) : NoValue);

            exists = hasPoints && data.IsTorqDataExists;
            AddItem("平均トルク", exists ? string.Format("{0:f1}Nm", data.GetAvgTorq(0, -1, true)) : NoValue);
            AddItem("最大トルク", exists ? string.Format("{0:f1}Nm", data.Torq[data.GetMaxTorqIndex(0, -1)]) : NoValue);

            exists = hasPoints && data.IsHrDataExists;
            AddItem("平均心拍数", exists ? string.Format("{0:f1}bpm", data.GetAvgHr(0, -1, true)) : NoValue);
            AddItem("最大心拍数", exists ? string.Format("{0}bpm", data.Hr[data.GetMaxHrIndex(0, -1)]) : NoValue);

            exists = hasPoints && data.IsCadenceDataExists;
            AddItem("平均ケイデンス", exists ? string.Format("{0:f1}rpm", data.GetAvgCadence(0, -1, true)) : NoValue);
            AddItem("最大ケイデンス", exists ? string.Format("{0}rpm", data.Cadence[data.GetMaxCadenceIndex(0, -1)]) : NoValue);

            // Speed has no "exists" check of its own; a ride without speed has a maximum of 0.
            double maxSpeed = hasPoints ? data.Speed[data.GetMaxSpeedIndex(0, -1)] : 0.0;
            // A maximum of 0 also hides the average, so a ride whose speeds are all zero shows
            // NoValue in both speed rows.
            exists = maxSpeed > 0;
            AddItem("平均速度", exists ? string.Format("{0:f1}km/h", data.GetAvgSpeed(0, -1, true)) : NoValue);
            AddItem("最大速度", exists ? string.Format("{0:f1}km/h", maxSpeed) : NoValue);

            // GetAvgBalance gives -1 when no sample holds a balance. The stored value is the right
            // leg's share (FIT), so 48 shows as L 52.0% / R 48.0%.
            double balance = hasPoints ? data.GetAvgBalance(0, -1) : -1;
            AddItem("左右バランス", balance >= 0 ? string.Format("L {0:f1}% / R {1:f1}%", 100.0 - balance, balance) : NoValue);

            // GetAvgTemperature gives Int32.MinValue and a max index of -1 when no sample holds a
            // temperature.
            int minIndex = -1, maxIndex = -1;
            // The -1 starting values keep both temperature rows at NoValue when there are no
            // points, because GetAvgTemperature is then never called to set them.
            double temperature = hasPoints ? data.GetAvgTemperature(0, -1, out minIndex, out maxIndex) : Int32.MinValue;
            AddItem("平均温度", maxIndex >= 0 ? string.Format("{0:f1}℃", temperature) : NoValue);
            AddItem("最高温度", maxIndex >= 0 ? string.Format("{0}℃", data.Temperature[maxIndex]) : NoValue);

            lvDetails.EndUpdate();
        }

        /// <summary>
        /// The name goes in the first column and the value in the second as a subitem. Rows appear
        /// in the order of the calls.
        /// </summary>
        private void AddItem(string name, string value)
        {
            ListViewItem lvi = lvDetails.Items.Add(name);
            lvi.SubItems.Add(value);
        }

        /// <summary>
        /// Maps the three known file type codes to display names. Any other code is returned
        /// unchanged and shown as it is.
        /// </summary>
        private static string GetFileTypeName(string fileType)
        {
            switch (fileType)
            {
                case "TCX": return "Garmin TCX";
                case "FIT": return "Garmin FIT";
                case "PT": return "PowerTap CSV";
                default: return fileType;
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

        /// <summary>
        /// The list is anchored on all four sides, so it grows with the form, which keeps a
        /// resizable border. Header clicks do nothing, so rows stay in the order SetDetails added
        /// them.
        /// </summary>
        private void InitializeComponent()
        {
            lvDetails = new ListView();
            columnHeader1 = new ColumnHeader();
            columnHeader2 = new ColumnHeader();
            SuspendLayout();
            //
            // lvDetails
            //
            lvDetails.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvDetails.Columns.AddRange(new ColumnHeader[] { columnHeader1, columnHeader2 });
            lvDetails.FullRowSelect = true;
            lvDetails.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvDetails.Location = new Point(12, 12);
            lvDetails.MultiSelect = false;
            lvDetails.Name = "lvDetails";
            lvDetails.Size = new Size(360, 452);
            lvDetails.TabIndex = 0;
            lvDetails.UseCompatibleStateImageBehavior = false;
            lvDetails.View = View.Details;
            //
            // columnHeader1
            //
            columnHeader1.Text = "項目";
            columnHeader1.Width = 120;
            //
            // columnHeader2
            //
            columnHeader2.Text = "値";
            columnHeader2.Width = 210;
            //
            // DataDetailsForm
            //
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(384, 476);
            Controls.Add(lvDetails);
            Name = "DataDetailsForm";
            Text = "データ詳細";
            Load += DataDetailsForm_Load;
            ResumeLayout(false);
        }
    }
}
