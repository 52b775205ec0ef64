namespace MorePower
{
    partial class LapForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.lvLap = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader4 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderLapAltitude = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader17 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderAvgPower = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderNp = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderMaxPower = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader6 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader7 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader8 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.lvTrack = new System.Windows.Forms.ListView();
            this.columnHeader9 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader10 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader18 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderTrackAltitude = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader19 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader13 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader14 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader15 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader16 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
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
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.Location = new System.Drawing.Point(6, 6);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(827, 383);
            this.tabControl.TabIndex = 1;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.lvLap);
            this.tabPage1.Location = new System.Drawing.Point(4, 21);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(819, 358);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "ラップ";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // lvLap
            // 
            this.lvLap.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeaderLapAltitude,
            this.columnHeader17,
            this.columnHeaderAvgPower,
            this.columnHeaderNp,
            this.columnHeaderMaxPower,
            this.columnHeader6,
            this.columnHeader7,
            this.columnHeader8});
            this.lvLap.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvLap.FullRowSelect = true;
            this.lvLap.Location = new System.Drawing.Point(3, 3);
            this.lvLap.MultiSelect = false;
            this.lvLap.Name = "lvLap";
            this.lvLap.Size = new System.Drawing.Size(813, 352);
            this.lvLap.TabIndex = 1;
            this.toolTip.SetToolTip(this.lvLap, "標高列見出しをクリックすると、標高差と獲得標高の表示が切り替わります。パワー列見出しをクリックすると、表示が切り替わります。");
            this.lvLap.UseCompatibleStateImageBehavior = false;
            this.lvLap.View = System.Windows.Forms.View.Details;
            this.lvLap.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvLap_MouseUp);
            this.lvLap.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvLap_ColumnClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "ラップ";
            this.columnHeader1.Width = 40;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "開始時刻";
            this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader2.Width = 70;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "時間";
            this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "距離";
            this.columnHeader4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // columnHeaderLapAltitude
            // 
            this.columnHeaderLapAltitude.Text = "標高";
            this.columnHeaderLapAltitude.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeaderLapAltitude.Width = 145;
            // 
            // columnHeader17
            // 
            this.columnHeader17.Text = "勾配";
            this.columnHeader17.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader17.Width = 40;
            // 
            // columnHeaderAvgPower
            // 
            this.columnHeaderAvgPower.Text = "平均W";
            this.columnHeaderAvgPower.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeaderAvgPower.Width = 55;
            // 
            // columnHeaderNp
            // 
            this.columnHeaderNp.Text = "NP";
            this.columnHeaderNp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeaderNp.Width = 55;
            // 
            // columnHeaderMaxPower
            // 
            this.columnHeaderMaxPower.Text = "最大W";
            this.columnHeaderMaxPower.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeaderMaxPower.Width = 55;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "平均心拍";
            this.columnHeader6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader6.Width = 65;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "平均Cad.";
            this.columnHeader7.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader7.Width = 65;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "平均速度";
            this.columnHeader8.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader8.Width = 65;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.lvTrack);
            this.tabPage2.Location = new System.Drawing.Point(4, 21);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(819, 358);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "走行区間";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // lvTrack
            // 
            this.lvTrack.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader9,
            this.columnHeader10,
            this.columnHeader18,
            this.columnHeaderTrackAltitude,
            this.columnHeader19,
            this.columnHeader13,
            this.columnHeader14,
            this.columnHeader15,
            this.columnHeader16});
            this.lvTrack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvTrack.FullRowSelect = true;
            this.lvTrack.Location = new System.Drawing.Point(3, 3);
            this.lvTrack.MultiSelect = false;
            this.lvTrack.Name = "lvTrack";
            this.lvTrack.Size = new System.Drawing.Size(813, 352);
            this.lvTrack.TabIndex = 2;
            this.toolTip.SetToolTip(this.lvTrack, "標高をクリックすると、標高差と獲得標高の表示が切り替わります");
            this.lvTrack.UseCompatibleStateImageBehavior = false;
            this.lvTrack.View = System.Windows.Forms.View.Details;
            this.lvTrack.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvTrack_MouseUp);
            this.lvTrack.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvTrack_ColumnClick);
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "ラップ";
            this.columnHeader9.Width = 40;
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "時間";
            this.columnHeader10.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader10.Width = 165;
            // 
            // columnHeader18
            // 
            this.columnHeader18.Text = "距離";
            this.columnHeader18.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader18.Width = 150;
            // 
            // columnHeaderTrackAltitude
            // 
            this.columnHeaderTrackAltitude.Text = "標高";
            this.columnHeaderTrackAltitude.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeaderTrackAltitude.Width = 145;
            // 
            // columnHeader19
            // 
            this.columnHeader19.Text = "勾配";
            this.columnHeader19.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader19.Width = 40;
            // 
            // columnHeader13
            // 
            this.columnHeader13.Text = "平均W";
            this.columnHeader13.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader13.Width = 55;
            // 
            // columnHeader14
            // 
            this.columnHeader14.Text = "平均HR";
            this.columnHeader14.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader14.Width = 55;
            // 
            // columnHeader15
            // 
            this.columnHeader15.Text = "平均Cad.";
            this.columnHeader15.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader15.Width = 65;
            // 
            // columnHeader16
            // 
            this.columnHeader16.Text = "平均速度";
            this.columnHeader16.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader16.Width = 65;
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
            // LapForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(838, 395);
            this.Controls.Add(this.tabControl);
            this.Name = "LapForm";
            this.Text = "ラップ / 走行区間情報";
            this.Load += new System.EventHandler(this.LapForm_Load);
            this.tabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.ListView lvLap;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeaderAvgPower;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.ListView lvTrack;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader13;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.ColumnHeader columnHeader15;
        private System.Windows.Forms.ColumnHeader columnHeader16;
        private System.Windows.Forms.ColumnHeader columnHeader18;
        private System.Windows.Forms.ColumnHeader columnHeaderLapAltitude;
        private System.Windows.Forms.ColumnHeader columnHeaderTrackAltitude;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuItemSelectedDist;
        private System.Windows.Forms.ToolStripMenuItem menuItemSelectedHrDist;
        private System.Windows.Forms.ToolStripMenuItem menuItemSelectedCadenceDist;
        private System.Windows.Forms.ToolStripMenuItem menuItemSelectedMMPC;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem menuItemSelectGraphRange;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ColumnHeader columnHeader17;
        private System.Windows.Forms.ColumnHeader columnHeader19;
        private System.Windows.Forms.ToolStripMenuItem menuItemSelectedCorrelation;
        private System.Windows.Forms.ToolStripMenuItem menuItemSelectedQA;
        private System.Windows.Forms.ColumnHeader columnHeaderNp;
        private System.Windows.Forms.ColumnHeader columnHeaderMaxPower;

    }
}
