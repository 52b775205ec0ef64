/*
 * Asks for a start day and an end day in two date pickers. The caller may preset StartDate and
 * EndDate, both of which default to today, and Load puts them into the pickers. OK stores the
 * picked values with their time of day cut off, after checking that the start is not after the
 * end. Cancel leaves both properties as they were set.
 */
namespace MorePower
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Asks for a range of days, both ends included (calendar export and import).
    /// </summary>
    public class DateRangeForm : Form
    {
        private IContainer components = null;
        private Label label1;
        private DateTimePicker dtpStart;
        private Label label2;
        private DateTimePicker dtpEnd;
        private Button btnOk;
        private Button btnCancel;

        private DateTime startDate = DateTime.Today;
        private DateTime endDate = DateTime.Today;

        public DateRangeForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The caption, e.g. 「エクスポート」.
        /// </summary>
        public string Title
        {
            // Write-only. It replaces the caption 範囲指定 that InitializeComponent sets.
            set { this.Text = value; }
        }

        public DateTime StartDate
        {
            get { return startDate; }
            set { startDate = value; }
        }

        public DateTime EndDate
        {
            get { return endDate; }
            set { endDate = value; }
        }

        private void DateRangeForm_Load(object sender, EventArgs e)
        {
            this.dtpStart.Value = startDate;
            this.dtpEnd.Value = endDate;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The range is checked here too, since a start moved past the end is only caught by
            // the end box.
            if (!this.ValidateChildren())
            {
                this.DialogResult = DialogResult.None;
                return;
            }
            // Date drops any time of day the picker carries, such as one from a preset value.
            // Callers therefore always get midnight values.
            this.startDate = this.dtpStart.Value.Date;
            this.endDate = this.dtpEnd.Value.Date;
        }

        private void dtpEnd_Validating(object sender, CancelEventArgs e)
        {
            // Only the days are compared, and equal days pass, so a range of a single day is
            // allowed.
            if (this.dtpStart.Value.Date > this.dtpEnd.Value.Date)
            {
                MessageBox.Show("開始日が終了日より後になっています", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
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

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.dtpStart = new DateTimePicker();
            this.label2 = new Label();
            this.dtpEnd = new DateTimePicker();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(59, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "開始日(&S)";
            // 
            // dtpStart
            // 
            this.dtpStart.Format = DateTimePickerFormat.Short;
            this.dtpStart.Location = new Point(77, 12);
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.Size = new Size(110, 19);
            this.dtpStart.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 41);
            this.label2.Name = "label2";
            this.label2.Size = new Size(59, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "終了日(&E)";
            // 
            // dtpEnd
            // 
            this.dtpEnd.Format = DateTimePickerFormat.Short;
            this.dtpEnd.Location = new Point(77, 38);
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.Size = new Size(110, 19);
            this.dtpEnd.TabIndex = 3;
            this.dtpEnd.Validating += new CancelEventHandler(this.dtpEnd_Validating);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(31, 75);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(112, 75);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // DateRangeForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(218, 110);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.dtpEnd);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dtpStart);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "DateRangeForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "範囲指定";
            this.Load += new EventHandler(this.DateRangeForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
