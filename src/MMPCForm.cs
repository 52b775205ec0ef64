/*
 * Shows the mean maximal power of one training record over fixed durations from 1 second to 60
 * minutes, within a chosen sample range. The constructor clamps the range and picks a body weight.
 * On load the form fills one list row per duration in maxAvgSec order, storing the winning window
 * as an MMPInfo in each row's Tag. After the load has finished, it compares the results with the
 * user's power profile. The selected row's window is exposed through SelectedStartIndex and
 * SelectedEndIndex, and the context menu passes the form itself to MainForm, which reads that
 * window for other views.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MorePower {
    public class MMPCForm : System.Windows.Forms.Form, IGraphView, IDataRange {
        /// <summary>
        /// パワープロファイルチェック呼び出し用のデリゲートです。
        /// </summary>
        public delegate void CheckPowerProfileDelegate();

        /// <summary>
        /// Durations in seconds, one per lvAvg row; the order must match the fifteen designer rows,
        /// because row i is filled and looked up by index i.
        /// </summary>
        static readonly int[] maxAvgSec = { 1, 2, 5, 10, 20, 30, 40, 50, 
                60, 120, 180, 240, 300, 1200, 3600 };
        /// <summary>
        /// Durations compared with the user's power profile; each must also appear in maxAvgSec, or
        /// GetAvgSecIndex returns -1.
        /// </summary>
        static readonly int[] powerProfileSec = { 5, 60, 300, 3600 };

        private User user;
        private SamplingData data;
        /// <summary>
        /// The inclusive sample range being analysed, fixed by the constructor; the public
        /// SelectedStartIndex and SelectedEndIndex report the chosen row's window instead.
        /// </summary>
        private int selectedStartIndex;
        private int selectedEndIndex = -1;
        /// <summary>
        /// Body weight in kg used as the W/kg divisor; the constructor replaces the 60.0 default,
        /// and btnCalcWkg_Click can replace it again.
        /// </summary>
        private double weight = 60.0;

        private System.Windows.Forms.ListView lvAvg;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuItemSelectedDist;
        private System.Windows.Forms.ToolStripMenuItem menuItemSelectedHrDist;
        private System.Windows.Forms.ToolStripMenuItem menuItemSelectedCadenceDist;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem menuItemSelectedMMPC;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem menuItemSelectGraphRange;
        private System.Windows.Forms.ListView lvInfo;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblFtp;
        private System.Windows.Forms.Label lblWeight;
        private System.Windows.Forms.TextBox txtWeight;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnCalcWkg;
        private System.Windows.Forms.Label lblGuessedFtp;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ToolStripMenuItem menuItemSelectedCorrelation;
        private System.Windows.Forms.ToolStripMenuItem menuItemSelectedQA;
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// MMP計算を表示するフォームを初期化する
        /// </summary>
        public MMPCForm(User user, SamplingData data, int selectedStartIndex, int selectedEndIndex) {
            InitializeComponent();
            this.user = user;
            this.data = data;

            // 範囲外なら全データ範囲にする
            if (selectedStartIndex < 0) selectedStartIndex = 0;
            // A negative or too-large end means the whole record; for example, with 3600 samples
            // an end of -1 becomes 3599.
            if (selectedEndIndex >= data.Watt.Length || selectedEndIndex < 0)
                selectedEndIndex = data.Watt.Length - 1;
            this.selectedStartIndex = selectedStartIndex;
            this.selectedEndIndex = selectedEndIndex;

            // The weight stored with the record wins when positive; otherwise the user's current
            // weight is used.
            this.weight = user.Weight;
            if (data.Weight > 0)
                this.weight = data.Weight;
        }

        public User User {
            get { return user; }
        }

        public SamplingData Data {
            get { return data; }
        }

        public int SelectedStartIndex {
            get {
                // Returns -1 when no row is selected or the row had no result (null Tag);
                // otherwise returns the start of that row's best window.
                if (lvAvg.SelectedItems.Count == 0)
                    return -1;
                if (lvAvg.SelectedItems[0].Tag == null)
                    return -1;
                return ((MMPInfo)lvAvg.SelectedItems[0].Tag).Start;
            }
        }

        public int SelectedEndIndex {
            get {
                // Same rules as SelectedStartIndex, but gives the window's last sample index.
                if (lvAvg.SelectedItems.Count == 0)
                    return -1;
                if (lvAvg.SelectedItems[0].Tag == null)
                    return -1;
                return ((MMPInfo)lvAvg.SelectedItems[0].Tag).End;
            }
        }

        private void MMPCForm_Load(object sender, EventArgs e) {
            this.Text += " - " + user.Name + " - " + SamplingData.FormatDate(data.Date) + " " + data.Name;
            lblFtp.Text = string.Format("{0:d}W", data.Ftp);
            txtWeight.Text = string.Format("{0:f2}", weight);

            // 情報表示
            if (this.selectedStartIndex == 0 && this.selectedEndIndex == data.NumPoints - 1) {
                lvInfo.Items[0].Text = "全データ";
                lvInfo.Items[0].SubItems[1].Text = string.Format("{0} - {1} ({2})",
                    SamplingData.FormatTime(data.Time[selectedStartIndex]),
                    SamplingData.FormatTime(data.Time[selectedEndIndex]),
                    SamplingData.FormatTime(data.Time[selectedEndIndex] - data.Time[selectedStartIndex]));
            } else {
                string name = "区間データ";
                for (int i = 0; i < data.NumLaps; i++) {
                    LapInfo lap = data.GetLapInfo(i);
                    if (lap.Start == this.selectedStartIndex && lap.End == this.selectedEndIndex) {
                        name = string.Format("ラップ{0}", i + 1);
                        break;
                    }
                }
                lvInfo.Items[0].Text = name;
                lvInfo.Items[0].SubItems[1].Text = string.Format("{0} - {1} ({2})",
                    SamplingData.FormatTime(data.Time[selectedStartIndex]),
                    SamplingData.FormatTime(data.Time[selectedEndIndex]),
                    SamplingData.FormatTime(data.Time[selectedEndIndex] - data.Time[selectedStartIndex]));
            }

            // Must run before CheckPowerProfile, which reads the MMPInfo tags this call stores.
            CalcMeanMaxPower();

            // パワープロファイルチェック
            this.BeginInvoke(new CheckPowerProfileDelegate(CheckPowerProfile));
        }

        /// <summary>
        /// パワープロファイルをチェックし、
        /// ユーザ情報を更新する
        /// </summary>
        private void CheckPowerProfile() {
            // Set when the user accepts any update; only then is the profile window offered at the
            // end.
            bool updated = false;
            for (int i = 0; i < powerProfileSec.Length; i++) {
                // Finds the row for this duration; a null Tag means there was no result for it, so
                // there is nothing to compare.
                int avgIndex = GetAvgSecIndex(powerProfileSec[i]);
                MMPInfo mmpInfo = (MMPInfo)lvAvg.Items[avgIndex].Tag;
                if (mmpInfo == null) continue;
                double ratio = mmpInfo.Power / weight;
                PowerProfile pp = user.GetPowerProfile(powerProfileSec[i]);
                // Prompts when the user has no profile for this duration or the new W/kg is
                // higher. The label uses seconds below 60 and whole minutes otherwise, so 300
                // becomes "5分".
                if (pp == null || ratio > pp.Ratio) {
                    string s;
                    if (powerProfileSec[i] < 60)
                        s = string.Format("{0}秒", powerProfileSec[i]);
                    else
                        s = string.Format("{0}分", powerProfileSec[i] / 60);
                    if (MessageBox.Show(s + "間のW/kgが" + 
                            "現在のパワープロファイルの値を超えています。\n" + 
                            "ユーザ情報を更新しますか？", 
                            "パワープロファイル", 
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                            DialogResult.Yes) {
                        pp = new PowerProfile(powerProfileSec[i]);
                        pp.Ratio = ratio;
                        user.SetPowerProfile(pp);
                        updated = true;
                    }
                }
            }

            // 20分平均から求めた推定FTP
            int idx = GetAvgSecIndex(1200);
            // Estimated FTP is 95% of the 20-minute power; for example, 280 W at 70 kg gives
            // 280/70*0.95 = 3.8 W/kg. It is compared with the 3600-second entry, which the
            // 60-minute check above may already have replaced.
            MMPInfo mmp = (MMPInfo)lvAvg.Items[idx].Tag;
            if (mmp != null) {
                double ftpRatio = mmp.Power / weight * 0.95;
                PowerProfile ftpProfile = user.GetPowerProfile(3600);
                if (ftpProfile == null || ftpRatio > ftpProfile.Ratio) {
                    if (MessageBox.Show("推定FTPのW/kgが" +
                            "現在のパワープロファイルの値を超えています。\n" +
                            "ユーザ情報を更新しますか？",
                            "パワープロファイル",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                            DialogResult.Yes) {
                        ftpProfile = new PowerProfile(3600);
                        ftpProfile.Ratio = ftpRatio;
                        user.SetPowerProfile(ftpProfile);
                        updated = true;
                    }
                }
            }

            if (updated && MessageBox.Show("パワープロファイルウインドウを開きますか？",
                    "パワープロファイル", 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                    DialogResult.Yes) {
                ((MainForm)MdiParent).ShowPowerProfileForm(user);
            }
        }

        /// <summary>
        /// 指定した秒数のlvAvgのインデックスを返す
        /// </summary>
        /// <param name="sec">秒</param>
        /// <returns>lvAvgのインデックス</returns>
        private int GetAvgSecIndex(int sec) {
            // Linear search; returns -1 when the duration is not in maxAvgSec.
            for (int i = 0; i < maxAvgSec.Length; i++) {
                if (maxAvgSec[i] == sec)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Appends seven subitems per row: watts, W/kg, percent of FTP, start time, end time, heart
        /// rate and cadence. Because they are appended, it may run only once per form;
        /// btnCalcWkg_Click edits SubItems[2] in place instead.
        /// </summary>
        private void CalcMeanMaxPower() {
            // 平均最大パワー計算
            for (int i = 0; i < maxAvgSec.Length; i++) {
                // Reset on every pass, because GetMaxAvgWattByCount overwrites start and end
                // through ref with the best window it found.
                int start = this.selectedStartIndex;
                int end = this.selectedEndIndex;
                string s;

                double power = data.GetMaxAvgWattByCount(maxAvgSec[i], ref start, ref end);
                // A negative power is treated as no result for this duration, and the row gets
                // placeholder dashes and a null Tag.
                if (power >= 0) {
                    s = string.Format("{0:f1}W", power);
                    lvAvg.Items[i].SubItems.Add(s);
                    s = string.Format("{0:f2}", power / weight);
                    lvAvg.Items[i].SubItems.Add(s);
                    // Percent of the record's FTP; for example, 300 W against an FTP of 250 shows
                    // 120.0%.
                    s = string.Format("{0:f1}%", power * 100.0 / data.Ftp);
                    lvAvg.Items[i].SubItems.Add(s);
                    s = SamplingData.FormatTime(data.Time[start], true);
                    lvAvg.Items[i].SubItems.Add(s);
                    s = SamplingData.FormatTime(data.Time[end], true);
                    lvAvg.Items[i].SubItems.Add(s);
                    // Heart rate and cadence are averaged over the same window that produced the
                    // best power.
                    double hr = data.GetAvgHr(start, end, true);
                    s = string.Format("{0:f1}", hr);
                    lvAvg.Items[i].SubItems.Add(s);
                    double rpm = data.GetAvgCadence(start, end, true);
                    s = string.Format("{0:f1}", rpm);
                    lvAvg.Items[i].SubItems.Add(s);
                    MMPInfo mmp = new MMPInfo();
                    mmp.Seconds = maxAvgSec[i];
                    mmp.Power = power;
                    mmp.Start = start;
                    mmp.End = end;
                    lvAvg.Items[i].Tag = mmp;
                    // The 20-minute row also sets the estimated-FTP label. It is highlighted green
                    // and bold when the estimate beats the record's FTP; for example, 280 W gives
                    // 266.0W, which exceeds 250.
                    if (maxAvgSec[i] == 1200) {
                        lblGuessedFtp.Text = string.Format("{0:f1}W", power * 0.95);
                        if (power * 0.95 > data.Ftp) {
                            lblGuessedFtp.BackColor = Color.FromArgb(128, 255, 128);
                            lblGuessedFtp.Font = new Font(lblGuessedFtp.Font, FontStyle.Bold);
                        }
                    }
                } else {
                    s = "---.-W";
                    lvAvg.Items[i].SubItems.Add(s);
                    s = "--.--";
                    lvAvg.Items[i].SubItems.Add(s);
                    s = "---.-%";
                    lvAvg.Items[i].SubItems.Add(s);
                    s = "--:--:--";
                    lvAvg.Items[i].SubItems.Add(s);
                    s = "--:--:--";
                    lvAvg.Items[i].SubItems.Add(s);
                    s = "---";
                    lvAvg.Items[i].SubItems.Add(s);
                    s = "---";
                    lvAvg.Items[i].SubItems.Add(s);
                    lvAvg.Items[i].Tag = null;
                }
            }
        }

        private void lvAvg_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
            // The menu opens only on a right click over a selected row, so the Show… handlers
            // always see a row selection.
            if (e.Button != System.Windows.Forms.MouseButtons.Right)
                return;
            if (lvAvg.SelectedItems.Count == 0)
                return;
            contextMenuStrip.Show(lvAvg.PointToScreen(e.Location));
        }

        /// <summary>
        /// Each menu handler passes this form to MainForm, which can read the selected row's window
        /// through SelectedStartIndex and SelectedEndIndex.
        /// </summary>
        private void menuItemSelectedDist_Click(object sender, EventArgs e) {
            ((MainForm)MdiParent).ShowSelectedDistributionForm(this);
        }

        private void menuItemSelectedHrDist_Click(object sender, EventArgs e) {
            ((MainForm)MdiParent).ShowSelectedHrDistForm(this);
        }

        private void menuItemSelectedCadenceDist_Click(object sender, EventArgs e) {
            ((MainForm)MdiParent).ShowSelectedCadenceDistForm(this);
        }

        private void menuItemSelectedMMPC_Click(object sender, EventArgs e) {
            ((MainForm)MdiParent).ShowSelectedMMPCForm(this);
        }

        private void menuItemSelectedCorrelation_Click(object sender, EventArgs e) {
            ((MainForm)MdiParent).ShowSelectedCorrelationForm(this);
        }

        private void menuItemSelectedQA_Click(object sender, EventArgs e) {
            ((MainForm)MdiParent).ShowSelectedQAForm(this);
        }

        private void menuItemSelectGraphRange_Click(object sender, EventArgs e) {
            ((MainForm)MdiParent).SelectGraphRange(this);
        }

        private void btnCalcWkg_Click(object sender, EventArgs e) {
            // A parse failure is swallowed and leaves w at 0, so text that is not a number falls
            // into the same rejection as zero or negative input.
            double w = 0;
            try {
                w = double.Parse(txtWeight.Text);
            } catch {
            }
            if (w <= 0) {
                MessageBox.Show("体重の値が無効です", "W/kg計算",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                txtWeight.Focus();
                return;
            }
            weight = w;
            // Only the W/kg column depends on weight; rows with a null Tag keep their dashes, and
            // the estimated-FTP label is left as it is.
            foreach (ListViewItem item in lvAvg.Items) {
                if (item.Tag != null) {
                    MMPInfo mmp = (MMPInfo)item.Tag;
                    item.SubItems[2].Text = string.Format("{0:f2}", mmp.Power / weight);
                }
            }
            // Re-runs the profile comparison with the new weight, so the update prompts can appear
            // again.
            CheckPowerProfile();
        }

        /// <summary>
        /// 使用されているすべてのリソースをクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose( bool disposing ) {
            // Disposes the designer container only when called from Dispose(), not from a
            // finalizer.
            if( disposing ) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("1秒");
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("2秒");
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new string[] {
            "5秒"}, -1, System.Drawing.Color.Empty, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), null);
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("10秒");
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("20秒");
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("30秒");
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("40秒");
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem("50秒");
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new string[] {
            "1分"}, -1, System.Drawing.Color.Empty, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), null);
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem("2分");
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem("3分");
            System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem("4分");
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new string[] {
            "5分"}, -1, System.Drawing.Color.Empty, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), null);
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new string[] {
            "20分"}, -1, System.Drawing.Color.Empty, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), null);
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new string[] {
            "60分"}, -1, System.Drawing.Color.Empty, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), null);
            System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new string[] {
            "",
            "00:00:00 - 00:00:00 (00:00:00)"}, -1);
            this.lvAvg = new System.Windows.Forms.ListView();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemSelectedDist = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSelectedHrDist = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSelectedCadenceDist = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSelectedCorrelation = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSelectedQA = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemSelectedMMPC = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemSelectGraphRange = new System.Windows.Forms.ToolStripMenuItem();
            this.lvInfo = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.lblFtp = new System.Windows.Forms.Label();
            this.lblWeight = new System.Windows.Forms.Label();
            this.txtWeight = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnCalcWkg = new System.Windows.Forms.Button();
            this.lblGuessedFtp = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvAvg
            // 
            this.lvAvg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lvAvg.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader6,
            this.columnHeader7,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader8,
            this.columnHeader9,
            this.columnHeader10,
            this.columnHeader11});
            this.lvAvg.FullRowSelect = true;
            this.lvAvg.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvAvg.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7,
            listViewItem8,
            listViewItem9,
            listViewItem10,
            listViewItem11,
            listViewItem12,
            listViewItem13,
            listViewItem14,
            listViewItem15});
            this.lvAvg.Location = new System.Drawing.Point(12, 105);
            this.lvAvg.MultiSelect = false;
            this.lvAvg.Name = "lvAvg";
            this.lvAvg.Size = new System.Drawing.Size(558, 270);
            this.lvAvg.TabIndex = 0;
            this.lvAvg.UseCompatibleStateImageBehavior = false;
            this.lvAvg.View = System.Windows.Forms.View.Details;
            this.lvAvg.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvAvg_MouseUp);
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "時間";
            this.columnHeader6.Width = 50;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "平均パワー";
            this.columnHeader7.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader7.Width = 70;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "W/kg";
            this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader3.Width = 50;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "FTP比";
            this.columnHeader4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "開始時間";
            this.columnHeader8.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader8.Width = 70;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "終了時間";
            this.columnHeader9.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader9.Width = 70;
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "平均心拍";
            this.columnHeader10.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader10.Width = 70;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "平均ケイデンス";
            this.columnHeader11.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader11.Width = 90;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemSelectedDist,
            this.menuItemSelectedHrDist,
            this.menuItemSelectedCadenceDist,
            this.menuItemSelectedCorrelation,
            this.menuItemSelectedQA,
            this.toolStripSeparator1,
            this.menuItemSelectedMMPC,
            this.toolStripSeparator3,
            this.menuItemSelectGraphRange});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(178, 170);
            // 
            // menuItemSelectedDist
            // 
            this.menuItemSelectedDist.Name = "menuItemSelectedDist";
            this.menuItemSelectedDist.Size = new System.Drawing.Size(177, 22);
            this.menuItemSelectedDist.Text = "パワー分布(&P)";
            this.menuItemSelectedDist.Click += new System.EventHandler(this.menuItemSelectedDist_Click);
            // 
            // menuItemSelectedHrDist
            // 
            this.menuItemSelectedHrDist.Name = "menuItemSelectedHrDist";
            this.menuItemSelectedHrDist.Size = new System.Drawing.Size(177, 22);
            this.menuItemSelectedHrDist.Text = "心拍分布(&H)";
            this.menuItemSelectedHrDist.Click += new System.EventHandler(this.menuItemSelectedHrDist_Click);
            // 
            // menuItemSelectedCadenceDist
            // 
            this.menuItemSelectedCadenceDist.Name = "menuItemSelectedCadenceDist";
            this.menuItemSelectedCadenceDist.Size = new System.Drawing.Size(177, 22);
            this.menuItemSelectedCadenceDist.Text = "ケイデンス分布(&C)";
            this.menuItemSelectedCadenceDist.Click += new System.EventHandler(this.menuItemSelectedCadenceDist_Click);
            // 
            // menuItemSelectedCorrelation
            // 
            this.menuItemSelectedCorrelation.Name = "menuItemSelectedCorrelation";
            this.menuItemSelectedCorrelation.Size = new System.Drawing.Size(177, 22);
            this.menuItemSelectedCorrelation.Text = "相関グラフ";
            this.menuItemSelectedCorrelation.Click += new System.EventHandler(this.menuItemSelectedCorrelation_Click);
            // 
            // menuItemSelectedQA
            // 
            this.menuItemSelectedQA.Name = "menuItemSelectedQA";
            this.menuItemSelectedQA.Size = new System.Drawing.Size(177, 22);
            this.menuItemSelectedQA.Text = "Quadrant Analysis";
            this.menuItemSelectedQA.Click += new System.EventHandler(this.menuItemSelectedQA_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(174, 6);
            // 
            // menuItemSelectedMMPC
            // 
            this.menuItemSelectedMMPC.Name = "menuItemSelectedMMPC";
            this.menuItemSelectedMMPC.Size = new System.Drawing.Size(177, 22);
            this.menuItemSelectedMMPC.Text = "平均最大パワー(&M)";
            this.menuItemSelectedMMPC.Click += new System.EventHandler(this.menuItemSelectedMMPC_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(174, 6);
            // 
            // menuItemSelectGraphRange
            // 
            this.menuItemSelectGraphRange.Name = "menuItemSelectGraphRange";
            this.menuItemSelectGraphRange.Size = new System.Drawing.Size(177, 22);
            this.menuItemSelectGraphRange.Text = "グラフの区間に設定(&S)";
            this.menuItemSelectGraphRange.Click += new System.EventHandler(this.menuItemSelectGraphRange_Click);
            // 
            // lvInfo
            // 
            this.lvInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvInfo.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvInfo.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem16});
            this.lvInfo.Location = new System.Drawing.Point(12, 55);
            this.lvInfo.MultiSelect = false;
            this.lvInfo.Name = "lvInfo";
            this.lvInfo.Scrollable = false;
            this.lvInfo.Size = new System.Drawing.Size(558, 44);
            this.lvInfo.TabIndex = 1;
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
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(108, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "トレーニング時のFTP：";
            // 
            // lblFtp
            // 
            this.lblFtp.AutoSize = true;
            this.lblFtp.Location = new System.Drawing.Point(150, 9);
            this.lblFtp.Name = "lblFtp";
            this.lblFtp.Size = new System.Drawing.Size(32, 12);
            this.lblFtp.TabIndex = 3;
            this.lblFtp.Text = "000W";
            // 
            // lblWeight
            // 
            this.lblWeight.Location = new System.Drawing.Point(219, 9);
            this.lblWeight.Name = "lblWeight";
            this.lblWeight.Size = new System.Drawing.Size(186, 12);
            this.lblWeight.TabIndex = 4;
            this.lblWeight.Text = "トレーニング時、または現在の体重";
            this.lblWeight.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtWeight
            // 
            this.txtWeight.Location = new System.Drawing.Point(411, 6);
            this.txtWeight.Name = "txtWeight";
            this.txtWeight.Size = new System.Drawing.Size(39, 19);
            this.txtWeight.TabIndex = 5;
            this.txtWeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(456, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(17, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "kg";
            // 
            // btnCalcWkg
            // 
            this.btnCalcWkg.Location = new System.Drawing.Point(487, 4);
            this.btnCalcWkg.Name = "btnCalcWkg";
            this.btnCalcWkg.Size = new System.Drawing.Size(83, 23);
            this.btnCalcWkg.TabIndex = 7;
            this.btnCalcWkg.Text = "W/kg再計算";
            this.btnCalcWkg.UseVisualStyleBackColor = true;
            this.btnCalcWkg.Click += new System.EventHandler(this.btnCalcWkg_Click);
            // 
            // lblGuessedFtp
            // 
            this.lblGuessedFtp.AutoSize = true;
            this.lblGuessedFtp.Location = new System.Drawing.Point(150, 30);
            this.lblGuessedFtp.Name = "lblGuessedFtp";
            this.lblGuessedFtp.Size = new System.Drawing.Size(32, 12);
            this.lblGuessedFtp.TabIndex = 9;
            this.lblGuessedFtp.Text = "---W";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 30);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(132, 12);
            this.label5.TabIndex = 8;
            this.label5.Text = "20分平均からの推定FTP：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 387);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(0, 12);
            this.label2.TabIndex = 10;
            // 
            // MMPCForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(582, 386);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblGuessedFtp);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.btnCalcWkg);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblFtp);
            this.Controls.Add(this.txtWeight);
            this.Controls.Add(this.lblWeight);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lvAvg);
            this.Controls.Add(this.lvInfo);
            this.Name = "MMPCForm";
            this.Text = "平均最大パワー";
            this.Load += new System.EventHandler(this.MMPCForm_Load);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }

    /// <summary>
    /// MMP情報
    /// </summary>
    public class MMPInfo {
        /// <summary>
        /// Holds one row's best-average result: its duration, its power and its inclusive sample
        /// window.
        /// </summary>
        public MMPInfo() {
        }

        /// <summary>
        /// 秒数
        /// </summary>
        public int Seconds {
            // Duration copied from the maxAvgSec entry for the row.
            get;
            set;
        }

        /// <summary>
        /// 平均パワー
        /// </summary>
        public double Power {
            // Average watts of the window; the W/kg and profile ratios are calculated from it.
            get;
            set;
        }

        /// <summary>
        /// 開始インデックス
        /// </summary>
        public int Start {
            // Index of the window's first sample, as returned through ref by GetMaxAvgWattByCount;
            // it is used to index data.Time.
            get;
            set;
        }

        /// <summary>
        /// 終了インデックス
        /// </summary>
        public int End {
            // Index of the window's last sample, also taken from GetMaxAvgWattByCount and used as
            // a data.Time index.
            get;
            set;
        }
    }
}
