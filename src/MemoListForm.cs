/*
 * Shows a user's calendar entries that have memos, newest first, and returns the date the user
 * picks. Load fills lvMemo with one item per entry and stores the CalendarData in each item's Tag.
 * Enter, a double click or the context menu then calls MoveToCalendar, which sets SelectedDate and
 * closes with OK. Find asks FindMemoForm for the search text and direction and keeps both in
 * fields, so F3, Shift+F3 and the menu items can repeat the search through FindNext and FindPrev.
 * Both scans start next to the selected item and wrap around the list.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace MorePower {
	/// <summary>
	/// メモ一覧ウィンドウ表示クラス
	/// </summary>
	public class MemoListForm : Form {
		/// <summary>登録ユーザー</summary>
		private User user = null;
		/// <summary>選択した日付</summary>
		private DateTime selectedDate;
		/// <summary>検索文字列</summary>
		private string findString = null;
		/// <summary>下方向を検索するかどうか</summary>
		private bool findDownDir = true;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListView lvMemo;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem menuItemMoveTo;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem menuItemFind;
		private System.Windows.Forms.ToolStripMenuItem menuItemFindNext;
		private System.Windows.Forms.ToolStripMenuItem menuItemFindPrev;

		/// <summary>
		/// MemoListFormの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="user">登録ユーザー</param>
		public MemoListForm(User user) {
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			this.user = user;
		}

		/// <summary>
		/// 選択した日付
		/// </summary>
		public DateTime SelectedDate {
			get { return selectedDate; }
		}

		/// <summary>
		/// フォームロード時の処理
		/// </summary>
		/// <param name="sender">イベント発行元</param>
		/// <param name="e">引数</param>
		private void MemoListForm_Load(object sender, EventArgs e) {
			// The SortedList is ordered by ascending date, and each item below is inserted at
			// index 0, so the latest date ends up at the top.
			SortedList<DateTime, CalendarData> dataset = user.GetSortedCalendarDataset();

			this.Text = this.Text + " - " + user.Name;

			lvMemo.SuspendLayout();
			foreach (CalendarData calData in dataset.Values) {
				// Entries with a null or empty memo are left out of the list.
				if (!string.IsNullOrEmpty(calData.Memo)) {
					String strDate = SamplingData.FormatDate(calData.Date);
					ListViewItem listItem = lvMemo.Items.Insert(0, strDate);
					listItem.SubItems.Add(calData.Memo);
					listItem.Tag = calData;
				}
			}
			lvMemo.ResumeLayout();
		}

		/// <summary>
		/// リスト項目ダブルクリック
		/// </summary>
		/// <param name="sender">イベント発行元</param>
		/// <param name="e">引数</param>
		private void lvMemo_DoubleClick(object sender, EventArgs e) {
			MoveToCalendar();
		}

		/// <summary>
		/// リストでキー押下
		/// </summary>
		/// <param name="sender">イベント発行元</param>
		/// <param name="e">引数</param>
		private void lvMemo_KeyDown(object sender, KeyEventArgs e) {
			switch (e.KeyCode) {
				case Keys.Return:
					MoveToCalendar();
					break;
				case Keys.F:
					if (e.Control)
						Find();
					break;
				case Keys.F3:
					if (e.Shift)
						FindPrev();
					else
						FindNext();
					break;
			}
		}

		/// <summary>
		/// カレンダー移動
		/// </summary>
		private void MoveToCalendar() {
			// MultiSelect is off, so this requires exactly one selected item and does nothing when
			// none is selected.
			if (lvMemo.SelectedItems.Count != 1) return;

			CalendarData calData = (CalendarData)lvMemo.SelectedItems[0].Tag;
			selectedDate = calData.Date;
			// The OK result tells the caller to read SelectedDate.
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// マウスボタンを放したとき
		/// </summary>
		/// <param name="sender">イベント発行元</param>
		/// <param name="e">引数</param>
		private void lvMemo_MouseUp(object sender, MouseEventArgs e) {
			if (e.Button != MouseButtons.Right) return;
			// The menu opens only on a right click over a selection. Find Next and Find Previous
			// are enabled only after a search string has been entered.
			if (lvMemo.SelectedItems.Count == 0) return;

			menuItemFindNext.Enabled = !string.IsNullOrEmpty(findString);
			menuItemFindPrev.Enabled = !string.IsNullOrEmpty(findString);

			contextMenuStrip.Show(lvMemo.PointToScreen(e.Location));
		}

		/// <summary>
		/// カレンダーに移動
		/// </summary>
		/// <param name="sender">イベント発行元</param>
		/// <param name="e">引数</param>
		private void menuItemMoveTo_Click(object sender, EventArgs e) {
			MoveToCalendar();
		}

		/// <summary>
		/// 検索(&F)...
		/// </summary>
		/// <param name="sender">イベント発行元</param>
		/// <param name="e">引数</param>
		private void menuItemFind_Click(object sender, EventArgs e) {
			Find();
		}

		/// <summary>
		/// 次を検索(&N)
		/// </summary>
		/// <param name="sender">イベント発行元</param>
		/// <param name="e">引数</param>
		private void menuItemFindNext_Click(object sender, EventArgs e) {
			FindNext();
		}

		/// <summary>
		/// 前を検索(&P)
		/// </summary>
		/// <param name="sender">イベント発行元</param>
		/// <param name="e">引数</param>
		private void menuItemFindPrev_Click(object sender, EventArgs e) {
			FindPrev();
		}

		/// <summary>
		/// 文字列検索
		/// </summary>
		private void Find() {
			FindMemoForm findForm = new FindMemoForm();
			findForm.FindString = findString;
			findForm.NextDir = findDownDir;

			DialogResult result = findForm.ShowDialog();
			findForm.Dispose();
			if (result != DialogResult.OK) return;

			// The text and direction are kept for the next dialog and for F3 and Shift+F3.
			findString = findForm.FindString;
			findDownDir = findForm.NextDir;

			// Lists of zero or one item stop here, and FindNext and FindPrev also check this.
			if (lvMemo.Items.Count <= 1) return;

			if (findDownDir)
				FindNext();
			else
				FindPrev();
		}

		/// <summary>
		/// 下方向に検索
		/// </summary>
		private void FindNext() {
			if (lvMemo.Items.Count <= 1) return;
			if (string.IsNullOrEmpty(findString)) return;

			int startPos;
			int nextPos;

			// The scan starts after the selected item, and the loop stops on returning to it, so
			// the selected item itself is not tested. With 4 items and item 2 selected, items 3, 0
			// and 1 are tested.
			if (lvMemo.SelectedItems.Count == 1) {
				startPos = lvMemo.SelectedIndices[0];
				nextPos = startPos + 1;
				if (nextPos >= lvMemo.Items.Count)
					nextPos = 0;
			}
			else {
				// With no selection, the scan begins and ends at the top of the list, so every
				// item is tested.
				startPos = 0;
				nextPos = 0;
			}

			do {
				// string.IndexOf(string) is case-sensitive and uses the current culture.
				if (((CalendarData)lvMemo.Items[nextPos].Tag).Memo.IndexOf(findString) >= 0) {
					lvMemo.Focus();
					lvMemo.Items[nextPos].Focused = true;
					// With MultiSelect off, selecting the match replaces the previous selection,
					// so the next search starts from it.
					lvMemo.Items[nextPos].Selected = true;
					lvMemo.Items[nextPos].EnsureVisible();
					return;
				}
				nextPos++;
				if (nextPos >= lvMemo.Items.Count)
					nextPos = 0;
			} while (nextPos != startPos);
			// This is reached only after every candidate item has been tested without a match.
			MessageBox.Show("一致するデータが見つかりません", "検索", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// 上方向に検索
		/// </summary>
		private void FindPrev() {
			if (lvMemo.Items.Count <= 1) return;
			if (string.IsNullOrEmpty(findString)) return;

			int startPos;
			int nextPos;

			// This mirrors FindNext in the other direction. With 4 items and item 1 selected,
			// items 0, 3 and 2 are tested.
			if (lvMemo.SelectedItems.Count == 1) {
				startPos = lvMemo.SelectedIndices[0];
				nextPos = startPos - 1;
				if (nextPos < 0)
					nextPos = lvMemo.Items.Count - 1;
			}
			else {
				// With no selection, the scan begins and ends at the bottom of the list.
				startPos = lvMemo.Items.Count - 1;
				nextPos = startPos;
			}

			do {
				if (((CalendarData)lvMemo.Items[nextPos].Tag).Memo.IndexOf(findString) >= 0) {
					lvMemo.Focus();
					lvMemo.Items[nextPos].Focused = true;
					lvMemo.Items[nextPos].Selected = true;
					lvMemo.Items[nextPos].EnsureVisible();
					return;
				}
				nextPos--;
				if (nextPos < 0)
					nextPos = lvMemo.Items.Count - 1;
			} while (nextPos != startPos);
			MessageBox.Show("一致するデータが見つかりません", "検索", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// 使用されているすべてのコンポーネントをクリーンアップします。
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if(disposing) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。コードエディタで
		/// このメソッドの内容を変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.lvMemo = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.btnCancel = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuItemMoveTo = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemFind = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemFindNext = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemFindPrev = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvMemo
			// 
			this.lvMemo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lvMemo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
			this.lvMemo.FullRowSelect = true;
			this.lvMemo.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvMemo.Location = new System.Drawing.Point(12, 12);
			this.lvMemo.MultiSelect = false;
			this.lvMemo.Name = "lvMemo";
			this.lvMemo.Size = new System.Drawing.Size(609, 395);
			this.lvMemo.TabIndex = 0;
			this.toolTip1.SetToolTip(this.lvMemo, "Enterまたはダブルクリックでカレンダー移動");
			this.lvMemo.UseCompatibleStateImageBehavior = false;
			this.lvMemo.View = System.Windows.Forms.View.Details;
			this.lvMemo.DoubleClick += new System.EventHandler(this.lvMemo_DoubleClick);
			this.lvMemo.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvMemo_MouseUp);
			this.lvMemo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvMemo_KeyDown);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "日付";
			this.columnHeader1.Width = 100;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "メモ";
			this.columnHeader2.Width = 400;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(279, 413);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "閉じる(&C)";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemMoveTo,
            this.toolStripSeparator1,
            this.menuItemFind,
            this.menuItemFindNext,
            this.menuItemFindPrev});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(153, 120);
			// 
			// menuItemMoveTo
			// 
			this.menuItemMoveTo.Name = "menuItemMoveTo";
			this.menuItemMoveTo.Size = new System.Drawing.Size(152, 22);
			this.menuItemMoveTo.Text = "カレンダーに移動";
			this.menuItemMoveTo.Click += new System.EventHandler(this.menuItemMoveTo_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(149, 6);
			// 
			// menuItemFind
			// 
			this.menuItemFind.Name = "menuItemFind";
			this.menuItemFind.Size = new System.Drawing.Size(152, 22);
			this.menuItemFind.Text = "検索(&F)...";
			this.menuItemFind.Click += new System.EventHandler(this.menuItemFind_Click);
			// 
			// menuItemFindNext
			// 
			this.menuItemFindNext.Name = "menuItemFindNext";
			this.menuItemFindNext.Size = new System.Drawing.Size(152, 22);
			this.menuItemFindNext.Text = "次を検索(&N)";
			this.menuItemFindNext.Click += new System.EventHandler(this.menuItemFindNext_Click);
			// 
			// menuItemFindPrev
			// 
			this.menuItemFindPrev.Name = "menuItemFindPrev";
			this.menuItemFindPrev.Size = new System.Drawing.Size(152, 22);
			this.menuItemFindPrev.Text = "前を検索(&P)";
			this.menuItemFindPrev.Click += new System.EventHandler(this.menuItemFindPrev_Click);
			// 
			// MemoListForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(632, 446);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lvMemo);
			this.Name = "MemoListForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "メモ一覧";
			this.Load += new System.EventHandler(this.MemoListForm_Load);
			this.contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
