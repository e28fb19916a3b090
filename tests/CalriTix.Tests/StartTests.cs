/*
 * Checks the add-in's startup path from end to end. After Host.Reset, the add-in must share Host's
 * Word application, keep a save interval of 10 while Word's own is 0, and own both document event
 * handlers. It then clicks the first six ribbon buttons through Host.Run and checks the results:
 * no messages, four maintenance and settings forms, two task panes, a new print document and a
 * question file under TEMP.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CalriTix.UserForms;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace CalriTix.Tests
{
    public class StartTests
    {
        // 起動: ホストがアドインを読み込み、Startup が Word のイベントにつなぎ、リボンの各ボタンが仕事を始める
        [Fact]
        public void HostLoadsTheAddInAndEachRibbonButtonStartsItsJob()
        {
            Host.Reset();
            Assert.Same(Host.App, Globals.ThisAddIn.Application);
            Assert.Equal(10, Host.AddIn.SaveInterval);
            Assert.Equal(0, Host.App.Options.SaveInterval);
            foreach (string ev in new[] { "DocumentBeforeSave", "DocumentBeforeClose" })
            {
                // An event cannot be read from outside, so its private delegate field is read by
                // reflection; the delegate's Target shows which object subscribed.
                Delegate handler = (Delegate)typeof(Word.Application).GetField(ev, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Host.App);
                Assert.Same(Host.AddIn, handler.Target);
            }

            ToolStrip ribbon = Host.Window.Controls.OfType<ToolStrip>().First();
            string[] jobs = { "問題作成", "プリント作成", "問題メンテナンス", "項目メンテナンス", "プリントメンテナンス", "書式・名前欄" };
            // Order matters: button i must carry the text jobs[i].
            Assert.Equal(jobs, ribbon.Items.OfType<ToolStripButton>().Take(6).Select(b => b.Text));
            foreach (ToolStripButton button in ribbon.Items.OfType<ToolStripButton>().Take(6))
            {
                Host.Run(() => button.PerformClick());
            }

            Assert.Empty(Host.TakeMessages());
            Type[] forms = Host.Run(() => System.Windows.Forms.Application.OpenForms.Cast<Form>().Select(f => f.GetType()).ToArray());
            Assert.Contains(typeof(Form_QuestionMentenance), forms);
            Assert.Contains(typeof(Form_PropatyMnt), forms);
            Assert.Contains(typeof(Form_PrintMentenance), forms);
            Assert.Contains(typeof(Form_Settings), forms);
            // Pane order follows the click order, with the question pane first and the print pane
            // second; both titles carry the same _1 suffix as the document names checked below.
            Assert.Equal(new[] { "問題作成_1", "プリント作成_1" }, Host.Run(() => Enumerable.Range(0, Host.AddIn.CustomTaskPanes.Count).Select(i => Host.AddIn.CustomTaskPanes[i].Title).ToArray()));
            Assert.IsType<UserControl_MakeQuestion>(Host.AddIn.CustomTaskPanes[0].Control);
            Assert.IsType<UserControl_MakePrint>(Host.AddIn.CustomTaskPanes[1].Control);
            Assert.Equal("新規プリント_1.docx", Host.App.ActiveDocument.Name);
            Assert.True(System.IO.File.Exists(Host.Root + "/TEMP/新規問題_1.docx"));
        }
    }
}
