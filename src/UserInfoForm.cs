/*
 * Edits one user's settings in a dialog: name, FTP, weight, body fat, five heart-rate zones and
 * four power-to-weight ratios for spans of 5, 60, 300 and 3600 seconds. The constructor fills the
 * public properties and the two arrays, either from the given user or from defaults when the user
 * is null, and Load copies them into the text boxes. Each box's Validating handler parses its
 * text, warns and cancels the focus change on bad input, and stores the value. Zones are stored
 * only when OK is clicked. Weight and ratio edits refresh the read-only power boxes, and the
 * caller reads the results from the properties after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MorePower {
    public class UserInfoForm : System.Windows.Forms.Form {

        /// <summary>
        /// Null user means a new user is being created; this also decides whether the name box
        /// starts editable. userset is consulted only for name clashes.
        /// </summary>
        private Users userset;
        private User user;

        private IContainer components;
        private Label label1;
        private TextBox txtName;
        private Button btnOk;
        private Button btnCancel;
        private GroupBox groupBox1;
        private Label label14;
        private Label label13;
        private Label label12;
        private Label label11;
        private Label label10;
        private TextBox txtHrZone5;
        private Label label9;
        private TextBox txtHrZone4;
        private Label label8;
        private TextBox txtHrZone3;
        private Label label6;
        private TextBox txtHrZone2;
        private Label label7;
        private TextBox txtHrZone1;
        private Label label4;
        private ToolTip toolTip;
        private Label label5;
        private TextBox txtWeight;
        private Label label15;
        private Label label3;
        private TextBox txtFtp;
        private Label label2;
        private GroupBox groupBox3;
        private Label label17;
        private Label label18;
        private TextBox txtRatio4;
        private TextBox txtRatio3;
        private TextBox txtRatio2;
        private TextBox txtRatio1;
        private TextBox txtPower4;
        private Label label34;
        private TextBox txtPower3;
        private Label label35;
        private TextBox txtPower2;
        private Label label36;
        private TextBox txtPower1;
        private Label label37;
        private Button btnRename;
        private Label label16;
        private TextBox txtFat;
        private Label label19;

        /// <summary>
        /// pp indexes 0 to 3 match the string Tag values "0" to "3" set on the ratio and power
        /// boxes.
        /// </summary>
        private int[] hrZone = new int[5];
        private PowerProfile[] pp = new PowerProfile[4];

        public UserInfoForm(Users userset, User user) {
            InitializeComponent();
            this.userset = userset;
            this.user = user;
            // The profiles are built before the null check, so pp never holds null entries, even
            // for a new user.
            pp[0] = new PowerProfile(5);
            pp[1] = new PowerProfile(60);
            pp[2] = new PowerProfile(300);
            pp[3] = new PowerProfile(3600);
            if (user != null) {
                this.UserName = user.Name;
                this.Ftp = user.Ftp;
                this.Weight = user.Weight;
                this.Fat = user.Fat;
                for (int i = 0; i < hrZone.Length; i++) {
                    hrZone[i] = user.GetHrZone(i);
                }

                // Each local profile is paired with the user's profile of the same span through
                // PowerProfile.Copy.
                PowerProfile.Copy(pp[0], user.GetPowerProfile(5));
                PowerProfile.Copy(pp[1], user.GetPowerProfile(60));
                PowerProfile.Copy(pp[2], user.GetPowerProfile(300));
                PowerProfile.Copy(pp[3], user.GetPowerProfile(3600));
            }
            else {
                // For a new user the profiles keep whatever the PowerProfile constructor gives
                // them.
                this.UserName = "Your name";
                this.Ftp = 200;
                this.Weight = 60;
                this.Fat = 0;
                for (int i = 0; i < hrZone.Length; i++) {
                    hrZone[i] = 0;
                }

            }


        }

        public string UserName { get; private set; }
        public int Ftp { get; private set; }
        public double Weight { get; private set; }
        public double Fat { get; private set; }

        /// <summary>
        /// The form's own arrays are returned, so the caller sees every edit made through this
        /// form.
        /// </summary>
        public int[] HrZone {
            get { return hrZone; }
        }

        public PowerProfile[] PowerProfiles {
            get { return pp; }
        }

        /// <summary>
        /// A Fat of 0 or below shows as blank, and txtFat_Validating turns a blank back into 0. The
        /// name box is editable only for a new user; an existing user must press btnRename first.
        /// </summary>
        private void UserInfoForm_Load(object sender, EventArgs e) {
            txtName.Text = this.UserName;
            txtWeight.Text = string.Format("{0:f2}", this.Weight);
            txtFtp.Text = this.Ftp.ToString();
            if (Fat > 0) {
                txtFat.Text = string.Format("{0:f2}", this.Fat);
            }
            else {
                txtFat.Text = "";
            }
            txtHrZone1.Text = hrZone[0].ToString();
            txtHrZone2.Text = hrZone[1].ToString();
            txtHrZone3.Text = hrZone[2].ToString();
            txtHrZone4.Text = hrZone[3].ToString();
            txtHrZone5.Text = hrZone[4].ToString();

            txtRatio1.Text = string.Format("{0:f2}", pp[0].Ratio);
            txtRatio2.Text = string.Format("{0:f2}", pp[1].Ratio);
            txtRatio3.Text = string.Format("{0:f2}", pp[2].Ratio);
            txtRatio4.Text = string.Format("{0:f2}", pp[3].Ratio);
            UpdatePower();

            this.txtName.Enabled = (this.user == null);
            this.btnRename.Enabled = (this.user != null);
        }

        /// <summary>
        /// All three checks run even after one fails, so several warnings can appear in a row.
        /// UserName takes the text whether or not the input was rejected.
        /// </summary>
        private void txtName_Validating(object sender, CancelEventArgs e) {
            if (txtName.Text.Length > 100) {
                MessageBox.Show("ユーザ名が長すぎます", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
            if (!User.IsValidName(txtName.Text)) {
                MessageBox.Show("ユーザ名に無効な文字が含まれているか、無効な名前です", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
            if (userset.IsUserExists(txtName.Text)) {
                // && binds tighter than ||, so a new user may not reuse any existing name. An
                // existing user may match only their own current name.
                if (this.user == null || this.user != null && this.user.Name != txtName.Text) {
                    MessageBox.Show("同じ名前のユーザが既に存在しています", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                }
            }
            this.UserName = txtName.Text;
        }

        private void txtFtp_Validating(object sender, CancelEventArgs e) {

            // Starting at -1 means text that fails to parse is rejected.
            int newval = -1;
            try {
                newval = int.Parse(txtFtp.Text);
            }
            catch {
            }
            // Zero is accepted, while negative or unparsable text is rejected; Ftp then holds -1
            // until the box validates.
            if (newval < 0) {
                MessageBox.Show("FTPが無効な値です", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
            this.Ftp = newval;
        }

        private void btnOk_Click(object sender, EventArgs e) {
            // The boxes store their values as they validate; under Mono OK pressed by Enter
            // validates nothing, so every box is validated here.
            if (!this.ValidateChildren()) {
                // btnOk carries DialogResult.OK, so setting None here keeps the dialog open when
                // any box fails.
                this.DialogResult = DialogResult.None;
                return;
            }
            // OK reads the zones here because the zone handler only checks and stores nothing.
            // The zone handler has already rejected text that does not parse.
            hrZone[0] = int.Parse(txtHrZone1.Text);
            hrZone[1] = int.Parse(txtHrZone2.Text);
            hrZone[2] = int.Parse(txtHrZone3.Text);
            hrZone[3] = int.Parse(txtHrZone4.Text);
            hrZone[4] = int.Parse(txtHrZone5.Text);
        }

        private void txtHrZone_Validating(object sender, CancelEventArgs e) {

            // Starting at -1 means text that fails to parse is rejected, as a negative number is.
            int newval = -1;
            try {
                newval = int.Parse(((TextBox)sender).Text);
            }
            catch {
            }
            if (newval < 0) {
                MessageBox.Show("心拍ゾーンが無効な値です", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// newval starts at 0, so unparsable text fails the same &lt;= 0 test as a zero or negative
        /// weight. The stored weight is updated and the power boxes are recomputed even on
        /// rejection.
        /// </summary>
        private void txtWeight_Validating(object sender, CancelEventArgs e) {

            double newval = 0;
            try {
                newval = double.Parse(((TextBox)sender).Text);
            }
            catch {
            }
            if (newval <= 0) {
                MessageBox.Show("体重が無効な値です", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
            this.Weight = newval;
            UpdatePower();
        }

        /// <summary>
        /// Power is ratio times weight, shown to one decimal place: a ratio of 4.00 W/kg at 60 kg
        /// shows 240.0.
        /// </summary>
        private void UpdatePower() {
            txtPower1.Text = string.Format("{0:f1}", pp[0].Ratio * this.Weight);
            txtPower2.Text = string.Format("{0:f1}", pp[1].Ratio * this.Weight);
            txtPower3.Text = string.Format("{0:f1}", pp[2].Ratio * this.Weight);
            txtPower4.Text = string.Format("{0:f1}", pp[3].Ratio * this.Weight);
        }

        private void txtRatio_Validating(object sender, CancelEventArgs e) {

            double newval = -1;
            try {
                newval = double.Parse(((TextBox)sender).Text);
            }
            catch {
            }
            if (newval < 0) {
                MessageBox.Show("パワーウェイトレシオが無効な値です", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
            // The Tag strings set in InitializeComponent give the array index. The ratio is
            // stored, and the power boxes are refreshed, even when the value was rejected.
            int index = int.Parse((string)((TextBox)sender).Tag);
            pp[index].Ratio = newval;
            UpdatePower();
        }

        /// <summary>
        /// Unlocks the name box; its Validating handler still applies the uniqueness rule.
        /// </summary>
        private void btnRename_Click(object sender, EventArgs e) {
            this.txtName.Enabled = true;
            this.btnRename.Enabled = false;
        }

        private void txtFat_Validating(object sender, CancelEventArgs e) {

            // Blank means unknown and is stored as 0 with no warning; any other text must parse to
            // a value of 0 or more.
            if (string.IsNullOrEmpty(((TextBox)sender).Text)) {
                this.Fat = 0;
                return;
            }

            double newval = -1;
            try {
                newval = double.Parse(((TextBox)sender).Text);
            }
            catch {
            }
            if (newval < 0) {
                MessageBox.Show("体脂肪が無効な値です", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
            this.Fat = newval;
        }

        /// <summary>
        /// components owns the ToolTip, so disposing it releases the tooltips too.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the controls and wires the Validating handlers. btnCancel has
        /// CausesValidation false, so Cancel or Escape closes the form without validating.
        /// AcceptButton maps Enter to OK. The ratio boxes have TabStop false, and the power boxes
        /// are read-only.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            this.label1 = new Label();
            this.txtName = new TextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.groupBox1 = new GroupBox();
            this.label14 = new Label();
            this.label13 = new Label();
            this.label12 = new Label();
            this.label11 = new Label();
            this.label10 = new Label();
            this.txtHrZone5 = new TextBox();
            this.label9 = new Label();
            this.txtHrZone4 = new TextBox();
            this.label8 = new Label();
            this.txtHrZone3 = new TextBox();
            this.label6 = new Label();
            this.txtHrZone2 = new TextBox();
            this.label7 = new Label();
            this.txtHrZone1 = new TextBox();
            this.label4 = new Label();
            this.toolTip = new ToolTip(this.components);
            this.txtFtp = new TextBox();
            this.btnRename = new Button();
            this.txtWeight = new TextBox();
            this.txtFat = new TextBox();
            this.label5 = new Label();
            this.label15 = new Label();
            this.label3 = new Label();
            this.label2 = new Label();
            this.groupBox3 = new GroupBox();
            this.label17 = new Label();
            this.label18 = new Label();
            this.txtRatio4 = new TextBox();
            this.txtRatio3 = new TextBox();
            this.txtRatio2 = new TextBox();
            this.txtRatio1 = new TextBox();
            this.txtPower4 = new TextBox();
            this.label34 = new Label();
            this.txtPower3 = new TextBox();
            this.label35 = new Label();
            this.txtPower2 = new TextBox();
            this.label36 = new Label();
            this.txtPower1 = new TextBox();
            this.label37 = new Label();
            this.label16 = new Label();
            this.label19 = new Label();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();

            this.label1.AutoSize = true;
            this.label1.Location = new Point(13, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(73, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "ユーザー名(&U)";
            this.toolTip.SetToolTip(this.label1, "ユーザ名は後から変更することはできません");

            this.txtName.Location = new Point(90, 12);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(254, 19);
            this.txtName.TabIndex = 1;
            this.txtName.Validating += new CancelEventHandler(this.txtName_Validating);

            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(128, 243);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 14;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);

            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(209, 243);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 15;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;

            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.txtHrZone5);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.txtHrZone4);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.txtHrZone3);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.txtHrZone2);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.txtHrZone1);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Location = new Point(12, 71);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(183, 157);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "心拍数 （不要な場合は0）";

            this.label14.AutoSize = true;
            this.label14.Location = new Point(110, 126);
            this.label14.Name = "label14";
            this.label14.Size = new Size(58, 12);
            this.label14.TabIndex = 14;
            this.label14.Text = "まで（高い）";

            this.label13.AutoSize = true;
            this.label13.Location = new Point(110, 101);
            this.label13.Name = "label13";
            this.label13.Size = new Size(24, 12);
            this.label13.TabIndex = 11;
            this.label13.Text = "まで";

            this.label12.AutoSize = true;
            this.label12.Location = new Point(110, 76);
            this.label12.Name = "label12";
            this.label12.Size = new Size(24, 12);
            this.label12.TabIndex = 8;
            this.label12.Text = "まで";

            this.label11.AutoSize = true;
            this.label11.Location = new Point(110, 51);
            this.label11.Name = "label11";
            this.label11.Size = new Size(24, 12);
            this.label11.TabIndex = 5;
            this.label11.Text = "まで";

            this.label10.AutoSize = true;
            this.label10.Location = new Point(110, 26);
            this.label10.Name = "label10";
            this.label10.Size = new Size(58, 12);
            this.label10.TabIndex = 2;
            this.label10.Text = "まで（低い）";

            this.txtHrZone5.Location = new Point(62, 123);
            this.txtHrZone5.Name = "txtHrZone5";
            this.txtHrZone5.Size = new Size(41, 19);
            this.txtHrZone5.TabIndex = 13;
            this.txtHrZone5.TextAlign = HorizontalAlignment.Right;
            this.txtHrZone5.Validating += new CancelEventHandler(this.txtHrZone_Validating);

            this.label9.AutoSize = true;
            this.label9.Location = new Point(16, 126);
            this.label9.Name = "label9";
            this.label9.Size = new Size(40, 12);
            this.label9.TabIndex = 12;
            this.label9.Text = "ゾーン5";

            this.txtHrZone4.Location = new Point(62, 98);
            this.txtHrZone4.Name = "txtHrZone4";
            this.txtHrZone4.Size = new Size(41, 19);
            this.txtHrZone4.TabIndex = 10;
            this.txtHrZone4.TextAlign = HorizontalAlignment.Right;
            this.txtHrZone4.Validating += new CancelEventHandler(this.txtHrZone_Validating);

            this.label8.AutoSize = true;
            this.label8.Location = new Point(16, 101);
            this.label8.Name = "label8";
            this.label8.Size = new Size(40, 12);
            this.label8.TabIndex = 9;
            this.label8.Text = "ゾーン4";

            this.txtHrZone3.Location = new Point(62, 73);
            this.txtHrZone3.Name = "txtHrZone3";
            this.txtHrZone3.Size = new Size(41, 19);
            this.txtHrZone3.TabIndex = 7;
            this.txtHrZone3.TextAlign = HorizontalAlignment.Right;
            this.txtHrZone3.Validating += new CancelEventHandler(this.txtHrZone_Validating);

            this.label6.AutoSize = true;
            this.label6.Location = new Point(16, 76);
            this.label6.Name = "label6";
            this.label6.Size = new Size(40, 12);
            this.label6.TabIndex = 6;
            this.label6.Text = "ゾーン3";

            this.txtHrZone2.Location = new Point(62, 48);
            this.txtHrZone2.Name = "txtHrZone2";
            this.txtHrZone2.Size = new Size(41, 19);
            this.txtHrZone2.TabIndex = 4;
            this.txtHrZone2.TextAlign = HorizontalAlignment.Right;
            this.txtHrZone2.Validating += new CancelEventHandler(this.txtHrZone_Validating);

            this.label7.AutoSize = true;
            this.label7.Location = new Point(16, 51);
            this.label7.Name = "label7";
            this.label7.Size = new Size(40, 12);
            this.label7.TabIndex = 3;
            this.label7.Text = "ゾーン2";

            this.txtHrZone1.Location = new Point(62, 23);
            this.txtHrZone1.Name = "txtHrZone1";
            this.txtHrZone1.Size = new Size(41, 19);
            this.txtHrZone1.TabIndex = 1;
            this.txtHrZone1.Text = "200";
            this.txtHrZone1.TextAlign = HorizontalAlignment.Right;
            this.txtHrZone1.Validating += new CancelEventHandler(this.txtHrZone_Validating);

            this.label4.AutoSize = true;
            this.label4.Location = new Point(16, 26);
            this.label4.Name = "label4";
            this.label4.Size = new Size(40, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "ゾーン1";

            this.txtFtp.Location = new Point(42, 37);
            this.txtFtp.Name = "txtFtp";
            this.txtFtp.Size = new Size(41, 19);
            this.txtFtp.TabIndex = 4;
            this.txtFtp.TextAlign = HorizontalAlignment.Right;
            this.toolTip.SetToolTip(this.txtFtp, "トレーニングデータインポート時のデフォルト値として使用されます（不明な場合は推定値）");
            this.txtFtp.Validating += new CancelEventHandler(this.txtFtp_Validating);

            this.btnRename.Location = new Point(350, 10);
            this.btnRename.Name = "btnRename";
            this.btnRename.Size = new Size(49, 23);
            this.btnRename.TabIndex = 2;
            this.btnRename.Text = "変更";
            this.toolTip.SetToolTip(this.btnRename, "ユーザ名の変更を許可します");
            this.btnRename.UseVisualStyleBackColor = true;
            this.btnRename.Click += new EventHandler(this.btnRename_Click);

            this.txtWeight.Location = new Point(165, 37);
            this.txtWeight.Name = "txtWeight";
            this.txtWeight.Size = new Size(47, 19);
            this.txtWeight.TabIndex = 7;
            this.txtWeight.TextAlign = HorizontalAlignment.Right;
            this.toolTip.SetToolTip(this.txtWeight, "トレーニングデータのデフォルト値として使用されます");
            this.txtWeight.Validating += new CancelEventHandler(this.txtWeight_Validating);

            this.txtFat.Location = new Point(297, 37);
            this.txtFat.Name = "txtFat";
            this.txtFat.Size = new Size(47, 19);
            this.txtFat.TabIndex = 10;
            this.txtFat.TextAlign = HorizontalAlignment.Right;
            this.toolTip.SetToolTip(this.txtFat, "トレーニングデータのデフォルト値として使用されます（不明な場合は空白または0）");
            this.txtFat.Validating += new CancelEventHandler(this.txtFat_Validating);

            this.label5.AutoSize = true;
            this.label5.Location = new Point(215, 40);
            this.label5.Name = "label5";
            this.label5.Size = new Size(17, 12);
            this.label5.TabIndex = 8;
            this.label5.Text = "kg";

            this.label15.AutoSize = true;
            this.label15.Location = new Point(116, 40);
            this.label15.Name = "label15";
            this.label15.Size = new Size(46, 12);
            this.label15.TabIndex = 6;
            this.label15.Text = "体重(&W)";

            this.label3.AutoSize = true;
            this.label3.Location = new Point(87, 40);
            this.label3.Name = "label3";
            this.label3.Size = new Size(14, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "W";

            this.label2.AutoSize = true;
            this.label2.Location = new Point(13, 40);
            this.label2.Name = "label2";
            this.label2.Size = new Size(26, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "FTP";

            this.groupBox3.Controls.Add(this.label17);
            this.groupBox3.Controls.Add(this.label18);
            this.groupBox3.Controls.Add(this.txtRatio4);
            this.groupBox3.Controls.Add(this.txtRatio3);
            this.groupBox3.Controls.Add(this.txtRatio2);
            this.groupBox3.Controls.Add(this.txtRatio1);
            this.groupBox3.Controls.Add(this.txtPower4);
            this.groupBox3.Controls.Add(this.label34);
            this.groupBox3.Controls.Add(this.txtPower3);
            this.groupBox3.Controls.Add(this.label35);
            this.groupBox3.Controls.Add(this.txtPower2);
            this.groupBox3.Controls.Add(this.label36);
            this.groupBox3.Controls.Add(this.txtPower1);
            this.groupBox3.Controls.Add(this.label37);
            this.groupBox3.Location = new Point(213, 71);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(187, 157);
            this.groupBox3.TabIndex = 13;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "パワープロファイル";

            this.label17.AutoSize = true;
            this.label17.Location = new Point(120, 24);
            this.label17.Name = "label17";
            this.label17.Size = new Size(51, 12);
            this.label17.TabIndex = 1;
            this.label17.Text = "パワー(W)";

            this.label18.AutoSize = true;
            this.label18.Location = new Point(61, 24);
            this.label18.Name = "label18";
            this.label18.Size = new Size(32, 12);
            this.label18.TabIndex = 0;
            this.label18.Text = "W/kg";

            this.txtRatio4.Location = new Point(63, 114);
            this.txtRatio4.Name = "txtRatio4";
            this.txtRatio4.Size = new Size(41, 19);
            this.txtRatio4.TabIndex = 16;
            this.txtRatio4.TabStop = false;
            this.txtRatio4.Tag = "3";
            this.txtRatio4.TextAlign = HorizontalAlignment.Right;
            this.txtRatio4.Validating += new CancelEventHandler(this.txtRatio_Validating);

            this.txtRatio3.Location = new Point(63, 89);
            this.txtRatio3.Name = "txtRatio3";
            this.txtRatio3.Size = new Size(41, 19);
            this.txtRatio3.TabIndex = 12;
            this.txtRatio3.TabStop = false;
            this.txtRatio3.Tag = "2";
            this.txtRatio3.TextAlign = HorizontalAlignment.Right;
            this.txtRatio3.Validating += new CancelEventHandler(this.txtRatio_Validating);

            this.txtRatio2.Location = new Point(63, 64);
            this.txtRatio2.Name = "txtRatio2";
            this.txtRatio2.Size = new Size(41, 19);
            this.txtRatio2.TabIndex = 8;
            this.txtRatio2.TabStop = false;
            this.txtRatio2.Tag = "1";
            this.txtRatio2.TextAlign = HorizontalAlignment.Right;
            this.txtRatio2.Validating += new CancelEventHandler(this.txtRatio_Validating);

            this.txtRatio1.Location = new Point(63, 39);
            this.txtRatio1.Name = "txtRatio1";
            this.txtRatio1.Size = new Size(41, 19);
            this.txtRatio1.TabIndex = 4;
            this.txtRatio1.TabStop = false;
            this.txtRatio1.Tag = "0";
            this.txtRatio1.TextAlign = HorizontalAlignment.Right;
            this.txtRatio1.Validating += new CancelEventHandler(this.txtRatio_Validating);

            this.txtPower4.Location = new Point(122, 114);
            this.txtPower4.Name = "txtPower4";
            this.txtPower4.ReadOnly = true;
            this.txtPower4.Size = new Size(41, 19);
            this.txtPower4.TabIndex = 17;
            this.txtPower4.Tag = "3";
            this.txtPower4.TextAlign = HorizontalAlignment.Right;

            this.label34.AutoSize = true;
            this.label34.Location = new Point(15, 117);
            this.label34.Name = "label34";
            this.label34.Size = new Size(41, 12);
            this.label34.TabIndex = 15;
            this.label34.Text = "60分間";

            this.txtPower3.Location = new Point(122, 89);
            this.txtPower3.Name = "txtPower3";
            this.txtPower3.ReadOnly = true;
            this.txtPower3.Size = new Size(41, 19);
            this.txtPower3.TabIndex = 13;
            this.txtPower3.Tag = "2";
            this.txtPower3.TextAlign = HorizontalAlignment.Right;

            this.label35.AutoSize = true;
            this.label35.Location = new Point(15, 92);
            this.label35.Name = "label35";
            this.label35.Size = new Size(35, 12);
            this.label35.TabIndex = 11;
            this.label35.Text = "5分間";

            this.txtPower2.Location = new Point(122, 64);
            this.txtPower2.Name = "txtPower2";
            this.txtPower2.ReadOnly = true;
            this.txtPower2.Size = new Size(41, 19);
            this.txtPower2.TabIndex = 9;
            this.txtPower2.Tag = "1";
            this.txtPower2.TextAlign = HorizontalAlignment.Right;

            this.label36.AutoSize = true;
            this.label36.Location = new Point(15, 67);
            this.label36.Name = "label36";
            this.label36.Size = new Size(35, 12);
            this.label36.TabIndex = 7;
            this.label36.Text = "1分間";

            this.txtPower1.Location = new Point(122, 39);
            this.txtPower1.Name = "txtPower1";
            this.txtPower1.ReadOnly = true;
            this.txtPower1.Size = new Size(41, 19);
            this.txtPower1.TabIndex = 5;
            this.txtPower1.Tag = "0";
            this.txtPower1.TextAlign = HorizontalAlignment.Right;

            this.label37.AutoSize = true;
            this.label37.Location = new Point(15, 42);
            this.label37.Name = "label37";
            this.label37.Size = new Size(35, 12);
            this.label37.TabIndex = 3;
            this.label37.Text = "5秒間";

            this.label16.AutoSize = true;
            this.label16.Location = new Point(347, 40);
            this.label16.Name = "label16";
            this.label16.Size = new Size(11, 12);
            this.label16.TabIndex = 11;
            this.label16.Text = "%";

            this.label19.AutoSize = true;
            this.label19.Location = new Point(238, 40);
            this.label19.Name = "label19";
            this.label19.Size = new Size(56, 12);
            this.label19.TabIndex = 9;
            this.label19.Text = "体脂肪(&F)";

            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(412, 275);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.txtFat);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.btnRename);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtFtp);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtWeight);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "UserInfoForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ユーザ情報";
            this.Load += new EventHandler(this.UserInfoForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
