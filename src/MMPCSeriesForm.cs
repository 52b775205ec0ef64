/*
 * A small dialog asks for a name and a line colour, preset to an empty name and orange. A caller
 * can set DataName and Color before showing it and read them back after it closes. Load copies the
 * properties into the controls, the colour button updates Color and its swatch at once, and OK
 * copies the text into DataName.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MorePower
{
    public class MMPCSeriesForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private TextBox txtName;
        private Button btnColor;
        private Label lblColor;
        private ColorDialog colorDialog;
        private Button btnOk;
        private Button btnCancel;

        public MMPCSeriesForm()
        {
            InitializeComponent();
            this.DataName = "";
            this.Color = Color.Orange;
        }

        public string DataName{get;set;}

        public Color Color{get;set;}

        private void MMPCSeriesForm_Load(object sender, EventArgs e)
        {
            this.txtName.Text = this.DataName;
            this.lblColor.BackColor = this.Color;
        }

        private void btnColor_Click(object sender, EventArgs e)
        {
            this.colorDialog.Color = this.Color;
            if (this.colorDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            this.Color = this.colorDialog.Color;
            this.lblColor.BackColor = this.Color;
        }

        /// <summary>
        /// DataName changes only through OK. Color already changed when the colour dialog was
        /// accepted, even if this form is then cancelled.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            this.DataName = this.txtName.Text;
        }

        /// <summary>
        /// An empty name cancels validation and keeps focus there. Cancel has CausesValidation off,
        /// so it can still close the form.
        /// </summary>
        private void txtName_Validating(object sender, CancelEventArgs e)
        {
            if (this.txtName.Text.Length <= 0)
            {
                MessageBox.Show("分析データに名前を付ける必要があります", "グラフ追加",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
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
            this.txtName = new TextBox();
            this.btnColor = new Button();
            this.lblColor = new Label();
            this.colorDialog = new ColorDialog();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new Size(85, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "分析データ名(&N)";
            // 
            // txtName
            // 
            this.txtName.Location = new Point(103, 9);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(241, 19);
            this.txtName.TabIndex = 1;
            this.txtName.Validating += new CancelEventHandler(this.txtName_Validating);
            // 
            // btnColor
            // 
            this.btnColor.Location = new Point(162, 34);
            this.btnColor.Name = "btnColor";
            this.btnColor.Size = new Size(75, 23);
            this.btnColor.TabIndex = 3;
            this.btnColor.Text = "線の色...";
            this.btnColor.UseVisualStyleBackColor = true;
            this.btnColor.Click += new EventHandler(this.btnColor_Click);
            // 
            // lblColor
            // 
            this.lblColor.BorderStyle = BorderStyle.FixedSingle;
            this.lblColor.Location = new Point(103, 38);
            this.lblColor.Name = "lblColor";
            this.lblColor.Size = new Size(53, 12);
            this.lblColor.TabIndex = 2;
            // 
            // colorDialog
            // 
            this.colorDialog.Color = Color.Orange;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(100, 80);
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
            this.btnCancel.Location = new Point(181, 80);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // MMPCSeriesForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(356, 115);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblColor);
            this.Controls.Add(this.btnColor);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "MMPCSeriesForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "平均最大パワー曲線の追加";
            this.Load += new EventHandler(this.MMPCSeriesForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
