/*
 * Edits the memo of the day held by the data passed to the constructor, in a modal dialog. Load
 * fills the date label and the memo box from that data. Only the OK click writes back to it.
 */
namespace MorePower
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Edits one day's memo. OK writes the box into data.Memo; Cancel leaves it untouched.
    /// </summary>
    public class CalendarDataForm : Form
    {
        private IContainer components = null;
        private Label lblDate;
        private TextBox txtMemo;
        private Button btnOk;
        private Button btnCancel;

        private CalendarData data;

        public CalendarDataForm(CalendarData data)
        {
            InitializeComponent();
            this.data = data;
        }

        private void CalendarDataForm_Load(object sender, EventArgs e)
        {
            // The label reads year年month月day日 followed by the weekday text from
            // Calendar.DayOfWeekString in parentheses.
            this.lblDate.Text = String.Format("{0}年{1}月{2}日 ({3})",
                data.Date.Year, data.Date.Month, data.Date.Day, Calendar.DayOfWeekString(data.Date.DayOfWeek));
            this.txtMemo.Text = data.Memo;
            // Puts the caret after the last character with nothing selected, so typing adds to the
            // existing memo instead of replacing selected text.
            this.txtMemo.Select(this.txtMemo.TextLength, 0);
        }

        /// <summary>
        /// Enter also lands here, because btnOk is the AcceptButton. btnOk's DialogResult of OK
        /// then closes the dialog.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // An empty memo is allowed: it removes the day's memo when the calendar is saved.
            data.Memo = this.txtMemo.Text;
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
            this.lblDate = new Label();
            this.txtMemo = new TextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblDate
            // 
            this.lblDate.AutoSize = true;
            this.lblDate.Location = new Point(12, 9);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new Size(0, 12);
            this.lblDate.TabIndex = 0;
            // 
            // txtMemo
            // 
            this.txtMemo.AcceptsReturn = true;
            this.txtMemo.Location = new Point(12, 28);
            this.txtMemo.Multiline = true;
            this.txtMemo.Name = "txtMemo";
            this.txtMemo.ScrollBars = ScrollBars.Vertical;
            this.txtMemo.Size = new Size(360, 150);
            this.txtMemo.TabIndex = 1;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(216, 188);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(297, 188);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // CalendarDataForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(384, 223);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtMemo);
            this.Controls.Add(this.lblDate);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "CalendarDataForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "メモ";
            this.Load += new EventHandler(this.CalendarDataForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
