/*
 * Drives question creation from the task pane. NewQuestion opens a new document and pane from the
 * ribbon and fills in title, subject, level and body sections. The tests then register the
 * question with the pane's button or the ribbon Save. They follow the result into the questions,
 * property_values and GridTbl tables, the per-section XML files under MyData, the database copy in
 * TEMP\BACK and the document's saved state. Further tests cover refusals for missing fields,
 * rollback after a failed insert, the display-style combo and saving as a plain Word file.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalriTix.UserForms;
using Xunit;

namespace CalriTix.Tests
{
    public class MakeQuestionTests
    {
        /// <summary>
        /// Folder for the first block of user questions; each section file is named from the
        /// question ID plus a section suffix.
        /// </summary>
        private const string MyData = "/Math/questions/MyData/0000/";

        // 問題作成: リボンで文書とパネルを開き、タイトル・科目・難易度と本文を入れる
        internal static UserControl_MakeQuestion NewQuestion(string title, string kamoku, string level, params string[] sections)
        {
            Host.ClickRibbon("buttonMakeQuestion");
            // The pane that was just opened is taken as the last custom task pane, so this relies
            // on the ribbon click adding it at the end.
            UserControl_MakeQuestion uc = (UserControl_MakeQuestion)Host.AddIn.CustomTaskPanes[Host.AddIn.CustomTaskPanes.Count - 1].Control;
            Host.Run(() =>
            {
                Host.Find<TextBox>(uc, "textBox_Title").Text = title;
                // Property inputs are found by Tag, which holds the property type ID as a string:
                // 1030 is the subject combo and 1022 the level radio buttons, matching the type_id
                // rows asserted below.
                ComboBox kamokuBox = Host.ByTag<ComboBox>(uc, "1030");
                // IndexOf returns -1 for a subject not in the list, which leaves no subject
                // selected; the refusal test uses this by passing an empty string.
                kamokuBox.SelectedIndex = kamokuBox.Items.IndexOf(kamoku);
                // Only the radio button whose text equals the level is checked, so an empty level
                // checks none.
                foreach (RadioButton r in Host.All<RadioButton>(uc).Where(r => (string)r.Tag == "1022" && r.Text == level)) r.Checked = true;
                // Each string becomes one document section, in order: question, then answer, or
                // column and answer for science.
                Host.TypeSections(sections);
            });
            return uc;
        }

        // 登録ボタン: 確認、DBの退避、問題・項目値・検索表・セクションのファイル、文書の保存、登録完了
        [Fact]
        public void RegisteringThroughThePaneWritesTheQuestionItsPropertiesAndSectionFiles()
        {
            Host.Reset();
            // Adds user property 1031 with its K1031 column; the pane shows it as a checkbox, so
            // registration must store that value too.
            Host.Sql("Math", "insert into property_types (id, name, input_method, input_option, auth, memo, seq, regist, search, grid, basic, sort) values (1031, '図あり', 4, '', 4, '図あり', 30, 1, 1, 0, 2, 30);"
                + "alter table GridTbl add K1031 nvarchar(300);");
            UserControl_MakeQuestion uc = NewQuestion("一次式の計算", "数学Ⅰ", "標準", "次の式を計算せよ。\r(1) 3x+2x", "(1) 5x");
            Host.Run(() => Host.ByTag<CheckBox>(uc, "1031").Checked = true);

            // Yes answers the registration prompt and OK closes the completion message.
            Host.Answer("Yes", "OK");
            Host.Click(uc, "button_DBSave");

            Assert.Equal(new[] { "確認: データベースに登録しますか？", ": 問題をデータベースに登録しました！" }, Host.TakeMessages());
            // The first user question gets ID 200001 with my_flg マイデータ and an empty uppdate;
            // Host.Sql joins the columns with |.
            Assert.Equal("200001|一次式の計算|1|マイデータ|", Host.Sql("Math", "select id, title, category_code, my_flg, uppdate from questions"));
            // Each property is stored as one row keyed by type ID; the checked box is stored as 1.
            Assert.Equal("1022|標準\n1030|数学Ⅰ\n1031|1", Host.Sql("Math", "select type_id, value from property_values where question_id = 200001 order by type_id"));
            // GridTbl, the search table, holds one row per question with a K column for each
            // property type.
            Assert.Equal("200001|一次式の計算|標準|数学Ⅰ|1", Host.Sql("Math", "select id, title, K1022, K1030, K1031 from GridTbl"));
            Assert.Contains("次の式を計算せよ。", File.ReadAllText(Host.Root + MyData + "200001-Que.xml"));
            Assert.Contains("(1) 5x", File.ReadAllText(Host.Root + MyData + "200001-Ans.xml"));
            // The database is copied to TEMP\BACK before anything is written; the failure test
            // restores from this copy.
            Assert.True(File.Exists(Host.Root + "/TEMP/BACK/Math/Repository.sdf"));
            // After registration the document is saved but keeps its temporary name.
            Assert.True(Host.App.ActiveDocument.Saved);
            Assert.Equal("新規問題_1.docx", Host.App.ActiveDocument.Name);
        }
    
        // Word の保存: 理科は 問題・解答欄・解答 の3セクションを Que / Col / Ans に書く
        [Fact]
        public void WordsSaveRegistersAScienceQuestionWithItsThreeSections()
        {
            Host.Reset();
            // Switching CurrentKyoka to Science makes registration use the Science repository,
            // where a question has three sections.
            Host.Sql(null, "update settings set value = 'Science', contents = '理科' where name = 'CurrentKyoka'");
            // A bundled question seeded with uppdate 1 reads back with an empty uppdate after the
            // save, so registering clears that flag on existing questions too.
            Host.Sql("Science", "insert into questions (id, title, category_code, my_flg, filename, uppdate) values (100001, '待ちの問題', '5', '収録データ', '待ちの問題.docx', 1)");
            NewQuestion("等加速度運動", "物理基礎", "難", "小球を静かに落とした。", "解答欄: v =", "v = gt");

            Host.Answer("OK");
            // The ribbon Save registers without a confirmation prompt, so only OK for the
            // completion message is queued.
            Host.ClickRibbon("Save");

            Assert.Equal(new[] { ": 問題をデータベースに登録しました！" }, Host.TakeMessages());
            Assert.Equal("200001|等加速度運動|5", Host.Sql("Science", "select id, title, category_code from questions where id = 200001"));
            Assert.Equal("100001|\n200001|", Host.Sql("Science", "select id, uppdate from questions order by id"));
            // GridTbl then holds both the seeded row and the new one.
            Assert.Equal("100001\n200001", Host.Sql("Science", "select id from GridTbl order by id"));
            string dir = Host.Root + "/Science/questions/MyData/0000/200001-";
            Assert.Contains("小球を静かに落とした。", File.ReadAllText(dir + "Que.xml"));
            Assert.Contains("解答欄: v =", File.ReadAllText(dir + "Col.xml"));
            Assert.Contains("v = gt", File.ReadAllText(dir + "Ans.xml"));
            Assert.True(Host.App.ActiveDocument.Saved);
        }

        // 入力チェック: 科目・難易度・タイトル・カテゴリがないと、それぞれのメッセージで断り、何も書かない
        [Fact]
        public void MissingSubjectLevelTitleOrCategoryIsRefusedAndWritesNothing()
        {
            Host.Reset();
            // With subject, level and title all empty, the first click is refused before any
            // confirmation prompt.
            UserControl_MakeQuestion uc = NewQuestion("", "", "", "本文の問題です。");
            Button save = Host.Find<Button>(uc, "button_DBSave");

            Host.Answer("OK", "OK");
            Host.Run(() => save.PerformClick());
            // Both the subject and the level messages appear from one click, so each missing item
            // is reported before the click returns.
            Assert.Equal(new[] { ": 科目を選択してください！", ": 難易度を選択してください！" }, Host.TakeMessages());

            Host.Run(() =>
            {
                ComboBox kamoku = Host.ByTag<ComboBox>(uc, "1030");
                kamoku.SelectedIndex = 0;
                Host.All<RadioButton>(uc).First(r => r.Text == "易").Checked = true;
            });
            Host.Answer("Yes", "OK");
            Host.Run(() => save.PerformClick());
            // Title and category are checked only after the confirmation prompt, so a Yes is
            // queued before each of these refusals.
            Assert.Equal(new[] { "確認: データベースに登録しますか？", "確認: タイトルを入力してください！" }, Host.TakeMessages());

            Host.Run(() =>
            {
                Host.Find<TextBox>(uc, "textBox_Title").Text = "カテゴリなし";
                TreeView tree = Host.Find<TreeView>(uc, "treeView_Categories");
                // Selecting the root node of the category tree counts as no category chosen.
                tree.SelectedNode = tree.Nodes[0];
            });
            Host.Answer("Yes", "OK");
            Host.Run(() => save.PerformClick());
            Assert.Equal(new[] { "確認: データベースに登録しますか？", "確認: カテゴリを選択してください！" }, Host.TakeMessages());

            // None of the refused attempts wrote a question or property row.
            Assert.Equal("0|0", Host.Sql("Math", "select (select count(*) from questions), (select count(*) from property_values)"));
        }

        // 登録に失敗したとき: 退避したDBに戻し、失敗のメッセージを出す
        [Fact]
        public void AFailedRegistrationRestoresTheDatabase()
        {
            Host.Reset();
            UserControl_MakeQuestion uc = NewQuestion("戻される問題", "数学A", "標準", "本文の問題です。");
            // The trigger aborts every insert into questions, so registration fails after the
            // database copy has been made.
            Host.Sql("Math", "create trigger refuse before insert on questions begin select raise(abort, 'refused'); end;");
            Host.Answer("Yes", "OK", "OK");
            Host.Click(uc, "button_DBSave");
            Assert.Equal(": 問題の登録に失敗しました！", Host.TakeMessages().Last());
            // The failed attempt leaves no section file behind.
            Assert.False(File.Exists(Host.Root + MyData + "200001-Que.xml"));

            // With GridTbl dropped, four dialogs follow: the third reports the rebuild error and
            // the fourth the failure, and questions is still empty afterwards.
            Host.Sql("Math", "drop trigger refuse; drop table GridTbl");

            Host.Answer("Yes", "OK", "OK", "OK");
            Host.Click(uc, "button_DBSave");

            string[] messages = Host.TakeMessages();
            Assert.Equal(": DB再構築時にエラーが発生しました！", messages[2]);
            Assert.Equal(": 問題の登録に失敗しました！", messages[3]);
            Assert.Equal("0", Host.Sql("Math", "select count(*) from questions"));
        }

        // 表示形式: 解答 は第2セクションへ、問題/解答 は画面を分割する
        [Fact]
        public void DisplayStyleMovesToTheAnswerSectionAndSplitsTheWindow()
        {
            Host.Reset();
            UserControl_MakeQuestion uc = NewQuestion("表示形式", "数学Ⅰ", "易", "問題文", "解答文");
            ComboBox style = Host.Find<ComboBox>(uc, "comboBox_Style");

            Host.Run(() => style.SelectedIndex = 1);
            // Style 1 moves the selection to the start of the second section, past the first
            // section's text and its break: 問題文 has 3 characters, so Start is 4.
            Assert.Equal("問題文".Length + 1, Host.App.Selection.Start);
            Assert.False(Host.App.ActiveWindow.Split);

            Host.Run(() => style.SelectedIndex = 2);
            // Style 2 splits the window; style 0 returns the selection to the start and removes
            // the split.
            Assert.True(Host.App.ActiveWindow.Split);

            Host.Run(() => style.SelectedIndex = 0);
            Assert.Equal(0, Host.App.Selection.Start);
            Assert.False(Host.App.ActiveWindow.Split);
        }

        // Word文書として保存: ダイアログの場所に書き、一時フォルダの写しを元の名前で保つ
        [Fact]
        public void SaveAsWritesTheChosenFileAndKeepsTheTempCopy()
        {
            Host.Reset();
            UserControl_MakeQuestion uc = NewQuestion("名前を付けて", "数学Ⅰ", "易", "保存する本文");
            string target = Path.Combine(Path.GetTempPath(), "calritix-saveas.docx");
            // The target is deleted first so the content check reads only this run's output.
            File.Delete(target);

            // Host.FileDialog supplies the path the save dialog returns, then OK closes the
            // notice.
            Host.Answer(Host.FileDialog(target), "OK");
            Host.Click(uc, "buttonSaveAs");

            Assert.Equal(": Word文書として保存しました。", Host.TakeMessages().Last());
            Assert.Contains("保存する本文", File.ReadAllText(target));
            Assert.Equal("新規問題_1.docx", Host.App.ActiveDocument.Name);
            // The active document keeps its temporary name and its TEMP copy, and nothing is
            // registered in the database.
            Assert.Contains("保存する本文", File.ReadAllText(Host.Root + "/TEMP/新規問題_1.docx"));
            Assert.Equal("0", Host.Sql("Math", "select count(*) from questions"));
        }
    }
}
