/*
 * Loads the main form of CSharpDemo.exe from the test output and clicks its buttons by invoking
 * the handlers through reflection, then reads the result text box. One test checks that loading
 * the recognition engine reports failure along with its return value. The other sets the form's
 * loaded flag so scanning runs, and checks the card fields and the two saved images. It then
 * checks the failure text shown once card.txt is moved away.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace PMS.Client.Tests
{
    public class IDCardDemoTests
    {
        static Form NewForm1()
        {
            Assembly demo = Assembly.LoadFrom(Path.Combine(TestEnv.BinDir, "CSharpDemo", "CSharpDemo.exe"));
            return (Form)Activator.CreateInstance(demo.GetType("CSharpDemo.Form1"));
        }

        static string Click(Form form, string handler)
        {
            // Handlers get a null sender and empty args. The result is read from the first control
            // named textBoxDisplayResult anywhere in the form.
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
            return ((TextBox)form.Controls.Find("textBoxDisplayResult", true)[0]).Text;
        }

        [Fact]
        public void LoadingTheEngineIsRefusedByItsLicenceCheck()
        {
            using (Form form = NewForm1())
            {
                string result = Click(form, "btnLoadKernal_Click");
                Assert.Contains("初始化识别核心失败", result);
                Assert.Contains("返回值：1", result);
            }
        }

        [Fact]
        public void RecognitionBehindTheLicenceCheckListsTheCardAndSavesImages()
        {
            string image = Path.Combine(Application.StartupPath, "test.jpg");
            string head = Path.Combine(Application.StartupPath, "test_Head.jpg");
            // Images left by an earlier run are deleted, so the asserts see only what this run
            // writes.
            File.Delete(image);
            File.Delete(head);
            using (Form form = NewForm1())
            {
                // Marks the engine as loaded, so the scan handler goes on to capture and
                // recognise.
                form.GetType().GetField("m_bIsIDCardLoaded", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, true);
                // The result text can carry NUL characters; they are removed before matching.
                string result = Click(form, "btnScanAndRecog_Click").Replace("\0", "");
                Assert.StartsWith("识别成功", result);
                Assert.Contains("姓名:张三", result);
                Assert.Contains("公民身份号码:110101198001020011", result);
                Assert.True(File.Exists(image));
                Assert.True(File.Exists(head));

                // With the card gone the capture fails: its return code is shown and the last card is neither
                // recognised nor saved again.
                File.Delete(image);
                File.Delete(head);
                string card = Path.Combine(TestEnv.BinDir, "CSharpDemo", "card.txt");
                File.Move(card, card + ".away");
                try
                {
                    result = Click(form, "btnScanAndRecog_Click");
                }
                finally
                {
                    // card.txt is put back even if the click throws, so later runs find it.
                    File.Move(card + ".away", card);
                }
                Assert.StartsWith("返回值:-1", result);
                Assert.EndsWith("采集图像失败", result);
            }
            // Once the form is disposed the images are still absent, so the failed capture saved
            // nothing.
            Assert.False(File.Exists(image));
            Assert.False(File.Exists(head));
        }
    }
}
