/*
 * Lists every user in a details list view and keeps the list in step with a shared Users set
 * through its UsersChangedEvent. Rows are built once on Load. After that, each add, remove or edit
 * arrives as an event, which adds, drops or rewrites the row whose Tag holds that User. Commands
 * from double-click, keys and the context menu act only when exactly one row is selected. They
 * open windows through the MdiParent, which must be a MainForm. Edits and deletions go through the
 * Users set rather than the list, so a row changes only when the event comes back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MorePower
{
    public class UserForm : Form
    {
        private Users userset;

        private System.ComponentModel.IContainer components;
        private ListView lvUser;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        private ColumnHeader columnHeader8;
        private ColumnHeader columnHeader9;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem menuItemUserInfo;
        private ToolStripMenuItem menuItemDeleteUser;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem menuItemDataList;
        private ToolStripMenuItem menuItemCalendar;
        private ToolStripMenuItem menuItemPowerLevel;
        private ToolStripMenuItem menuItemPowerProfile;
        private ColumnHeader columnHeader10;

        /// <summary>
        /// Raised with null EventArgs on every selection change, including when the selection is
        /// cleared, so handlers should read ActiveUser and allow for null.
        /// </summary>
        public event EventHandler ActiveUserChanged;

        public UserForm(Users userset)
        {
            InitializeComponent();
            this.userset = userset;
            // This subscription keeps the form reachable from the Users set until Dispose removes
            // it.
            userset.UsersChangedEvent += new Users.UsersChangedEventHandler(users_UsersChanged);
        }

        /// <summary>
        /// Returns the User stored in the single selected row's Tag, or null when nothing is
        /// selected; MultiSelect is off, so the check separates one row from none.
        /// </summary>
        public User ActiveUser
        {
            get
            {
                if (lvUser.SelectedItems.Count != 1)
                {
                    return null;
                }
                return (User)lvUser.SelectedItems[0].Tag;
            }
        }

        private void UserForm_Load(object sender, EventArgs e)
        {
            // Subitem order must match the column order set in InitializeComponent: name, FTP,
            // W/kg, weight, body fat, then one per heart-rate zone; OnUserModified relies on these
            // fixed indexes.
            foreach (User u in userset.UserCollection)
            {
                ListViewItem item = lvUser.Items.Add(u.Name);
                item.SubItems.Add(string.Format("{0:d}W", u.Ftp));
                // W/kg is FTP divided by weight, so an FTP of 240 with a weight of 60 shows as
                // 4.00.
                item.SubItems.Add(string.Format("{0:f2}", u.Ftp / u.Weight));
                item.SubItems.Add(string.Format("{0:f1}kg", u.Weight));
                // A body fat of zero or less still adds an empty cell, so the heart-rate zones
                // always start at subitem 5.
                if (u.Fat > 0)
                {
                    item.SubItems.Add(string.Format("{0:f1}%", u.Fat));
                }
                else
                {
                    item.SubItems.Add("");
                }
                for (int i = 0; i < u.NumHrZones; i++)
                {
                    item.SubItems.Add(u.GetHrZone(i).ToString());
                }
                item.Tag = u;
            }
            // The list sorts ascending by name, so this selects the first user in that order,
            // which raises SelectedIndexChanged and so ActiveUserChanged.
            if (lvUser.Items.Count > 0)
            {
                lvUser.Items[0].Selected = true;
            }
        }

        private void users_UsersChanged(object sender, UsersEventArgs args)
        {
            // The modified flag is checked first; an event that is neither modified nor added is
            // treated as a removal.
            if (args.IsModified)
            {
                OnUserModified(args.User);
            }
            else if (args.IsAdded)
            {
                OnUserAdded(args.User);
            }
            else
            {
                OnUserRemoved(args.User);
            }
        }

        /// <summary>
        /// Builds a row the same way as UserForm_Load; the sorted list places the new row by name
        /// rather than at the end.
        /// </summary>
        private void OnUserAdded(User u)
        {
            ListViewItem item = lvUser.Items.Add(u.Name);
            item.SubItems.Add(string.Format("{0:d}W", u.Ftp));
            item.SubItems.Add(string.Format("{0:f2}", u.Ftp / u.Weight));
            item.SubItems.Add(string.Format("{0:f1}kg", u.Weight));
            if (u.Fat > 0)
            {
                item.SubItems.Add(string.Format("{0:f1}%", u.Fat));
            }
            else
            {
                item.SubItems.Add("");
            }
            for (int i = 0; i < u.NumHrZones; i++)
            {
                item.SubItems.Add(u.GetHrZone(i).ToString());
            }
            item.Tag = u;
        }

        private void OnUserRemoved(User u)
        {
            // Rows are matched by reference to the User in Tag, not by name, so a renamed user is
            // still found.
            for (int i = 0; i < lvUser.Items.Count; i++)
            {
                if (lvUser.Items[i].Tag == u)
                {
                    lvUser.Items[i].Remove();
                    break;
                }
            }
        }

        private void OnUserModified(User u)
        {
            for (int i = 0; i < lvUser.Items.Count; i++)
            {
                if (lvUser.Items[i].Tag == u)
                {
                    // Only the text of existing subitems is rewritten; zone j goes to subitem 5 +
                    // j, after the five fixed cells.
                    lvUser.Items[i].Text = u.Name;
                    lvUser.Items[i].SubItems[1].Text = string.Format("{0:d}W", u.Ftp);
                    lvUser.Items[i].SubItems[2].Text = string.Format("{0:f2}", u.Ftp / u.Weight);
                    lvUser.Items[i].SubItems[3].Text = string.Format("{0:f1}kg", u.Weight);
                    if (u.Fat > 0)
                    {
                        lvUser.Items[i].SubItems[4].Text = string.Format("{0:f1}%", u.Fat);
                    }
                    else
                    {
                        lvUser.Items[i].SubItems[4].Text = "";
                    }
                    for (int j = 0; j < u.NumHrZones; j++)
                    {
                        lvUser.Items[i].SubItems[5 + j].Text = u.GetHrZone(j).ToString();
                    }
                    break;
                }
            }
        }

        private void lvUser_DoubleClick(object sender, EventArgs e)
        {
            if (lvUser.SelectedItems.Count != 1)
            {
                return;
            }
            User u = (User)lvUser.SelectedItems[0].Tag;
            // The cast requires this form to be shown as an MDI child of MainForm.
            MainForm form = (MainForm)this.MdiParent;
            // This option decides whether opening a user shows the calendar or the data list.
            if (MorePowerSetting.Instance.Option.UseCalendarAsDataList)
            {
                form.ShowCalendarForm(u);
            }
            else
            {
                form.ShowDataForm(u);
            }
        }

        private void lvUser_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ActiveUserChanged != null)
            {
                ActiveUserChanged(this, null);
            }
        }

        private void lvUser_KeyDown(object sender, KeyEventArgs e)
        {
            if (lvUser.SelectedItems.Count != 1)
            {
                return;
            }
            // Enter reuses the double-click handler with null EventArgs, which that handler never
            // reads.
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    DeleteSelectedUser();
                    break;
                case Keys.Enter:
                    lvUser_DoubleClick(lvUser, null);
                    break;
                case Keys.F2:
                    EditSelectedUser();
                    break;
            }
        }

        private void lvUser_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }
            if (lvUser.SelectedItems.Count != 1)
            {
                return;
            }
            // The menu is not attached to the list view, so it appears only from here: at the
            // click point converted to screen coordinates, and only when one row is selected.
            contextMenuStrip.Show(lvUser.PointToScreen(e.Location));
        }

        private void menuItemUserInfo_Click(object sender, EventArgs e)
        {
            EditSelectedUser();
        }

        private void menuItemDeleteUser_Click(object sender, EventArgs e)
        {
            DeleteSelectedUser();
        }

        private void EditSelectedUser()
        {
            if (lvUser.SelectedItems.Count != 1)
            {
                return;
            }
            User u = (User)lvUser.SelectedItems[0].Tag;

            UserInfoForm form = new UserInfoForm(MorePowerSetting.Instance.Users, u);
            // Nothing on the user changes unless the dialog returns OK.
            if (form.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // FTP, weight, fat, zones and power profiles are copied onto the User before any
            // rename, so they stay applied even if the rename fails.
            u.Ftp = form.Ftp;
            u.Weight = form.Weight;
            u.Fat = form.Fat;

            u.SetHrZone(form.HrZone);
            u.SetPowerProfile(form.PowerProfiles);
            if (u.Name != form.UserName)
            {
                // free resources of the user and close all of windows.
                MainForm mainForm = (MainForm)this.MdiParent;
                // The user's windows are closed before RenameUser runs, while the user still has
                // its old name.
                mainForm.CloseUserWindow(u);

                if (!u.RenameUser(form.UserName))
                {
                    MessageBox.Show("ユーザ名の変更に失敗しました", "ユーザ情報", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            // Called whether or not the name changed or the rename succeeded. Users re-keys the
            // user if its name no longer matches a key, then raises the modified event that
            // rewrites this row.
            userset.OnUserModified(u);
        }

        private void DeleteSelectedUser()
        {
            if (lvUser.SelectedItems.Count != 1)
            {
                return;
            }

            // confirmation dialog before deleting
            User u = (User)lvUser.SelectedItems[0].Tag;
            // Two confirmations, each defaulting to No, must both be answered Yes before the user
            // and its data folder are deleted.
            DialogResult res = MessageBox.Show(string.Format("ユーザ {0} を削除します。ユーザのデータも削除されます。よろしいですか？", u.Name),
                                               "ユーザ削除", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (res != DialogResult.Yes)
            {
                return;
            }
            res = MessageBox.Show(string.Format("取り消し出来ない操作（ユーザ {0} とユーザデータの削除）を実行します。よろしいですか？", u.Name),
                                               "ユーザ削除", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (res != DialogResult.Yes)
            {
                return;
            }
            // The row is not removed here; Users.Remove raises the event that reaches
            // OnUserRemoved.
            userset.Remove(u);
        }

        private void menuItemDataList_Click(object sender, EventArgs e)
        {
            if (lvUser.SelectedItems.Count != 1)
            {
                return;
            }
            User u = (User)lvUser.SelectedItems[0].Tag;
            MainForm form = (MainForm)this.MdiParent;
            form.ShowDataForm(u);
        }

        private void menuItemCalendar_Click(object sender, EventArgs e)
        {
            if (lvUser.SelectedItems.Count != 1)
            {
                return;
            }
            User u = (User)lvUser.SelectedItems[0].Tag;
            MainForm form = (MainForm)this.MdiParent;
            form.ShowCalendarForm(u);
        }

        private void menuItemPowerLevel_Click(object sender, EventArgs e)
        {
            if (lvUser.SelectedItems.Count != 1)
            {
                return;
            }
            User u = (User)lvUser.SelectedItems[0].Tag;
            MainForm form = (MainForm)this.MdiParent;
            form.ShowPowerLevelForm(u);
        }

        private void menuItemPowerProfile_Click(object sender, EventArgs e)
        {
            if (lvUser.SelectedItems.Count != 1)
            {
                return;
            }
            User u = (User)lvUser.SelectedItems[0].Tag;
            MainForm form = (MainForm)this.MdiParent;
            form.ShowPowerProfileForm(u);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A new delegate instance still unsubscribes, because delegates compare equal by
                // target and method; without this step the Users set would keep calling into a
                // disposed form.
                userset.UsersChangedEvent -= new Users.UsersChangedEventHandler(users_UsersChanged);
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lvUser = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader8 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader9 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.columnHeader4 = new ColumnHeader();
            this.columnHeader5 = new ColumnHeader();
            this.columnHeader6 = new ColumnHeader();
            this.columnHeader7 = new ColumnHeader();
            this.contextMenuStrip = new ContextMenuStrip(this.components);
            this.menuItemDataList = new ToolStripMenuItem();
            this.menuItemCalendar = new ToolStripMenuItem();
            this.menuItemPowerLevel = new ToolStripMenuItem();
            this.menuItemPowerProfile = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.menuItemUserInfo = new ToolStripMenuItem();
            this.menuItemDeleteUser = new ToolStripMenuItem();
            this.columnHeader10 = new ColumnHeader();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvUser
            // 
            this.lvUser.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.lvUser.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader9,
            this.columnHeader8,
            this.columnHeader10,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader7});
            this.lvUser.FullRowSelect = true;
            this.lvUser.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvUser.Location = new Point(9, 12);
            this.lvUser.MultiSelect = false;
            this.lvUser.Name = "lvUser";
            this.lvUser.Size = new Size(572, 136);
            this.lvUser.Sorting = SortOrder.Ascending;
            this.lvUser.TabIndex = 0;
            this.lvUser.UseCompatibleStateImageBehavior = false;
            this.lvUser.View = View.Details;
            this.lvUser.SelectedIndexChanged += new EventHandler(this.lvUser_SelectedIndexChanged);
            this.lvUser.DoubleClick += new EventHandler(this.lvUser_DoubleClick);
            this.lvUser.MouseUp += new MouseEventHandler(this.lvUser_MouseUp);
            this.lvUser.KeyDown += new KeyEventHandler(this.lvUser_KeyDown);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "名前";
            this.columnHeader1.Width = 140;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "体重";
            this.columnHeader8.TextAlign = HorizontalAlignment.Right;
            this.columnHeader8.Width = 55;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "FTP";
            this.columnHeader2.TextAlign = HorizontalAlignment.Right;
            this.columnHeader2.Width = 50;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "W/kg";
            this.columnHeader9.TextAlign = HorizontalAlignment.Right;
            this.columnHeader9.Width = 50;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "HR1";
            this.columnHeader3.TextAlign = HorizontalAlignment.Right;
            this.columnHeader3.Width = 40;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "HR2";
            this.columnHeader4.TextAlign = HorizontalAlignment.Right;
            this.columnHeader4.Width = 40;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "HR3";
            this.columnHeader5.TextAlign = HorizontalAlignment.Right;
            this.columnHeader5.Width = 40;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "HR4";
            this.columnHeader6.TextAlign = HorizontalAlignment.Right;
            this.columnHeader6.Width = 40;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "HR5";
            this.columnHeader7.TextAlign = HorizontalAlignment.Right;
            this.columnHeader7.Width = 40;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.menuItemDataList,
            this.menuItemCalendar,
            this.menuItemPowerLevel,
            this.menuItemPowerProfile,
            this.toolStripSeparator1,
            this.menuItemUserInfo,
            this.menuItemDeleteUser});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new Size(155, 142);
            // 
            // menuItemDataList
            // 
            this.menuItemDataList.Name = "menuItemDataList";
            this.menuItemDataList.Size = new Size(154, 22);
            this.menuItemDataList.Text = "データ一覧";
            this.menuItemDataList.Click += new EventHandler(this.menuItemDataList_Click);
            // 
            // menuItemCalendar
            // 
            this.menuItemCalendar.Name = "menuItemCalendar";
            this.menuItemCalendar.Size = new Size(154, 22);
            this.menuItemCalendar.Text = "カレンダー";
            this.menuItemCalendar.Click += new EventHandler(this.menuItemCalendar_Click);
            // 
            // menuItemPowerLevel
            // 
            this.menuItemPowerLevel.Name = "menuItemPowerLevel";
            this.menuItemPowerLevel.Size = new Size(154, 22);
            this.menuItemPowerLevel.Text = "パワーレベル";
            this.menuItemPowerLevel.Click += new EventHandler(this.menuItemPowerLevel_Click);
            // 
            // menuItemPowerProfile
            // 
            this.menuItemPowerProfile.Name = "menuItemPowerProfile";
            this.menuItemPowerProfile.Size = new Size(154, 22);
            this.menuItemPowerProfile.Text = "パワープロファイル";
            this.menuItemPowerProfile.Click += new EventHandler(this.menuItemPowerProfile_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(151, 6);
            // 
            // menuItemUserInfo
            // 
            this.menuItemUserInfo.Name = "menuItemUserInfo";
            this.menuItemUserInfo.Size = new Size(154, 22);
            this.menuItemUserInfo.Text = "ユーザ情報変更...";
            this.menuItemUserInfo.Click += new EventHandler(this.menuItemUserInfo_Click);
            // 
            // menuItemDeleteUser
            // 
            this.menuItemDeleteUser.Name = "menuItemDeleteUser";
            this.menuItemDeleteUser.Size = new Size(154, 22);
            this.menuItemDeleteUser.Text = "ユーザ削除";
            this.menuItemDeleteUser.Click += new EventHandler(this.menuItemDeleteUser_Click);
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "体脂肪";
            this.columnHeader10.TextAlign = HorizontalAlignment.Right;
            this.columnHeader10.Width = 55;
            // 
            // UserForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(593, 160);
            this.Controls.Add(this.lvUser);
            this.Name = "UserForm";
            this.Text = "ユーザ一覧";
            this.Load += new EventHandler(this.UserForm_Load);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
