/*
 * A dialog for two settings: whether the calendar serves as the data list, and the power value in
 * watts below which power is treated as invalid. Load copies the dialog's Option into the
 * controls. OK validates the watt box and writes both values back, while Cancel skips validation
 * and leaves Option unchanged.
 */
namespace MorePower
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class OptionForm : Form
    {
        private IContainer components = null;
        private CheckBox chkUseCalendarAsDataList;
        private Label label1;
        private TextBox txtInvalidWatt;
        private Label label2;
        private Button btnOk;
        private Button btnCancel;

        private Option option = new Option();

        public OptionForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The dialog's own Option. The caller copies the settings in before showing and takes
        /// them back after OK; only OK writes the controls into it.
        /// </summary>
        public Option Option
        {
            get { return option; }
        }

        private void OptionForm_Load(object sender, EventArgs e)
        {
            this.chkUseCalendarAsDataList.Checked = option.UseCalendarAsDataList;
            this.txtInvalidWatt.Text = option.InvalidWatt.ToString();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // ValidateChildren runs the watt box's Validating handler. On failure, setting the
            // result to None keeps the dialog open despite the OK button's DialogResult.
            if (!this.ValidateChildren())
            {
                this.DialogResult = DialogResult.None;
                return;
            }
            option.UseCalendarAsDataList = this.chkUseCalendarAsDataList.Checked;
            // Validation has just accepted this text as a positive integer.
            option.InvalidWatt = int.Parse(this.txtInvalidWatt.Text);
        }

        private void txtInvalidWatt_Validating(object sender, CancelEventArgs e)
        {
            int value;
            // Rejects text that is not an integer, and rejects 0 or negatives: "abc" and "0" fail,
            // while "250" passes. Cancelling keeps the focus in the box.
            if (!int.TryParse(this.txtInvalidWatt.Text, out value) || value <= 0)
            {
                MessageBox.Show("無効なパワー値の閾値が正しくありません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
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
        /// The Cancel button does not cause validation, so it closes the dialog even when the watt
        /// box holds bad text.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkUseCalendarAsDataList = new CheckBox();
            this.label1 = new Label();
            this.txtInvalidWatt = new TextBox();
            this.label2 = new Label();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // chkUseCalendarAsDataList
            // 
            this.chkUseCalendarAsDataList.AutoSize = true;
            this.chkUseCalendarAsDataList.Location = new Point(14, 12);
            this.chkUseCalendarAsDataList.Name = "chkUseCalendarAsDataList";
            this.chkUseCalendarAsDataList.Size = new Size(230, 16);
            this.chkUseCalendarAsDataList.TabIndex = 0;
            this.chkUseCalendarAsDataList.Text = "カレンダーをデータ一覧として使用する(&C)";
            this.chkUseCalendarAsDataList.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 41);
            this.label1.Name = "label1";
            this.label1.Size = new Size(131, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "無効なパワー値の閾値(&W)";
            // 
            // txtInvalidWatt
            // 
            this.txtInvalidWatt.Location = new Point(149, 38);
            this.txtInvalidWatt.Name = "txtInvalidWatt";
            this.txtInvalidWatt.Size = new Size(47, 19);
            this.txtInvalidWatt.TabIndex = 2;
            this.txtInvalidWatt.TextAlign = HorizontalAlignment.Right;
            this.txtInvalidWatt.Validating += new CancelEventHandler(this.txtInvalidWatt_Validating);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(199, 41);
            this.label2.Name = "label2";
            this.label2.Size = new Size(14, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "W";
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(60, 75);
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
            this.btnCancel.Location = new Point(141, 75);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // OptionForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(276, 110);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtInvalidWatt);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chkUseCalendarAsDataList);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "OptionForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "オプション設定";
            this.Load += new EventHandler(this.OptionForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
