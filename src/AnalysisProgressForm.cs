using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MorePower
{
    /// <summary>
    /// Modal progress of an analysis. Once shown it runs the manager on every ride in turn and
    /// closes itself, so the caller can read the results as soon as ShowDialog returns.
    /// </summary>
    public class AnalysisProgressForm : Form
    {
        private IContainer components = null;
        private Label lblData;
        private ProgressBar progressBar;
        private AnalysisManager manager;
        private IList<SamplingData> rides;

        public AnalysisProgressForm(AnalysisManager manager, IList<SamplingData> rides)
        {
            InitializeComponent();
            this.manager = manager;
            this.rides = rides;
        }

        /// <summary>
        /// Runs on the UI thread: the manager and the rides are not shared with another thread.
        /// The form closes even when a ride throws, so the dialog never stays open.
        /// </summary>
        private void AnalysisProgressForm_Shown(object sender, EventArgs e)
        {
            try
            {
                progressBar.Minimum = 0;
                progressBar.Maximum = Math.Max(rides.Count, 1);
                progressBar.Value = 0;
                for (int i = 0; i < rides.Count; i++)
                {
                    SamplingData data = rides[i];
                    lblData.Text = string.Format("{0} {1} ({2}/{3})", SamplingData.FormatDateTime(data.Date), data.Name, i + 1, rides.Count);
                    Update();

                    manager.Analyze(data);

                    progressBar.Value = i + 1;
                    progressBar.Update();
                }
            }
            finally
            {
                DialogResult = DialogResult.OK;
                Close();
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
            this.lblData = new Label();
            this.progressBar = new ProgressBar();
            this.SuspendLayout();
            // 
            // lblData
            // 
            this.lblData.AutoEllipsis = true;
            this.lblData.Location = new Point(12, 12);
            this.lblData.Name = "lblData";
            this.lblData.Size = new Size(360, 12);
            this.lblData.TabIndex = 0;
            this.lblData.Text = "";
            // 
            // progressBar
            // 
            this.progressBar.Location = new Point(12, 32);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(360, 20);
            this.progressBar.TabIndex = 1;
            // 
            // AnalysisProgressForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(384, 64);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblData);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "AnalysisProgressForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "分析中";
            this.Shown += new EventHandler(this.AnalysisProgressForm_Shown);
            this.ResumeLayout(false);
        }
    }
}
