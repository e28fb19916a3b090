/*
 * Tests the settings form's saving of templates and name headers through Word's ribbon Save.
 * AddTemplate seeds a document file and its table row, and Title and CancelTitle are handlers
 * given to Host.Answer that fill in or cancel the title input form. Each test opens the form,
 * creates or opens a document, saves it, and checks the prompts shown, the files under the subject
 * folder and the rows in templates or names.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalriTix.UserForms;
using Xunit;

namespace CalriTix.Tests
{
    public class SettingsTests
    {
        // 書式（templates）か名前欄（names）を1つ、ファイルとともに入れる
        private static void AddTemplate(string table, string folder, string title, string text)
        {
            // The file body holds one section whose text is the given text, so tests can check the
            // content with a plain Contains on the file.
            File.WriteAllText(Host.Root + "/Math/" + folder + "/" + title + ".docx", "<StandInDocument><Section><Header /><Text>" + text + "</Text></Section></StandInDocument>");
            // The row always gets id 1001 and a path built from the {root} token with backslashes,
            // while the file itself is written under Host.Root.
            Host.Sql("Math", "insert into " + table + " values (1001, '" + title + "', '{root}\\keirinkanHS\\Math\\" + folder + "\\" + title + ".docx', 1)");
        }


        // タイトル入力の画面に答える
        private static Action<Form> Title(string title)
        {
            // The returned handler receives the title input form, fills textBox_Title and presses
            // OK.
            return dialog =>
            {
                Host.Find<TextBox>(dialog, "textBox_Title").Text = title;
                Host.Find<Button>(dialog, "button_OK").PerformClick();
            };
        }

        private static readonly Action<Form> CancelTitle = dialog => Host.Find<Button>(dialog, "button_Cancel").PerformClick();


        // 新規の書式: タイトルを聞いて templates に保存し、一覧と表に載せる
        [Fact]
        public void ANewTemplateIsSavedUnderItsTitleAndRecorded()
        {
            Host.Reset();
            Form_Settings form = Host.Open<Form_Settings>("buttonSettings");
            Host.Click(form, "buttonNew1");
            // A new template opens as a fresh document named 新規書式_1.docx.
            Assert.Equal("新規書式_1.docx", Host.App.ActiveDocument.Name);
            Host.Run(() => Host.TypeSections("A4縦の書式"));

            Host.Answer(Title("A4縦"));
            Host.ClickRibbon("Save");

            // The title input form is recorded as its caption followed by the form's name.
            Assert.Equal(new[] { "書式のタイトル: Form_InputTitleName" }, Host.TakeMessages());
            Assert.Contains("A4縦の書式", File.ReadAllText(Host.Root + "/Math/templates/A4縦.docx"));
            // The first saved template gets id 1001 and a path stored with the {root} token.
            Assert.Equal("1001|A4縦|{root}\\keirinkanHS\\Math\\templates\\A4縦.docx", Host.Sql("Math", "select id, title, path from templates"));
            Assert.Equal(1, Host.Run(() => Host.Find<DataGridView>(form, "dataGridView1").Rows.Count));
            Assert.Equal(2, Host.App.Documents.Count);
        }

        // 書けないとき: 書式・名前欄とも失敗を伝え、Word の保存を取り消す
        [Fact]
        public void ATemplateOrNameHeaderThatCannotBeWrittenIsReported()
        {
            Host.Reset();
            Form_Settings form = Host.Open<Form_Settings>("buttonSettings");
            Host.Click(form, "buttonNew1");
            // The templates folder is deleted after the document opens so the write fails at save
            // time. OK closes the failure message.
            Directory.Delete(Host.Root + "/Math/templates", true);
            Host.Answer(Title("A4縦"), "OK");
            Host.ClickRibbon("Save");
            Host.Click(form, "buttonNew2");
            Host.Run(() => Host.TypeSections("氏名："));
            Directory.Delete(Host.Root + "/Math/names", true);
            Host.Answer(Title("氏名欄"), "OK");
            Host.ClickRibbon("Save");

            Assert.Equal(new[] { "書式のタイトル: Form_InputTitleName", ": 書式の登録に失敗しました！",
                "名前欄のタイトル: Form_InputTitleName", ": タイトル・名前欄の登録に失敗しました！" }, Host.TakeMessages());
            // The failed save leaves the document unsaved in Word.
            Assert.False(Host.App.ActiveDocument.Saved);
            Assert.Equal("0|0", Host.Sql("Math", "select (select count(*) from templates), (select count(*) from names)"));
        }

        // 名前欄の上書き: 開いた名前欄を元のファイルに書き、表は変えない
        [Fact]
        public void AnOpenedNameHeaderIsOverwrittenInPlace()
        {
            Host.Reset();
            AddTemplate("names", "names", "氏名欄", "氏名：");
            Form_Settings form = Host.Open<Form_Settings>("buttonSettings");
            Host.Click(form, "buttonOpen2");
            Assert.Equal("新規名前欄_1.docx", Host.App.ActiveDocument.Name);
            // The opened name header shows the stored section text and gets a new document name.
            Assert.Equal("氏名：", Host.App.ActiveDocument.Sections[1].Range.Text);
            Host.Run(() => Host.TypeSections("組　番　氏名："));

            // Yes to the overwrite question writes back to the original file.
            Host.Answer("Yes");
            Host.ClickRibbon("Save");

            Assert.Equal(new[] { ": タイトル・名前欄 [氏名欄]に上書きしますか？" }, Host.TakeMessages());
            Assert.Contains("組　番　氏名：", File.ReadAllText(Host.Root + "/Math/names/氏名欄.docx"));
            // Overwriting keeps the single names row and adds no new one.
            Assert.Equal("1", Host.Sql("Math", "select count(*) from names"));
        }

        // 別名: 開いた書式を新しいタイトルで保存して表に足し、元のファイルは残す
        [Fact]
        public void AnOpenedTemplateSavedUnderAnotherNameIsAdded()
        {
            Host.Reset();
            AddTemplate("templates", "templates", "A4縦", "元の書式");
            Form_Settings form = Host.Open<Form_Settings>("buttonSettings");
            Host.Click(form, "buttonOpen1");
            Host.Run(() => Host.TypeSections("B5横の書式"));

            // No declines the overwrite, Yes accepts save-as, and the title handler names the
            // copy.
            Host.Answer("No", "Yes", Title("B5横"));
            Host.ClickRibbon("Save");

            Assert.Equal(new[] { ": 書式[A4縦]に上書きしますか？", ": 別名で保存しますか？", "書式のタイトル: Form_InputTitleName" }, Host.TakeMessages());
            Assert.Contains("B5横の書式", File.ReadAllText(Host.Root + "/Math/templates/B5横.docx"));
            Assert.Contains("元の書式", File.ReadAllText(Host.Root + "/Math/templates/A4縦.docx"));
            // The copy gets the next id, 1002, beside the original row.
            Assert.Equal("1001|A4縦\n1002|B5横", Host.Sql("Math", "select id, title from templates order by id"));
            Assert.Equal(2, Host.Run(() => Host.Find<DataGridView>(form, "dataGridView1").Rows.Count));
        }

        // 保存しない場合: 上書きも別名も断る、タイトル入力を取り消す（開いた書式、新規の名前欄）
        [Fact]
        public void DecliningOrCancellingTheTitleSavesNothing()
        {
            Host.Reset();
            AddTemplate("templates", "templates", "A4縦", "元の書式");
            Form_Settings form = Host.Open<Form_Settings>("buttonSettings");
            Host.Click(form, "buttonOpen1");
            Host.Run(() => Host.TypeSections("変えた書式"));

            // No and No: the first save is refused outright.
            Host.Answer("No", "No");
            Host.ClickRibbon("Save");
            // The second save accepts save-as, but the title form is cancelled.
            Host.Answer("No", "Yes", CancelTitle);
            Host.ClickRibbon("Save");
            Host.Click(form, "buttonNew2");
            Host.Answer(CancelTitle);
            Host.ClickRibbon("Save");

            Assert.Equal(new[] { ": 書式[A4縦]に上書きしますか？", ": 別名で保存しますか？",
                ": 書式[A4縦]に上書きしますか？", ": 別名で保存しますか？", "書式のタイトル: Form_InputTitleName",
                "名前欄のタイトル: Form_InputTitleName" }, Host.TakeMessages());
            Assert.Contains("元の書式", File.ReadAllText(Host.Root + "/Math/templates/A4縦.docx"));
            // Sorting with ordinal comparison gives a fixed order; only the seeded template and
            // 問題テンプレート.docx remain, so nothing new was written.
            Assert.Equal(new[] { "A4縦.docx", "問題テンプレート.docx" }, Directory.GetFiles(Host.Root + "/Math/templates").Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
            Assert.Empty(Directory.GetFiles(Host.Root + "/Math/names"));
            Assert.Equal("1|0", Host.Sql("Math", "select (select count(*) from templates), (select count(*) from names)"));
        }
    }
}
