namespace MorePower
{
	partial class GearSpecForm
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定します。その他の場合は false を指定します。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.cmbCrank = new System.Windows.Forms.ComboBox();
			this.cmbCassette = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.cmbTireLength = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(38, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "クランク";
			// 
			// cmbCrank
			// 
			this.cmbCrank.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCrank.FormattingEnabled = true;
			this.cmbCrank.Location = new System.Drawing.Point(74, 9);
			this.cmbCrank.MaxDropDownItems = 9;
			this.cmbCrank.Name = "cmbCrank";
			this.cmbCrank.Size = new System.Drawing.Size(88, 20);
			this.cmbCrank.TabIndex = 1;
			// 
			// cmbCassette
			// 
			this.cmbCassette.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCassette.FormattingEnabled = true;
			this.cmbCassette.Location = new System.Drawing.Point(74, 35);
			this.cmbCassette.MaxDropDownItems = 15;
			this.cmbCassette.Name = "cmbCassette";
			this.cmbCassette.Size = new System.Drawing.Size(190, 20);
			this.cmbCassette.TabIndex = 3;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 38);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 12);
			this.label2.TabIndex = 2;
			this.label2.Text = "スプロケット";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 64);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(56, 12);
			this.label3.TabIndex = 4;
			this.label3.Text = "タイヤ周長";
			// 
			// cmbTireLength
			// 
			this.cmbTireLength.FormattingEnabled = true;
			this.cmbTireLength.Items.AddRange(new object[] {
            "2070",
            "2080",
            "2086",
            "2096",
            "2105"});
			this.cmbTireLength.Location = new System.Drawing.Point(74, 61);
			this.cmbTireLength.Name = "cmbTireLength";
			this.cmbTireLength.Size = new System.Drawing.Size(71, 20);
			this.cmbTireLength.TabIndex = 5;
			this.cmbTireLength.Validating += new System.ComponentModel.CancelEventHandler(this.cmbTireLength_Validating);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(151, 64);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(23, 12);
			this.label4.TabIndex = 6;
			this.label4.Text = "mm";
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(63, 106);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 7;
			this.btnOk.Text = "OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.CausesValidation = false;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(144, 106);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// GearSpecForm
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(281, 141);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.cmbTireLength);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.cmbCassette);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cmbCrank);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "GearSpecForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ギヤ推定";
			this.Load += new System.EventHandler(this.GearSpecForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cmbCrank;
		private System.Windows.Forms.ComboBox cmbCassette;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cmbTireLength;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
	}
}
