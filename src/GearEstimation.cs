/*
 * Estimates the rear cog in use from speed and cadence and lists it for every sample.
 * GearEstimation precomputes the crank-to-cog ratio for each pair and an allowed ratio band for
 * each crank gear. GearEstimationForm, on load, turns each sample into wheel revolutions per crank
 * revolution and asks the estimator once per crank gear, filling one column each. Selecting a row
 * notifies the MDI parent, and OnNotifyCursorSynchronization selects the row for an incoming
 * index.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace MorePower {
    public class GearEstimation {
        // プライベート フィールド
        private CrankInfo crank;
        private CassetteInfo cassette;
        /// <summary>
        /// ratio[i, j] is crank gear i divided by cassette gear j, for example 50/11 ≈ 4.55.
        /// </summary>
        private double[,] ratio;
        /// <summary>
        /// range[i, 0] and range[i, 1] are exclusive bounds for crank gear i, one tooth past the
        /// cassette's ends: 50 with cogs 11 to 28 gives 50/29 ≈ 1.72 up to 50/10 = 5.0.
        /// </summary>
        private double[,] range;

        // パブリック メソッド

        /// <summary>
        /// このクラスのインスタンスを新しく初期化します。
        /// </summary>
        /// <param name="crank"></param>
        /// <param name="cassette"></param>
        public GearEstimation(CrankInfo crank, CassetteInfo cassette) {
            this.crank = crank;
            this.cassette = cassette;
            this.ratio = new double[crank.NumGears, cassette.NumGears];
            this.range = new double[crank.NumGears, 2];
            
            for (int i = 0; i < crank.NumGears; i++) {
                double gear1 = crank.GetGear(i);
                
                int j;
                for (j = 0; j < cassette.NumGears; j++) {
                    double gear2 = cassette.GetGear(j);
                    this.ratio[i, j] = gear1 / gear2;
                }

                double minGear = cassette.GetGear(0); // スプロケットの最小値
                this.range[i, 1] = gear1 / (minGear - 1);
                double maxGear = cassette.GetGear(cassette.NumGears - 1); // スプロケットの最大値
                this.range[i, 0] = gear1 / (maxGear + 1);
            }
        }
        // クランク
        public CrankInfo Crank {
            get {
                return this.crank;
            }
        }
        // スプロケット
        public CassetteInfo Cassette {
            get {
                return this.cassette;
            }
        }

        /// <summary>
        /// Returns the tooth count of the cog whose ratio is closest to val for crank gear
        /// frontIndex, or -1 when val lies outside that gear's band. Ties keep the lower index,
        /// since only a strictly smaller difference replaces it. Example: 50 teeth with cogs 12,
        /// 13, 14 and val 3.9 picks 13, because 50/13 ≈ 3.85.
        /// </summary>
        public int Estimate(int frontIndex, double val) {
            if (val <= range[frontIndex, 0] || val >= range[frontIndex, 1]) {
                return -1;
            }
            int index = 0;
            double dif;
            double min = Math.Abs(val - this.ratio[frontIndex, 0]);
            int i;
            for (i = 1; i < this.cassette.NumGears; i++) {
                dif = Math.Abs(val - this.ratio[frontIndex, i]);
                if (dif < min) {
                    index = i;
                    min = dif;
                }
            }
            return this.cassette.GetGear(index);
        }
    }

    public class GearEstimationForm : Form, IGraphView, ICursorSync {
        // プライベート フィールド
        private User user;
        private SamplingData data;
        private GearEstimation estimation;
        private IContainer components;
        private ListView lvData;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private Label lblGear;
        /// <summary>
        /// Overwritten by the constructor's argument.
        /// </summary>
        private int tireLength = 2096; // 700Cのタイヤ・長さ(mm)

        /// <summary>
        /// このクラスのインスタンスを新しく初期化します。
        /// </summary>
        /// <param name="tireLength">タイヤの長さ(mm)</param>
        public GearEstimationForm(User user, SamplingData data, CrankInfo crank, CassetteInfo cassette, int tireLength) {
            this.InitializeComponent();
            this.user = user;
            this.data = data;
            this.estimation = new GearEstimation(crank, cassette);
            this.tireLength = tireLength;
        }

        // パブリック プロパティ
        public User User {
            get {
                return this.user;
            }
        }
        public SamplingData Data {
            get {
                return this.data;
            }
        }

        // public メソッド
        public void OnNotifyCursorSynchronization(int index) {
            // Rows match data points one to one, so an index outside the list is ignored.
            if (index >= 0 && index < this.lvData.Items.Count) {
                this.lvData.Items[index].Selected = true;
                this.lvData.Items[index].Focused = true;
                this.lvData.EnsureVisible(index);
            }
        }

        private void GearEstimationForm_Load(object sender, EventArgs e) {
            // Adds one column per crank gear after the three fixed columns, then one row per data
            // point.
            this.Text = this.Text + " - " + user.Name + " - " + SamplingData.FormatDate(this.data.Date) + " " + this.data.Name;
            
            this.lblGear.Text = string.Format("クランク: {0}   スプロケット: {1}", this.estimation.Crank.Title, this.estimation.Cassette.Title);

            for (int i = 0; i < this.estimation.Crank.NumGears; i++) {
                string g = this.estimation.Crank.GetGear(i).ToString();
                ColumnHeader colHeader = this.lvData.Columns.Add("F" + g);
                colHeader.Width = 50;
                colHeader.TextAlign = HorizontalAlignment.Right;
            }

            double gearRatio;
            double cad;
            for (int i = 0; i < this.data.NumPoints; i++) {
                string g = SamplingData.FormatTime(this.data.Time[i]);
                ListViewItem litem = this.lvData.Items.Add(g);
                g = string.Format("{0:f1}", this.data.Speed[i]);
                litem.SubItems.Add(g);
                g = string.Format("{0:d}", this.data.Cadence[i]);
                litem.SubItems.Add(g);

                if (this.data.Speed[i] > 0.0 && this.data.Cadence[i] > 0) {
                    // The two divisions by 1000 convert km/h to millimetres per minute, so the
                    // result is wheel revolutions per crank revolution: 36 km/h, 2096 mm and 90
                    // rpm give 600000 / 2096 / 90 ≈ 3.18.
                    double speed = this.data.Speed[i] * 1000.0 / 60.0 / tireLength;
                    cad = this.data.Cadence[i] / 1000.0;
                    gearRatio = speed / cad;
                }
                else {
                    gearRatio = 0.0;
                }

                for (int j = 0; j < this.estimation.Crank.NumGears; j++) {
                    int est;
                    // A zero ratio, from zero speed or cadence, skips estimation for every crank
                    // gear.
                    if (gearRatio > 0.0) {
                        est = this.estimation.Estimate(j, gearRatio);
                    }
                    else {
                        est = -1;
                    }
                    // The -1 returned outside the band is shown as "--".
                    if (est > 0) {
                        g = est.ToString();
                    }
                    else {
                        g = "--";
                    }
                    litem.SubItems.Add(g);
                }
            }
        }

        private void lvData_SelectedIndexChanged(object sender, EventArgs e) {
            // Only the first selected index is forwarded; the cast requires the MDI parent to be a
            // MainForm.
            if (this.lvData.SelectedIndices.Count > 0) {
                ((MainForm)this.MdiParent).NotifyCursorSynchronization(this, this.data, this.lvData.SelectedIndices[0]);
            }
        }

        // プロテクテッド メソッド
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.lvData = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.lblGear = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lvData
            // 
            this.lvData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvData.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.lvData.FullRowSelect = true;
            this.lvData.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvData.HideSelection = false;
            this.lvData.Location = new System.Drawing.Point(14, 33);
            this.lvData.MultiSelect = false;
            this.lvData.Name = "lvData";
            this.lvData.Size = new System.Drawing.Size(408, 321);
            this.lvData.TabIndex = 0;
            this.lvData.UseCompatibleStateImageBehavior = false;
            this.lvData.View = System.Windows.Forms.View.Details;
            this.lvData.SelectedIndexChanged += new System.EventHandler(this.lvData_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "時間";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "速度(km/h)";
            this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader2.Width = 80;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Cad.";
            this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblGear
            // 
            this.lblGear.AutoSize = true;
            this.lblGear.Location = new System.Drawing.Point(12, 9);
            this.lblGear.Name = "lblGear";
            this.lblGear.Size = new System.Drawing.Size(0, 12);
            this.lblGear.TabIndex = 1;
            // 
            // GearEstimationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 366);
            this.Controls.Add(this.lblGear);
            this.Controls.Add(this.lvData);
            this.Name = "GearEstimationForm";
            this.Text = "ギヤ推定";
            this.Load += new System.EventHandler(this.GearEstimationForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
