/*
 * A search dialog that asks for a data name and a direction. On Load, the combo box is filled with
 * the names from user.GetSamplingDataNameWords() and preset from DataName and DownDir. Pressing OK
 * copies the entries back into those properties, which the caller reads once the dialog returns.
 */
namespace MorePower
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class FindDataForm : Form
    {
        private Label label1;
        private ComboBox cmbName;
        private Button btnCancel;
        private Button btnOk;
        private RadioButton optNext;
        private RadioButton optPrev;
        private IContainer components;
        private User user;

        private string dataName;
        private bool downDir = true;

        public string DataName
        {
            get { return dataName; }
            set { dataName = value; }
        }

        public bool DownDir
        {
            get { return downDir; }
            set { downDir = value; }
        }

        public FindDataForm(User user)
        {
            InitializeComponent();
            this.user = user;
        }

        private void FindDataForm_Load(object sender, EventArgs e)
        {
            this.cmbName.Items.AddRange(user.GetSamplingDataNameWords().ToArray());

            if (String.IsNullOrEmpty(dataName))
            {
                cmbName.Text = "";
            }
            else
            {
                this.cmbName.Text = dataName;
            }
            // Exactly one of the two option buttons starts checked, based on DownDir.
            optNext.Checked = downDir;
            optPrev.Checked = !downDir;
        }

        /// <summary>
        /// Runs before the dialog closes with OK. Cancel skips this, so the properties keep the
        /// values the caller set.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            this.dataName = cmbName.Text;
            this.downDir = optNext.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cmbName = new System.Windows.Forms.ComboBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.optNext = new System.Windows.Forms.RadioButton();
            this.optPrev = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(45, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "データ名";
            // 
            // cmbName
            // 
            this.cmbName.FormattingEnabled = true;
            this.cmbName.Location = new System.Drawing.Point(63, 6);
            this.cmbName.Name = "cmbName";
            this.cmbName.Size = new System.Drawing.Size(218, 20);
            this.cmbName.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(151, 57);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(70, 57);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "検索";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // optNext
            // 
            this.optNext.AutoSize = true;
            this.optNext.Location = new System.Drawing.Point(63, 32);
            this.optNext.Name = "optNext";
            this.optNext.Size = new System.Drawing.Size(59, 16);
            this.optNext.TabIndex = 2;
            this.optNext.TabStop = true;
            this.optNext.Text = "下方向";
            this.optNext.UseVisualStyleBackColor = true;
            // 
            // optPrev
            // 
            this.optPrev.AutoSize = true;
            this.optPrev.Location = new System.Drawing.Point(128, 32);
            this.optPrev.Name = "optPrev";
            this.optPrev.Size = new System.Drawing.Size(59, 16);
            this.optPrev.TabIndex = 3;
            this.optPrev.TabStop = true;
            this.optPrev.Text = "上方向";
            this.optPrev.UseVisualStyleBackColor = true;
            // 
            // FindDataForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(295, 89);
            this.Controls.Add(this.optPrev);
            this.Controls.Add(this.optNext);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.cmbName);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FindDataForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "検索";
            this.Load += new System.EventHandler(this.FindDataForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
