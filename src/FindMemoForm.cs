/*
 * A search dialog for memo text and direction. The caller sets FindString and NextDir, then shows
 * the form. Load copies both values into the text box and radio buttons. Only the OK button copies
 * the edited values back, and it also closes the dialog with OK.
 */
namespace MorePower
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class FindMemoForm : Form
    {
        private IContainer components = null;
        private Label label1;
        private TextBox txtFind;
        private RadioButton optNext;
        private RadioButton optPrev;
        private Button btnOk;
        private Button btnCancel;

        private string findString;
        /// <summary>
        /// Downward until the caller sets otherwise.
        /// </summary>
        private bool nextDir = true;

        public FindMemoForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The text to look for in the memos; null is shown as an empty box.
        /// </summary>
        public string FindString
        {
            get { return findString; }
            set { findString = value; }
        }

        /// <summary>
        /// True searches downward, false upward.
        /// </summary>
        public bool NextDir
        {
            get { return nextDir; }
            set { nextDir = value; }
        }

        private void FindMemoForm_Load(object sender, EventArgs e)
        {
            this.txtFind.Text = findString ?? "";
            // The previous search is selected so that typing replaces it.
            this.txtFind.SelectAll();
            optNext.Checked = nextDir;
            optPrev.Checked = !nextDir;
        }

        /// <summary>
        /// Results are copied back only through OK; Cancel keeps the values set before showing.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            this.findString = this.txtFind.Text;
            this.nextDir = optNext.Checked;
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
            this.txtFind = new TextBox();
            this.optNext = new RadioButton();
            this.optPrev = new RadioButton();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(77, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "検索文字列(&F)";
            // 
            // txtFind
            // 
            this.txtFind.Location = new Point(95, 6);
            this.txtFind.Name = "txtFind";
            this.txtFind.Size = new Size(218, 19);
            this.txtFind.TabIndex = 1;
            // 
            // optNext
            // 
            this.optNext.AutoSize = true;
            this.optNext.Location = new Point(95, 32);
            this.optNext.Name = "optNext";
            this.optNext.Size = new Size(59, 16);
            this.optNext.TabIndex = 2;
            this.optNext.TabStop = true;
            this.optNext.Text = "下方向";
            this.optNext.UseVisualStyleBackColor = true;
            // 
            // optPrev
            // 
            this.optPrev.AutoSize = true;
            this.optPrev.Location = new Point(160, 32);
            this.optPrev.Name = "optPrev";
            this.optPrev.Size = new Size(59, 16);
            this.optPrev.TabIndex = 3;
            this.optPrev.TabStop = true;
            this.optPrev.Text = "上方向";
            this.optPrev.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(86, 57);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "検索";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(167, 57);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FindMemoForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(327, 89);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.optPrev);
            this.Controls.Add(this.optNext);
            this.Controls.Add(this.txtFind);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FindMemoForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "検索";
            this.Load += new EventHandler(this.FindMemoForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
