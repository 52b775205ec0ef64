/*
 * Tests the rules the small dialogs check and what they copy back on OK. Each test sets the form's
 * properties, shows it, edits controls reached by field name through TestEnv and clicks OK or
 * Cancel. A refused OK leaves DialogResult at None and the properties unchanged, while
 * MessageBoxCloser records the text shown. UserWithRide supplies a user holding one named ride at
 * RideDate, so the duplicate-date rule and the name list have data to act on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MorePower;
using MorePower.Tests;
using Xunit;

/// <summary>
/// The rules the small dialogs check. Forms are shown modeless and driven through their own OK
/// and Cancel buttons; the MessageBox a Validating handler shows is closed by MessageBoxCloser.
/// </summary>
public class DialogFormsTests
{
    /// <summary>
    /// The time has nonzero seconds, and a one-second shift already counts as a different ride
    /// time.
    /// </summary>
    static readonly DateTime RideDate = new DateTime(2020, 5, 10, 9, 30, 15);

    /// <summary>
    /// A user with a single empty TCX ride at RideDate, named 朝練.
    /// </summary>
    static User UserWithRide()
    {
        var user = new User("dialogs");
        user.AddData(new SamplingData("", "TCX") { Date = RideDate, Name = "朝練" });
        return user;
    }

    [Fact]
    public void DataInfoForm_Import_RefusesDateUserAlreadyHas()
    {
        // The closer is the outer using, so it is disposed after the form and keeps closing boxes
        // the whole time the form is open.
        using (var boxes = new MessageBoxCloser())
        using (var form = new DataInfoForm(UserWithRide(), false))
        {
            form.Date = RideDate;
            form.Ftp = 200;
            form.Weight = 60;
            form.Show();
            TestEnv.Click(form, "btnOk");
            // A refused OK leaves DialogResult at None, so the form stays open.
            Assert.Equal(DialogResult.None, form.DialogResult);
            Assert.Equal(new[] { "同じ日時のデータが既に存在しています" }, boxes.Texts);

            // On import the date can be moved to a free one, and OK takes it.
            TestEnv.Field<DateTimePicker>(form, "dtpDate").Value = RideDate.AddSeconds(1);
            TestEnv.Click(form, "btnOk");
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal(RideDate.AddSeconds(1), form.Date);
            // Still one message: the second OK raised none.
            Assert.Single(boxes.Texts);
        }
    }

    [Fact]
    public void DataInfoForm_RefusesFtpZero()
    {
        using (var boxes = new MessageBoxCloser())
        using (var form = new DataInfoForm(UserWithRide(), true))
        {
            form.Date = RideDate;
            form.Ftp = 200;
            form.Weight = 60;
            form.Show();
            TestEnv.Field<TextBox>(form, "txtFtp").Text = "0";
            TestEnv.Click(form, "btnOk");
            Assert.Equal(DialogResult.None, form.DialogResult);
            Assert.Equal(new[] { "FTPが無効な値です" }, boxes.Texts);
            // The refused value is not copied back, so Ftp still reads 200.
            Assert.Equal(200, form.Ftp);
        }
    }

    [Fact]
    public void DataInfoForm_Edit_OkCopiesControls_KeepsDateAndLockedCompress()
    {
        using (var boxes = new MessageBoxCloser())
        using (var form = new DataInfoForm(UserWithRide(), true))
        {
            // The ride's own date is not a duplicate when editing.
            form.Date = RideDate;
            form.DataName = "";
            form.Ftp = 200;
            form.Weight = 60;
            form.Fat = 12.5;
            form.Compress = true;
            form.EnableCompress = false;
            form.Show();
            // An empty DataName shows as empty text, while the combo still lists the user's ride
            // names.
            Assert.Equal("", TestEnv.Field<ComboBox>(form, "cmbName").Text);
            Assert.Contains("朝練", TestEnv.Field<ComboBox>(form, "cmbName").Items.Cast<string>());
            // When editing, the date picker is disabled. EnableCompress = false disables the
            // compress box but keeps it checked.
            Assert.False(TestEnv.Field<DateTimePicker>(form, "dtpDate").Enabled);
            Assert.False(TestEnv.Field<CheckBox>(form, "chkCompress").Enabled);

            TestEnv.Field<ComboBox>(form, "cmbName").Text = "朝練";
            TestEnv.Field<TextBox>(form, "txtFtp").Text = "250";
            TestEnv.Field<TextBox>(form, "txtWeight").Text = "61.5";
            // An empty fat box reads back as 0, not as an error.
            TestEnv.Field<TextBox>(form, "txtFat").Text = "";
            TestEnv.Click(form, "btnOk");

            Assert.Empty(boxes.Texts);
            Assert.Equal(DialogResult.OK, form.DialogResult);
            // Date and Compress keep the values set before Show, since their controls were
            // disabled.
            Assert.Equal(RideDate, form.Date);
            Assert.Equal("朝練", form.DataName);
            Assert.Equal(250, form.Ftp);
            Assert.Equal(61.5, form.Weight);
            Assert.Equal(0, form.Fat);
            Assert.True(form.Compress);
        }
    }

    [Fact]
    public void UserInfoForm_RefusesAHeartRateZoneThatIsNotANumber()
    {
        using (var boxes = new MessageBoxCloser())
        using (var form = new UserInfoForm(new Users(), new User("太郎")))
        {
            form.Show();
            // A single non-numeric zone box out of five is enough to refuse OK.
            TestEnv.Field<TextBox>(form, "txtHrZone3").Text = "abc";
            TestEnv.Click(form, "btnOk");
            Assert.Equal(DialogResult.None, form.DialogResult);
            Assert.Equal(new[] { "心拍ゾーンが無効な値です" }, boxes.Texts);
        }
    }

    [Fact]
    public void DateRangeForm_RefusesReversedRange()
    {
        using (var boxes = new MessageBoxCloser())
        using (var form = new DateRangeForm())
        {
            // Title becomes the window caption.
            form.Title = "エクスポート";
            form.StartDate = new DateTime(2020, 3, 1);
            form.EndDate = new DateTime(2020, 3, 31);
            form.Show();
            Assert.Equal("エクスポート", form.Text);
            TestEnv.Field<DateTimePicker>(form, "dtpStart").Value = new DateTime(2020, 4, 1);
            TestEnv.Click(form, "btnOk");
            Assert.Equal(DialogResult.None, form.DialogResult);
            Assert.Equal(new[] { "開始日が終了日より後になっています" }, boxes.Texts);
            // The refused start date is not copied back.
            Assert.Equal(new DateTime(2020, 3, 1), form.StartDate);

            // A one-day range is allowed.
            TestEnv.Field<DateTimePicker>(form, "dtpEnd").Value = new DateTime(2020, 4, 1);
            TestEnv.Click(form, "btnOk");
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal(new DateTime(2020, 4, 1), form.StartDate);
            Assert.Equal(new DateTime(2020, 4, 1), form.EndDate);
        }
    }

    [Fact]
    public void CalendarDataForm_CancelledEditChangesNothing()
    {
        // Loaded memos start clean, so IsDirty shows whether anything was written.
        var data = CalendarData.Load(Xml("<Data Date=\"2020/05/10\">ロング走</Data>"));
        using (var form = new CalendarDataForm(data))
        {
            form.Show();
            Assert.Equal("ロング走", TestEnv.Field<TextBox>(form, "txtMemo").Text);
            TestEnv.Field<TextBox>(form, "txtMemo").Text = "";
            // Cancel writes nothing, so the memo and the clean flag stay as loaded.
            TestEnv.Click(form, "btnCancel");
        }
        Assert.Equal("ロング走", data.Memo);
        Assert.False(data.IsDirty);
    }

    [Fact]
    public void CalendarDataForm_OkAcceptsEmptyMemo()
    {
        var data = CalendarData.Load(Xml("<Data Date=\"2020/05/10\">ロング走</Data>"));
        using (var form = new CalendarDataForm(data))
        {
            form.Show();
            TestEnv.Field<TextBox>(form, "txtMemo").Text = "";
            // OK writes even an empty memo, and that marks the data dirty.
            TestEnv.Click(form, "btnOk");
            Assert.Equal(DialogResult.OK, form.DialogResult);
        }
        Assert.Equal("", data.Memo);
        Assert.True(data.IsDirty);
    }

    /// <summary>
    /// Parses the fragment and returns its root element, the form CalendarData.Load takes.
    /// </summary>
    static System.Xml.XmlElement Xml(string xml)
    {
        var doc = new System.Xml.XmlDocument();
        doc.LoadXml(xml);
        return doc.DocumentElement;
    }

    [Fact]
    public void OptionForm_RefusesInvalidWattZero_OkCopiesControls()
    {
        using (var boxes = new MessageBoxCloser())
        using (var form = new OptionForm())
        {
            // Set before Show, so the text box starts from this value.
            form.Option.InvalidWatt = 2000;
            form.Show();
            TestEnv.Field<CheckBox>(form, "chkUseCalendarAsDataList").Checked = true;
            TestEnv.Field<TextBox>(form, "txtInvalidWatt").Text = "0";
            TestEnv.Click(form, "btnOk");
            Assert.Equal(DialogResult.None, form.DialogResult);
            // One message, and neither the invalid watt nor the checked box is copied while OK is
            // refused.
            Assert.Single(boxes.Texts);
            Assert.Equal(2000, form.Option.InvalidWatt);
            Assert.False(form.Option.UseCalendarAsDataList);

            TestEnv.Field<TextBox>(form, "txtInvalidWatt").Text = "1500";
            TestEnv.Click(form, "btnOk");
            Assert.Equal(DialogResult.OK, form.DialogResult);
            // Once valid, OK copies every control, including the box checked before the first
            // attempt.
            Assert.Equal(1500, form.Option.InvalidWatt);
            Assert.True(form.Option.UseCalendarAsDataList);
        }
    }

    [Fact]
    public void FindMemoForm_AcceptsNull_OkCopiesTextAndDirection()
    {
        using (var form = new FindMemoForm())
        {
            // A null search string shows as an empty box.
            form.FindString = null;
            form.NextDir = true;
            form.Show();
            Assert.Equal("", TestEnv.Field<TextBox>(form, "txtFind").Text);
            TestEnv.Field<TextBox>(form, "txtFind").Text = "坂";
            // Choosing optPrev makes NextDir false after OK.
            TestEnv.Field<RadioButton>(form, "optPrev").Checked = true;
            TestEnv.Click(form, "btnOk");
            Assert.Equal("坂", form.FindString);
            Assert.False(form.NextDir);
        }
    }

    [Fact]
    public void GraphSettingForm_OkCopiesControls_AxisTypesInEnumOrder()
    {
        using (var form = new GraphSettingForm())
        {
            form.TorqScale = 2;
            form.HorzType = HorzScaleType.Time;
            form.VertType = VertScaleType.Cadence;
            form.Show();
            // The combos show the enum values set before Show.
            Assert.Equal("時間", TestEnv.Field<ComboBox>(form, "cmbHorz").Text);
            Assert.Equal("ケイデンス", TestEnv.Field<ComboBox>(form, "cmbVert").Text);
            Assert.Equal(2, TestEnv.Field<NumericUpDown>(form, "nudTorq").Value);

            TestEnv.Field<CheckBox>(form, "chkHr").Checked = false;
            TestEnv.Field<NumericUpDown>(form, "nudWatt").Value = 3;
            // Combo indices equal the enum values, so casting an enum member selects its entry.
            TestEnv.Field<ComboBox>(form, "cmbHorz").SelectedIndex = (int)HorzScaleType.Distance;
            TestEnv.Field<ComboBox>(form, "cmbVert").SelectedIndex = (int)VertScaleType.Aepf;
            TestEnv.Click(form, "btnOk");

            // Untouched settings come back as they were: WattVisible stays true and TorqScale
            // stays 2.
            Assert.False(form.HrVisible);
            Assert.True(form.WattVisible);
            Assert.Equal(3, form.WattScale);
            Assert.Equal(2, form.TorqScale);
            Assert.Equal(HorzScaleType.Distance, form.HorzType);
            Assert.Equal(VertScaleType.Aepf, form.VertType);
        }
    }
}
