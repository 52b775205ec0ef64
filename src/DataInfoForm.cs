/*
 * Collects a ride's date, name, FTP, weight, body fat and compress choice. The caller sets the
 * properties before showing the dialog, and Load copies them into the controls. The Validating
 * handlers reject bad entries, and btnOk_Click copies the controls back into the fields only when
 * every control validates. With edit true the date box is locked, its value is never read back,
 * and the check for an existing date is skipped. The user object supplies both the name list and
 * that date check.
 */
namespace MorePower
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Ride information, shown on import (edit = false) and when a stored ride is edited
    /// (edit = true).
    /// </summary>
    public class DataInfoForm : Form
    {
        private IContainer components = null;
        private Label label1;
        private DateTimePicker dtpDate;
        private Label label2;
        private ComboBox cmbName;
        private Label label3;
        private TextBox txtFtp;
        private Label label4;
        private Label label5;
        private TextBox txtWeight;
        private Label label6;
        private Label label7;
        private TextBox txtFat;
        private Label label8;
        private CheckBox chkCompress;
        private Button btnOk;
        private Button btnCancel;

        private User user;
        private bool edit;

        /// <summary>
        /// Defaults to now. Load replaces any value below the picker's MinDate.
        /// </summary>
        private DateTime date = DateTime.Now;
        private string dataName = "";
        private int ftp;
        private double weight;
        private double fat;
        private bool compress;
        /// <summary>
        /// Starts true, so the compress box stays editable unless the caller clears it.
        /// </summary>
        private bool enableCompress = true;

        public DataInfoForm(User user, bool edit)
        {
            InitializeComponent();
            this.user = user;
            this.edit = edit;
        }

        /// <summary>
        /// Read back only on import. When editing, the stored file is named from the date, so the
        /// box is locked and Date keeps the value set before showing.
        /// </summary>
        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        public string DataName
        {
            get { return dataName; }
            set { dataName = value; }
        }

        public int Ftp
        {
            get { return ftp; }
            set { ftp = value; }
        }

        public double Weight
        {
            get { return weight; }
            set { weight = value; }
        }

        public double Fat
        {
            get { return fat; }
            set { fat = value; }
        }

        public bool Compress
        {
            get { return compress; }
            set { compress = value; }
        }

        /// <summary>
        /// False locks the compress box; it then keeps the value Compress gave it (FIT imports).
        /// </summary>
        public bool EnableCompress
        {
            get { return enableCompress; }
            set { enableCompress = value; }
        }

        private void DataInfoForm_Load(object sender, EventArgs e)
        {
            // A PowerAgent CSV holds no date, and the picker refuses DateTime's default: such a ride starts at now
            // (whole seconds, as the stored file name and the saved date are).
            this.dtpDate.Value = (date < this.dtpDate.MinDate) ? DateTime.Today.AddSeconds((int)DateTime.Now.TimeOfDay.TotalSeconds) : date;
            this.dtpDate.Enabled = !edit;

            // The most recent distinct names, newest first.
            this.cmbName.Items.AddRange(user.GetSamplingDataNames(30).ToArray());
            // The combo box keeps its default editable style, so a name not in the list can be
            // typed. A null name shows as an empty box.
            this.cmbName.Text = dataName ?? "";

            // ToString and the Parse calls in btnOk_Click both use the current culture, so the
            // shown text reads back as the same number.
            this.txtFtp.Text = ftp.ToString();
            this.txtWeight.Text = weight.ToString();
            // A body fat of zero means not known and is shown as an empty box.
            this.txtFat.Text = (fat > 0) ? fat.ToString() : "";

            this.chkCompress.Checked = compress;
            this.chkCompress.Enabled = enableCompress;
        }

        /// <summary>
        /// Values are copied only on OK, so Cancel leaves every property as it was set.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Boxes the user never entered are checked here as well: on import the parsed date is
            // usually left as it is, and the caller's FTP may already be 0.
            if (!this.ValidateChildren())
            {
                // Setting None cancels the close that btnOk's DialogResult of OK would cause. The
                // dialog stays open and no field changes.
                this.DialogResult = DialogResult.None;
                return;
            }

            if (!edit)
            {
                this.date = this.dtpDate.Value;
            }
            this.dataName = this.cmbName.Text;
            // The Validating handlers have already accepted this text with TryParse, so the Parse
            // calls here do not fail.
            this.ftp = int.Parse(this.txtFtp.Text);
            this.weight = double.Parse(this.txtWeight.Text);
            this.fat = string.IsNullOrWhiteSpace(this.txtFat.Text) ? 0 : double.Parse(this.txtFat.Text);
            this.compress = this.chkCompress.Checked;
        }

        private void dtpDate_Validating(object sender, CancelEventArgs e)
        {
            // The stored file is named from the date, so an import onto a date the user already
            // has would overwrite that ride's file before AddData refuses the ride.
            if (!edit && user.IsDataExists(this.dtpDate.Value))
            {
                MessageBox.Show("同じ日時のデータが既に存在しています", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }

        private void txtFtp_Validating(object sender, CancelEventArgs e)
        {
            int value;
            // FTP must be a whole number above zero. "0", "-5" and "250.5" are all rejected.
            if (!int.TryParse(this.txtFtp.Text, out value) || value <= 0)
            {
                MessageBox.Show("FTPが無効な値です", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }

        private void txtWeight_Validating(object sender, CancelEventArgs e)
        {
            double value;
            // Zero is accepted for weight, and decimals are allowed. Only text that does not parse
            // or a negative value is refused.
            if (!double.TryParse(this.txtWeight.Text, out value) || value < 0)
            {
                MessageBox.Show("体重が無効な値です", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }

        private void txtFat_Validating(object sender, CancelEventArgs e)
        {
            // An empty box is allowed and stored as 0.
            if (string.IsNullOrWhiteSpace(this.txtFat.Text))
            {
                return;
            }
            double value;
            // There is no upper bound, so 120 passes. Only text that does not parse or a negative
            // value is refused.
            if (!double.TryParse(this.txtFat.Text, out value) || value < 0)
            {
                MessageBox.Show("体脂肪が無効な値です", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Cancel has CausesValidation off, so it closes even while a box holds an invalid value.
        /// Each label's TabIndex comes just before its control, so a label's &amp; mnemonic moves
        /// focus to the control that follows it.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.dtpDate = new DateTimePicker();
            this.label2 = new Label();
            this.cmbName = new ComboBox();
            this.label3 = new Label();
            this.txtFtp = new TextBox();
            this.label4 = new Label();
            this.label5 = new Label();
            this.txtWeight = new TextBox();
            this.label6 = new Label();
            this.label7 = new Label();
            this.txtFat = new TextBox();
            this.label8 = new Label();
            this.chkCompress = new CheckBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(46, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "日時(&D)";
            // 
            // dtpDate
            // 
            this.dtpDate.CustomFormat = "yyyy/MM/dd HH:mm:ss";
            this.dtpDate.Format = DateTimePickerFormat.Custom;
            this.dtpDate.Location = new Point(84, 12);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new Size(150, 19);
            this.dtpDate.TabIndex = 1;
            this.dtpDate.Validating += new CancelEventHandler(this.dtpDate_Validating);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 41);
            this.label2.Name = "label2";
            this.label2.Size = new Size(66, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "データ名(&N)";
            // 
            // cmbName
            // 
            this.cmbName.FormattingEnabled = true;
            this.cmbName.Location = new Point(84, 38);
            this.cmbName.Name = "cmbName";
            this.cmbName.Size = new Size(230, 20);
            this.cmbName.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 67);
            this.label3.Name = "label3";
            this.label3.Size = new Size(26, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "FTP";
            // 
            // txtFtp
            // 
            this.txtFtp.Location = new Point(84, 64);
            this.txtFtp.Name = "txtFtp";
            this.txtFtp.Size = new Size(47, 19);
            this.txtFtp.TabIndex = 5;
            this.txtFtp.TextAlign = HorizontalAlignment.Right;
            this.txtFtp.Validating += new CancelEventHandler(this.txtFtp_Validating);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(134, 67);
            this.label4.Name = "label4";
            this.label4.Size = new Size(14, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "W";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(12, 93);
            this.label5.Name = "label5";
            this.label5.Size = new Size(46, 12);
            this.label5.TabIndex = 7;
            this.label5.Text = "体重(&W)";
            // 
            // txtWeight
            // 
            this.txtWeight.Location = new Point(84, 90);
            this.txtWeight.Name = "txtWeight";
            this.txtWeight.Size = new Size(47, 19);
            this.txtWeight.TabIndex = 8;
            this.txtWeight.TextAlign = HorizontalAlignment.Right;
            this.txtWeight.Validating += new CancelEventHandler(this.txtWeight_Validating);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(134, 93);
            this.label6.Name = "label6";
            this.label6.Size = new Size(17, 12);
            this.label6.TabIndex = 9;
            this.label6.Text = "kg";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(12, 119);
            this.label7.Name = "label7";
            this.label7.Size = new Size(56, 12);
            this.label7.TabIndex = 10;
            this.label7.Text = "体脂肪(&F)";
            // 
            // txtFat
            // 
            this.txtFat.Location = new Point(84, 116);
            this.txtFat.Name = "txtFat";
            this.txtFat.Size = new Size(47, 19);
            this.txtFat.TabIndex = 11;
            this.txtFat.TextAlign = HorizontalAlignment.Right;
            this.txtFat.Validating += new CancelEventHandler(this.txtFat_Validating);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(134, 119);
            this.label8.Name = "label8";
            this.label8.Size = new Size(11, 12);
            this.label8.TabIndex = 12;
            this.label8.Text = "%";
            // 
            // chkCompress
            // 
            this.chkCompress.AutoSize = true;
            this.chkCompress.Location = new Point(84, 143);
            this.chkCompress.Name = "chkCompress";
            this.chkCompress.Size = new Size(163, 16);
            this.chkCompress.TabIndex = 13;
            this.chkCompress.Text = "データを圧縮して保存する(&C)";
            this.chkCompress.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(87, 173);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 14;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(168, 173);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 15;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // DataInfoForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(330, 208);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.chkCompress);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.txtFat);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtWeight);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtFtp);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmbName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dtpDate);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "DataInfoForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "データ情報";
            this.Load += new EventHandler(this.DataInfoForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
