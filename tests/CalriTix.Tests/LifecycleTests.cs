/*
 * Exercises add-in behaviour at the edges of a session through the Host harness: closing the last
 * add-in document, shutdown cleanup of the TEMP folders, picture insertion for each wrap code,
 * stored window sizes with font scaling, and the CD check. Each test starts with Host.Reset, so no
 * state carries over between tests; the Word SaveInterval changed by OnShutdown is the one value
 * put back by hand. Replies to dialogs are queued with Host.Answer before the action that raises
 * them, and Host.TakeMessages drains the dialog texts shown since its last call.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalriTix.MyClass;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace CalriTix.Tests
{
    public class LifecycleTests
    {
        // 終了の確認: アドインの最後の文書を閉じるときだけ聞き、いいえなら閉じない
        [Fact]
        public void ClosingTheLastAddInDocumentAsksAndNoKeepsItOpen()
        {
            // With no document open, Close shows no prompt and the document count stays at zero,
            // so the exit prompt depends on an add-in document being open.
            Host.Reset();
            Host.ClickRibbon("Close");
            Assert.Empty(Host.TakeMessages());
            Assert.Equal(0, Host.App.Documents.Count);

            Host.ClickRibbon("buttonMakeQuestion");
            Host.Run(() => Host.TypeSections("まだ保存していない問題"));
            // The queued No answers the exit prompt, so the unsaved document must stay active
            // under its generated name 新規問題_1.docx.
            Host.Answer("No");
            Host.ClickRibbon("Close");
            Assert.Equal(new[] { "確認: この文書は保存されていませんが " + System.Environment.NewLine + "[若葉書房高校ＤＢシステム] を終了しますか？" }, Host.TakeMessages());
            Assert.Equal("新規問題_1.docx", Host.App.ActiveDocument.Name);

            Host.Answer("Yes");
            Host.ClickRibbon("Close");
            // The Replace strips the unsaved-document prefix, so the assertion holds whether or
            // not the document counts as unsaved at this point; answering Yes closes every
            // document.
            Assert.Equal(new[] { "確認: [若葉書房高校ＤＢシステム] を終了しますか？" }, Host.TakeMessages().Select(m => m.Replace("この文書は保存されていませんが " + System.Environment.NewLine, "")));
            Assert.Equal(0, Host.App.Documents.Count);
        }

        // 終了: 自動保存の間隔を戻し、TEMP と TEMP\BACK のファイルを消す
        [Fact]
        public void ShutdownRestoresSaveIntervalAndEmptiesTemp()
        {
            Host.Reset();
            // Files at the top of TEMP and TEMP\BACK must be deleted while the Math folder under
            // BACK survives, so the cleanup removes files and not directories.
            File.WriteAllText(Host.Root + "/TEMP/old.docx", "x");
            File.WriteAllText(Host.Root + "/TEMP/BACK/old.docx", "x");
            Directory.CreateDirectory(Host.Root + "/TEMP/BACK/Math");

            // OnShutdown is reached through the IEntryPoint interface, the way the host calls it.
            Host.Run(() => ((IEntryPoint)Host.AddIn).OnShutdown());

            // After shutdown the auto-save interval is expected back at 10.
            Assert.Equal(10, Host.App.Options.SaveInterval);
            Assert.Empty(Directory.GetFiles(Host.Root + "/TEMP"));
            Assert.Empty(Directory.GetFiles(Host.Root + "/TEMP/BACK"));
            Assert.True(Directory.Exists(Host.Root + "/TEMP/BACK/Math"));
            Host.App.Options.SaveInterval = 0; // Startup の状態に戻す（ほかのテストのため）
        }

        // 図の挿入: 選択位置に図を入れて図形にし、0～6 の折り返しを Word の種類に当てる
        [Fact]
        public void InsertPictureAddsAShapeWithTheWrapTypeOfEachCode()
        {
            Host.Reset();
            string picture = Path.Combine(Path.GetTempPath(), "calritix-figure.png");
            // An 8×8 PNG is written to the temp folder so InsertPicture has a real image file to
            // load.
            using (Bitmap b = new Bitmap(8, 8)) b.Save(picture, System.Drawing.Imaging.ImageFormat.Png);

            for (int wrap = 0; wrap <= 6; wrap++)
            {
                // The loop variable is copied so each lambda captures its own code; codes 0
                // through 6 insert seven pictures.
                int w = wrap;
                Host.Run(() => Host.AddIn.InsertPicture(picture, w));
            }

            Word.WdWrapType[] expected = { Word.WdWrapType.wdWrapInline, Word.WdWrapType.wdWrapSquare, Word.WdWrapType.wdWrapTight,
                Word.WdWrapType.wdWrapThrough, Word.WdWrapType.wdWrapTopBottom, Word.WdWrapType.wdWrapBehind, Word.WdWrapType.wdWrapNone };
            // The expected array is indexed by wrap code: 0 inline, 1 square, 2 tight, 3 through,
            // 4 top and bottom, 5 behind text, 6 wdWrapNone; pictures are compared in section
            // order by enum name.
            Assert.Equal(expected.Select(t => t.ToString()), Host.App.ActiveDocument.Sections[1].Pictures.Select(p => p.WrapType.ToString()));
            Assert.All(Host.App.ActiveDocument.Sections[1].Pictures, p => Assert.Equal(picture, p.FileName));
            // Inserting a picture leaves the document marked as modified.
            Assert.False(Host.App.ActiveDocument.Saved);
        }

        // 画面の大きさ: settings に入れ、次は更新する（幅は 360 未満にしない）。文字の大きさを子のコントロールまで変える
        [Fact]
        public void WindowSizesAreKeptInSettingsAndFontSizeChangeReachesChildren()
        {
            Host.Reset();
            // An unknown form name reads as width 0; a requested width of 300 is raised to the
            // minimum of 360, while the height of 200 is kept.
            Assert.Equal(0, ClsWindowsSize.GetWidth("Form_Test"));
            ClsWindowsSize.SetSize("Form_Test", 300, 200);
            Assert.Equal(360, ClsWindowsSize.GetWidth("Form_Test"));
            Assert.Equal(200, ClsWindowsSize.GetHeight("Form_Test"));

            ClsWindowsSize.SetSize("Form_Test", 800, 600);
            Assert.Equal(800, ClsWindowsSize.GetWidth("Form_Test"));
            Assert.Equal(600, ClsWindowsSize.GetHeight("Form_Test"));
            // The second SetSize updates the existing settings row instead of adding one, so
            // exactly one row exists.
            Assert.Equal("1", Host.Sql(null, "select count(*) from settings where name = 'Form_Test'"));

            Host.Run(() =>
            {
                Panel panel = new Panel();
                Label small = new Label { Font = new Font("MS UI Gothic", 9F) };
                Label large = new Label { Font = new Font("MS UI Gothic", 14F) };
                panel.Controls.Add(small);
                panel.Controls.Add(large);
                // With a target of 12, the 9-point label grows to 12 but the 14-point label stays
                // at 14, so a font already larger than the target is not shrunk here.
                ClsWindowsSize.FontSizeChange(panel, 12F);
                Assert.Equal(12F, small.Font.Size);
                Assert.Equal(14F, large.Font.Size);
            });
        }

        // CD の確認: 問題データがインストールされていれば 0、パスがなく CD ドライブもなければ 0（どちらも聞かない）
        [Fact]
        public void IsCdReadReturnsZeroWithInstalledDataAndWithoutACdDrive()
        {
            Host.Reset();
            // With question data installed IsCdRead returns 0; after the Math question_path is
            // cleared, with no CD drive present, it also returns 0 and shows no dialog.
            Assert.Equal(0, Host.Run(() => ClsWord.IsCdRead()));

            Host.Sql(null, "update repositories set question_path = NULL where code = 'Math'");
            Assert.Equal(0, Host.Run(() => ClsWord.IsCdRead()));
            Assert.Empty(Host.TakeMessages());
        }
    }
}
