/*
 * A dialog for choosing one .fit activity file from a Garmin device. Load adds every ready drive
 * with an activities folder to the device box and selects the first. Selecting a drive, whether at
 * load or from Browse, refills the file list through SetFileList. OK, or a double-click, stores
 * the selected file's full path in Path.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MorePower
{
    /// <summary>
    /// Picks one activity on a Garmin Edge 500. The device connects as USB mass storage and keeps
    /// its rides in Garmin\Activities\*.fit under its root.
    /// </summary>
    public class GarminDeviceForm : Form
    {
        private IContainer components = null;
        private Label label1;
        private ComboBox cmbDevice;
        private Button btnBrowse;
        private ListView lvFile;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private FolderBrowserDialog folderBrowserDialog;
        private Button btnOk;
        private Button btnCancel;

        private string path = "";

        public GarminDeviceForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Full path of the chosen .fit file; "" when none was chosen, which the caller treats as a
        /// cancel.
        /// </summary>
        public string Path
        {
            get { return path; }
        }

        private static string GetActivitiesFolder(string root)
        {
            return System.IO.Path.Combine(System.IO.Path.Combine(root, "Garmin"), "Activities");
        }

        /// <summary>
        /// Offers every ready drive that holds the activities folder and lists the first one.
        /// </summary>
        private void GarminDeviceForm_Load(object sender, EventArgs e)
        {
            // A drive that fails with another kind of exception is not caught here.
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                try
                {
                    if (drive.IsReady && Directory.Exists(GetActivitiesFolder(drive.RootDirectory.FullName)))
                    {
                        cmbDevice.Items.Add(drive.RootDirectory.FullName);
                    }
                }
                catch (IOException)
                {
                    // A drive that goes away while being checked is skipped.
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
            if (cmbDevice.Items.Count > 0)
            {
                // Setting the index raises SelectedIndexChanged, which fills the file list, so no
                // list call is needed here.
                cmbDevice.SelectedIndex = 0;
            }
        }

        private void cmbDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When nothing is selected the cast gives null, and SetFileList then shows an empty
            // list.
            SetFileList(cmbDevice.SelectedItem as string);
        }

        /// <summary>
        /// The chosen folder must be the device's root, the one holding Garmin\Activities.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            SelectRoot(folderBrowserDialog.SelectedPath);
        }

        private void SelectRoot(string root)
        {
            if (!Directory.Exists(GetActivitiesFolder(root)))
            {
                MessageBox.Show("Garmin\\Activitiesフォルダが見つかりません", "インポート", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // A root that is already listed is selected again rather than added a second time.
            int index = cmbDevice.Items.IndexOf(root);
            if (index < 0)
            {
                index = cmbDevice.Items.Add(root);
            }
            cmbDevice.SelectedIndex = index;
        }

        /// <summary>
        /// Lists the root's .fit files, newest first. The Edge 500 names each activity by its
        /// start time (e.g. 2011-05-01-07-30-00.fit), so the name gives the order; file times
        /// are lost when the files are copied.
        /// </summary>
        private void SetFileList(string root)
        {
            lvFile.BeginUpdate();
            lvFile.Items.Clear();
            if (root != null)
            {
                DirectoryInfo dir = new DirectoryInfo(GetActivitiesFolder(root));
                if (dir.Exists)
                {
                    // The extension is lowered before comparing, so ".FIT" and ".fit" both match.
                    var files = dir.GetFiles()
                        .Where(f => f.Extension.ToLower() == ".fit")
                        .OrderByDescending(f => f.Name, StringComparer.OrdinalIgnoreCase);
                    foreach (FileInfo file in files)
                    {
                        ListViewItem lvi = lvFile.Items.Add(file.Name);
                        // Size is rounded up to whole kilobytes: 1500 bytes gives (1500 + 1023) /
                        // 1024 = 2, and an empty file gives 0.
                        lvi.SubItems.Add(string.Format("{0:n0}KB", (file.Length + 1023) / 1024));
                        // The full path is kept on the item so that btnOk_Click can read it back.
                        lvi.Tag = file.FullName;
                    }
                }
            }
            lvFile.EndUpdate();
            // The newest file is preselected so that OK works without a click in the list.
            if (lvFile.Items.Count > 0)
            {
                lvFile.Items[0].Selected = true;
            }
        }

        private void lvFile_DoubleClick(object sender, EventArgs e)
        {
            if (lvFile.SelectedItems.Count > 0)
            {
                // Because btnOk has DialogResult set to OK, PerformClick both stores the path and
                // closes the dialog.
                btnOk.PerformClick();
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // With no file selected Path stays empty, which the caller takes as a cancel.
            if (lvFile.SelectedItems.Count > 0)
            {
                path = (string)lvFile.SelectedItems[0].Tag;
            }
            else
            {
                path = "";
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
            this.cmbDevice = new ComboBox();
            this.btnBrowse = new Button();
            this.lvFile = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.folderBrowserDialog = new FolderBrowserDialog();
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
            this.label1.Text = "デバイス(&D)";
            // 
            // cmbDevice
            // 
            this.cmbDevice.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbDevice.FormattingEnabled = true;
            this.cmbDevice.Location = new Point(77, 12);
            this.cmbDevice.Name = "cmbDevice";
            this.cmbDevice.Size = new Size(244, 20);
            this.cmbDevice.TabIndex = 1;
            this.cmbDevice.SelectedIndexChanged += new EventHandler(this.cmbDevice_SelectedIndexChanged);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new Point(327, 10);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(75, 23);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "参照(&B)...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // lvFile
            // 
            this.lvFile.Columns.AddRange(new ColumnHeader[] {
                this.columnHeader1,
                this.columnHeader2});
            this.lvFile.FullRowSelect = true;
            this.lvFile.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvFile.HideSelection = false;
            this.lvFile.Location = new Point(12, 41);
            this.lvFile.MultiSelect = false;
            this.lvFile.Name = "lvFile";
            this.lvFile.Size = new Size(390, 240);
            this.lvFile.TabIndex = 3;
            this.lvFile.UseCompatibleStateImageBehavior = false;
            this.lvFile.View = View.Details;
            this.lvFile.DoubleClick += new EventHandler(this.lvFile_DoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "ファイル名";
            this.columnHeader1.Width = 250;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "サイズ";
            this.columnHeader2.TextAlign = HorizontalAlignment.Right;
            this.columnHeader2.Width = 80;
            // 
            // folderBrowserDialog
            // 
            this.folderBrowserDialog.Description = "Garmin Edge 500のドライブ（Garminフォルダのある場所）を選択して下さい";
            this.folderBrowserDialog.ShowNewFolderButton = false;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(246, 291);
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
            this.btnCancel.Location = new Point(327, 291);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // GarminDeviceForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(414, 326);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lvFile);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.cmbDevice);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "GarminDeviceForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Garmin Edge 500からインポート";
            this.Load += new EventHandler(this.GarminDeviceForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
