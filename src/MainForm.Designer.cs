namespace MorePower
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.menuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemFileAddUser = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemFileImport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemFileImportFromDevice = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemFileImportFromFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemFileExport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemFileImportUser = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemFileExportUser = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemEditFind = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemEditFindNext = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemEditFindPrev = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemView = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewUser = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewData = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewCalendar = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewPowerLevel = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewPowerProfile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemViewGraph = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewPowerDistribution = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewHrDist = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewCadenceDist = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewDist3D = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewQA = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewCorrelation = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewSelectedDist = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewSelectedHrDist = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewSelectedCadenceDist = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewSelectedDist3D = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewSelectedQA = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewSelectedCorrelation = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemViewMMPC = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewMMPC2 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewSelectedMMPC = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewSelectedMMPC2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemViewLap = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewGear = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewDataDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemViewGoogleMaps = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAnalysis = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAnalysisTrainingData = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAnalysisMonthly = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemAnalysisPowerDistribution = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAnalysisMMPC = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemData = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDataUserInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDataDeleteUser = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemDataInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDataDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemToolSelectRange = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemToolGearRatio = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemToolOption = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemWindowOverlap = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemWindowTile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemWindowSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonImport = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItemImportFromDevice = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemImportFromFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonData = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCalendar = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonGraph = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPowerDistribution = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHrDist = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCadenceDist = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonMMPC = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonLap = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonGoogleMaps = new System.Windows.Forms.ToolStripButton();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripLabelStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.menuItemHelpContent = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            this.menuMain.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuMain
            // 
            this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFile,
            this.menuItemEdit,
            this.menuItemView,
            this.menuItemAnalysis,
            this.menuItemData,
            this.menuItemWindow,
            this.menuItemHelp});
            this.menuMain.Location = new System.Drawing.Point(0, 0);
            this.menuMain.Name = "menuMain";
            this.menuMain.Size = new System.Drawing.Size(754, 24);
            this.menuMain.TabIndex = 0;
            this.menuMain.Text = "menuStrip1";
            // 
            // menuItemFile
            // 
            this.menuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFileAddUser,
            this.toolStripSeparator3,
            this.menuItemFileImport,
            this.menuItemFileExport,
            this.toolStripSeparator1,
            this.menuItemFileImportUser,
            this.menuItemFileExportUser,
            this.toolStripSeparator11,
            this.menuItemFileExit});
            this.menuItemFile.Name = "menuItemFile";
            this.menuItemFile.Size = new System.Drawing.Size(66, 20);
            this.menuItemFile.Text = "ファイル(&F)";
            // 
            // menuItemFileAddUser
            // 
            this.menuItemFileAddUser.Name = "menuItemFileAddUser";
            this.menuItemFileAddUser.Size = new System.Drawing.Size(185, 22);
            this.menuItemFileAddUser.Text = "ユーザ作成(&U)...";
            this.menuItemFileAddUser.Click += new System.EventHandler(this.menuItemFileAddUser_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(182, 6);
            // 
            // menuItemFileImport
            // 
            this.menuItemFileImport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFileImportFromDevice,
            this.menuItemFileImportFromFile});
            this.menuItemFileImport.Enabled = false;
            this.menuItemFileImport.Name = "menuItemFileImport";
            this.menuItemFileImport.Size = new System.Drawing.Size(185, 22);
            this.menuItemFileImport.Text = "データをインポート";
            // 
            // menuItemFileImportFromDevice
            // 
            this.menuItemFileImportFromDevice.Name = "menuItemFileImportFromDevice";
            this.menuItemFileImportFromDevice.Size = new System.Drawing.Size(243, 22);
            this.menuItemFileImportFromDevice.Text = "Garmin Edge 500からインポート(&G)...";
            this.menuItemFileImportFromDevice.Click += new System.EventHandler(this.menuItemFileImportFromDevice_Click);
            // 
            // menuItemFileImportFromFile
            // 
            this.menuItemFileImportFromFile.Name = "menuItemFileImportFromFile";
            this.menuItemFileImportFromFile.Size = new System.Drawing.Size(243, 22);
            this.menuItemFileImportFromFile.Text = "ファイルをインポート(&I)...";
            this.menuItemFileImportFromFile.Click += new System.EventHandler(this.menuItemFileImportFromFile_Click);
            // 
            // menuItemFileExport
            // 
            this.menuItemFileExport.Enabled = false;
            this.menuItemFileExport.Name = "menuItemFileExport";
            this.menuItemFileExport.Size = new System.Drawing.Size(185, 22);
            this.menuItemFileExport.Text = "データをエクスポート(&E)...";
            this.menuItemFileExport.Click += new System.EventHandler(this.menuItemFileExport_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(182, 6);
            // 
            // menuItemFileImportUser
            // 
            this.menuItemFileImportUser.Enabled = false;
            this.menuItemFileImportUser.Name = "menuItemFileImportUser";
            this.menuItemFileImportUser.Size = new System.Drawing.Size(185, 22);
            this.menuItemFileImportUser.Text = "ユーザをインポート(&R)...";
            this.menuItemFileImportUser.Visible = false;
            this.menuItemFileImportUser.Click += new System.EventHandler(this.menuItemFileImportUser_Click);
            // 
            // menuItemFileExportUser
            // 
            this.menuItemFileExportUser.Enabled = false;
            this.menuItemFileExportUser.Name = "menuItemFileExportUser";
            this.menuItemFileExportUser.Size = new System.Drawing.Size(185, 22);
            this.menuItemFileExportUser.Text = "ユーザをエクスポート(&B)...";
            this.menuItemFileExportUser.Visible = false;
            this.menuItemFileExportUser.Click += new System.EventHandler(this.menuItemFileExportUser_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(182, 6);
            this.toolStripSeparator11.Visible = false;
            // 
            // menuItemFileExit
            // 
            this.menuItemFileExit.Name = "menuItemFileExit";
            this.menuItemFileExit.Size = new System.Drawing.Size(185, 22);
            this.menuItemFileExit.Text = "終了(&X)";
            this.menuItemFileExit.Click += new System.EventHandler(this.menuItemFileExit_Click);
            // 
            // menuItemEdit
            // 
            this.menuItemEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemEditFind,
            this.menuItemEditFindNext,
            this.menuItemEditFindPrev});
            this.menuItemEdit.Name = "menuItemEdit";
            this.menuItemEdit.Size = new System.Drawing.Size(56, 20);
            this.menuItemEdit.Text = "編集(&E)";
            // 
            // menuItemEditFind
            // 
            this.menuItemEditFind.Enabled = false;
            this.menuItemEditFind.Name = "menuItemEditFind";
            this.menuItemEditFind.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F;
            this.menuItemEditFind.Size = new System.Drawing.Size(178, 22);
            this.menuItemEditFind.Text = "検索(&F)...";
            this.menuItemEditFind.Click += new System.EventHandler(this.menuItemEditFind_Click);
            // 
            // menuItemEditFindNext
            // 
            this.menuItemEditFindNext.Enabled = false;
            this.menuItemEditFindNext.Name = "menuItemEditFindNext";
            this.menuItemEditFindNext.ShortcutKeys = System.Windows.Forms.Keys.F3;
            this.menuItemEditFindNext.Size = new System.Drawing.Size(178, 22);
            this.menuItemEditFindNext.Text = "次を検索(&N)";
            this.menuItemEditFindNext.Click += new System.EventHandler(this.menuItemEditFindNext_Click);
            // 
            // menuItemEditFindPrev
            // 
            this.menuItemEditFindPrev.Enabled = false;
            this.menuItemEditFindPrev.Name = "menuItemEditFindPrev";
            this.menuItemEditFindPrev.ShortcutKeys = System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F3;
            this.menuItemEditFindPrev.Size = new System.Drawing.Size(178, 22);
            this.menuItemEditFindPrev.Text = "前を検索(&P)";
            this.menuItemEditFindPrev.Click += new System.EventHandler(this.menuItemEditFindPrev_Click);
            // 
            // menuItemView
            // 
            this.menuItemView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemViewUser,
            this.menuItemViewData,
            this.menuItemViewCalendar,
            this.menuItemViewPowerLevel,
            this.menuItemViewPowerProfile,
            this.toolStripSeparator4,
            this.menuItemViewGraph,
            this.menuItemViewPowerDistribution,
            this.menuItemViewHrDist,
            this.menuItemViewCadenceDist,
            this.menuItemViewDist3D,
            this.menuItemViewQA,
            this.menuItemViewCorrelation,
            this.menuItemViewSelectedDist,
            this.menuItemViewSelectedHrDist,
            this.menuItemViewSelectedCadenceDist,
            this.menuItemViewSelectedDist3D,
            this.menuItemViewSelectedQA,
            this.menuItemViewSelectedCorrelation,
            this.toolStripSeparator7,
            this.menuItemViewMMPC,
            this.menuItemViewMMPC2,
            this.menuItemViewSelectedMMPC,
            this.menuItemViewSelectedMMPC2,
            this.toolStripSeparator8,
            this.menuItemViewLap,
            this.menuItemViewGear,
            this.menuItemViewDataDetails,
            this.toolStripSeparator9,
            this.menuItemViewGoogleMaps});
            this.menuItemView.Name = "menuItemView";
            this.menuItemView.Size = new System.Drawing.Size(57, 20);
            this.menuItemView.Text = "表示(&V)";
            // 
            // menuItemViewUser
            // 
            this.menuItemViewUser.Name = "menuItemViewUser";
            this.menuItemViewUser.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U;
            this.menuItemViewUser.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewUser.Text = "ユーザ一覧(&U)";
            this.menuItemViewUser.Click += new System.EventHandler(this.menuItemViewUser_Click);
            // 
            // menuItemViewData
            // 
            this.menuItemViewData.Enabled = false;
            this.menuItemViewData.Name = "menuItemViewData";
            this.menuItemViewData.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D;
            this.menuItemViewData.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewData.Text = "データ一覧(&D)";
            this.menuItemViewData.Click += new System.EventHandler(this.menuItemViewData_Click);
            // 
            // menuItemViewCalendar
            // 
            this.menuItemViewCalendar.Enabled = false;
            this.menuItemViewCalendar.Image = global::MorePower.Properties.Resources.CalendarImage;
            this.menuItemViewCalendar.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.menuItemViewCalendar.Name = "menuItemViewCalendar";
            this.menuItemViewCalendar.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N;
            this.menuItemViewCalendar.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewCalendar.Text = "カレンダー(&N)";
            this.menuItemViewCalendar.Click += new System.EventHandler(this.menuItemViewCalendar_Click);
            // 
            // menuItemViewPowerLevel
            // 
            this.menuItemViewPowerLevel.Name = "menuItemViewPowerLevel";
            this.menuItemViewPowerLevel.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewPowerLevel.Text = "パワーレベル";
            this.menuItemViewPowerLevel.Click += new System.EventHandler(this.menuItemViewPowerLevel_Click);
            // 
            // menuItemViewPowerProfile
            // 
            this.menuItemViewPowerProfile.Enabled = false;
            this.menuItemViewPowerProfile.Name = "menuItemViewPowerProfile";
            this.menuItemViewPowerProfile.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewPowerProfile.Text = "パワープロファイル";
            this.menuItemViewPowerProfile.Click += new System.EventHandler(this.menuItemViewPowerProfile_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(287, 6);
            // 
            // menuItemViewGraph
            // 
            this.menuItemViewGraph.Enabled = false;
            this.menuItemViewGraph.Image = global::MorePower.Properties.Resources.GraphImage;
            this.menuItemViewGraph.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.menuItemViewGraph.Name = "menuItemViewGraph";
            this.menuItemViewGraph.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G;
            this.menuItemViewGraph.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewGraph.Text = "グラフ表示(&G)";
            this.menuItemViewGraph.Click += new System.EventHandler(this.menuItemViewGraph_Click);
            // 
            // menuItemViewPowerDistribution
            // 
            this.menuItemViewPowerDistribution.Enabled = false;
            this.menuItemViewPowerDistribution.Image = global::MorePower.Properties.Resources.PowerImage;
            this.menuItemViewPowerDistribution.ImageTransparentColor = System.Drawing.Color.White;
            this.menuItemViewPowerDistribution.Name = "menuItemViewPowerDistribution";
            this.menuItemViewPowerDistribution.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P;
            this.menuItemViewPowerDistribution.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewPowerDistribution.Text = "パワー分布(&P)";
            this.menuItemViewPowerDistribution.Click += new System.EventHandler(this.menuItemViewPowerDistribution_Click);
            // 
            // menuItemViewHrDist
            // 
            this.menuItemViewHrDist.Enabled = false;
            this.menuItemViewHrDist.Image = global::MorePower.Properties.Resources.HrImage;
            this.menuItemViewHrDist.ImageTransparentColor = System.Drawing.Color.White;
            this.menuItemViewHrDist.Name = "menuItemViewHrDist";
            this.menuItemViewHrDist.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H;
            this.menuItemViewHrDist.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewHrDist.Text = "心拍分布(&H)";
            this.menuItemViewHrDist.Click += new System.EventHandler(this.menuItemViewHrDist_Click);
            // 
            // menuItemViewCadenceDist
            // 
            this.menuItemViewCadenceDist.Enabled = false;
            this.menuItemViewCadenceDist.Image = global::MorePower.Properties.Resources.CadenceImage;
            this.menuItemViewCadenceDist.ImageTransparentColor = System.Drawing.Color.White;
            this.menuItemViewCadenceDist.Name = "menuItemViewCadenceDist";
            this.menuItemViewCadenceDist.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C;
            this.menuItemViewCadenceDist.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewCadenceDist.Text = "ケイデンス分布(&C)";
            this.menuItemViewCadenceDist.Click += new System.EventHandler(this.menuItemViewCadenceDist_Click);
            // 
            // menuItemViewDist3D
            // 
            this.menuItemViewDist3D.Enabled = false;
            this.menuItemViewDist3D.Name = "menuItemViewDist3D";
            this.menuItemViewDist3D.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewDist3D.Text = "分布図 - 3D";
            this.menuItemViewDist3D.Click += new System.EventHandler(this.menuItemViewDist3D_Click);
            // 
            // menuItemViewQA
            // 
            this.menuItemViewQA.Enabled = false;
            this.menuItemViewQA.Name = "menuItemViewQA";
            this.menuItemViewQA.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewQA.Text = "Quadrant Analysis";
            this.menuItemViewQA.Click += new System.EventHandler(this.menuItemViewQA_Click);
            // 
            // menuItemViewCorrelation
            // 
            this.menuItemViewCorrelation.Enabled = false;
            this.menuItemViewCorrelation.Name = "menuItemViewCorrelation";
            this.menuItemViewCorrelation.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewCorrelation.Text = "相関グラフ";
            this.menuItemViewCorrelation.Click += new System.EventHandler(this.menuItemViewCorrelation_Click);
            // 
            // menuItemViewSelectedDist
            // 
            this.menuItemViewSelectedDist.Enabled = false;
            this.menuItemViewSelectedDist.Image = global::MorePower.Properties.Resources.SelPowerImage;
            this.menuItemViewSelectedDist.ImageTransparentColor = System.Drawing.Color.White;
            this.menuItemViewSelectedDist.Name = "menuItemViewSelectedDist";
            this.menuItemViewSelectedDist.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.P;
            this.menuItemViewSelectedDist.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewSelectedDist.Text = "選択区間のパワー分布";
            this.menuItemViewSelectedDist.Click += new System.EventHandler(this.menuItemViewSelectedDist_Click);
            // 
            // menuItemViewSelectedHrDist
            // 
            this.menuItemViewSelectedHrDist.Enabled = false;
            this.menuItemViewSelectedHrDist.Image = global::MorePower.Properties.Resources.SelHrImage;
            this.menuItemViewSelectedHrDist.ImageTransparentColor = System.Drawing.Color.White;
            this.menuItemViewSelectedHrDist.Name = "menuItemViewSelectedHrDist";
            this.menuItemViewSelectedHrDist.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.H;
            this.menuItemViewSelectedHrDist.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewSelectedHrDist.Text = "選択区間の心拍分布";
            this.menuItemViewSelectedHrDist.Click += new System.EventHandler(this.menuItemViewSelectedHrDist_Click);
            // 
            // menuItemViewSelectedCadenceDist
            // 
            this.menuItemViewSelectedCadenceDist.Enabled = false;
            this.menuItemViewSelectedCadenceDist.Image = global::MorePower.Properties.Resources.SelCadenceImage;
            this.menuItemViewSelectedCadenceDist.ImageTransparentColor = System.Drawing.Color.White;
            this.menuItemViewSelectedCadenceDist.Name = "menuItemViewSelectedCadenceDist";
            this.menuItemViewSelectedCadenceDist.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.C;
            this.menuItemViewSelectedCadenceDist.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewSelectedCadenceDist.Text = "選択区間のケイデンス分布";
            this.menuItemViewSelectedCadenceDist.Click += new System.EventHandler(this.menuItemViewSelectedCadenceDist_Click);
            // 
            // menuItemViewSelectedDist3D
            // 
            this.menuItemViewSelectedDist3D.Enabled = false;
            this.menuItemViewSelectedDist3D.Name = "menuItemViewSelectedDist3D";
            this.menuItemViewSelectedDist3D.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewSelectedDist3D.Text = "選択区間の分布図 - 3D";
            this.menuItemViewSelectedDist3D.Click += new System.EventHandler(this.menuItemViewSelectedDist3D_Click);
            // 
            // menuItemViewSelectedQA
            // 
            this.menuItemViewSelectedQA.Enabled = false;
            this.menuItemViewSelectedQA.Name = "menuItemViewSelectedQA";
            this.menuItemViewSelectedQA.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewSelectedQA.Text = "選択区間のQuadrant Analysis";
            this.menuItemViewSelectedQA.Click += new System.EventHandler(this.menuItemViewSelectedQA_Click);
            // 
            // menuItemViewSelectedCorrelation
            // 
            this.menuItemViewSelectedCorrelation.Enabled = false;
            this.menuItemViewSelectedCorrelation.Name = "menuItemViewSelectedCorrelation";
            this.menuItemViewSelectedCorrelation.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewSelectedCorrelation.Text = "選択区間の相関グラフ";
            this.menuItemViewSelectedCorrelation.Click += new System.EventHandler(this.menuItemViewSelectedCorrelation_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(287, 6);
            // 
            // menuItemViewMMPC
            // 
            this.menuItemViewMMPC.Enabled = false;
            this.menuItemViewMMPC.Name = "menuItemViewMMPC";
            this.menuItemViewMMPC.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M;
            this.menuItemViewMMPC.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewMMPC.Text = "平均最大パワー(&M)";
            this.menuItemViewMMPC.Click += new System.EventHandler(this.menuItemViewMMPC_Click);
            // 
            // menuItemViewMMPC2
            // 
            this.menuItemViewMMPC2.Enabled = false;
            this.menuItemViewMMPC2.Name = "menuItemViewMMPC2";
            this.menuItemViewMMPC2.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewMMPC2.Text = "平均最大パワー曲線";
            this.menuItemViewMMPC2.Click += new System.EventHandler(this.menuItemViewMMPC2_Click);
            // 
            // menuItemViewSelectedMMPC
            // 
            this.menuItemViewSelectedMMPC.Enabled = false;
            this.menuItemViewSelectedMMPC.Name = "menuItemViewSelectedMMPC";
            this.menuItemViewSelectedMMPC.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.M;
            this.menuItemViewSelectedMMPC.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewSelectedMMPC.Text = "選択区間の平均最大パワー(&A)";
            this.menuItemViewSelectedMMPC.Click += new System.EventHandler(this.menuItemViewSelectedMMPC_Click);
            // 
            // menuItemViewSelectedMMPC2
            // 
            this.menuItemViewSelectedMMPC2.Enabled = false;
            this.menuItemViewSelectedMMPC2.Name = "menuItemViewSelectedMMPC2";
            this.menuItemViewSelectedMMPC2.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewSelectedMMPC2.Text = "選択区間の平均最大パワー曲線";
            this.menuItemViewSelectedMMPC2.Click += new System.EventHandler(this.menuItemViewSelectedMMPC2_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(287, 6);
            // 
            // menuItemViewLap
            // 
            this.menuItemViewLap.Enabled = false;
            this.menuItemViewLap.Name = "menuItemViewLap";
            this.menuItemViewLap.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L;
            this.menuItemViewLap.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewLap.Text = "ラップ / 走行区間情報(&L)";
            this.menuItemViewLap.Click += new System.EventHandler(this.menuItemViewLap_Click);
            // 
            // menuItemViewGear
            // 
            this.menuItemViewGear.Enabled = false;
            this.menuItemViewGear.Name = "menuItemViewGear";
            this.menuItemViewGear.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewGear.Text = "ギヤ推定";
            this.menuItemViewGear.Click += new System.EventHandler(this.menuItemViewGear_Click);
            // 
            // menuItemViewDataDetails
            // 
            this.menuItemViewDataDetails.Enabled = false;
            this.menuItemViewDataDetails.Name = "menuItemViewDataDetails";
            this.menuItemViewDataDetails.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewDataDetails.Text = "データ詳細";
            this.menuItemViewDataDetails.Click += new System.EventHandler(this.menuItemViewDataDetails_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(287, 6);
            // 
            // menuItemViewGoogleMaps
            // 
            this.menuItemViewGoogleMaps.Enabled = false;
            this.menuItemViewGoogleMaps.Image = global::MorePower.Properties.Resources.MapImage;
            this.menuItemViewGoogleMaps.ImageTransparentColor = System.Drawing.Color.White;
            this.menuItemViewGoogleMaps.Name = "menuItemViewGoogleMaps";
            this.menuItemViewGoogleMaps.Size = new System.Drawing.Size(290, 22);
            this.menuItemViewGoogleMaps.Text = "地図表示 - Google Maps";
            this.menuItemViewGoogleMaps.Click += new System.EventHandler(this.menuItemViewGoogleMaps_Click);
            // 
            // menuItemAnalysis
            // 
            this.menuItemAnalysis.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemAnalysisTrainingData,
            this.menuItemAnalysisMonthly,
            this.toolStripSeparator17,
            this.menuItemAnalysisPowerDistribution,
            this.menuItemAnalysisMMPC});
            this.menuItemAnalysis.Name = "menuItemAnalysis";
            this.menuItemAnalysis.Size = new System.Drawing.Size(57, 20);
            this.menuItemAnalysis.Text = "分析(&A)";
            // 
            // menuItemAnalysisTrainingData
            // 
            this.menuItemAnalysisTrainingData.Enabled = false;
            this.menuItemAnalysisTrainingData.Name = "menuItemAnalysisTrainingData";
            this.menuItemAnalysisTrainingData.Size = new System.Drawing.Size(176, 22);
            this.menuItemAnalysisTrainingData.Text = "トレーニングデータ集計";
            this.menuItemAnalysisTrainingData.Click += new System.EventHandler(this.menuItemAnalysisTrainingData_Click);
            // 
            // menuItemAnalysisMonthly
            // 
            this.menuItemAnalysisMonthly.Enabled = false;
            this.menuItemAnalysisMonthly.Name = "menuItemAnalysisMonthly";
            this.menuItemAnalysisMonthly.Size = new System.Drawing.Size(176, 22);
            this.menuItemAnalysisMonthly.Text = "月間トレーニング情報";
            this.menuItemAnalysisMonthly.Click += new System.EventHandler(this.menuItemAnalysisMonthly_Click);
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            this.toolStripSeparator17.Size = new System.Drawing.Size(173, 6);
            // 
            // menuItemAnalysisPowerDistribution
            // 
            this.menuItemAnalysisPowerDistribution.Enabled = false;
            this.menuItemAnalysisPowerDistribution.Name = "menuItemAnalysisPowerDistribution";
            this.menuItemAnalysisPowerDistribution.Size = new System.Drawing.Size(176, 22);
            this.menuItemAnalysisPowerDistribution.Text = "パワー分布";
            this.menuItemAnalysisPowerDistribution.Click += new System.EventHandler(this.menuItemAnalysisPowerDistribution_Click);
            // 
            // menuItemAnalysisMMPC
            // 
            this.menuItemAnalysisMMPC.Enabled = false;
            this.menuItemAnalysisMMPC.Name = "menuItemAnalysisMMPC";
            this.menuItemAnalysisMMPC.Size = new System.Drawing.Size(176, 22);
            this.menuItemAnalysisMMPC.Text = "平均最大パワー曲線";
            this.menuItemAnalysisMMPC.Click += new System.EventHandler(this.menuItemAnalysisMMPC_Click);
            // 
            // menuItemData
            // 
            this.menuItemData.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemDataUserInfo,
            this.menuItemDataDeleteUser,
            this.toolStripSeparator2,
            this.menuItemDataInfo,
            this.menuItemDataDelete,
            this.toolStripSeparator10,
            this.menuItemToolSelectRange,
            this.toolStripSeparator16,
            this.menuItemToolGearRatio,
            this.toolStripSeparator12,
            this.menuItemToolOption});
            this.menuItemData.Name = "menuItemData";
            this.menuItemData.Size = new System.Drawing.Size(61, 20);
            this.menuItemData.Text = "ツール(&T)";
            // 
            // menuItemDataUserInfo
            // 
            this.menuItemDataUserInfo.Enabled = false;
            this.menuItemDataUserInfo.Name = "menuItemDataUserInfo";
            this.menuItemDataUserInfo.Size = new System.Drawing.Size(245, 22);
            this.menuItemDataUserInfo.Text = "ユーザ情報変更(&U)...";
            this.menuItemDataUserInfo.Click += new System.EventHandler(this.menuItemDataUserInfo_Click);
            // 
            // menuItemDataDeleteUser
            // 
            this.menuItemDataDeleteUser.Enabled = false;
            this.menuItemDataDeleteUser.Name = "menuItemDataDeleteUser";
            this.menuItemDataDeleteUser.Size = new System.Drawing.Size(245, 22);
            this.menuItemDataDeleteUser.Text = "ユーザ削除(&R)";
            this.menuItemDataDeleteUser.Click += new System.EventHandler(this.menuItemDataDeleteUser_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(242, 6);
            // 
            // menuItemDataInfo
            // 
            this.menuItemDataInfo.Enabled = false;
            this.menuItemDataInfo.Name = "menuItemDataInfo";
            this.menuItemDataInfo.Size = new System.Drawing.Size(245, 22);
            this.menuItemDataInfo.Text = "データ情報変更(&M)...";
            this.menuItemDataInfo.Click += new System.EventHandler(this.menuItemDataInfo_Click);
            // 
            // menuItemDataDelete
            // 
            this.menuItemDataDelete.Enabled = false;
            this.menuItemDataDelete.Name = "menuItemDataDelete";
            this.menuItemDataDelete.Size = new System.Drawing.Size(245, 22);
            this.menuItemDataDelete.Text = "データ削除(&E)";
            this.menuItemDataDelete.Click += new System.EventHandler(this.menuItemDataDelete_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(242, 6);
            // 
            // menuItemToolSelectRange
            // 
            this.menuItemToolSelectRange.Enabled = false;
            this.menuItemToolSelectRange.Name = "menuItemToolSelectRange";
            this.menuItemToolSelectRange.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.G;
            this.menuItemToolSelectRange.Size = new System.Drawing.Size(245, 22);
            this.menuItemToolSelectRange.Text = "グラフの区間に設定(&S)";
            this.menuItemToolSelectRange.Click += new System.EventHandler(this.menuItemToolSelectRange_Click);
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            this.toolStripSeparator16.Size = new System.Drawing.Size(242, 6);
            // 
            // menuItemToolGearRatio
            // 
            this.menuItemToolGearRatio.Name = "menuItemToolGearRatio";
            this.menuItemToolGearRatio.Size = new System.Drawing.Size(245, 22);
            this.menuItemToolGearRatio.Text = "ギヤ比一覧(&G)";
            this.menuItemToolGearRatio.Click += new System.EventHandler(this.menuItemToolGearRatio_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(242, 6);
            // 
            // menuItemToolOption
            // 
            this.menuItemToolOption.Name = "menuItemToolOption";
            this.menuItemToolOption.Size = new System.Drawing.Size(245, 22);
            this.menuItemToolOption.Text = "オプション設定(&O)...";
            this.menuItemToolOption.Click += new System.EventHandler(this.menuItemToolOption_Click);
            // 
            // menuItemWindow
            // 
            this.menuItemWindow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemWindowOverlap,
            this.menuItemWindowTile,
            this.menuItemWindowSeparator});
            this.menuItemWindow.Name = "menuItemWindow";
            this.menuItemWindow.Size = new System.Drawing.Size(79, 20);
            this.menuItemWindow.Text = "ウインドウ(&W)";
            // 
            // menuItemWindowOverlap
            // 
            this.menuItemWindowOverlap.Name = "menuItemWindowOverlap";
            this.menuItemWindowOverlap.Size = new System.Drawing.Size(152, 22);
            this.menuItemWindowOverlap.Text = "重ねて表示";
            this.menuItemWindowOverlap.Click += new System.EventHandler(this.menuItemWindowOverlap_Click);
            // 
            // menuItemWindowTile
            // 
            this.menuItemWindowTile.Name = "menuItemWindowTile";
            this.menuItemWindowTile.Size = new System.Drawing.Size(152, 22);
            this.menuItemWindowTile.Text = "並べて表示";
            this.menuItemWindowTile.Click += new System.EventHandler(this.menuItemWindowTile_Click);
            // 
            // menuItemWindowSeparator
            // 
            this.menuItemWindowSeparator.Name = "menuItemWindowSeparator";
            this.menuItemWindowSeparator.Size = new System.Drawing.Size(149, 6);
            this.menuItemWindowSeparator.Visible = false;
            // 
            // menuItemHelp
            // 
            this.menuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemHelpContent,
            this.toolStripSeparator18,
            this.menuItemAbout});
            this.menuItemHelp.Name = "menuItemHelp";
            this.menuItemHelp.Size = new System.Drawing.Size(62, 20);
            this.menuItemHelp.Text = "ヘルプ(&H)";
            // 
            // menuItemAbout
            // 
            this.menuItemAbout.Name = "menuItemAbout";
            this.menuItemAbout.Size = new System.Drawing.Size(161, 22);
            this.menuItemAbout.Text = "バージョン情報(A)...";
            this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "パワーデータファイル (*.tcx; *.csv; *.fit)|*.tcx;*.csv;*.fit|Garmin TCXファイル (*.tcx)|*.tcx|PowerAgent CSVファイル (*.csv)|*.csv|Garmin FITファイル (*.fit)|*.fit|すべてのファイル (*.*)|*.*";
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonImport,
            this.toolStripSeparator5,
            this.toolStripButtonData,
            this.toolStripButtonCalendar,
            this.toolStripSeparator13,
            this.toolStripButtonGraph,
            this.toolStripButtonPowerDistribution,
            this.toolStripButtonHrDist,
            this.toolStripButtonCadenceDist,
            this.toolStripSeparator6,
            this.toolStripButtonMMPC,
            this.toolStripSeparator14,
            this.toolStripButtonLap,
            this.toolStripSeparator15,
            this.toolStripButtonGoogleMaps});
            this.toolStrip.Location = new System.Drawing.Point(0, 24);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(754, 25);
            this.toolStrip.TabIndex = 2;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolStripButtonImport
            // 
            this.toolStripButtonImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonImport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemImportFromDevice,
            this.toolStripMenuItemImportFromFile});
            this.toolStripButtonImport.Enabled = false;
            this.toolStripButtonImport.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonImport.Image")));
            this.toolStripButtonImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonImport.Name = "toolStripButtonImport";
            this.toolStripButtonImport.Size = new System.Drawing.Size(64, 22);
            this.toolStripButtonImport.Text = "インポート";
            // 
            // toolStripMenuItemImportFromDevice
            // 
            this.toolStripMenuItemImportFromDevice.Name = "toolStripMenuItemImportFromDevice";
            this.toolStripMenuItemImportFromDevice.Size = new System.Drawing.Size(157, 22);
            this.toolStripMenuItemImportFromDevice.Text = "Garmin Edge 500";
            this.toolStripMenuItemImportFromDevice.Click += new System.EventHandler(this.toolStripMenuItemImportFromDevice_Click);
            // 
            // toolStripMenuItemImportFromFile
            // 
            this.toolStripMenuItemImportFromFile.Name = "toolStripMenuItemImportFromFile";
            this.toolStripMenuItemImportFromFile.Size = new System.Drawing.Size(157, 22);
            this.toolStripMenuItemImportFromFile.Text = "ファイル";
            this.toolStripMenuItemImportFromFile.Click += new System.EventHandler(this.toolStripMenuItemImportFromFile_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonData
            // 
            this.toolStripButtonData.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonData.Enabled = false;
            this.toolStripButtonData.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonData.Image")));
            this.toolStripButtonData.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonData.Name = "toolStripButtonData";
            this.toolStripButtonData.Size = new System.Drawing.Size(61, 22);
            this.toolStripButtonData.Text = "データ一覧";
            this.toolStripButtonData.Click += new System.EventHandler(this.toolStripButtonData_Click);
            // 
            // toolStripButtonCalendar
            // 
            this.toolStripButtonCalendar.Enabled = false;
            this.toolStripButtonCalendar.Image = global::MorePower.Properties.Resources.CalendarImage;
            this.toolStripButtonCalendar.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonCalendar.Name = "toolStripButtonCalendar";
            this.toolStripButtonCalendar.Size = new System.Drawing.Size(71, 22);
            this.toolStripButtonCalendar.Text = "カレンダー";
            this.toolStripButtonCalendar.Click += new System.EventHandler(this.toolStripButtonCalendar_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonGraph
            // 
            this.toolStripButtonGraph.Enabled = false;
            this.toolStripButtonGraph.Image = global::MorePower.Properties.Resources.GraphImage;
            this.toolStripButtonGraph.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonGraph.Name = "toolStripButtonGraph";
            this.toolStripButtonGraph.Size = new System.Drawing.Size(74, 22);
            this.toolStripButtonGraph.Text = "グラフ表示";
            this.toolStripButtonGraph.Click += new System.EventHandler(this.toolStripButtonGraph_Click);
            // 
            // toolStripButtonPowerDistribution
            // 
            this.toolStripButtonPowerDistribution.Enabled = false;
            this.toolStripButtonPowerDistribution.Image = global::MorePower.Properties.Resources.PowerImage;
            this.toolStripButtonPowerDistribution.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripButtonPowerDistribution.Name = "toolStripButtonPowerDistribution";
            this.toolStripButtonPowerDistribution.Size = new System.Drawing.Size(78, 22);
            this.toolStripButtonPowerDistribution.Text = "パワー分布";
            this.toolStripButtonPowerDistribution.Click += new System.EventHandler(this.toolStripButtonPowerDistribution_Click);
            // 
            // toolStripButtonHrDist
            // 
            this.toolStripButtonHrDist.Enabled = false;
            this.toolStripButtonHrDist.Image = global::MorePower.Properties.Resources.HrImage;
            this.toolStripButtonHrDist.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripButtonHrDist.Name = "toolStripButtonHrDist";
            this.toolStripButtonHrDist.Size = new System.Drawing.Size(73, 22);
            this.toolStripButtonHrDist.Text = "心拍分布";
            this.toolStripButtonHrDist.Click += new System.EventHandler(this.toolStripButtonHrDist_Click);
            // 
            // toolStripButtonCadenceDist
            // 
            this.toolStripButtonCadenceDist.Enabled = false;
            this.toolStripButtonCadenceDist.Image = global::MorePower.Properties.Resources.CadenceImage;
            this.toolStripButtonCadenceDist.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripButtonCadenceDist.Name = "toolStripButtonCadenceDist";
            this.toolStripButtonCadenceDist.Size = new System.Drawing.Size(95, 22);
            this.toolStripButtonCadenceDist.Text = "ケイデンス分布";
            this.toolStripButtonCadenceDist.Click += new System.EventHandler(this.toolStripButtonCadenceDist_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonMMPC
            // 
            this.toolStripButtonMMPC.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonMMPC.Enabled = false;
            this.toolStripButtonMMPC.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonMMPC.Image")));
            this.toolStripButtonMMPC.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonMMPC.Name = "toolStripButtonMMPC";
            this.toolStripButtonMMPC.Size = new System.Drawing.Size(86, 22);
            this.toolStripButtonMMPC.Text = "平均最大パワー";
            this.toolStripButtonMMPC.Click += new System.EventHandler(this.toolStripButtonMMPC_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonLap
            // 
            this.toolStripButtonLap.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonLap.Enabled = false;
            this.toolStripButtonLap.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonLap.Image")));
            this.toolStripButtonLap.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonLap.Name = "toolStripButtonLap";
            this.toolStripButtonLap.Size = new System.Drawing.Size(57, 22);
            this.toolStripButtonLap.Text = "ラップ情報";
            this.toolStripButtonLap.Click += new System.EventHandler(this.toolStripButtonLap_Click);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonGoogleMaps
            // 
            this.toolStripButtonGoogleMaps.Enabled = false;
            this.toolStripButtonGoogleMaps.Image = global::MorePower.Properties.Resources.MapImage;
            this.toolStripButtonGoogleMaps.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripButtonGoogleMaps.Name = "toolStripButtonGoogleMaps";
            this.toolStripButtonGoogleMaps.Size = new System.Drawing.Size(73, 20);
            this.toolStripButtonGoogleMaps.Text = "地図表示";
            this.toolStripButtonGoogleMaps.Click += new System.EventHandler(this.toolStripButtonGoogleMaps_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelStatus});
            this.statusStrip.Location = new System.Drawing.Point(0, 494);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(754, 22);
            this.statusStrip.TabIndex = 4;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolStripLabelStatus
            // 
            this.toolStripLabelStatus.Name = "toolStripLabelStatus";
            this.toolStripLabelStatus.Size = new System.Drawing.Size(0, 17);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Filter = "パワーデータファイル (*.tcx; *.csv; *.fit)|*.tcx;*.csv;*.fit|Garmin TCXファイル (*.tcx)|*.tcx|PowerAgent CSVファイル (*.csv)|*.csv|Garmin FITファイル (*.fit)|*.fit|すべてのファイル (*.*)|*.*";
            // 
            // menuItemHelpContent
            // 
            this.menuItemHelpContent.Name = "menuItemHelpContent";
            this.menuItemHelpContent.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F1;
            this.menuItemHelpContent.Size = new System.Drawing.Size(161, 22);
            this.menuItemHelpContent.Text = "目次(&C)";
            this.menuItemHelpContent.Click += new System.EventHandler(this.menuItemHelpContent_Click);
            // 
            // toolStripSeparator18
            // 
            this.toolStripSeparator18.Name = "toolStripSeparator18";
            this.toolStripSeparator18.Size = new System.Drawing.Size(158, 6);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(754, 516);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.menuMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuMain;
            this.Name = "MainForm";
            this.Text = "More Power!";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.MdiChildActivate += new System.EventHandler(this.MainForm_MdiChildActivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.menuMain.ResumeLayout(false);
            this.menuMain.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuMain;
        private System.Windows.Forms.ToolStripMenuItem menuItemFile;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileExit;
        private System.Windows.Forms.ToolStripMenuItem menuItemView;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelp;
        private System.Windows.Forms.ToolStripMenuItem menuItemWindow;
        private System.Windows.Forms.ToolStripMenuItem menuItemAbout;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileAddUser;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewUser;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewData;
        private System.Windows.Forms.ToolStripMenuItem menuItemData;
        private System.Windows.Forms.ToolStripMenuItem menuItemDataUserInfo;
        private System.Windows.Forms.ToolStripMenuItem menuItemDataDeleteUser;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem menuItemDataInfo;
        private System.Windows.Forms.ToolStripMenuItem menuItemDataDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewPowerDistribution;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewGraph;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonPowerDistribution;
        private System.Windows.Forms.ToolStripButton toolStripButtonGraph;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewMMPC;
        private System.Windows.Forms.ToolStripButton toolStripButtonMMPC;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewHrDist;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewCadenceDist;
        private System.Windows.Forms.ToolStripButton toolStripButtonHrDist;
        private System.Windows.Forms.ToolStripButton toolStripButtonCadenceDist;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewSelectedDist;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewSelectedHrDist;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewSelectedCadenceDist;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewSelectedMMPC;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripLabelStatus;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewLap;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileExport;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewGoogleMaps;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewCalendar;
        private System.Windows.Forms.ToolStripMenuItem menuItemToolSelectRange;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileImportUser;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileExportUser;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripButton toolStripButtonData;
        private System.Windows.Forms.ToolStripButton toolStripButtonCalendar;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        private System.Windows.Forms.ToolStripButton toolStripButtonGoogleMaps;
        private System.Windows.Forms.ToolStripMenuItem menuItemWindowOverlap;
        private System.Windows.Forms.ToolStripMenuItem menuItemWindowTile;
        private System.Windows.Forms.ToolStripSeparator menuItemWindowSeparator;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileImport;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileImportFromDevice;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileImportFromFile;
        private System.Windows.Forms.ToolStripDropDownButton toolStripButtonImport;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemImportFromDevice;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemImportFromFile;
        private System.Windows.Forms.ToolStripButton toolStripButtonLap;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        private System.Windows.Forms.ToolStripMenuItem menuItemToolOption;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewDataDetails;
        private System.Windows.Forms.ToolStripMenuItem menuItemAnalysis;
        private System.Windows.Forms.ToolStripMenuItem menuItemAnalysisTrainingData;
        private System.Windows.Forms.ToolStripMenuItem menuItemAnalysisMonthly;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator17;
        private System.Windows.Forms.ToolStripMenuItem menuItemAnalysisPowerDistribution;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewCorrelation;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewSelectedCorrelation;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewQA;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewSelectedQA;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewPowerLevel;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewPowerProfile;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewMMPC2;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewSelectedMMPC2;
        private System.Windows.Forms.ToolStripMenuItem menuItemAnalysisMMPC;
        private System.Windows.Forms.ToolStripMenuItem menuItemEdit;
        private System.Windows.Forms.ToolStripMenuItem menuItemEditFind;
        private System.Windows.Forms.ToolStripMenuItem menuItemEditFindNext;
        private System.Windows.Forms.ToolStripMenuItem menuItemEditFindPrev;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewDist3D;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewSelectedDist3D;
        private System.Windows.Forms.ToolStripMenuItem menuItemToolGearRatio;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewGear;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelpContent;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator18;
    }
}
