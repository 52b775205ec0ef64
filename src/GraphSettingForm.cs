/*
 * A modal dialog for time-series graph settings, used through its properties. The caller sets the
 * properties and shows the form. Load copies them into the controls, and OK copies the controls
 * back. Cancel skips that copy, so the properties keep their values. Until set, every line is
 * visible, every headroom step is 0, and both axis modes are their enum's zero value.
 */
namespace MorePower
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Settings of a time series graph: which lines are shown, the headroom above each line's
    /// peak and the axis modes.
    /// </summary>
    public class GraphSettingForm : Form
    {
        private IContainer components;
        private ToolTip toolTip;
        private GroupBox groupBox1;
        private Label label1;
        private CheckBox chkWatt;
        private NumericUpDown nudWatt;
        private CheckBox chkTorq;
        private NumericUpDown nudTorq;
        private CheckBox chkHr;
        private NumericUpDown nudHr;
        private CheckBox chkCadence;
        private NumericUpDown nudCadence;
        private CheckBox chkSpeed;
        private NumericUpDown nudSpeed;
        private CheckBox chkAltitude;
        private Label label2;
        private ComboBox cmbHorz;
        private Label label3;
        private ComboBox cmbVert;
        private Button btnOk;
        private Button btnCancel;

        public GraphSettingForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Default true, so a caller that sets nothing gets every line shown.
        /// </summary>
        public bool WattVisible { get; set; } = true;
        public bool TorqVisible { get; set; } = true;
        public bool HrVisible { get; set; } = true;
        public bool CadenceVisible { get; set; } = true;
        public bool SpeedVisible { get; set; } = true;
        public bool AltitudeVisible { get; set; } = true;

        /// <summary>
        /// Headroom steps (0 or more): the axis top is the line's peak × (1 + step × 0.5).
        /// </summary>
        public int WattScale { get; set; }
        /// <summary>
        /// Same step rule as WattScale. The boxes range from 0 to 10, so after OK each step is
        /// between 0 and 10: step 2 makes the top peak × 2.0, and step 10 makes it peak × 6.0.
        /// </summary>
        public int TorqScale { get; set; }
        public int HrScale { get; set; }
        public int CadenceScale { get; set; }
        public int SpeedScale { get; set; }

        /// <summary>
        /// Stored as enums and mapped to the combo indices by a plain cast, in both directions.
        /// </summary>
        public HorzScaleType HorzType { get; set; }
        public VertScaleType VertType { get; set; }

        private void GraphSettingForm_Load(object sender, EventArgs e)
        {
            this.chkWatt.Checked = WattVisible;
            this.chkTorq.Checked = TorqVisible;
            this.chkHr.Checked = HrVisible;
            this.chkCadence.Checked = CadenceVisible;
            this.chkSpeed.Checked = SpeedVisible;
            this.chkAltitude.Checked = AltitudeVisible;

            SetScale(this.nudWatt, WattScale);
            SetScale(this.nudTorq, TorqScale);
            SetScale(this.nudHr, HrScale);
            SetScale(this.nudCadence, CadenceScale);
            SetScale(this.nudSpeed, SpeedScale);

            // The lists hold the enum members in order, so the index is the enum value.
            this.cmbHorz.SelectedIndex = (int)HorzType;
            // A VertType beyond the list's nine entries would make the SelectedIndex setter throw
            // ArgumentOutOfRangeException.
            this.cmbVert.SelectedIndex = (int)VertType;
        }

        /// <summary>
        /// With the box range of 0 to 10, a value of 15 is shown as 10 and a value of −3 is shown
        /// as 0.
        /// </summary>
        private static void SetScale(NumericUpDown nud, int value)
        {
            // A value outside the box's range would throw; it is brought into range instead.
            nud.Value = Math.Max(nud.Minimum, Math.Min(nud.Maximum, value));
        }

        /// <summary>
        /// Values are copied only on OK, so Cancel leaves every property as it was set.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // The button's DialogResult is OK, so the dialog closes after this handler has copied
            // the values.
            WattVisible = this.chkWatt.Checked;
            TorqVisible = this.chkTorq.Checked;
            HrVisible = this.chkHr.Checked;
            CadenceVisible = this.chkCadence.Checked;
            SpeedVisible = this.chkSpeed.Checked;
            AltitudeVisible = this.chkAltitude.Checked;

            // Read back from the boxes, so each value is within the box range of 0 to 10.
            WattScale = (int)this.nudWatt.Value;
            TorqScale = (int)this.nudTorq.Value;
            HrScale = (int)this.nudHr.Value;
            CadenceScale = (int)this.nudCadence.Value;
            SpeedScale = (int)this.nudSpeed.Value;

            // Indices are turned back into enum values using the same list order that Load relied
            // on.
            HorzType = (HorzScaleType)this.cmbHorz.SelectedIndex;
            VertType = (VertScaleType)this.cmbVert.SelectedIndex;
        }

        /// <summary>
        /// Releases the container, which owns the tooltip component.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The combo item lists must stay in enum order for the index casts in
        /// Load and OK to hold.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.toolTip = new ToolTip(this.components);
            this.groupBox1 = new GroupBox();
            this.label1 = new Label();
            this.chkWatt = new CheckBox();
            this.nudWatt = new NumericUpDown();
            this.chkTorq = new CheckBox();
            this.nudTorq = new NumericUpDown();
            this.chkHr = new CheckBox();
            this.nudHr = new NumericUpDown();
            this.chkCadence = new CheckBox();
            this.nudCadence = new NumericUpDown();
            this.chkSpeed = new CheckBox();
            this.nudSpeed = new NumericUpDown();
            this.chkAltitude = new CheckBox();
            this.label2 = new Label();
            this.cmbHorz = new ComboBox();
            this.label3 = new Label();
            this.cmbVert = new ComboBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.chkWatt);
            this.groupBox1.Controls.Add(this.nudWatt);
            this.groupBox1.Controls.Add(this.chkTorq);
            this.groupBox1.Controls.Add(this.nudTorq);
            this.groupBox1.Controls.Add(this.chkHr);
            this.groupBox1.Controls.Add(this.nudHr);
            this.groupBox1.Controls.Add(this.chkCadence);
            this.groupBox1.Controls.Add(this.nudCadence);
            this.groupBox1.Controls.Add(this.chkSpeed);
            this.groupBox1.Controls.Add(this.nudSpeed);
            this.groupBox1.Controls.Add(this.chkAltitude);
            this.groupBox1.Location = new Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(190, 196);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "表示するデータ";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(118, 18);
            this.label1.Name = "label1";
            this.label1.Size = new Size(53, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "上限の余裕";
            // 
            // chkWatt
            // 
            this.chkWatt.AutoSize = true;
            this.chkWatt.Location = new Point(16, 40);
            this.chkWatt.Name = "chkWatt";
            this.chkWatt.Size = new Size(80, 16);
            this.chkWatt.TabIndex = 1;
            this.chkWatt.Text = "パワー(&P)";
            this.chkWatt.UseVisualStyleBackColor = true;
            // 
            // nudWatt
            // 
            this.nudWatt.Location = new Point(120, 38);
            this.nudWatt.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudWatt.Name = "nudWatt";
            this.nudWatt.Size = new Size(47, 19);
            this.nudWatt.TabIndex = 2;
            this.nudWatt.TextAlign = HorizontalAlignment.Right;
            this.toolTip.SetToolTip(this.nudWatt, "縦軸の上限を最大値の (1 + 0.5 × 値) 倍にします");
            // 
            // chkTorq
            // 
            this.chkTorq.AutoSize = true;
            this.chkTorq.Location = new Point(16, 66);
            this.chkTorq.Name = "chkTorq";
            this.chkTorq.Size = new Size(80, 16);
            this.chkTorq.TabIndex = 3;
            this.chkTorq.Text = "トルク(&T)";
            this.chkTorq.UseVisualStyleBackColor = true;
            // 
            // nudTorq
            // 
            this.nudTorq.Location = new Point(120, 64);
            this.nudTorq.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudTorq.Name = "nudTorq";
            this.nudTorq.Size = new Size(47, 19);
            this.nudTorq.TabIndex = 4;
            this.nudTorq.TextAlign = HorizontalAlignment.Right;
            this.toolTip.SetToolTip(this.nudTorq, "縦軸の上限を最大値の (1 + 0.5 × 値) 倍にします");
            // 
            // chkHr
            // 
            this.chkHr.AutoSize = true;
            this.chkHr.Location = new Point(16, 92);
            this.chkHr.Name = "chkHr";
            this.chkHr.Size = new Size(80, 16);
            this.chkHr.TabIndex = 5;
            this.chkHr.Text = "心拍(&R)";
            this.chkHr.UseVisualStyleBackColor = true;
            // 
            // nudHr
            // 
            this.nudHr.Location = new Point(120, 90);
            this.nudHr.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudHr.Name = "nudHr";
            this.nudHr.Size = new Size(47, 19);
            this.nudHr.TabIndex = 6;
            this.nudHr.TextAlign = HorizontalAlignment.Right;
            this.toolTip.SetToolTip(this.nudHr, "縦軸の上限を最大値の (1 + 0.5 × 値) 倍にします");
            // 
            // chkCadence
            // 
            this.chkCadence.AutoSize = true;
            this.chkCadence.Location = new Point(16, 118);
            this.chkCadence.Name = "chkCadence";
            this.chkCadence.Size = new Size(80, 16);
            this.chkCadence.TabIndex = 7;
            this.chkCadence.Text = "ケイデンス(&C)";
            this.chkCadence.UseVisualStyleBackColor = true;
            // 
            // nudCadence
            // 
            this.nudCadence.Location = new Point(120, 116);
            this.nudCadence.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudCadence.Name = "nudCadence";
            this.nudCadence.Size = new Size(47, 19);
            this.nudCadence.TabIndex = 8;
            this.nudCadence.TextAlign = HorizontalAlignment.Right;
            this.toolTip.SetToolTip(this.nudCadence, "縦軸の上限を最大値の (1 + 0.5 × 値) 倍にします");
            // 
            // chkSpeed
            // 
            this.chkSpeed.AutoSize = true;
            this.chkSpeed.Location = new Point(16, 144);
            this.chkSpeed.Name = "chkSpeed";
            this.chkSpeed.Size = new Size(80, 16);
            this.chkSpeed.TabIndex = 9;
            this.chkSpeed.Text = "速度(&S)";
            this.chkSpeed.UseVisualStyleBackColor = true;
            // 
            // nudSpeed
            // 
            this.nudSpeed.Location = new Point(120, 142);
            this.nudSpeed.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudSpeed.Name = "nudSpeed";
            this.nudSpeed.Size = new Size(47, 19);
            this.nudSpeed.TabIndex = 10;
            this.nudSpeed.TextAlign = HorizontalAlignment.Right;
            this.toolTip.SetToolTip(this.nudSpeed, "縦軸の上限を最大値の (1 + 0.5 × 値) 倍にします");
            // 
            // chkAltitude
            // 
            this.chkAltitude.AutoSize = true;
            this.chkAltitude.Location = new Point(16, 170);
            this.chkAltitude.Name = "chkAltitude";
            this.chkAltitude.Size = new Size(80, 16);
            this.chkAltitude.TabIndex = 11;
            this.chkAltitude.Text = "標高(&A)";
            this.chkAltitude.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 223);
            this.label2.Name = "label2";
            this.label2.Size = new Size(46, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "横軸(&H)";
            // 
            // cmbHorz
            // 
            this.cmbHorz.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbHorz.FormattingEnabled = true;
            // Same order as HorzScaleType.
            this.cmbHorz.Items.AddRange(new object[] {
            "データポイント",
            "時間",
            "距離"});
            this.cmbHorz.Location = new Point(64, 220);
            this.cmbHorz.Name = "cmbHorz";
            this.cmbHorz.Size = new Size(138, 20);
            this.cmbHorz.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 249);
            this.label3.Name = "label3";
            this.label3.Size = new Size(45, 12);
            this.label3.TabIndex = 3;
            this.label3.Text = "縦軸(&V)";
            // 
            // cmbVert
            // 
            this.cmbVert.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbVert.FormattingEnabled = true;
            // Same order as VertScaleType.
            this.cmbVert.Items.AddRange(new object[] {
            "パワーレベル",
            "心拍ゾーン",
            "パワー",
            "トルク",
            "心拍",
            "ケイデンス",
            "速度",
            "標高",
            "AEPF"});
            this.cmbVert.Location = new Point(64, 246);
            this.cmbVert.Name = "cmbVert";
            this.cmbVert.Size = new Size(138, 20);
            this.cmbVert.TabIndex = 4;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(46, 284);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 5;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(127, 284);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // GraphSettingForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(214, 319);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.cmbVert);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmbHorz);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "GraphSettingForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "グラフ設定";
            this.Load += new EventHandler(this.GraphSettingForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
