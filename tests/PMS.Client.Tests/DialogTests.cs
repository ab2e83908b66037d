/*
 * Drives the client's Windows Forms windows by invoking their private handlers through reflection,
 * then checks the database, the stored settings and the files written. The constructor switches
 * history bills on, copies client.sql into a new directory and points the AppDomain's
 * DataDirectory slot at it; Dispose clears the slot. Get and Set reach private fields by name, and
 * Call invokes a handler through Answer. Answer runs an action while a WinForms timer fills in, in
 * turn, each modal window the action opens.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PMS.Client.Manager;
using PMS.Client.Model;
using PMS.Client.Phone;
using Xunit;

namespace PMS.Client.Tests
{
    /// <summary>
    /// The main window and the dialogs of its menus, through their own handlers on a client.mdb made from
    /// client.sql. Modal windows they open are answered by a timer.
    /// </summary>
    public class DialogTests : IDisposable
    {
        /// <summary>
        /// Setting DialogResult on a modal form closes it with that result, ending the ShowDialog
        /// call the handler waits in.
        /// </summary>
        static readonly Action<Form> Yes = f => f.DialogResult = DialogResult.Yes;
        static readonly Action<Form> Cancel = f => f.DialogResult = DialogResult.Cancel;

        public DialogTests()
        {
            // History bills are switched on, so the bills made here are also kept as history for
            // the history dialogs to read.
            TestEnv.Configure(setting => setting.IsEnableHistoryBill = true);
            string dir = TestEnv.NewDir("dialogs");
            File.Copy(Path.Combine(TestEnv.RepoDir, "PMSClient", "client.sql"), Path.Combine(dir, "client.sql"));
            // Each test's directory becomes the DataDirectory, so code that resolves that slot
            // finds this test's own client.sql.
            AppDomain.CurrentDomain.SetData("DataDirectory", dir);
        }

        public void Dispose()
        {
            // Cleared so that nothing run later resolves to this test's directory.
            AppDomain.CurrentDomain.SetData("DataDirectory", null);
        }

        /// <summary>
        /// A field name that does not exist makes GetField return null, and the call then throws
        /// NullReferenceException.
        /// </summary>
        static T Get<T>(object form, string field)
        {
            return (T)form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        static void Set(object form, string field, string text)
        {
            // Text is declared on Control, so any control field, whatever its type, can be filled
            // this way.
            Get<Control>(form, field).Text = text;
        }

        /// <summary>Runs an action; each modal window it opens gets the next answer.</summary>
        static void Answer(Action action, params Action<Form>[] answers)
        {
            // Answers are used in order, one per distinct modal form; the set stops a window that
            // stays open over several ticks from taking a second answer.
            Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
            HashSet<Form> answered = new HashSet<Form>();
            // A WinForms timer ticks on the UI thread, so it fires only while messages are pumped.
            // The modal loop of a dialog the handler is blocked in does pump them, so the tick can
            // reach that dialog.
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    // The last modal form in OpenForms is taken as the innermost dialog now open.
                    Form open = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                    if (open != null && queue.Count > 0 && answered.Add(open))
                        queue.Dequeue()(open);
                };
                timer.Start();
                action();
            }
            // Every answer must have been used, so a handler that opens fewer windows than
            // expected fails the test.
            Assert.Empty(queue);
        }

        /// <summary>Calls a form's event handler, answering the modal windows it opens.</summary>
        static void Call(object form, string handler, params Action<Form>[] answers)
        {
            // Handlers are private instance methods taking a sender and event args; both get null
            // here. Invoke wraps any exception the handler throws in a TargetInvocationException.
            Answer(() => form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null }), answers);
        }

        static Action<Form> SaveAs(string path)
        {
            return f =>
            {
                // Only top-level controls are searched. The file name goes in the last one whose
                // type is exactly ComboBox, not a subclass, before the button labelled Save is
                // clicked.
                f.Controls.OfType<ComboBox>().Last(c => c.GetType() == typeof(ComboBox)).Text = path;
                f.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
            };
        }

        /// <summary>客房部 (8001, 8002) and 前台 (8003), and three bills, also kept as history.</summary>
        static void MakeBills()
        {
            // Each entry is name, base fee, then extensions. Each extension is put in the
            // department just made, taken as the last one GetDepartments returns.
            foreach (string[] department in new[] { new[] { "客房部", "10", "8001", "8002" }, new[] { "前台", "5", "8003" } })
            {
                Department d = new Department();
                d.Name = department[0];
                d.BaseFee = double.Parse(department[1]);
                PhoneInfoManager.CreateDepartment(d);
                foreach (string no in department.Skip(2))
                {
                    PhoneInfo phone = new PhoneInfo();
                    phone.PhoneNo = no;
                    phone.DepartmentID = PhoneInfoManager.GetDepartments().Last().ID;
                    PhoneInfoManager.CreatePhone(phone);
                }
            }
            // The minute counts up, so the three calls fall at 8:00, 8:01 and 8:02 today.
            int minute = 0;
            // Each entry is extension, call type, money. Extension 8001 gets 1 + 2 = 3 in all, and
            // 8003 gets 0.5.
            foreach (string[] bill in new[] { new[] { "8001", "市话", "1" }, new[] { "8001", "长途", "2" }, new[] { "8003", "市话", "0.5" } })
            {
                PhoneBillInfo info = new PhoneBillInfo();
                info.CallNumber = bill[0];
                info.CalledNumber = "013900000000";
                info.CallDateTime = DateTime.Today.AddHours(8).AddMinutes(minute++);
                info.CallTimeSpan = 60;
                info.CallTypeName = bill[1];
                info.Money = double.Parse(bill[2]);
                new PhoneBillManager().CreatePhoneBill(info);
            }
        }

        [Fact]
        public void PhoneBillSearchSumsTheDepartmentsBillsAndDeletes()
        {
            MakeBills();
            PhoneBillSearchForm form = new PhoneBillSearchForm();
            form.Show();
            Set(form, "departmentCmb", "客房部");
            Call(form, "searchBtn_Click");
            DataGridView table = Get<DataGridView>(form, "phoneBillTable");
            Assert.Equal(2, table.Rows.Count);
            // The two bills of 8001, 1 + 2, are summed and shown with two decimals.
            Assert.Equal("3.00", Get<Label>(form, "sumMoneyLabel").Text);

            table.ClearSelection();
            // Only the second row is selected, so after its confirmation is answered Yes, the
            // delete removes one bill.
            table.Rows[1].Selected = true;
            Call(form, "deleteMenuItem_Click", Yes);
            Assert.Equal(1, table.Rows.Count);
            // Of the three bills made, two remain unsent once one is deleted.
            Assert.Equal(2, new PhoneBillManager().GetUnSendedPhoneBills().Count);
            form.Dispose();
        }

        [Fact]
        public void HistoryExportWritesTheSearchedRowsAndStopsWhenCancelled()
        {
            MakeBills();
            string file = Path.Combine(TestEnv.NewDir("export"), "bills.xls");
            HistoryPhoneBillSearchForm form = new HistoryPhoneBillSearchForm();
            form.Show();
            // An empty department with extension 8001 narrows the search to 8001's two bills.
            Set(form, "departmentCmb", "");
            Set(form, "phoneNoTxt", "8001");
            // Cancelling the save dialog ends the export before any file is written.
            Call(form, "exportBtn_Click", Cancel);
            Assert.False(File.Exists(file));

            // Opening the written file finds no program for it here: a message says so.
            Call(form, "exportBtn_Click", SaveAs(file), Yes);
            string[] lines = File.ReadAllLines(file);
            Assert.Equal("编  号\t所属部门\t分机号\t被叫号码\t通话类型\t通话时间\t通话时长\t金  额", lines[0]);
            // One header line plus the two bills of 8001.
            Assert.Equal(3, lines.Length);
            // Fields 1 and 2 of each row are department and extension.
            Assert.All(lines.Skip(1), line => Assert.Equal("客房部\t8001", string.Join("\t", line.Split('\t'), 1, 2)));
            Assert.Equal("3.00", Get<Label>(form, "sumMoneyLabel").Text);
            form.Dispose();
        }

        [Fact]
        public void HistoryReportHasAColumnPerCallTypeAndDepartmentSums()
        {
            MakeBills();
            string file = Path.Combine(TestEnv.NewDir("report"), "report.xls");
            HistoryPhoneBillSearchForm form = new HistoryPhoneBillSearchForm();
            // The report is made without the form ever being shown.
            Call(form, "reportBtn_Click", SaveAs(file), Yes);
            // Each department's extensions are listed with a fee, one column per call type, and a
            // total. The base fee shows only on the first extension: 8001 has 10 + 1 + 2 = 13, and
            // 8002 has 0. 前台 sums to 5 + 0.5 = 5.5.
            Assert.Equal(new[] {
                "部门名称\t分机号\t座机费\t市话\t长途\t合计",
                "客房部", "\t8001\t10\t1\t2\t13", "\t8002\t0\t0\t0\t0", "\t\t\t\t部门合计:\t13",
                "前台", "\t8003\t5\t0.5\t0\t5.5", "\t\t\t\t部门合计:\t5.5" }, File.ReadAllLines(file));
            form.Dispose();
        }

        [Fact]
        public void OptionsOkKeepsTheChangesOfEveryOpenedPage()
        {
            OptionForm form = new OptionForm();
            form.Show();
            TreeView tree = Get<TreeView>(form, "navTree");
            tree.SelectedNode = tree.Nodes.Find("policeSettingNode", true)[0];
            object police = Get<object>(form, "policeSettingControl");
            // The blank police delay and the unchecked history box below stay pending through the
            // failed applies that follow.
            Set(police, "delayMinuteTxt", "");
            tree.SelectedNode = tree.Nodes.Find("phoneSettingNode", true)[0];
            object phone = Get<object>(form, "phoneSettingControl");
            Get<CheckBox>(phone, "isEnableHistoryBillChk").Checked = false;
            // A page with a box that holds no number says so and stores none of its changes.
            foreach (string[] numbers in new[] { new[] { "五", "1" }, new[] { "5", "" } })
            {
                // Round one puts a non-numeral in the interval, and round two blanks the delay.
                // Each apply shows two messages, answered Yes, because the police page also holds
                // a blank box.
                Set(phone, "intervalTxt", numbers[0]);
                Set(phone, "delayMinuteTxt", numbers[1]);
                Call(form, "applyBtn_Click", Yes, Yes);
                Setting kept = ClientSettingManager.GetInstance().LoadSetting();
                // None of the pending changes reached the file: the stored values are the ones
                // from before the edits.
                Assert.Equal(10, kept.PoliceSetting.DelayMinute);
                Assert.Equal(1, kept.PhoneSetting.Interval);
                Assert.True(kept.IsEnableHistoryBill);
            }
            Set(police, "delayMinuteTxt", "15");
            Set(phone, "delayMinuteTxt", "2");
            tree.SelectedNode = tree.Nodes.Find("vodSettingNode", true)[0];
            object vod = Get<object>(form, "vodSettingControl");
            // A blank port on the vod page makes the next apply show one message, so its interval
            // of 3 is not stored yet.
            Set(vod, "vodBillPortTxt", "");
            Set(vod, "intervalTxt", "3");
            Call(form, "applyBtn_Click", Yes);
            Assert.Equal(1, ClientSettingManager.GetInstance().LoadSetting().VodSetting.Interval);
            Set(vod, "vodBillPortTxt", "8878");
            // With every page now valid, OK stores the changes of all three pages, the earlier
            // police and phone edits included.
            Call(form, "okBtn_Click");
            Setting stored = ClientSettingManager.GetInstance().LoadSetting();
            Assert.Equal(3, stored.VodSetting.Interval);
            Assert.Equal(15, stored.PoliceSetting.DelayMinute);
            // The interval of 5 is the one left in the box from the second loop round.
            Assert.Equal(5, stored.PhoneSetting.Interval);
            Assert.False(stored.IsEnableHistoryBill);
        }

        [Fact]
        public void FreeNumberEditChangesItsRow()
        {
            FreePhone phone = new FreePhone();
            phone.PhoneNo = "110";
            new PhoneBillManager().CreateFreePhone(phone);
            FreePhoneForm form = new FreePhoneForm();
            form.Show();
            // The edit dialog is answered by filling in its number and calling its own OK handler;
            // that nested Call answers one more message with Yes.
            Call(form, "editBtn_Click", f => { Set(f, "phoneNoTxt", "119"); Call(f, "okBtn_Click", Yes); });
            Assert.Equal(new[] { "119" }, PhoneRateConfigManager.GetFreePhoneList());
            form.Dispose();
        }

        [Fact]
        public void DepartmentDialogKeepsDepartmentsAndTheirExtensions()
        {
            PhoneDepartmentForm form = new PhoneDepartmentForm();
            form.Show();
            // Fees with a decimal comma, in a culture that writes one.
            CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // In de-DE, 10,5 is ten and a half, so the asserts hold only if fees are parsed with
            // the thread's culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Set(form, "nameTxt", "客房部");
                Set(form, "baseFeeTxt", "10,5");
                Call(form, "newDepartmentBtn_Click");
                Assert.Equal(10.5, Assert.Single(PhoneInfoManager.GetDepartments()).BaseFee);
                Set(form, "baseFeeTxt", "12,5");
                Call(form, "editDepartmentBtn_Click");
                Assert.Equal(12.5, Assert.Single(PhoneInfoManager.GetDepartments()).BaseFee);
            }
            finally
            {
                // The culture is restored even when an assert fails, so later tests parse with
                // their own culture.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
            Set(form, "phoneNoTxt", "8001");
            Set(form, "pbxNoTxt", "3");
            Call(form, "newPhoneBtn_Click");
            Set(form, "longNoTxt", "66668001");
            Call(form, "editPhoneBtn_Click");
            PhoneInfo phone = Assert.Single(PhoneInfoManager.GetPhones());
            Assert.Equal("66668001", phone.LongPhoneNo);
            Assert.Equal(Assert.Single(PhoneInfoManager.GetDepartments()).ID, phone.DepartmentID);

            // Deleting the department, confirmed with Yes, also removes its extension.
            Call(form, "deleteDepartmentBtn_Click", Yes);
            Assert.Empty(PhoneInfoManager.GetDepartments());
            Assert.Empty(PhoneInfoManager.GetPhones());
            // A save that the database refuses fails, and is not taken for done.
            string connectionString = PhoneInfoManager.connectionString;
            // A database path in a directory that does not exist makes the next save fail. The
            // field is static, so finally restores it for later tests.
            PhoneInfoManager.connectionString = "Data Source=" + Path.Combine(TestEnv.BinDir, "missing", "client.mdb");
            try
            {
                // ThrowsAny also accepts the TargetInvocationException that reflection wraps
                // around the handler's failure.
                Assert.ThrowsAny<Exception>(() => Call(form, "newDepartmentBtn_Click"));
            }
            finally
            {
                PhoneInfoManager.connectionString = connectionString;
            }
            form.Dispose();
        }

        [Fact]
        public void RateDialogAddsEditsAndDeletesRates()
        {
            PhoneRateConfigForm form = new PhoneRateConfigForm();
            form.Show();
            string[] fields = { "headerTxt", "typeNameTxt", "firstTimeTxt", "firstRateTxt", "unitTimeTxt", "unitRateTxt", "discountTxt", "surchargeTxt" };
            string[] values = { "0", "长途", "180", "0.6", "60", "0.3", "1", "0" };
            for (int i = 0; i < fields.Length; i++)
                Set(form, fields[i], values[i]);
            Call(form, "newBtn_Click");
            Set(form, "firstTimeTxt", "三分钟");
            // A first time that is not a number makes this add show a message, answered Yes, and
            // add nothing; a single rate remains.
            Call(form, "newBtn_Click", Yes);
            Set(form, "firstTimeTxt", "120");
            Call(form, "editBtn_Click");
            PhoneRate rate = Assert.Single(PhoneRateConfigManager.GetPhoneRateList());
            Assert.Equal("长途", rate.TypeName);
            Assert.Equal(120, rate.FirstTime);
            // The edit changed only the first time; the unit rate entered earlier, 0.3, is kept.
            Assert.Equal(0.3, rate.UnitRate);

            Call(form, "deleteBtn_Click", Yes);
            Assert.Empty(PhoneRateConfigManager.GetPhoneRateList());
            form.Dispose();
        }

        [Fact]
        public void MainWindowStartsWithEveryModuleDisabledAndStaysOpenOnAWrongPassword()
        {
            MainForm form = new MainForm();
            form.Show();
            Assert.Equal("正在运行的服务：", Get<Label>(form, "statusLabel").Text);
            MessageManager.GetInstance().AddMessage("话单读取成功");
            // The message reaches the text box only through the UI loop, so messages are pumped
            // for 1.5 seconds before the check.
            for (DateTime until = DateTime.Now.AddSeconds(1.5); DateTime.Now < until; )
                Application.DoEvents();
            Assert.Contains("话单读取成功", Get<TextBox>(form, "infoTxt").Text);

            Call(form, "HideFormToolStripMenuItem_Click");
            Assert.False(form.Visible);
            Call(form, "notifyIcon_MouseDoubleClick");
            Assert.True(form.Visible);

            // Closing asks for a password. It is answered with 1234, and the message that follows
            // is answered Yes; the window stays open.
            Answer(form.Close, f => { Set(f, "passwordTxt", "1234"); Call(f, "okBtn_Click"); }, Yes);
            Assert.True(form.Visible);
            form.Dispose();
        }

        [Fact]
        public void PasswordGateAnswersAndTheAdministratorDialogsStore()
        {
            PasswordForm gate = new PasswordForm();
            Call(gate, "okBtn_Click");
            // An empty password answers No, admin answers Yes, and cancel answers Cancel.
            Assert.Equal(DialogResult.No, gate.DialogResult);
            Set(gate, "passwordTxt", "admin");
            Call(gate, "okBtn_Click");
            Assert.Equal(DialogResult.Yes, gate.DialogResult);
            Call(gate, "cancelBtn_Click");
            Assert.Equal(DialogResult.Cancel, gate.DialogResult);

            ChangePasswordForm change = new ChangePasswordForm();
            Set(change, "oldPasswordTxt", "admin");
            Set(change, "newPasswordTxt", "8888");
            Set(change, "repeatPasswordTxt", "8889");
            // A repeat that differs from the new password leaves admin stored; its message is
            // answered Yes.
            Call(change, "okBtn_Click", Yes);
            Assert.Equal("admin", ClientSettingManager.GetInstance().LoadSetting().Password);
            Set(change, "repeatPasswordTxt", "8888");
            Call(change, "okBtn_Click", Yes);
            Assert.Equal("8888", ClientSettingManager.GetInstance().LoadSetting().Password);

            RestartSettingForm restart = new RestartSettingForm();
            Get<CheckBox>(restart, "isEnableTimingRebootChk").Checked = true;
            Get<NumericUpDown>(restart, "rebootIntervalNum").Value = 6;
            // OK stores the timed reboot switch together with its interval of 6.
            Call(restart, "okBtn_Click");
            Assert.True(ClientSettingManager.GetInstance().LoadSetting().IsEnableTimingReboot);
            Assert.Equal(6, ClientSettingManager.GetInstance().LoadSetting().RebootInterval);
        }
    }
}
