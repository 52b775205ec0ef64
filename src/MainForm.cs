/*
 * Runs the main MDI window. At startup it loads the shared settings, then opens child windows for
 * users, rides and analyses, and keeps the menu and toolbar enabled states in step with whichever
 * child is active. Most per-ride Show methods follow one path: read the ride's samples if none are
 * in memory, check that the needed channel is present, create the child with this form as
 * MdiParent, show it, and add a Window-menu entry whose Tag is the form. RemoveFromWindowMenu
 * later drops that entry when the child closes. OnUIChanged derives activeUser and activeData from
 * the active child; it runs on child activation, on selection changes reported by user, ride and
 * calendar windows, and after a child closes. Event subscriptions to the user collection and to
 * each user's ride changes are made in MainForm_Load and removed in MainForm_FormClosing before
 * anything is saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MorePower
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// User that menu commands act on. OnUIChanged recomputes it from the active child, with a
        /// fallback to the only user when exactly one exists. It is null when neither source
        /// supplies a user.
        /// </summary>
        User activeUser;
        /// <summary>
        /// Ride that per-ride commands act on. Only DataForm, CalendarForm and IGraphView children
        /// set it, so it stays null while a user-level window is active.
        /// </summary>
        SamplingData activeData;

        public MainForm()
        {
            // Builds the designer-made menus and toolbar. Nearly all user- and ride-dependent
            // items start disabled and stay so until the first OnUIChanged.
            InitializeComponent();
        }

        /// <summary>
        /// Startup order matters here. The user settings must load before the options and before
        /// any subscription, because the user collection subscribed to below comes from those
        /// loaded settings.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            if (!MorePowerSetting.Instance.Load()) {
                MessageBox.Show("ユーザ情報がロード出来ませんでした", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                // Return right after the exit request, so no handler is attached and no child
                // window opens on settings that failed to load.
                Application.Exit();
                return;
            }

            // Options load after the users; UseCalendarAsDataList, read a few lines below, comes
            // from here.
            MorePowerSetting.Instance.Option.Load();

            // Add and remove notifications for users keep the per-user subscriptions matched to
            // the collection after startup.
            MorePowerSetting.Instance.Users.UsersChangedEvent += users_UsersChanged;
            // Users that already exist are subscribed here; users created later are subscribed in
            // users_UsersChanged instead.
            foreach (User u in MorePowerSetting.Instance.Users.UserCollection) {
                u.UserDataChangedEvent += user_UserDataChanged;
            }

            // With two or more users the user list opens first. With exactly one, that user's
            // calendar or ride list opens directly, chosen by the option. With zero users no child
            // opens, and only user creation and user-independent windows are available.
            if (MorePowerSetting.Instance.Users.NumUsers > 1) {
                ShowUserForm();
            } else if (MorePowerSetting.Instance.Users.NumUsers == 1) {
                if (MorePowerSetting.Instance.Option.UseCalendarAsDataList) {
                    ShowCalendarForm(MorePowerSetting.Instance.Users.UserCollection.First());
                } else {
                    ShowDataForm(MorePowerSetting.Instance.Users.UserCollection.First());
                }
            }
        }

        /// <summary>
        /// Handles user-collection changes. Added users gain the ride-change handler. Any other
        /// non-modification change is treated as a removal: the handler is detached and every
        /// window tied to that user is closed. Plain modifications return early and change nothing.
        /// </summary>
        private void users_UsersChanged(object sender, UsersEventArgs args)
        {
            if (args.IsModified) // NOP
                return;

            if (args.IsAdded) {
                args.User.UserDataChangedEvent += user_UserDataChanged;
            } else {
                args.User.UserDataChangedEvent -= user_UserDataChanged;
                CloseUserWindow(args.User);
            }
        }

        /// <summary>
        /// Handles ride-collection changes of one user. When a ride is removed, each IGraphView
        /// child whose Data is that same ride object, compared by reference, is closed. Added rides
        /// need no action here, and list windows such as DataForm are not IGraphView, so they are
        /// not touched by this loop.
        /// </summary>
        private void user_UserDataChanged(object sender, UserDataEventArgs args)
        {
            if (args.IsModified) // NOP
                return;

            if (!args.IsAdded) {
                // MdiChildren returns an array, so closing a child inside this loop does not
                // disturb the iteration.
                foreach (Form childForm in MdiChildren) {
                    IGraphView child = childForm as IGraphView;
                    if (child != null && child.Data == args.Data) {
                        childForm.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Wired to UserForm.ActiveUserChanged, so the menus follow the user selected inside the
        /// list, not only changes of the active child.
        /// </summary>
        private void users_activeUserChanged(object sender, EventArgs args)
        {
            OnUIChanged();
        }

        /// <summary>
        /// Wired to ActiveDataChanged of DataForm and CalendarForm, so ride commands follow the row
        /// or day selected in those windows.
        /// </summary>
        private void user_activeDataChanged(object sender, EventArgs args)
        {
            OnUIChanged();
        }

        /// <summary>
        /// Recomputes activeUser and activeData from ActiveMdiChild, then sets each state-dependent
        /// Enabled flag from them. The type checks run in sequence, and a later match overwrites an
        /// earlier one. A child that is both an IUserView and an IGraphView therefore ends with the
        /// graph view's user and ride.
        /// </summary>
        void OnUIChanged()
        {
            // Cleared first, so an active child that exposes nothing, or no active child at all,
            // leaves both fields null instead of the previous window's values.
            activeUser = null;
            activeData = null;

            UserForm userForm = ActiveMdiChild as UserForm;
            if (userForm != null) {
                activeUser = userForm.ActiveUser;
            }

            IUserView userView = ActiveMdiChild as IUserView;
            if (userView != null) {
                activeUser = userView.User;
            }

            DataForm dataForm = ActiveMdiChild as DataForm;
            if (dataForm != null) {
                activeUser = dataForm.User;
                activeData = dataForm.ActiveData;
            }

            CalendarForm calendarForm = ActiveMdiChild as CalendarForm;
            if (calendarForm != null) {
                activeUser = calendarForm.User;
                activeData = calendarForm.ActiveData;
            }

            IGraphView graphView = ActiveMdiChild as IGraphView;
            if (graphView != null) {
                activeUser = graphView.User;
                activeData = graphView.Data;
            }

            // Fallback for single-user setups. With no child open, ActiveMdiChild is null and
            // every cast fails, so activeUser becomes the only user while activeData stays null.
            // Ride list, calendar and import are then enabled, but graph and distribution commands
            // are not.
            if (activeUser == null) {
                if (MorePowerSetting.Instance.Users.NumUsers == 1) {
                    activeUser = MorePowerSetting.Instance.Users.UserCollection.First();
                }
            }

            // A child implementing IDataRange is all that enables the selected-range commands.
            // Whether its range is valid is checked only when one of those commands runs.
            IDataRange dataGraphView = ActiveMdiChild as IDataRange;
            // The find commands are delegated to the active child when it implements IFindHandler;
            // otherwise they stay disabled.
            IFindHandler findTarget = ActiveMdiChild as IFindHandler;

            // Import needs only a target user, whereas export needs only a ride, since ExportFile
            // works on the ride object itself.
            menuItemFileImport.Enabled = (activeUser != null);
            toolStripButtonImport.Enabled = menuItemFileImport.Enabled;
            menuItemFileExport.Enabled = (activeData != null);
            // CanFind is asked with false for starting a search and with true for the two stepping
            // commands.
            menuItemEditFind.Enabled = (findTarget != null && findTarget.CanFind(false));
            menuItemEditFindNext.Enabled = (findTarget != null && findTarget.CanFind(true));
            menuItemEditFindPrev.Enabled = (findTarget != null && findTarget.CanFind(true));
            menuItemViewData.Enabled = (activeUser != null);
            toolStripButtonData.Enabled = menuItemViewData.Enabled;
            menuItemViewCalendar.Enabled = (activeUser != null);
            toolStripButtonCalendar.Enabled = menuItemViewCalendar.Enabled;
            // Power profile is a user-level view, so it needs no ride, unlike the items that
            // follow.
            menuItemViewPowerProfile.Enabled = (activeUser != null);
            // Each per-ride view needs both a user and a ride. The matching toolbar button copies
            // the menu item's flag, so the two controls never disagree.
            menuItemViewPowerDistribution.Enabled = (activeUser != null && activeData != null);
            toolStripButtonPowerDistribution.Enabled = menuItemViewPowerDistribution.Enabled;
            menuItemViewHrDist.Enabled = (activeUser != null && activeData != null);
            toolStripButtonHrDist.Enabled = menuItemViewHrDist.Enabled;
            menuItemViewCadenceDist.Enabled = (activeUser != null && activeData != null);
            toolStripButtonCadenceDist.Enabled = menuItemViewCadenceDist.Enabled;
            menuItemViewGraph.Enabled = (activeUser != null && activeData != null);
            toolStripButtonGraph.Enabled = menuItemViewGraph.Enabled;
            menuItemViewMMPC.Enabled = (activeUser != null && activeData != null);
            toolStripButtonMMPC.Enabled = menuItemViewMMPC.Enabled;
            menuItemViewMMPC2.Enabled = (activeUser != null && activeData != null);
            menuItemViewQA.Enabled = (activeUser != null && activeData != null);
            menuItemViewCorrelation.Enabled = (activeUser != null && activeData != null);
            menuItemViewDist3D.Enabled = (activeUser != null && activeData != null);
            // These flags depend only on IDataRange. The ShowSelected methods also require
            // IGraphView, so a child with IDataRange alone enables the items but the commands then
            // do nothing.
            menuItemViewSelectedDist.Enabled = (dataGraphView != null);
            menuItemViewSelectedHrDist.Enabled = (dataGraphView != null);
            menuItemViewSelectedCadenceDist.Enabled = (dataGraphView != null);
            menuItemViewSelectedMMPC.Enabled = (dataGraphView != null);
            menuItemViewSelectedMMPC2.Enabled = (dataGraphView != null);
            menuItemViewSelectedQA.Enabled = (dataGraphView != null);
            menuItemViewSelectedCorrelation.Enabled = (dataGraphView != null);
            menuItemViewSelectedDist3D.Enabled = (dataGraphView != null);
            menuItemViewLap.Enabled = (activeUser != null && activeData != null);
            toolStripButtonLap.Enabled = menuItemViewLap.Enabled;
            menuItemViewGear.Enabled = (activeUser != null && activeData != null);
            menuItemViewDataDetails.Enabled = (activeUser != null && activeData != null);
            menuItemViewGoogleMaps.Enabled = (activeUser != null && activeData != null);
            toolStripButtonGoogleMaps.Enabled = menuItemViewGoogleMaps.Enabled;
            // Cross-ride analyses need a user with at least one ride; a user with zero rides
            // leaves all four analysis items disabled.
            menuItemAnalysisTrainingData.Enabled = (activeUser != null && activeUser.NumSamplingData > 0);
            menuItemAnalysisMonthly.Enabled = (activeUser != null && activeUser.NumSamplingData > 0);
            menuItemAnalysisPowerDistribution.Enabled = (activeUser != null && activeUser.NumSamplingData > 0);
            menuItemAnalysisMMPC.Enabled = (activeUser != null && activeUser.NumSamplingData > 0);
            // Editing and deleting a user need only that user, whichever window supplied it.
            menuItemDataUserInfo.Enabled = (activeUser != null);
            menuItemDataDeleteUser.Enabled = (activeUser != null);
            // Ride info and ride deletion need both the ride and its owner, because both handlers
            // call back into activeUser.
            menuItemDataInfo.Enabled = (activeUser != null && activeData != null);
            menuItemDataDelete.Enabled = (activeUser != null && activeData != null);
            // Copying a selection into a graph window needs only an IDataRange child, the same
            // test as the selected-range views.
            menuItemToolSelectRange.Enabled = (dataGraphView != null);
        }

        /// <summary>
        /// The toolbar drop-down calls this handler directly, so the null check guards the path
        /// that bypasses the menu's disabled state.
        /// </summary>
        private void menuItemFileImportFromFile_Click(object sender, EventArgs e)
        {
            if (activeUser == null)
                return;

            // A cancelled file dialog ends the import before anything is read.
            if (openFileDialog.ShowDialog() != DialogResult.OK)
                return;

            ImportFile(activeUser, openFileDialog.FileName);
        }

        /// <summary>
        /// Imports one ride file for the given user. It picks a format tag from the extension,
        /// parses the file, lets the user confirm date, name and body values, and stores the file
        /// zipped or copied in the user's data folder. Only then does it register the ride and show
        /// the ride list. A parse failure, a cancelled dialog or a storage failure each stop the
        /// import with nothing added to the user.
        /// </summary>
        private void ImportFile(User user, string path)
        {
            string format;

            // The extension is lowercased, so "RIDE.TCX" and "ride.tcx" both become TCX. The .csv
            // case is tagged "PT", and any other extension passes an empty format string on to
            // LoadData.
            string ext = System.IO.Path.GetExtension(path).ToLower();
            if (ext == ".tcx") {
                format = "TCX";
            } else if (ext == ".csv") {
                format = "PT";
            } else if (ext == ".fit") {
                format = "FIT";
            } else {
                format = "";
            }

            Cursor = Cursors.WaitCursor;
            SamplingData data = SamplingData.LoadData(path, format);
            Cursor = Cursors.Default;

            // A null result is the only parse-failure signal checked; in that case nothing is
            // written to the data folder.
            if (data == null) {
                MessageBox.Show("ファイルの読み込みに失敗しました", "インポート", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }

            // This is informational only: the box is shown and the import continues with the same
            // data.
            if (data.SmartRecording) {
                MessageBox.Show("このデータは、スマートレコーディングがオンの設定で記録されている可能性があります。\r\nより正確な解析結果を得るには、スマートレコーディングをオフに設定して下さい。",
                    "インポート",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // The dialog starts from the parsed ride date and the user's current FTP, weight and
            // fat, so a new ride records the user's values as of import unless edited. The ride
            // name starts empty.
            DataInfoForm dlg = new DataInfoForm(user, false);
            dlg.Date = data.Date;
            dlg.DataName = "";
            dlg.Ftp = user.Ftp;
            dlg.Weight = user.Weight;
            dlg.Fat = user.Fat;
            // FIT files are stored as they are, and the compression choice is locked for them.
            // TCX, CSV and unknown formats default to compressed, but the user may switch
            // compression off.
            dlg.Compress = (format != "FIT");
            dlg.EnableCompress = (format != "FIT");
            if (dlg.ShowDialog() != DialogResult.OK) {
                return;
            }

            // Values come back from the dialog only after OK; a cancel above leaves the parsed
            // ride unused.
            data.Date = dlg.Date;
            data.Name = dlg.DataName;
            data.Ftp = dlg.Ftp;
            data.Weight = dlg.Weight;
            data.Fat = dlg.Fat;
            data.Compress = dlg.Compress;

            string newPath;
            bool result = false;

            Cursor = Cursors.WaitCursor;
            // The target is built from the data folder and data.FileName. With folder D and file
            // name F, a compressed ride goes to "D\F.zip" and an uncompressed one to "D\F".
            if (data.Compress) {
                newPath = string.Format(@"{0}\{1}.zip", user.DataFolder, data.FileName);

                result = FileManager.CompressFile(path, newPath);
            } else {
                newPath = string.Format(@"{0}\{1}", user.DataFolder, data.FileName);

                try {
                    // The overwrite flag is true, so an existing file at newPath is replaced. The
                    // stored copy is then made writable whatever the source's attributes were.
                    System.IO.File.Copy(path, newPath, true);
                    System.IO.FileInfo fi = new System.IO.FileInfo(newPath);
                    fi.IsReadOnly = false;
                    result = true;
                } catch {
                    result = false;
                }
            }
            Cursor = Cursors.Default;

            // On failure the parsed ride is dropped without being added to the user.
            if (!result) {
                MessageBox.Show("インポートに失敗しました", "インポート", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }

            // FileDir is set only after the file is in place, pointing the ride at the stored copy
            // rather than the imported source path.
            data.FileDir = user.DataFolder;
            // A negative index from AddData means the ride was not added, and no window opens.
            // Otherwise the user's ride list is opened or brought forward.
            if (user.AddData(data) >= 0) {
                ShowDataForm(user);
            }
        }

        /// <summary>
        /// Each Window-menu entry's Tag holds its child form, set when the child was shown, and the
        /// cast relies on that. Setting the window state to Normal first un-minimizes or
        /// un-maximizes the child before activation.
        /// </summary>
        private void menuItemWindowCollection_Click(object sender, EventArgs e)
        {
            Form form = (Form)((ToolStripMenuItem)sender).Tag;
            form.WindowState = FormWindowState.Normal;
            form.Activate();
        }

        /// <summary>
        /// Named close handler for DataForm. Other children attach lambdas that make the same
        /// RemoveFromWindowMenu call.
        /// </summary>
        private void dataForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            RemoveFromWindowMenu(sender);
        }

        /// <summary>
        /// Named close handler for CalendarForm, paired with the registration in ShowCalendarForm.
        /// </summary>
        private void calendarForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            RemoveFromWindowMenu(sender);
        }

        /// <summary>
        /// Drops the Window-menu entries whose Tag is the closed form, and hides the separator when
        /// no window entry is left (MdiChildren may or may not still hold the closing form here).
        /// Every child window is paired with one menu item tagged with the form, so this runs from
        /// each child's FormClosed handler.
        /// </summary>
        private void RemoveFromWindowMenu(object obj)
        {
            for (int i = 0; i < menuItemWindow.DropDownItems.Count; i++) {
                if (menuItemWindow.DropDownItems[i].Tag == obj) {
                    menuItemWindow.DropDownItems.RemoveAt(i);
                }
            }
            // The fixed Overlap and Tile entries carry no Tag, so only per-window entries count
            // toward showing the separator.
            menuItemWindowSeparator.Visible = menuItemWindow.DropDownItems.Cast<ToolStripItem>().Any(item => item.Tag is Form);
            // Under Mono a closed child raises no MdiChildActivate: the menus are set again here,
            // or they keep acting on a deleted ride or user.
            OnUIChanged();
        }

        /// <summary>
        /// Close runs MainForm_FormClosing, so choosing Exit saves settings exactly as closing the
        /// window does.
        /// </summary>
        private void menuItemFileExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Shown modally with this form as owner, so the main window is blocked until the box
        /// closes.
        /// </summary>
        private void menuItemAbout_Click(object sender, EventArgs e)
        {
            AboutBox dlg = new AboutBox();
            dlg.ShowDialog(this);
        }

        /// <summary>
        /// Only one user list exists at a time: an open UserForm is restored and activated instead
        /// of creating another. A new one receives the shared user collection and reports selection
        /// changes through ActiveUserChanged.
        /// </summary>
        void ShowUserForm()
        {
            foreach (Form childForm in MdiChildren) {
                UserForm child = childForm as UserForm;
                if (child != null) {
                    child.WindowState = FormWindowState.Normal;
                    child.Activate();
                    return;
                }
            }

            UserForm childForm2 = new UserForm(MorePowerSetting.Instance.Users);
            childForm2.FormClosed += (senderObj, args) =>
            {
                RemoveFromWindowMenu(senderObj);
            };
            childForm2.ActiveUserChanged += users_activeUserChanged;
            // MdiParent is set before Show, so the form opens inside this window and not as a
            // separate top-level window.
            childForm2.MdiParent = this;
            childForm2.Show();

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            // The entry text is copied once here; a later change of the child's title does not
            // reach the menu.
            item.Text = childForm2.Text;
            item.Tag = childForm2;
            item.Click += new EventHandler(menuItemWindowCollection_Click);
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }

        /// <summary>
        /// Keeps one DataForm per user, matched by reference, and a repeated request reuses it. A
        /// null user, such as when no user is active, does nothing.
        /// </summary>
        public void ShowDataForm(User u)
        {
            if (u == null)
                return;

            foreach (Form childForm in MdiChildren) {
                DataForm child = childForm as DataForm;
                if (child != null && child.User == u) {
                    child.WindowState = FormWindowState.Normal;
                    // Activate, not BringToFront: under Mono only Activate raises MdiChildActivate,
                    // which points the menus at this user.
                    child.Activate();
                    return;
                }
            }

            DataForm childForm2 = new DataForm(u);
            childForm2.FormClosed += new FormClosedEventHandler(dataForm_FormClosed);
            // Selection changes inside the ride list feed OnUIChanged, so ride commands follow the
            // highlighted ride.
            childForm2.ActiveDataChanged += user_activeDataChanged;
            childForm2.MdiParent = this;
            // The wait cursor spans Show, which includes the form's load work.
            Cursor = Cursors.WaitCursor;
            childForm2.Show();
            Cursor = Cursors.Default;

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = childForm2.Text;
            item.Tag = childForm2;
            item.Click += new EventHandler(menuItemWindowCollection_Click);
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }

        /// <summary>
        /// Opens a new power distribution window on each call; unlike the list windows, it reuses
        /// nothing. Callers pass 0 and -1 for the whole ride, or a validated start and end from
        /// ShowSelectedDistributionForm; both values reach the child unchanged.
        /// </summary>
        public void ShowDistributionForm(User user, SamplingData data, int selectStartIndex, int selectEndIndex)
        {
            // NumPoints of 0 is taken as samples not yet read. LoadData reads them once, and a
            // failed read aborts before any window is created.
            if (data.NumPoints == 0) {
                Cursor = Cursors.WaitCursor;
                bool result = data.LoadData();
                Cursor = Cursors.Default;
                if (!result) {
                    MessageBox.Show("データがロードできません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
            }

            // The power check runs on the loaded samples; a ride without power data shows an
            // information box and opens nothing.
            if (!data.IsPowerDataExists) {
                MessageBox.Show("このトレーニングデータには、パワーデータが存在しません", "パワー分布", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                return;
            }

            DistributionForm childForm = new DistributionForm(user, data, selectStartIndex, selectEndIndex);
            // When the child closes, its Window-menu entry is removed and the menus are refreshed
            // through RemoveFromWindowMenu.
            childForm.FormClosed += (senderObj, args) =>
            {
                RemoveFromWindowMenu(senderObj);
            };
            childForm.MdiParent = this;
            childForm.Show();

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = childForm.Text;
            item.Tag = childForm;
            item.Click += menuItemWindowCollection_Click;
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }

        /// <summary>
        /// Same flow as the power distribution window, but the channel that gates it is heart rate.
        /// </summary>
        public void ShowHrDistForm(User user, SamplingData data, int selectStartIndex, int selectEndIndex)
        {
            if (data.NumPoints == 0) {
                Cursor = Cursors.WaitCursor;
                bool result = data.LoadData();
                Cursor = Cursors.Default;
                if (!result) {
                    MessageBox.Show("データがロードできません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
            }

            if (!data.IsHrDataExists) {
                MessageBox.Show("このトレーニングデータには、心拍データが存在しません", "心拍分布", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                return;
            }

            HrDistForm childForm = new HrDistForm(user, data, selectStartIndex, selectEndIndex);
            childForm.FormClosed += (senderObj, args) =>
            {
                RemoveFromWindowMenu(senderObj);
            };
            childForm.MdiParent = this;
            childForm.Show();

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = childForm.Text;
            item.Tag = childForm;
            item.Click += menuItemWindowCollection_Click;
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }

        /// <summary>
        /// Same flow again, gated on the cadence channel instead of power.
        /// </summary>
        public void ShowCadenceDistForm(User user, SamplingData data, int selectStartIndex, int selectEndIndex)
        {
            if (data.NumPoints == 0) {
                Cursor = Cursors.WaitCursor;
                bool result = data.LoadData();
                Cursor = Cursors.Default;
                if (!result) {
                    MessageBox.Show("データがロードできません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
            }

            if (!data.IsCadenceDataExists) {
                MessageBox.Show("このトレーニングデータには、ケイデンスデータが存在しません", "ケイデンス分布", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                return;
            }

            CadenceDistForm childForm = new CadenceDistForm(user, data, selectStartIndex, selectEndIndex);
            childForm.FormClosed += (senderObj, args) =>
            {
                RemoveFromWindowMenu(senderObj);
            };
            childForm.MdiParent = this;
            childForm.Show();

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = childForm.Text;
            item.Tag = childForm;
            item.Click += menuItemWindowCollection_Click;
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }

        /// <summary>
        /// No channel gate and no range arguments: the graph opens for any ride that loads. Each
        /// call creates a new GraphForm, whereas EnsureGraphForm is the path that reuses an
        /// existing one.
        /// </summary>
        public void ShowGraphForm(User u, SamplingData data)
        {
            if (data.NumPoints == 0) {
                Cursor = Cursors.WaitCursor;
                bool result = data.LoadData();
                Cursor = Cursors.Default;
                if (!result) {
                    MessageBox.Show("データがロードできません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
            }

            GraphForm childForm = new GraphForm(u, data);
            childForm.FormClosed += (senderObj, args) =>
            {
                RemoveFromWindowMenu(senderObj);
            };
            childForm.MdiParent = this;
            childForm.Show();

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = childForm.Text;
            item.Tag = childForm;
            item.Click += menuItemWindowCollection_Click;
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }

        /// <summary>
        /// Gated on power, and the wait cursor also covers Show, unlike the distribution windows.
        /// </summary>
        public void ShowMMPCForm(User user, SamplingData data, int selectedStartIndex, int selectedEndIndex)
        {
            if (data.NumPoints == 0) {
                Cursor = Cursors.WaitCursor;
                bool result = data.LoadData();
                Cursor = Cursors.Default;
                if (!result) {
                    MessageBox.Show("データがロードできません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
            }

            if (!data.IsPowerDataExists) {
                MessageBox.Show("このトレーニングデータには、パワーデータが存在しません", "平均最大パワー", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                return;
            }

            MMPCForm childForm = new MMPCForm(user, data, selectedStartIndex, selectedEndIndex);
            childForm.FormClosed += (senderObj, args) =>
            {
                RemoveFromWindowMenu(senderObj);
            };
            childForm.MdiParent = this;
            Cursor = Cursors.WaitCursor;
            childForm.Show();
            Cursor = Cursors.Default;

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = childForm.Text;
            item.Tag = childForm;
            item.Click += menuItemWindowCollection_Click;
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }

        /// <summary>
        /// Same gate and cursor handling as ShowMMPCForm, but it opens the second window type; both
        /// receive the same range pair.
        /// </summary>
        public void ShowMMPCForm2(User user, SamplingData data, int selectedStartIndex, int selectedEndIndex)
        {
            if (data.NumPoints == 0) {
                Cursor = Cursors.WaitCursor;
                bool result = data.LoadData();
                Cursor = Cursors.Default;
                if (!result) {
                    MessageBox.Show("データがロードできません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
            }

            if (!data.IsPowerDataExists) {
                MessageBox.Show("このトレーニングデータには、パワーデータが存在しません", "平均最大パワー曲線", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                return;
            }

            MMPCForm2 childForm = new MMPCForm2(user, data, selectedStartIndex, selectedEndIndex);
            childForm.FormClosed += (senderObj, args) =>
            {
                RemoveFromWindowMenu(senderObj);
            };
            childForm.MdiParent = this;
            Cursor = Cursors.WaitCursor;
            childForm.Show();
            Cursor = Cursors.Default;

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = childForm.Text;
            item.Tag = childForm;
            item.Click += menuItemWindowCollection_Click;
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }

        /// <summary>
        /// Quadrant analysis is gated on the power channel alone, and it receives the range pair
        /// unchanged.
        /// </summary>
        public void ShowQAForm(User user, SamplingData data, int selectStartIndex, int selectEndIndex)
        {
            if (data.NumPoints == 0) {
                Cursor = Cursors.WaitCursor;
                bool result = data.LoadData();
                Cursor = Cursors.Default;
                if (!result) {
                    MessageBox.Show("データがロードできません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
            }

            if (!data.IsPowerDataExists) {
                MessageBox.Show("このトレーニングデータには、パワーデータが存在しません", "Quadrant Analysis", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                return;
            }

            QuadrantAnalysisForm childForm = new QuadrantAnalysisForm(user, data, selectStartIndex, selectEndIndex);
            childForm.FormClosed += (senderObj, args) =>
            {
                RemoveFromWindowMenu(senderObj);
            };
            childForm.MdiParent = this;
            Cursor = Cursors.WaitCursor;
            childForm.Show();
            Cursor = Cursors.Default;

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = childForm.Text;
            item.Tag = childForm;
            item.Click += menuItemWindowCollection_Click;
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }

        /// <summary>
        /// Correlation is gated on the power channel alone. Any other channel the window uses is
        /// not checked here.
        /// </summary>
        public void ShowCorrelationForm(User user, SamplingData data, int selectStartIndex, int selectEndIndex)
        {
            if (data.NumPoints == 0) {
                Cursor = Cursors.WaitCursor;
                bool result = data.LoadData();
                Cursor = Cursors.Default;
                if (!result) {
                    MessageBox.Show("データがロードできません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
            }

            if (!data.IsPowerDataExists) {
                MessageBox.Show("このトレーニングデータには、パワーデータが存在しません", "相関グラフ", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                return;
            }

            CorrelationForm childForm = new CorrelationForm(user, data, selectStartIndex, selectEndIndex);
            childForm.FormClosed += (senderObj, args) =>
            {
                RemoveFromWindowMenu(senderObj);
            };
            childForm.MdiParent = this;
            Cursor = Cursors.WaitCursor;
            childForm.Show();
            Cursor = Cursors.Default;

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = childForm.Text;
            item.Tag = childForm;
            item.Click += menuItemWindowCollection_Click;
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }

        /// <summary>
        /// The 3D distribution is also gated on power, with the same lazy load and wait cursor
        /// around Show.
        /// </summary>
        public void ShowDist3DForm(User user, SamplingData data, int selectStartIndex, int selectEndIndex)
        {
            if (data.NumPoints == 0) {
                Cursor = Cursors.WaitCursor;
                bool result = data.LoadData();
                Cursor = Cursors.Default;
                if (!result) {
                    MessageBox.Show("データがロードできません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
            }

            if (!data.IsPowerDataExists) {
                MessageBox.Show("このトレーニングデータには、パワーデータが存在しません", "3D分布図", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                return;
            }

            Dist3DForm childForm = new Dist3DForm(user, data, selectStartIndex, selectEndIndex);
            childForm.FormClosed += (senderObj, args) =>
            {
                RemoveFromWindowMenu(senderObj);
            };
            childForm.MdiParent = this;
            Cursor = Cursors.WaitCursor;
            childForm.Show();
            Cursor = Cursors.Default;

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = childForm.Text;
            item.Tag = childForm;
            item.Click += menuItemWindowCollection_Click;
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }

        /// <summary>
        /// Works over the user's whole set of rides, so no samples are loaded here.
        /// autoTotalMonthly is true from the monthly menu item and false from the training-data
        /// item.
        /// </summary>
        public void ShowTrainingInfoForm(User u, bool autoTotalMonthly)
        {
            TrainingInfoForm childForm = new TrainingInfoForm(u, autoTotalMonthly);
            childForm.FormClosed += (senderObj, args) =>
            {
                RemoveFromWindowMenu(senderObj);
            };
            childForm.MdiParent = this;
            childForm.Show();

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = childForm.Text;
            item.Tag = childForm;
            item.Click += menuItemWindowCollection_Click;
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }

        /// <summary>
        /// Cross-ride power window, opened anew on each call with no per-ride loading.
        /// </summary>
        private void ShowTrainingPowerForm(User u)
        {
            TrainingPowerForm childForm = new TrainingPowerForm(u);
            childForm.FormClosed += (senderObj, args) =>
            {
                RemoveFromWindowMenu(senderObj);
            };
            childForm.MdiParent = this;
            childForm.Show();

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = childForm.Text;
            item.Tag = childForm;
            item.Click += menuItemWindowCollection_Click;
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }

        /// <summary>
        /// Cross-ride MMPC window, built the same way as the training power window.
        /// </summary>
        private void ShowTrainingMMPCForm(User u)
        {
            TrainingMMPCForm childForm = new TrainingMMPCForm(u);
            childForm.FormClosed += (senderObj, args) =>
            {
                RemoveFromWindowMenu(senderObj);
            };
            childForm.MdiParent = this;
            childForm.Show();

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = childForm.Text;
            item.Tag = childForm;
            item.Click += menuItemWindowCollection_Click;
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }

        /// <summary>
        /// Opens the user dialog with no existing user. On OK a User is built from the dialog's
        /// name, FTP, weight, fat, heart-rate zones and power profile.
        /// </summary>
        private void menuItemFileAddUser_Click(object sender, EventArgs e)
        {
            UserInfoForm dlg = new UserInfoForm(MorePowerSetting.Instance.Users, null);
            if (dlg.ShowDialog() != DialogResult.OK) {
                return;
            }

            User user = new User(dlg.UserName);
            user.Ftp = dlg.Ftp;
            user.Weight = dlg.Weight;
            user.Fat = dlg.Fat;
            user.SetHrZone(dlg.HrZone);
            user.SetPowerProfile(dlg.PowerProfiles);

            // A false result leaves no user created and shows a warning; nothing else is rolled
            // back, because nothing else was changed.
            if (!MorePowerSetting.Instance.Users.Add(user)) {
                MessageBox.Show("ユーザの作成に失敗しました", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }

            // The user list is shown or brought forward, so the new user appears at once.
            ShowUserForm();
        }

        /// <summary>
        /// Detaches every subscription first, so no handler runs against a closing form. It then
        /// saves users if dirty, calendars on every close, and options if dirty. Each failure only
        /// shows a warning: e.Cancel is not set, so the window closes regardless.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            MorePowerSetting.Instance.Users.UsersChangedEvent -= users_UsersChanged;
            foreach (User u in MorePowerSetting.Instance.Users.UserCollection) {
                u.UserDataChangedEvent -= user_UserDataChanged;
            }

            if (MorePowerSetting.Instance.IsDirty) {
                if (!MorePowerSetting.Instance.Save()) {
                    MessageBox.Show("データの保存に失敗しました", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
            }
            // Calendar saving is tried on every close, whether or not anything changed.
            if (!MorePowerSetting.Instance.Users.SaveCalendar()) {
                MessageBox.Show("カレンダーデータの保存に失敗しました", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }

            if (MorePowerSetting.Instance.Option.IsDirty) {
                if (!MorePowerSetting.Instance.Option.Save()) {
                    MessageBox.Show("環境設定の保存に失敗しました", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
            }
        }

        private void menuItemViewUser_Click(object sender, EventArgs e)
        {
            ShowUserForm();
        }

        /// <summary>
        /// Every change of the active child, including a switch to no child, refreshes the menus.
        /// </summary>
        private void MainForm_MdiChildActivate(object sender, EventArgs e)
        {
            OnUIChanged();
        }

        private void menuItemViewData_Click(object sender, EventArgs e)
        {
            // activeUser can be null here; ShowDataForm returns on null, so the click does
            // nothing.
            ShowDataForm(activeUser);
        }

        /// <summary>
        /// Removes the active user after two confirmations, each with No as the default button.
        /// Nothing here closes the user's windows; users_UsersChanged does that when the collection
        /// reports the removal.
        /// </summary>
        private void menuItemDataDeleteUser_Click(object sender, EventArgs e)
        {
            if (activeUser == null)
                return;

            if (MessageBox.Show(string.Format("ユーザ {0} を削除します。ユーザのデータも削除されます。よろしいですか？", activeUser.Name),
                "ユーザ削除", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes) {
                return;
            }

            if (MessageBox.Show(string.Format("取り消し出来ない操作（ユーザ {0} とユーザデータの削除）を実行します。よろしいですか？", activeUser.Name),
                "ユーザ削除", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes) {
                return;
            }

            MorePowerSetting.Instance.Users.Remove(activeUser);
        }

        /// <summary>
        /// Edits the active user in place. Body values, heart-rate zones and power profile are
        /// applied first, then a rename if the name changed. OnUserModified is raised once at the
        /// end.
        /// </summary>
        private void menuItemDataUserInfo_Click(object sender, EventArgs e)
        {
            if (activeUser == null)
                return;

            // Kept apart from activeUser, which closing the user's windows sets again.
            User user = activeUser;
            UserInfoForm dlg = new UserInfoForm(MorePowerSetting.Instance.Users, user);
            if (dlg.ShowDialog() != DialogResult.OK) {
                return;
            }

            user.Ftp = dlg.Ftp;
            user.Weight = dlg.Weight;
            user.Fat = dlg.Fat;
            user.SetHrZone(dlg.HrZone);
            user.SetPowerProfile(dlg.PowerProfiles);
            // The user's windows are closed before RenameUser. A failed rename only warns, and the
            // values applied above stay in effect.
            if (user.Name != dlg.UserName) {
                CloseUserWindow(user);
                if (!user.RenameUser(dlg.UserName)) {
                    MessageBox.Show("ユーザ名の変更に失敗しました", "ユーザ情報", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
            }

            // Raised even after a failed rename, so the applied values still reach listeners.
            MorePowerSetting.Instance.Users.OnUserModified(user);
        }

        /// <summary>
        /// Edits the active ride's metadata. Only the name, FTP, weight, fat and compression flag
        /// are written back from the dialog.
        /// </summary>
        private void menuItemDataInfo_Click(object sender, EventArgs e)
        {
            if (activeUser == null || activeData == null)
                return;

            DataInfoForm dlg = new DataInfoForm(activeUser, true);
            dlg.Date = activeData.Date;
            dlg.DataName = activeData.Name;
            dlg.Ftp = activeData.Ftp;
            dlg.Weight = activeData.Weight;
            dlg.Fat = activeData.Fat;
            dlg.Compress = activeData.Compress;
            if (dlg.ShowDialog() != DialogResult.OK)
                return;

            activeData.Name = dlg.DataName;
            activeData.Ftp = dlg.Ftp;
            activeData.Weight = dlg.Weight;
            activeData.Fat = dlg.Fat;
            // SetCompress runs only when the flag actually changed. On failure the other edits are
            // kept, and OnDataModified below still runs.
            if (activeData.Compress != dlg.Compress) {
                Cursor = Cursors.WaitCursor;
                bool result = activeData.SetCompress(dlg.Compress);
                Cursor = Cursors.Default;
                if (!result) {
                    MessageBox.Show("データ圧縮の設定変更に失敗しました", "データ情報", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
            }

            // Notifies the user's listeners once, after every field and the compression change are
            // applied.
            activeUser.OnDataModified(activeData);
        }

        /// <summary>
        /// Deletes the active ride after one confirmation with No as the default button. The prompt
        /// is built from the formatted ride date followed by the ride name.
        /// </summary>
        private void menuItemDataDelete_Click(object sender, EventArgs e)
        {
            if (activeUser == null || activeData == null)
                return;

            if (MessageBox.Show(SamplingData.FormatDateTime(activeData.Date) + " " + activeData.Name + "のデータを削除します。よろしいですか？",
                "データ削除", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes) {
                return;
            }

            // Windows showing the ride are closed by user_UserDataChanged when the user reports
            // the removal, not by this handler.
            activeUser.RemoveData(activeData);
        }

        private void menuItemViewPowerDistribution_Click(object sender, EventArgs e)
        {
            if (activeUser == null || activeData == null)
                return;

            // Passes 0 and -1, the pair every whole-ride command uses, instead of indices taken
            // from a selection.
            ShowDistributionForm(activeUser, activeData, 0, -1);
        }

        private void menuItemViewHrDist_Click(object sender, EventArgs e)
        {
            if (activeUser == null || activeData == null)
                return;

            // Whole-ride heart-rate distribution; the channel check happens inside ShowHrDistForm.
            ShowHrDistForm(activeUser, activeData, 0, -1);
        }

        private void menuItemViewCadenceDist_Click(object sender, EventArgs e)
        {
            if (activeUser == null || activeData == null)
                return;

            // Whole-ride cadence distribution; the channel check happens inside
            // ShowCadenceDistForm.
            ShowCadenceDistForm(activeUser, activeData, 0, -1);
        }

        private void menuItemViewGraph_Click(object sender, EventArgs e)
        {
            if (activeUser == null || activeData == null)
                return;

            // The graph takes no range, only the user and the ride.
            ShowGraphForm(activeUser, activeData);
        }

        private void menuItemViewMMPC_Click(object sender, EventArgs e)
        {
            if (activeUser == null || activeData == null)
                return;

            // Whole-ride MMPC with the same 0 and -1 pair.
            ShowMMPCForm(activeUser, activeData, 0, -1);
        }

        private void menuItemViewMMPC2_Click(object sender, EventArgs e)
        {
            if (activeUser == null || activeData == null)
                return;

            // Whole-ride second MMPC window with the same pair.
            ShowMMPCForm2(activeUser, activeData, 0, -1);
        }

        private void menuItemViewSelectedDist_Click(object sender, EventArgs e)
        {
            // The selected-range commands pass the active child itself, not activeUser or
            // activeData. User, ride and range are all read from that child.
            ShowSelectedDistributionForm(ActiveMdiChild);
        }

        private void menuItemViewSelectedHrDist_Click(object sender, EventArgs e)
        {
            ShowSelectedHrDistForm(ActiveMdiChild);
        }

        private void menuItemViewSelectedCadenceDist_Click(object sender, EventArgs e)
        {
            ShowSelectedCadenceDistForm(ActiveMdiChild);
        }

        private void menuItemViewSelectedMMPC_Click(object sender, EventArgs e)
        {
            ShowSelectedMMPCForm(ActiveMdiChild);
        }

        private void menuItemViewSelectedMMPC2_Click(object sender, EventArgs e)
        {
            ShowSelectedMMPCForm2(ActiveMdiChild);
        }

        /// <summary>
        /// Needs a child that is both IDataRange and IGraphView; with any other child nothing
        /// happens, not even a message. Both ends must lie in [0, NumPoints). With NumPoints 3600,
        /// start 100 and end 3599 pass, while end 3600 or start -1 shows the warning. If the ride's
        /// samples are not loaded, NumPoints is 0 and every range fails this check.
        /// </summary>
        public void ShowSelectedDistributionForm(Form activeForm)
        {
            IDataRange dataView = activeForm as IDataRange;
            IGraphView graphView = activeForm as IGraphView;
            if (dataView != null && graphView != null) {
                if (dataView.SelectedStartIndex < 0 || dataView.SelectedStartIndex >= graphView.Data.NumPoints
                    || dataView.SelectedEndIndex < 0 || dataView.SelectedEndIndex >= graphView.Data.NumPoints) {
                    MessageBox.Show("有効なデータ範囲が選択されていません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
                ShowDistributionForm(graphView.User, graphView.Data, dataView.SelectedStartIndex, dataView.SelectedEndIndex);
            }
        }

        /// <summary>
        /// Same range validation as the power version, then hands off to ShowHrDistForm, which
        /// still applies its heart-rate check.
        /// </summary>
        public void ShowSelectedHrDistForm(Form activeForm)
        {
            IDataRange dataView = activeForm as IDataRange;
            IGraphView graphView = activeForm as IGraphView;
            if (dataView != null && graphView != null) {
                if (dataView.SelectedStartIndex < 0 || dataView.SelectedStartIndex >= graphView.Data.NumPoints
                    || dataView.SelectedEndIndex < 0 || dataView.SelectedEndIndex >= graphView.Data.NumPoints) {
                    MessageBox.Show("有効なデータ範囲が選択されていません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
                ShowHrDistForm(graphView.User, graphView.Data, dataView.SelectedStartIndex, dataView.SelectedEndIndex);
            }
        }

        /// <summary>
        /// Same validation, then ShowCadenceDistForm with its cadence check.
        /// </summary>
        public void ShowSelectedCadenceDistForm(Form activeForm)
        {
            IDataRange dataView = activeForm as IDataRange;
            IGraphView graphView = activeForm as IGraphView;
            if (dataView != null && graphView != null) {
                if (dataView.SelectedStartIndex < 0 || dataView.SelectedStartIndex >= graphView.Data.NumPoints
                    || dataView.SelectedEndIndex < 0 || dataView.SelectedEndIndex >= graphView.Data.NumPoints) {
                    MessageBox.Show("有効なデータ範囲が選択されていません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
                ShowCadenceDistForm(graphView.User, graphView.Data, dataView.SelectedStartIndex, dataView.SelectedEndIndex);
            }
        }

        /// <summary>
        /// Same validation, then the MMPC window with the selected start and end.
        /// </summary>
        public void ShowSelectedMMPCForm(Form activeForm)
        {
            IDataRange dataView = activeForm as IDataRange;
            IGraphView graphView = activeForm as IGraphView;
            if (dataView != null && graphView != null) {
                if (dataView.SelectedStartIndex < 0 || dataView.SelectedStartIndex >= graphView.Data.NumPoints
                    || dataView.SelectedEndIndex < 0 || dataView.SelectedEndIndex >= graphView.Data.NumPoints) {
                    MessageBox.Show("有効なデータ範囲が選択されていません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
                ShowMMPCForm(graphView.User, graphView.Data, dataView.SelectedStartIndex, dataView.SelectedEndIndex);
            }
        }

        /// <summary>
        /// Same validation, then the second MMPC window.
        /// </summary>
        public void ShowSelectedMMPCForm2(Form activeForm)
        {
            IDataRange dataView = activeForm as IDataRange;
            IGraphView graphView = activeForm as IGraphView;
            if (dataView != null && graphView != null) {
                if (dataView.SelectedStartIndex < 0 || dataView.SelectedStartIndex >= graphView.Data.NumPoints
                    || dataView.SelectedEndIndex < 0 || dataView.SelectedEndIndex >= graphView.Data.NumPoints) {
                    MessageBox.Show("有効なデータ範囲が選択されていません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
                ShowMMPCForm2(graphView.User, graphView.Data, dataView.SelectedStartIndex, dataView.SelectedEndIndex);
            }
        }

        /// <summary>
        /// Same validation, then quadrant analysis over the selected indices.
        /// </summary>
        public void ShowSelectedQAForm(Form activeForm)
        {
            IDataRange dataView = activeForm as IDataRange;
            IGraphView graphView = activeForm as IGraphView;
            if (dataView != null && graphView != null) {
                if (dataView.SelectedStartIndex < 0 || dataView.SelectedStartIndex >= graphView.Data.NumPoints
                    || dataView.SelectedEndIndex < 0 || dataView.SelectedEndIndex >= graphView.Data.NumPoints) {
                    MessageBox.Show("有効なデータ範囲が選択されていません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
                ShowQAForm(graphView.User, graphView.Data, dataView.SelectedStartIndex, dataView.SelectedEndIndex);
            }
        }

        /// <summary>
        /// Same validation, then the correlation window over the selected indices.
        /// </summary>
        public void ShowSelectedCorrelationForm(Form activeForm)
        {
            IDataRange dataView = activeForm as IDataRange;
            IGraphView graphView = activeForm as IGraphView;
            if (dataView != null && graphView != null) {
                if (dataView.SelectedStartIndex < 0 || dataView.SelectedStartIndex >= graphView.Data.NumPoints
                    || dataView.SelectedEndIndex < 0 || dataView.SelectedEndIndex >= graphView.Data.NumPoints) {
                    MessageBox.Show("有効なデータ範囲が選択されていません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
                ShowCorrelationForm(graphView.User, graphView.Data, dataView.SelectedStartIndex, dataView.SelectedEndIndex);
            }
        }

        /// <summary>
        /// Same validation, then the 3D distribution over the selected indices.
        /// </summary>
        public void ShowSelectedDist3DForm(Form activeForm)
        {
            IDataRange dataView = activeForm as IDataRange;
            IGraphView graphView = activeForm as IGraphView;
            if (dataView != null && graphView != null) {
                if (dataView.SelectedStartIndex < 0 || dataView.SelectedStartIndex >= graphView.Data.NumPoints
                    || dataView.SelectedEndIndex < 0 || dataView.SelectedEndIndex >= graphView.Data.NumPoints) {
                    MessageBox.Show("有効なデータ範囲が選択されていません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
                ShowDist3DForm(graphView.User, graphView.Data, dataView.SelectedStartIndex, dataView.SelectedEndIndex);
            }
        }
        /// <summary>
        /// The suggested name comes from the ride's FileNameWithExt. The chosen path goes straight
        /// to ExportFile, and its result alone decides which message appears.
        /// </summary>
        private void menuItemFileExport_Click(object sender, EventArgs e)
        {
            if (activeData == null) {
                return;
            }

            saveFileDialog.FileName = activeData.FileNameWithExt;
            if (saveFileDialog.ShowDialog() != DialogResult.OK) {
                return;
            }

            Cursor = Cursors.WaitCursor;
            bool result = activeData.ExportFile(saveFileDialog.FileName);
            Cursor = Cursors.Default;
            if (result) {
                MessageBox.Show("完了しました", "エクスポート", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            } else {
                MessageBox.Show("エクスポートできませんでした", "エクスポート", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Opens a lap window only for a ride that has laps. NumLaps is read after the samples are
        /// loaded, so the count reflects the loaded data.
        /// </summary>
        private void menuItemViewLap_Click(object sender, EventArgs e)
        {
            if (activeUser == null || activeData == null)
                return;

            if (activeData.NumPoints == 0) {
                Cursor = Cursors.WaitCursor;
                bool result = activeData.LoadData();
                Cursor = Cursors.Default;
                if (!result) {
                    MessageBox.Show("データがロードできません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
            }

            if (activeData.NumLaps == 0) {
                MessageBox.Show("このデータにはラップ情報がありません", "ラップ情報", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                return;
            }

            // A new lap window opens on each call, registered in the Window menu like the other
            // per-ride views.
            LapForm childForm = new LapForm(activeUser, activeData);
            childForm.FormClosed += (senderObj, args) =>
            {
                RemoveFromWindowMenu(senderObj);
            };
            childForm.MdiParent = this;
            childForm.Show();

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = childForm.Text;
            item.Tag = childForm;
            item.Click += menuItemWindowCollection_Click;
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }

        private void toolStripButtonPowerDistribution_Click(object sender, EventArgs e)
        {
            // Toolbar buttons forward to the menu handlers, passing the menu item as sender and
            // null arguments; the handlers use neither.
            menuItemViewPowerDistribution_Click(menuItemViewPowerDistribution, null);
        }

        private void toolStripButtonGraph_Click(object sender, EventArgs e)
        {
            menuItemViewGraph_Click(menuItemViewGraph, null);
        }

        private void toolStripButtonMMPC_Click(object sender, EventArgs e)
        {
            menuItemViewMMPC_Click(menuItemViewMMPC, null);
        }

        private void toolStripButtonHrDist_Click(object sender, EventArgs e)
        {
            menuItemViewHrDist_Click(menuItemViewHrDist, null);
        }

        private void toolStripButtonCadenceDist_Click(object sender, EventArgs e)
        {
            menuItemViewCadenceDist_Click(menuItemViewCadenceDist, null);
        }

        /// <summary>
        /// The map opens only when the ride has at least one valid position, checked after loading.
        /// </summary>
        private void menuItemViewGoogleMaps_Click(object sender, EventArgs e)
        {
            if (activeUser == null || activeData == null)
                return;

            if (activeData.NumPoints == 0) {
                Cursor = Cursors.WaitCursor;
                bool result = activeData.LoadData();
                Cursor = Cursors.Default;
                if (!result) {
                    MessageBox.Show("データがロードできません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
            }

            if (!activeData.IsValidPositionExists) {
                MessageBox.Show("このデータにはGPS情報はありません", "地図表示", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                return;
            }

            GoogleMapsForm childForm = new GoogleMapsForm(activeUser, activeData);
            childForm.FormClosed += (senderObj, args) =>
            {
                RemoveFromWindowMenu(senderObj);
            };
            childForm.MdiParent = this;
            // The wait cursor covers Show, so a slow map window shows the busy state while it
            // opens.
            Cursor = Cursors.WaitCursor;
            childForm.Show();
            Cursor = Cursors.Default;

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = childForm.Text;
            item.Tag = childForm;
            item.Click += menuItemWindowCollection_Click;
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }

        /// <summary>
        /// Broadcasts a cursor index from one child to the others. Each other child showing the
        /// same ride object that also implements ICursorSync receives it; the sender is skipped so
        /// it does not receive its own index. Example: two windows on ride R and one on ride S; a
        /// call from the first R window reaches only the second R window.
        /// </summary>
        public void NotifyCursorSynchronization(object sender, SamplingData data, int index)
        {
            foreach (Form childForm in MdiChildren) {
                if (childForm != sender) {
                    IGraphView child = childForm as IGraphView;
                    if (child != null) {
                        if (child.Data == data) {
                            ICursorSync childSync = childForm as ICursorSync;
                            if (childSync != null) {
                                childSync.OnNotifyCursorSynchronization(index);
                            }
                        }
                    }
                }
            }
        }

        private void menuItemToolSelectRange_Click(object sender, EventArgs e)
        {
            // Uses the active child at click time, the same source the menu's enabled state was
            // based on.
            SelectGraphRange(ActiveMdiChild);
        }

        /// <summary>
        /// Copies the active child's selection into the graph window for the same ride, opening a
        /// graph first if none exists. It returns at once when the active child is itself a
        /// GraphForm.
        /// </summary>
        public void SelectGraphRange(Form activeForm)
        {
            IDataRange dataView = activeForm as IDataRange;
            IGraphView graphView = activeForm as IGraphView;
            GraphForm graphForm = activeForm as GraphForm;
            if (graphForm != null) { // グラフ表示画面はスキップ
                return;
            }

            if (dataView != null && graphView != null) {
                // Same [0, NumPoints) check as the selected-range views, but with a message asking
                // the user to choose a data range, lap or section.
                if (dataView.SelectedStartIndex < 0 || dataView.SelectedStartIndex >= graphView.Data.NumPoints
                    || dataView.SelectedEndIndex < 0 || dataView.SelectedEndIndex >= graphView.Data.NumPoints) {
                    MessageBox.Show("データ区間、ラップまたは走行区間を選択して下さい", "グラフ区間設定", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }

                // EnsureGraphForm may create a new GraphForm, which is an MDI child by the time
                // the loop below runs. Every graph showing the ride, new or old, gets the range.
                EnsureGraphForm(graphView.User, graphView.Data);

                foreach (Form childForm in MdiChildren) {
                    graphForm = childForm as GraphForm;
                    if (graphForm != null) {
                        if (graphForm.Data == graphView.Data) {
                            graphForm.SetSelectedRange(dataView.SelectedStartIndex, dataView.SelectedEndIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens a graph only when no GraphForm already shows this ride, compared by reference, and
        /// returns at the first match.
        /// </summary>
        private void EnsureGraphForm(User user, SamplingData data)
        {
            GraphForm graphForm = null;
            foreach (Form childForm in MdiChildren) {
                graphForm = childForm as GraphForm;
                if (graphForm != null) {
                    if (graphForm.Data == data) {
                        return;
                    }
                }
                graphForm = null;
            }
            ShowGraphForm(user, data);
        }

        private void menuItemViewCalendar_Click(object sender, EventArgs e)
        {
            // activeUser may be null here; the two-argument overload returns early in that case.
            ShowCalendarForm(activeUser);
        }

        public void ShowCalendarForm(User user)
        {
            // Defaults the calendar to the current local date and time.
            ShowCalendarForm(user, DateTime.Now);
        }

        /// <summary>
        /// Keeps one calendar per user. Calendar data is loaded on first use, before both the reuse
        /// and the create path, so either path sees it. An existing calendar is moved to the
        /// requested date, then restored and activated.
        /// </summary>
        public void ShowCalendarForm(User user, DateTime date)
        {
            if (user == null)
                return;

            if (!user.IsCalendarLoaded) {
                Cursor = Cursors.WaitCursor;
                user.LoadCalendar();
                Cursor = Cursors.Default;
            }

            foreach (Form childForm in MdiChildren) {
                CalendarForm child = childForm as CalendarForm;
                if (child != null && child.User == user) {
                    child.ActiveDate = date;
                    child.WindowState = FormWindowState.Normal;
                    child.Activate();
                    return;
                }
            }

            CalendarForm childForm2 = new CalendarForm(user, date);
            childForm2.FormClosed += new FormClosedEventHandler(calendarForm_FormClosed);
            // Day or ride selection inside the calendar feeds OnUIChanged, as the ride list does.
            childForm2.ActiveDataChanged += user_activeDataChanged;
            childForm2.MdiParent = this;
            childForm2.Show();

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = childForm2.Text;
            item.Tag = childForm2;
            item.Click += new EventHandler(menuItemWindowCollection_Click);
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }

        private void menuItemFileExportUser_Click(object sender, EventArgs e)
        {
        }

        private void menuItemFileImportUser_Click(object sender, EventArgs e)
        {
        }

        private void toolStripButtonData_Click(object sender, EventArgs e)
        {
            // Forwards with the toolbar's own sender; the menu handler uses neither argument.
            menuItemViewData_Click(sender, e);
        }

        private void toolStripButtonCalendar_Click(object sender, EventArgs e)
        {
            // Forwards to the calendar command, which opens the calendar for activeUser.
            menuItemViewCalendar_Click(sender, e);
        }

        private void toolStripButtonGoogleMaps_Click(object sender, EventArgs e)
        {
            // Forwards to the map command, which repeats its own user and ride checks.
            menuItemViewGoogleMaps_Click(sender, e);
        }

        /// <summary>
        /// Cascades the children. Each is w by h and offset by k from the previous one, where k is
        /// the first child's non-client height, its window height minus its client height. The size
        /// shrinks by k for each extra child so the last one still fits, but not below a quarter of
        /// the client area. Example with client 1000x700, menu 24, toolbar 25, status 22, margins
        /// 0, four children and k 30: w = 1000 - 90 = 910 and h = 629 - 90 = 539, placed at (0,0),
        /// (30,30), (60,60) and (90,90).
        /// </summary>
        private void menuItemWindowOverlap_Click(object sender, EventArgs e)
        {
            int dx, dy, w, h, k;

            w = ClientSize.Width - Margin.Horizontal;
            h = ClientSize.Height - menuMain.Height - toolStrip.Height - statusStrip.Height - Margin.Vertical;
            if (MdiChildren.Length >= 2) {
                // k is measured on the first child and used for all of them; a lone child gets k =
                // 0 and the full area.
                k = MdiChildren[0].Bounds.Height - MdiChildren[0].ClientSize.Height;
                w -= k * (MdiChildren.Length - 1);
                h -= k * (MdiChildren.Length - 1);
                if (w < ClientSize.Width / 4) {
                    w = ClientSize.Width / 4;
                }
                if (h < ClientSize.Height / 4) {
                    h = ClientSize.Height / 4;
                }
            } else {
                k = 0;
            }

            dx = 0;
            dy = 0;
            foreach (Form childForm in MdiChildren) {
                childForm.WindowState = FormWindowState.Normal;

                childForm.SetBounds(dx, dy, w, h);
                // Activating in order leaves the last child, with the largest offset, on top.
                childForm.Activate();

                dx += k;
                dy += k;
            }
        }

        /// <summary>
        /// Tiles the children on a near-square grid. nx is the smallest column count whose square
        /// covers the child count, and ny is the row count rounded up. For 5 children, nx = 3
        /// (since 2*2 &lt; 5 &lt;= 3*3) and ny = 5/3 = 1, then 2 because 1*3 &lt; 5. That gives a
        /// 3x2 grid with the last cell empty. With no children there is nothing to tile (and ny
        /// would be 0).
        /// </summary>
        private void menuItemWindowTile_Click(object sender, EventArgs e)
        {
            int nx, ny, dx, dy, w, h;

            if (MdiChildren.Length == 0)
                return;

            nx = 1;
            while (nx * nx < MdiChildren.Length) {
                nx++;
            }
            ny = MdiChildren.Length / nx;
            if (ny * nx < MdiChildren.Length) {
                ny++;
            }

            // Integer division leaves leftover pixels at the right and bottom. With the 5-child
            // grid and client width 1000 and margins 0, nx 3 gives w = 333, leaving 1 pixel.
            w = (ClientSize.Width - Margin.Horizontal) / nx;
            h = (ClientSize.Height - menuMain.Height - toolStrip.Height - statusStrip.Height - Margin.Vertical) / ny;

            dx = 0;
            dy = 0;
            foreach (Form childForm in MdiChildren) {
                childForm.WindowState = FormWindowState.Normal;

                // Children fill row by row: the fourth child (dx 0, dy 1) lands at (0, h).
                childForm.SetBounds(dx * w, dy * h, w, h);

                dx++;
                if (dx >= nx) {
                    dx = 0;
                    dy++;
                }
            }
        }

        /// <summary>
        /// The device dialog returns a file path. An empty path after OK is treated as no
        /// selection, and no import runs.
        /// </summary>
        private void menuItemFileImportFromDevice_Click(object sender, EventArgs e)
        {
            if (activeUser == null)
                return;

            GarminDeviceForm dlg = new GarminDeviceForm();
            if (dlg.ShowDialog() != DialogResult.OK) {
                return;
            }
            if (dlg.Path.Length == 0)
                return;

            ImportFile(activeUser, dlg.Path);
        }

        private void toolStripMenuItemImportFromDevice_Click(object sender, EventArgs e)
        {
            // The toolbar drop-down forwards to the menu handler, which repeats the activeUser
            // check.
            menuItemFileImportFromDevice_Click(menuItemFileImportFromDevice, null);
        }

        private void toolStripMenuItemImportFromFile_Click(object sender, EventArgs e)
        {
            // Forwards to the file import, whose own guard stops it when no user is active.
            menuItemFileImportFromFile_Click(menuItemFileImportFromFile, null);
        }

        private void toolStripButtonLap_Click(object sender, EventArgs e)
        {
            // Forwards to the lap command, passing the menu item as sender.
            menuItemViewLap_Click(menuItemViewLap, null);
        }

        /// <summary>
        /// Only two option fields pass through the dialog: they are copied in before it is shown
        /// and copied back after OK. UseCalendarAsDataList is read in this class only by
        /// MainForm_Load, so a change shows at the next start.
        /// </summary>
        private void menuItemToolOption_Click(object sender, EventArgs e)
        {
            OptionForm dlg = new OptionForm();
            dlg.Option.UseCalendarAsDataList = MorePowerSetting.Instance.Option.UseCalendarAsDataList;
            dlg.Option.InvalidWatt = MorePowerSetting.Instance.Option.InvalidWatt;
            if (dlg.ShowDialog() != DialogResult.OK) {
                return;
            }
            MorePowerSetting.Instance.Option.UseCalendarAsDataList = dlg.Option.UseCalendarAsDataList;
            MorePowerSetting.Instance.Option.InvalidWatt = dlg.Option.InvalidWatt;
        }

        /// <summary>
        /// Only loading is required here; no channel gate applies, and a new details window opens
        /// on each call.
        /// </summary>
        private void menuItemViewDataDetails_Click(object sender, EventArgs e)
        {
            if (activeUser == null || activeData == null)
                return;

            if (activeData.NumPoints == 0) {
                Cursor = Cursors.WaitCursor;
                bool result = activeData.LoadData();
                Cursor = Cursors.Default;
                if (!result) {
                    MessageBox.Show("データがロードできません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
            }

            DataDetailsForm childForm = new DataDetailsForm(activeUser, activeData);
            childForm.FormClosed += (senderObj, args) =>
            {
                RemoveFromWindowMenu(senderObj);
            };
            childForm.MdiParent = this;
            childForm.Show();

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = childForm.Text;
            item.Tag = childForm;
            item.Click += menuItemWindowCollection_Click;
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }

        private void menuItemAnalysisTrainingData_Click(object sender, EventArgs e)
        {
            if (activeUser == null)
                return;

            // false selects the plain training summary; the monthly item passes true.
            ShowTrainingInfoForm(activeUser, false);
        }

        private void menuItemAnalysisMonthly_Click(object sender, EventArgs e)
        {
            if (activeUser == null)
                return;

            // true makes the summary total by month on opening.
            ShowTrainingInfoForm(activeUser, true);
        }

        private void menuItemAnalysisPowerDistribution_Click(object sender, EventArgs e)
        {
            if (activeUser == null)
                return;

            // Cross-ride power distribution for the active user; no ride needs to be selected.
            ShowTrainingPowerForm(activeUser);
        }

        private void menuItemAnalysisMMPC_Click(object sender, EventArgs e)
        {
            if (activeUser == null)
                return;

            // Cross-ride MMPC for the active user, opened without any per-ride load.
            ShowTrainingMMPCForm(activeUser);
        }

        private void menuItemViewCorrelation_Click(object sender, EventArgs e)
        {
            if (activeUser == null || activeData == null)
                return;

            // Whole-ride correlation with the 0 and -1 pair.
            ShowCorrelationForm(activeUser, activeData, 0, -1);
        }

        private void menuItemViewSelectedCorrelation_Click(object sender, EventArgs e)
        {
            // Selected-range correlation read from the active child.
            ShowSelectedCorrelationForm(ActiveMdiChild);
        }

        private void menuItemViewQA_Click(object sender, EventArgs e)
        {
            if (activeUser == null || activeData == null)
                return;

            // Whole-ride quadrant analysis with the 0 and -1 pair.
            ShowQAForm(activeUser, activeData, 0, -1);
        }

        private void menuItemViewSelectedQA_Click(object sender, EventArgs e)
        {
            // Selected-range quadrant analysis read from the active child.
            ShowSelectedQAForm(ActiveMdiChild);
        }

        private void menuItemViewDist3D_Click(object sender, EventArgs e)
        {
            if (activeUser == null || activeData == null)
                return;

            // Whole-ride 3D distribution with the 0 and -1 pair.
            ShowDist3DForm(activeUser, activeData, 0, -1);
        }

        private void menuItemViewSelectedDist3D_Click(object sender, EventArgs e)
        {
            // Selected-range 3D distribution read from the active child.
            ShowSelectedDist3DForm(ActiveMdiChild);
        }

        private void menuItemViewPowerLevel_Click(object sender, EventArgs e)
        {
            // Works even with a null user; ShowPowerLevelForm falls back to a fixed FTP.
            ShowPowerLevelForm(activeUser);
        }

        /// <summary>
        /// Needs no user: FTP falls back to 200 when none is given. One PowerLevelForm is shared by
        /// all users, and reopening it pushes the current user's FTP into the existing window. With
        /// user A at FTP 250 active and the window showing 200, it is set to 250 and brought
        /// forward.
        /// </summary>
        public void ShowPowerLevelForm(User user)
        {
            int ftp;
            if (user != null) {
                ftp = user.Ftp;
            } else {
                ftp = 200;
            }

            foreach (Form childForm in MdiChildren) {
                PowerLevelForm child = childForm as PowerLevelForm;
                if (child != null) {
                    child.Ftp = ftp;
                    child.WindowState = FormWindowState.Normal;
                    child.Activate();
                    return;
                }
            }

            PowerLevelForm childForm2 = new PowerLevelForm(ftp);
            childForm2.FormClosed += (senderObj, args) =>
            {
                RemoveFromWindowMenu(senderObj);
            };
            childForm2.MdiParent = this;
            childForm2.Show();

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = childForm2.Text;
            item.Tag = childForm2;
            item.Click += new EventHandler(menuItemWindowCollection_Click);
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }

        private void menuItemViewPowerProfile_Click(object sender, EventArgs e)
        {
            ShowPowerProfileForm(activeUser);
        }

        /// <summary>
        /// A null user does nothing. Otherwise a new profile window opens on each call, without
        /// reusing an earlier one.
        /// </summary>
        public void ShowPowerProfileForm(User user)
        {
            if (user == null)
                return;

            PowerProfileForm childForm = new PowerProfileForm(user);
            childForm.FormClosed += (senderObj, args) =>
            {
                RemoveFromWindowMenu(senderObj);
            };
            childForm.MdiParent = this;
            childForm.Show();

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = childForm.Text;
            item.Tag = childForm;
            item.Click += new EventHandler(menuItemWindowCollection_Click);
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }

        /// <summary>
        /// Closes every child tied to the user, matched by reference: IGraphView is checked first,
        /// then IUserView. The continue avoids calling Close twice on a child that implements both.
        /// </summary>
        public void CloseUserWindow(User user)
        {
            foreach (Form childForm in MdiChildren) {
                IGraphView child = childForm as IGraphView;
                if (child != null) {
                    if (child.User == user) {
                        childForm.Close();
                        continue;
                    }
                }
                IUserView child2 = childForm as IUserView;
                if (child2 != null) {
                    if (child2.User == user) {
                        childForm.Close();
                        continue;
                    }
                }
            }
        }

        private void menuItemEditFind_Click(object sender, EventArgs e)
        {
            // The find commands act on whatever child is active at click time; a child without
            // IFindHandler makes them do nothing.
            IFindHandler findTarget = ActiveMdiChild as IFindHandler;
            if (findTarget == null) {
                return;
            }
            findTarget.Find();
        }

        private void menuItemEditFindNext_Click(object sender, EventArgs e)
        {
            // Stepping forward is delegated to the same handler object that started the search.
            IFindHandler findTarget = ActiveMdiChild as IFindHandler;
            if (findTarget == null) {
                return;
            }
            findTarget.FindNext();
        }

        private void menuItemEditFindPrev_Click(object sender, EventArgs e)
        {
            // Stepping backward is delegated to the handler's FindPrev.
            IFindHandler findTarget = ActiveMdiChild as IFindHandler;
            if (findTarget == null) {
                return;
            }
            findTarget.FindPrev();
        }

        /// <summary>
        /// Keeps a single gear-ratio window, which is independent of any user or ride, so it is
        /// reused whoever is active.
        /// </summary>
        private void menuItemToolGearRatio_Click(object sender, EventArgs e)
        {
            foreach (Form childForm in MdiChildren) {
                GearRatioForm child = childForm as GearRatioForm;
                if (child != null) {
                    child.WindowState = FormWindowState.Normal;
                    // Activate, not BringToFront: under Mono only Activate raises MdiChildActivate,
                    // which sets the menus for this window.
                    child.Activate();
                    return;
                }
            }

            GearRatioForm childForm2 = new GearRatioForm();
            childForm2.FormClosed += (senderObj, args) =>
            {
                RemoveFromWindowMenu(senderObj);
            };
            childForm2.MdiParent = this;
            Cursor = Cursors.WaitCursor;
            childForm2.Show();
            Cursor = Cursors.Default;

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = childForm2.Text;
            item.Tag = childForm2;
            item.Click += menuItemWindowCollection_Click;
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }

        /// <summary>
        /// After loading, a gear dialog picks crank, cassette and tire length. The chosen crank and
        /// cassette titles are stored in the options before the window is created, so the dialog
        /// starts from them next time.
        /// </summary>
        private void menuItemViewGear_Click(object sender, EventArgs e)
        {
            if (activeUser == null || activeData == null)
                return;

            if (activeData.NumPoints == 0) {
                Cursor = Cursors.WaitCursor;
                bool result = activeData.LoadData();
                Cursor = Cursors.Default;
                if (!result) {
                    MessageBox.Show("データがロードできません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
            }

            GearSpecForm dlg = new GearSpecForm();
            dlg.CrankName = MorePowerSetting.Instance.Option.Crank;
            dlg.CassetteName = MorePowerSetting.Instance.Option.Cassette;
            if (dlg.ShowDialog() != DialogResult.OK) {
                return;
            }
            MorePowerSetting.Instance.Option.Crank = dlg.Crank.Title;
            MorePowerSetting.Instance.Option.Cassette = dlg.Cassette.Title;

            // The estimation window receives the chosen crank, cassette and tire length as
            // objects, not as the stored titles.
            GearEstimationForm childForm = new GearEstimationForm(activeUser, activeData, dlg.Crank, dlg.Cassette, dlg.TireLength);
            childForm.FormClosed += (senderObj, args) =>
            {
                RemoveFromWindowMenu(senderObj);
            };
            childForm.MdiParent = this;
            childForm.Show();

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = childForm.Text;
            item.Tag = childForm;
            item.Click += menuItemWindowCollection_Click;
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }

        /// <summary>
        /// Keeps a single help window, restored and activated if already open. The wait cursor
        /// covers the first Show.
        /// </summary>
        private void menuItemHelpContent_Click(object sender, EventArgs e)
        {
            foreach (Form childForm in MdiChildren) {
                HelpForm child = childForm as HelpForm;
                if (child != null) {
                    child.WindowState = FormWindowState.Normal;
                    child.Activate();
                    return;
                }
            }

            HelpForm childForm2 = new HelpForm();
            childForm2.FormClosed += (senderObj, args) =>
            {
                RemoveFromWindowMenu(senderObj);
            };
            childForm2.MdiParent = this;
            Cursor = Cursors.WaitCursor;
            childForm2.Show();
            Cursor = Cursors.Default;

            // 「ウインドウ」のメニューに追加
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = childForm2.Text;
            item.Tag = childForm2;
            item.Click += menuItemWindowCollection_Click;
            menuItemWindow.DropDownItems.Add(item);
            menuItemWindowSeparator.Visible = true;
        }
    }
}
