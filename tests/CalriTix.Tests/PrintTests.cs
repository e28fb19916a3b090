/*
 * Builds and maintains prints that list stored questions. NewPrint opens the print document and
 * pane from the ribbon, picks a category through the category-change dialog and a folder in the
 * pane, lists question IDs in the grid and types a heading. The tests save through the ribbon or
 * the maintenance pane. They check the prints and print_list tables, the document copies under
 * my_prints and prints, and the TEMP\BACK backups. They also check what is removed or restored
 * when a step fails. New user prints get IDs from 200001, while a re-made bundled print keeps its
 * ID and file name.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalriTix.UserForms;
using Xunit;

namespace CalriTix.Tests
{
    public class PrintTests
    {
        /// <summary>
        /// Folder of the first registration folder node, where the user copy of a print is written;
        /// the second node maps to テスト用, as the duplicate test shows.
        /// </summary>
        private const string MyPrints = "/Math/my_prints/マイプリント/授業用/";

        // プリント作成: リボンで文書とパネルを開き、タイトル・登録先・カテゴリ（カテゴリ変更の画面）・問題を入れる
        private static UserControl_MakePrint NewPrint(string title, params string[] questions)
        {
            Host.ClickRibbon("buttonMakePrint");
            UserControl_MakePrint uc = (UserControl_MakePrint)Host.AddIn.CustomTaskPanes[Host.AddIn.CustomTaskPanes.Count - 1].Control;
            // The handler is queued before the button that opens the dialog; it selects the first
            // child category and presses Update, which fills textBoxCategory.
            Host.Answer(new Action<Form>(dialog =>
            {
                TreeView categories = Host.Find<TreeView>(dialog, "treeView_Categories");
                categories.SelectedNode = categories.Nodes[0].Nodes[0];
                Host.Find<Button>(dialog, "button_Update").PerformClick();
            }));
            Host.Run(() =>
            {
                Host.Find<TextBox>(uc, "textBoxTitle").Text = title;
                TreeView folders = Host.Find<TreeView>(uc, "treeView_Folder");
                folders.SelectedNode = folders.Nodes[0].Nodes[0];
                Host.Find<Button>(uc, "buttonCategory").PerformClick();
                // Each question ID becomes a grid row, and row order becomes the sort order in
                // print_list.
                foreach (string q in questions) Host.Find<DataGridView>(uc, "dataGridView1").Rows.Add(q);
                Host.TypeSections("小テスト（" + title + "）");
            });
            // The only dialog raised while the pane is filled is the category-change form,
            // reported by its name.
            Assert.Equal(new[] { "カテゴリ変更: Form_CategoryChange" }, Host.TakeMessages());
            return uc;
        }

        // Word の保存で登録: DB退避、プリント、問題の並び、マイプリントの文書
        [Fact]
        public void WordsSaveRegistersANewPrintWithItsQuestionsAndDocument()
        {
            Host.Reset();
            UserControl_MakePrint uc = NewPrint("一次関数小テスト", "100002", "100001");
            Assert.Equal("カテゴリ>小テスト", Host.Run(() => Host.Find<TextBox>(uc, "textBoxCategory").Text));

            // Yes confirms title and destination, and OK closes the completion message.
            Host.Answer("Yes", "OK");
            Host.ClickRibbon("Save");

            Assert.Equal(new[] { "確認: プリントタイトル、登録先を確認してください。\nよろしいですか？", ": プリントをデータベースに登録しました！" }, Host.TakeMessages());
            // The new print gets ID 200001, directory 01 from the chosen folder and category 5
            // from the chosen category.
            Assert.Equal("200001|一次関数小テスト|01|5|マイデータ", Host.Sql("Math", "select id, title, directory_code, category_code, my_flg from prints"));
            // Grid rows 100002 then 100001 become sort 1 and 2, so the grid order is kept rather
            // than the ID order.
            Assert.Equal("1|100002\n2|100001", Host.Sql("Math", "select sort, question_id from print_list where print_id = 200001 order by sort"));
            string file = Host.Sql("Math", "select filename from prints");
            // The file name starts with the title and an underscore; the rest is checked only for
            // differing between saves in the duplicate test.
            Assert.StartsWith("一次関数小テスト_", file);
            Assert.Contains("小テスト（一次関数小テスト）", File.ReadAllText(Host.Root + MyPrints + file));
            // A second copy is stored by ID under prints/MyData/0000.
            Assert.True(File.Exists(Host.Root + "/Math/prints/MyData/0000/200001.docx"));
            Assert.True(File.Exists(Host.Root + "/TEMP/BACK/Math/Repository.sdf"));

            // タイトルに "/" があって文書を保存できないとき: 失敗を伝え、プリントと問題の並びを消す
            NewPrint("確率 1/2 の問題", "100001");
            // The slash in the title makes the document write fail; the print row and list written
            // before that are removed, so only 200001 remains in both tables.
            Host.Answer("Yes", "OK", "OK");
            Host.ClickRibbon("Save");
            Assert.Equal(": プリントの登録に失敗しました！", Host.TakeMessages().Last());
            Assert.Equal("200001|200001", Host.Sql("Math", "select (select group_concat(id) from prints), (select group_concat(distinct print_id) from print_list)"));

            // 問題の並びが書けないとき: プリントを消し、文書は書かない
            Host.Sql("Math", "create trigger refuse before insert on print_list begin select raise(abort, 'refused'); end;");
            // With print_list inserts aborted, the prints row already written is deleted again and
            // no document is stored under the next ID, 200002.
            NewPrint("書けないプリント", "100001");
            Host.Answer("Yes", "OK", "OK");
            Host.ClickRibbon("Save");
            Assert.Equal(": プリントの登録に失敗しました！", Host.TakeMessages().Last());
            Assert.Equal("200001", Host.Sql("Math", "select id from prints"));
            Assert.False(File.Exists(Host.Root + "/Math/prints/MyData/0000/200002.docx"));
        }

        // 同じタイトル: 断れば何も変えず、上書きすれば古い文書を（元の登録先から）DeleteWord で消して同じIDで登録し直す
        [Fact]
        public void ADuplicateTitleIsReplacedOnlyWhenConfirmed()
        {
            Host.Reset();
            NewPrint("週末課題", "100001");
            Host.Answer("Yes", "OK");
            Host.ClickRibbon("Save");
            string oldFile = Host.Sql("Math", "select filename from prints");
            Host.TakeMessages();
            // Waits just over a second before the second save; the replacement file name is then
            // expected to differ from the old one.
            System.Threading.Thread.Sleep(1100);

            UserControl_MakePrint uc = NewPrint("週末課題", "100002");
            Host.Run(() =>
            {
                TreeView folders = Host.Find<TreeView>(uc, "treeView_Folder");
                // The second child folder is chosen, so the replacement goes to テスト用 while the old
                // file sits in 授業用.
                folders.SelectedNode = folders.Nodes[0].Nodes[1];
            });
            // No at the duplicate-title prompt leaves the row and file unchanged and the document
            // unsaved.
            Host.Answer("Yes", "No");
            Host.ClickRibbon("Save");
            // The duplicate prompt is the second message, after the usual confirmation.
            Assert.StartsWith("確認: タイトル[週末課題]は既にファイル名 [" + oldFile + "]で登録されています。", Host.TakeMessages()[1]);
            Assert.Equal("200001|" + oldFile, Host.Sql("Math", "select id, filename from prints"));
            Assert.False(Host.App.ActiveDocument.Saved);

            // Yes to both prompts replaces the print under the same ID 200001 with the new
            // question list.
            Host.Answer("Yes", "Yes", "OK");
            Host.ClickRibbon("Save");
            Assert.Equal(": プリントをデータベースに登録しました！", Host.TakeMessages().Last());
            string newFile = Host.Sql("Math", "select filename from prints where id = 200001");
            Assert.NotEqual(oldFile, newFile);
            Assert.Equal("1", Host.Sql("Math", "select count(*) from prints"));
            Assert.Equal("100002", Host.Sql("Math", "select question_id from print_list"));
            // The old file is removed from its original folder and kept in TEMP\BACK.
            Assert.False(File.Exists(Host.Root + MyPrints + oldFile));
            Assert.True(File.Exists(Host.Root + "/TEMP/BACK/" + oldFile));
            Assert.True(File.Exists(Host.Root + "/Math/my_prints/マイプリント/テスト用/" + newFile));
        }

        // プリントメンテナンス: 収録プリントを開き、作り直し（DBと文書）と上書き（文書だけ）で保存し、終了で閉じる
        [Fact]
        public void UpdatingABundledPrintRemakesOrOverwritesAndEndCloses()
        {
            Host.Reset();
            // Seeds bundled print 100001 with one listed question, both questions the test uses,
            // and its document under prints/0000.
            Host.Sql("Math", "insert into prints values (100001, '収録プリント', 'default', '5', NULL, 1000, NULL, 1000, '収録データ', '2026-12-01 10:00:00', '2026-12-01 10:00:00', '収録プリント.docx');"
                + "insert into print_list (print_id, sort, question_id) values (100001, 1, 100001);");
            QuestionMentenanceTests.AddQuestion("Math", 100001, "一次関数のグラフ", "10101");
            QuestionMentenanceTests.AddQuestion("Math", 100002, "二次関数の最大", "10201");
            Directory.CreateDirectory(Host.Root + "/Math/prints/0000");
            File.WriteAllText(Host.Root + "/Math/prints/0000/100001.docx", "<StandInDocument><Section><Header /><Text>元のプリント</Text></Section></StandInDocument>");

            // The maintenance form starts with the seeded print selected, exposing its file name
            // and category code.
            Form_PrintMentenance form = Host.Open<Form_PrintMentenance>("buttonPrintMentenance");
            Assert.Equal("収録プリント.docx", form.GetFileName());
            Assert.Equal("5", form.GetCategoryCode());
            Host.Click(form, "buttonOpen");
            Assert.Equal("100001.docx", Host.App.ActiveDocument.Name);
            Assert.Equal("元のプリント", Host.App.ActiveDocument.Sections[1].Range.Text);
            // Opening the print adds the update pane as the first task pane.
            UserControl_UpdatePrint pane = (UserControl_UpdatePrint)Host.AddIn.CustomTaskPanes[0].Control;

            // 上書き: 文書だけ
            Host.Run(() => Host.TypeSections("直したプリント"));
            // Without checkBoxMakeAgain, saving writes only the document, so created keeps its
            // seeded value.
            Host.Answer("Yes", "OK");
            Host.Click(pane, "buttonSave");
            Assert.Equal(": プリントを保存しました！", Host.TakeMessages().Last());
            Assert.Contains("直したプリント", File.ReadAllText(Host.Root + "/Math/prints/0000/100001.docx"));
            Assert.Equal("2026-12-01 10:00:00", Host.Sql("Math", "select created from prints"));

            // 作り直し: プリントと問題の並びも
            Host.Run(() =>
            {
                // With checkBoxMakeAgain set and a second grid row, saving rebuilds the print row
                // and list under the same ID and file name and refreshes created.
                Host.Find<CheckBox>(form, "checkBoxMakeAgain").Checked = true;
                form.GetDataGrid().Rows.Add("100002", "");
            });
            Host.Answer("Yes", "OK");
            Host.Click(pane, "buttonSave");
            Assert.Equal(": プリントをデータベースに登録しました！", Host.TakeMessages().Last());
            Assert.Equal("100001|収録プリント|5|収録データ|収録プリント.docx", Host.Sql("Math", "select id, title, category_code, my_flg, filename from prints"));
            Assert.NotEqual("2026-12-01 10:00:00", Host.Sql("Math", "select created from prints"));
            Assert.Equal("1|100001\n2|100002", Host.Sql("Math", "select sort, question_id from print_list order by sort"));

            // 作り直しで文書が書けないとき: 失敗を伝え、退避したDBに戻す
            Host.Sql(null, "update repositories set print_path = '{root}\\keirinkanHS\\Math\\Repository.sdf' where code = 'Math'");
            Host.Sql("Math", "delete from print_list where sort = 2");
            Host.Answer("Yes", "OK", "OK");
            Host.Click(pane, "buttonSave");
            Assert.Equal(": プリントの登録に失敗しました！", Host.TakeMessages().Last());
            Assert.Equal("1|100001", Host.Sql("Math", "select sort, question_id from print_list order by sort"));
            // print_path is restored so the later steps can still find the print.
            Host.Sql(null, "update repositories set print_path = '{root}\\keirinkanHS\\Math\\prints' where code = 'Math'");

            // 終了: 保存せずに閉じ、パネルを外す
            Host.Click(pane, "buttonEnd");
            // End closes the print document without saving and removes every task pane.
            Assert.NotEqual("100001.docx", Host.App.ActiveDocument.Name);
            Assert.Equal(0, Host.AddIn.CustomTaskPanes.Count);

            // 閉じる: プリントを選んだまま閉じても Word と文書は残る
            Host.Run(() => form.Close());
            // Closing the form with a print still selected disposes the form but leaves the Word
            // window visible and documents open.
            Assert.True(Host.Run(() => form.IsDisposed && Host.Window.Visible && Host.App.Documents.Count > 0));
        }
    }
}
