/*
 * Drives the question maintenance form end to end against seeded sample data. AddQuestion writes
 * one question into questions, property_values and GridTbl with matching values, and AddSample
 * seeds three Math questions, one Science question and one question XML file per subject. Each
 * test resets the host, seeds data, opens the form through its ribbon button and then works the
 * form's controls, found by name on the UI thread through Host.Run. Dialog answers are given with
 * Host.Answer before the action that raises the boxes, and the shown texts are read back with
 * Host.TakeMessages. Ids reads the listed question ids from the grid.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CalriTix.UserForms;
using Xunit;

namespace CalriTix.Tests
{
    /// <summary>
    /// Every test calls Host.Reset first and seeds only what it asserts on, so no test relies on
    /// rows or files written by another.
    /// </summary>
    public class QuestionMentenanceTests
    {
        // 収録データの問題を1問入れる（questions、property_values、GridTbl）。props は "1022=標準" の形
        internal static void AddQuestion(string kyoka, int id, string title, string category, params string[] props)
        {
            // The file name is the title plus ".docx", so "落下運動" is stored as "落下運動.docx" in both
            // questions and GridTbl.
            string filename = title + ".docx";
            // The questions insert is positional: id, title, category code, the fixed flag text,
            // the created and modified times, the file name and a trailing NULL, so the list must
            // follow the table's column order.
            string sql = string.Format("insert into questions values ({0}, '{1}', '{2}', '収録データ', '2026-12-01 10:00:00', '2026-12-01 10:00:00', '{3}', NULL);", id, title, category, filename);
            // cols and vals grow in step, so each property becomes both a property_values row and
            // a K-prefixed GridTbl column; "1022=標準" adds ", K1022" to cols and ", '標準'" to vals.
            string cols = "", vals = "";
            foreach (string p in props)
            {
                // Each entry must hold an '='. Without one, kv[1] throws. Only the text up to a
                // second '=' reaches the tables.
                string[] kv = p.Split('=');
                sql += string.Format("insert into property_values (question_id, type_id, value) values ({0}, {1}, '{2}');", id, kv[0], kv[1]);
                cols += ", K" + kv[0];
                vals += ", '" + kv[1] + "'";
            }
            // The fixed GridTbl columns come first and the K columns are spliced in at {0}, with
            // their values at {5}, so the two lists line up by position.
            sql += string.Format("insert into GridTbl (id, title, category_code, my_flg, filename, created, modified{0}) values ({1}, '{2}', '{3}', '収録データ', '{4}', '2026-12-01 10:00:00', '2026-12-01 10:00:00'{5});", cols, id, title, category, filename, vals);
            // All the inserts for one question go to the given subject's database as a single
            // semicolon-joined batch.
            Host.Sql(kyoka, sql);
        }

        /// <summary>
        /// The ids repeat across subjects (100001 in both), because each subject has its own
        /// tables.
        /// </summary>
        private static void AddSample()
        {
            // Every sample question gets these shared values, and Concat appends the question's
            // own ones after them.
            string[] common = { "1008=問", "1010=001", "1012=可", "1016=A型", "1021=基本", "1025=著者", "1027=入力者" };
            // Only this question has 1007=005 and 1011, so the page search and the update tests
            // can tell it apart from the others.
            AddQuestion("Math", 100001, "一次関数のグラフ", "10101", common.Concat(new[] { "1003=H", "1005=教科書", "1001=数学", "1030=数学Ⅰ", "1017=数と式", "1018=式の計算", "1022=標準", "1004=2020", "1006=TXSM1", "1007=005", "1011=数学Ⅰ" }).ToArray());
            AddQuestion("Math", 100002, "二次関数の最大", "10201", common.Concat(new[] { "1003=JH", "1005=問題集", "1001=数学", "1030=数学Ⅰ", "1017=2次関数", "1018=2次関数のグラフ", "1022=難", "1004=2021", "1006=SRSY1", "1007=012" }).ToArray());
            AddQuestion("Math", 100003, "集合の要素", "20101", common.Concat(new[] { "1003=H", "1005=教科書", "1001=数学", "1030=数学A", "1017=場合の数と確率", "1018=集合の要素の個数", "1022=易", "1004=2022", "1006=TXSMA" }).ToArray());
            // 1002=物理 exists only on the Science question, and the subject switch test checks for
            // it in comboBoxK1002.
            AddQuestion("Science", 100001, "落下運動", "50101", common.Concat(new[] { "1003=H", "1005=教科書", "1001=理科", "1030=物理基礎", "1017=運動とエネルギー", "1018=速度と加速度", "1022=標準", "1002=物理", "1006=PB" }).ToArray());
            foreach (string k in new[] { "Math", "Science" })
            {
                // Only question 100001 gets an XML file in each subject, in questions/0000. The
                // delete and CSV tests depend on exactly that file being present.
                Directory.CreateDirectory(Host.Root + "/" + k + "/questions/0000");
                File.WriteAllText(Host.Root + "/" + k + "/questions/0000/100001-Que.xml", "<question/>");
            }
        }


        private static string[] Ids(Form form)
        {
            // Cells[1] holds the id and Cells[0] the tick box used by the CSV test. The ids come
            // back in displayed row order.
            return Host.Run(() => Host.Find<DataGridView>(form, "dataGridView1").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value.ToString()).ToArray());
        }


        // 一覧と教科の切替: 収録データを一覧し、理科に切り替えるとその先頭の問題を表示する（Cells[1] が ID）
        [Fact]
        public void TheGridListsBundledQuestionsAndTheSubjectSwitchShowsTheFirstOne()
        {
            Host.Reset();
            AddSample();
            Form_QuestionMentenance form = Host.Open<Form_QuestionMentenance>("buttonQuestionMentenance");
            // Only the three Math rows are listed after opening, in id order, and the first row is
            // loaded into the edit area.
            Assert.Equal(new[] { "100001", "100002", "100003" }, Ids(form));
            Assert.Equal("一次関数のグラフ", Host.Run(() => Host.Find<TextBox>(form, "textBoxTitle").Text));

            // Setting SelectedValue switches the subject, which reloads the grid with Science rows
            // and shows the first one.
            Host.Run(() => Host.Find<ComboBox>(form, "comboBox_DataSelect").SelectedValue = "Science");

            Assert.Equal(new[] { "100001" }, Ids(form));
            Assert.Equal("落下運動", Host.Run(() => Host.Find<TextBox>(form, "textBoxTitle").Text));
            Assert.Equal("物理", Host.Run(() => Host.Find<ComboBox>(form, "comboBoxK1002").Text));
            // Passing null as the subject queries the shared settings table. Host.Sql joins the
            // columns with '|' and the rows with '\n', as the expected values here and in the bulk
            // test show.
            Assert.Equal("Science|理科", Host.Sql(null, "select value, contents from settings where name = 'CurrentKyoka'"));
        }
    
        // カテゴリのツリー: クリックしたカテゴリ（コードの前方一致）の問題を一覧し、編集部のカテゴリを合わせる
        [Fact]
        public void ClickingACategoryListsItsQuestions()
        {
            Host.Reset();
            AddSample();
            Form_QuestionMentenance form = Host.Open<Form_QuestionMentenance>("buttonQuestionMentenance");
            TreeView tree = Host.Find<TreeView>(form, "treeView_Categories");

            Host.Run(() =>
            {
                TreeNode node = tree.Nodes[0].Nodes[0];
                // OnNodeMouseClick is protected, so it is reached by reflection to raise
                // NodeMouseClick as a real left click on the first child of the first root would.
                typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0) });
            });

            // The two expected questions have category codes 10101 and 10201, while 100003 with
            // 20101 is left out.
            Assert.Equal(new[] { "100001", "100002" }, Ids(form));
            // Both listed questions share 数学Ⅰ, and that value is shown in comboBoxK1030.
            Assert.Equal("数学Ⅰ", Host.Run(() => Host.Find<ComboBox>(form, "comboBoxK1030").Text));
        }

        // タイトル検索: スペースは AND、カンマは OR、両方と空は断る
        [Fact]
        public void TitleSearchJoinsWordsWithAndOrOr()
        {
            Host.Reset();
            AddSample();
            Form_QuestionMentenance form = Host.Open<Form_QuestionMentenance>("buttonQuestionMentenance");
            TextBox words = Host.Find<TextBox>(form, "textBox_TitleSearch");

            // The separator is a full-width space, which counts as a space and so as AND:
            // "一次関数のグラフ" has both words, while "二次関数の最大" lacks グラフ.
            Host.Run(() => words.Text = "関数　グラフ");
            Host.Click(form, "button_Search");
            Assert.Equal(new[] { "100001" }, Ids(form));
            DataGridView grid = Host.Find<DataGridView>(form, "dataGridView1");
            Assert.Equal("問題タイトル", Host.Run(() => grid.Columns["title"].HeaderText));
            // The expression is false only when the id column is hidden and the title column is
            // read-only.
            Assert.False(Host.Run(() => grid.Columns["id"].Visible || !grid.Columns["title"].ReadOnly));

            // The comma gives OR: グラフ matches 100001 and 集合 matches 100003.
            Host.Run(() => words.Text = "グラフ,集合");
            Host.Click(form, "button_Search");
            Assert.Equal(new[] { "100001", "100003" }, Ids(form));

            // One OK answers each of the two refusals below: mixed space and comma, then empty
            // text.
            Host.Answer("OK", "OK");
            Host.Run(() => words.Text = "関数 グラフ,集合");
            Host.Click(form, "button_Search");
            Host.Run(() => words.Text = "");
            Host.Click(form, "button_Search");
            Assert.Equal(new[] { ": タイトル検索には「スペース」と「カンマ」の両方を使用することができません！\n「スペース」か「カンマ」のどちらか１つにしてください！", ": 検索文字列を入力してください！" }, Host.TakeMessages());
            // A refused search leaves the grid as it was, still holding the result of the comma
            // search.
            Assert.Equal(new[] { "100001", "100003" }, Ids(form));
        }

        // 条件検索: 難易度・ページ・シリーズ（高校、中高一貫）の条件で絞り、クリアで全件に戻る
        [Fact]
        public void ConditionSearchFiltersByPropertiesAndSeriesAndClearShowsAll()
        {
            Host.Reset();
            AddSample();
            Form_QuestionMentenance form = Host.Open<Form_QuestionMentenance>("buttonQuestionMentenance");
            FlowLayoutPanel conditions = Host.Find<FlowLayoutPanel>(form, "flowLayoutPanel1");

            Host.Run(() =>
            {
                // The condition boxes are found by their Tag (the type id as text) and their Text.
                // Two ticked values of one type select either value, which gives 100001 and 100002
                // but not 100003 (易).
                Host.All<CheckBox>(conditions).First(c => (string)c.Tag == "1022" && c.Text == "標準").Checked = true;
                Host.All<CheckBox>(conditions).First(c => (string)c.Tag == "1022" && c.Text == "難").Checked = true;
            });
            Host.Click(form, "buttonKensaku");
            Assert.Equal(new[] { "100001", "100002" }, Ids(form));

            // Page "5" matches the stored "005" of 100001 but not "012" of 100002. The difficulty
            // ticks still hold, so conditions on different types combine with AND.
            Host.Run(() => Host.ByTag<TextBox>(conditions, "1007").Text = "5");
            Host.Click(form, "buttonKensaku");
            Assert.Equal(new[] { "100001" }, Ids(form));

            Host.Run(() =>
            {
                Host.ByTag<TextBox>(conditions, "1007").Text = "";
                // The series boxes are named by series code. TXSMA belongs to 100003, whose 易
                // fails the difficulty ticks that are still set, so nothing is listed.
                Host.All<CheckBox>(conditions).First(c => c.Name == "TXSMA").Checked = true;
            });
            Host.Click(form, "buttonKensaku");
            Assert.Empty(Ids(form));

            // 中高一貫のシリーズ
            Host.Run(() => Host.All<RadioButton>(conditions).First(r => r.Text == "中高一貫").Checked = true);
            // 100002 is the only question with 1003=JH and series SRSY1.
            Host.Run(() => Host.All<CheckBox>(conditions).First(c => c.Name == "SRSY1").Checked = true);
            Host.Click(form, "buttonKensaku");
            Assert.Equal(new[] { "100002" }, Ids(form));

            Host.Click(form, "button_Clear");
            Assert.Equal(new[] { "100001", "100002", "100003" }, Ids(form));
            // Clear both lists every question again and unticks the condition boxes.
            Assert.False(Host.Run(() => Host.All<CheckBox>(conditions).Any(c => (string)c.Tag == "1022" && c.Checked)));
        }
    
        // 問題の表示: 基本項目と、K1030 の後ろの追加項目（flowLayoutPanel2）
        [Fact]
        public void ShowingAQuestionFillsTheBasicAndTheAdditionalProperties()
        {
            Host.Reset();
            AddSample();
            // Two extra property types with basic = 2 (input methods 1 and 4), with matching
            // GridTbl columns. Only 100002 gets values for them.
            Host.Sql("Math", "insert into property_types (id, name, input_method, input_option, auth, memo, seq, regist, search, grid, basic, sort) values (1031, '出典', 1, '', 4, '出典', 0, 0, 0, 0, 2, 30);"
                + "insert into property_types (id, name, input_method, input_option, auth, memo, seq, regist, search, grid, basic, sort) values (1032, '配布', 4, '', 4, '配布', 0, 0, 0, 0, 2, 31);"
                + "alter table GridTbl add K1031 nvarchar(300); alter table GridTbl add K1032 nvarchar(300); update GridTbl set K1031 = '教科書p.10', K1032 = '1' where id = 100002;");
            Form_QuestionMentenance form = Host.Open<Form_QuestionMentenance>("buttonQuestionMentenance");
            DataGridView grid = Host.Find<DataGridView>(form, "dataGridView1");

            // Column 2 is used because the id column is hidden, and WinForms refuses an invisible
            // cell as CurrentCell. Row 1 is 100002.
            Host.Run(() => grid.CurrentCell = grid[2, 1]);

            Assert.Equal("二次関数の最大", Host.Run(() => Host.Find<TextBox>(form, "textBoxTitle").Text));
            Assert.Equal("2021", Host.Run(() => Host.Find<TextBox>(form, "textBoxK1004").Text));
            Assert.Equal("2次関数", Host.Run(() => Host.Find<ComboBox>(form, "comboBoxK1017").Text));
            Assert.Equal("10201", Host.Run(() => Host.Find<TextBox>(form, "textBoxCategoryCode").Text));
            FlowLayoutPanel additional = Host.Find<FlowLayoutPanel>(form, "flowLayoutPanel2");
            Assert.Equal("教科書p.10", Host.Run(() => Host.ByTag<TextBox>(additional, "1031").Text));
            // The stored "1" of the input-method-4 type shows as a ticked check box.
            Assert.True(Host.Run(() => Host.ByTag<CheckBox>(additional, "1032").Checked));
        }

        // 更新: 変更した項目を検索表・問題・項目値に書く。年度の誤りと変更なしは断る
        [Fact]
        public void UpdateWritesTheChangedItemsAndRefusesABadYearOrNoChange()
        {
            Host.Reset();
            AddSample();
            Form_QuestionMentenance form = Host.Open<Form_QuestionMentenance>("buttonQuestionMentenance");
            TextBox year = Host.Find<TextBox>(form, "textBoxK1004");

            // The first update changes nothing and is refused. The second has year 1999 and is
            // refused too, each closed with OK.
            Host.Answer("OK");
            Host.Click(form, "buttonUpdate");
            Host.Answer("OK");
            Host.Run(() => year.Text = "1999");
            Host.Click(form, "buttonUpdate");
            Assert.Equal(new[] { ": データが変更されていません！", ": 年度が間違っています！" }, Host.TakeMessages());

            // Yes confirms the update and OK closes the completion message.
            Host.Answer("Yes", "OK");
            Host.Run(() =>
            {
                year.Text = "2024";
                Host.Find<TextBox>(form, "textBoxTitle").Text = "一次関数のグラフと式";
            });
            Host.Click(form, "buttonUpdate");

            Assert.Equal(": データベースを更新しました！", Host.TakeMessages().Last());
            Assert.Equal("一次関数のグラフと式|2024", Host.Sql("Math", "select title, K1004 from GridTbl where id = 100001"));
            // After this one accepted update, the uppdate column of questions reads 2.
            Assert.Equal("一次関数のグラフと式|2", Host.Sql("Math", "select title, uppdate from questions where id = 100001"));
            Assert.Equal("2024", Host.Sql("Math", "select value from property_values where question_id = 100001 and type_id = 1004"));
            // Only the current question is written. 100002 keeps its 2021.
            Assert.Equal("2021", Host.Sql("Math", "select K1004 from GridTbl where id = 100002"));
        }

        // 一括更新: ラベルで印を付けた項目を一覧の全行に書く
        [Fact]
        public void BulkUpdateWritesTheMarkedItemToEveryListedQuestion()
        {
            Host.Reset();
            AddSample();
            Form_QuestionMentenance form = Host.Open<Form_QuestionMentenance>("buttonQuestionMentenance");

            Host.Run(() =>
            {
                // Label.OnClick is protected, so the click on label4 is raised by reflection. It
                // marks the year box, which then turns Violet.
                Host.Find<Label>(form, "label4").GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(Host.Find<Label>(form, "label4"), new object[] { System.EventArgs.Empty });
                Host.Find<TextBox>(form, "textBoxK1004").Text = "2025";
            });
            Assert.Equal(Color.Violet, Host.Run(() => Host.Find<TextBox>(form, "textBoxK1004").BackColor));
            Host.Answer("Yes", "OK");
            Host.Click(form, "buttonUpdateAll");

            Assert.Equal(": データベースを一括更新しました！", Host.TakeMessages().Last());
            // Every listed Math row gets the marked value, in GridTbl and in property_values
            // alike.
            Assert.Equal("2025\n2025\n2025", Host.Sql("Math", "select K1004 from GridTbl order by id"));
            Assert.Equal("2025\n2025\n2025", Host.Sql("Math", "select value from property_values where type_id = 1004 order by question_id"));
        }

        // 削除: プリントで使われている問題は断り、ほかは確認のうえ行とファイルを消す
        [Fact]
        public void DeleteRemovesTheQuestionUnlessAPrintUsesIt()
        {
            Host.Reset();
            AddSample();
            // 100002 gets its own question file, so its removal can be checked against the file of
            // 100001, which is kept.
            File.WriteAllText(Host.Root + "/Math/questions/0000/100002-Que.xml", "<question/>");
            // Listing 100001 in print_list makes the first delete attempt on the opening row
            // refuse.
            Host.Sql("Math", "insert into print_list (print_id, sort, question_id) values (100001, 1, 100001)");
            Form_QuestionMentenance form = Host.Open<Form_QuestionMentenance>("buttonQuestionMentenance");
            DataGridView grid = Host.Find<DataGridView>(form, "dataGridView1");

            Host.Answer("OK");
            // The first context menu item is the delete command, and it acts on the current row.
            Host.Run(() => grid.ContextMenuStrip.Items[0].PerformClick());
            Assert.Equal(new[] { ": この問題は既にプリントに使用されているので削除できません！" }, Host.TakeMessages());

            Host.Run(() => grid.CurrentCell = grid[2, 1]);
            // Two Yes answers, one for each confirmation before the delete goes ahead.
            Host.Answer("Yes", "Yes");
            Host.Run(() => grid.ContextMenuStrip.Items[0].PerformClick());

            Assert.Equal(new[] { "100001", "100003" }, Ids(form));
            // After the delete, the current row moves to the next row, 100003, and its title fills
            // the edit area.
            Assert.Equal("100003|集合の要素", Host.Run(() => grid.CurrentRow.Cells[1].Value + "|" + Host.Find<TextBox>(form, "textBoxTitle").Text));
            Assert.Equal("0|0|0", Host.Sql("Math", "select (select count(*) from questions where id = 100002), (select count(*) from GridTbl where id = 100002), (select count(*) from property_values where question_id = 100002)"));
            Assert.False(File.Exists(Host.Root + "/Math/questions/0000/100002-Que.xml"));
            Assert.True(File.Exists(Host.Root + "/Math/questions/0000/100001-Que.xml"));
        }
    
        /// <summary>
        /// The GridTbl columns compared before export and after import, with one fixed list used
        /// for both subjects.
        /// </summary>
        private const string Columns = "id, title, category_code, my_flg, filename, K1001, K1003, K1004, K1005, K1006, K1007, K1008, K1010, K1011, K1012, K1016, K1017, K1018, K1019, K1021, K1022, K1025, K1026, K1027, K1028, K1030";

        private static void Csv(Form form, string button, string file)
        {
            // The file dialog is answered with the path, and OK closes the completion message that
            // follows the click.
            Host.Answer(Host.FileDialog(file), "OK");
            Host.Click(form, button);
        }

        // CSV: 書き出した数学・理科の CSV（cp932）を空にしたDBに読み込むと、問題・項目・ファイルが元どおりになる
        [Fact]
        public void CsvExportThenImportRoundTripsMathAndScience()
        {
            Host.Reset();
            AddSample();
            string dir = Path.Combine(Path.GetTempPath(), "calritix-csv");
            // Clearing the folder keeps files from earlier runs from passing the file checks
            // below.
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            // カンマを含むタイトル、問題種のない問題
            Host.Sql("Math", "update questions set title = '集合, 要素' where id = 100003; update GridTbl set title = '集合, 要素', K1008 = NULL where id = 100003;"
                + "delete from property_values where question_id = 100003 and type_id = 1008;");
            // Snapshots taken before export, which the reimported tables must equal.
            string math = Host.Sql("Math", "select " + Columns + " from GridTbl order by id");
            string science = Host.Sql("Science", "select " + Columns + " from GridTbl order by id");
            Form_QuestionMentenance form = Host.Open<Form_QuestionMentenance>("buttonQuestionMentenance");
            DataGridView grid = Host.Find<DataGridView>(form, "dataGridView1");

            // チェックを付けて外した行は書き出さない
            Host.Run(() => { grid[0, 0].Value = true; grid[0, 1].Value = true; grid[0, 1].Value = false; });
            Csv(form, "buttonCsvOut", dir + "/ticked.csv");
            // The CSV is read as code page 932, the encoding the export writes.
            string ticked = File.ReadAllText(dir + "/ticked.csv", System.Text.Encoding.GetEncoding(932));
            Assert.True(ticked.Contains("一次関数のグラフ") && !ticked.Contains("二次関数の最大"));

            Host.Run(() => { foreach (DataGridViewRow r in grid.Rows) r.Cells[0].Value = true; });
            Csv(form, "buttonCsvOut", dir + "/math.csv");
            Host.Run(() => Host.Find<ComboBox>(form, "comboBox_DataSelect").SelectedValue = "Science");
            Host.Run(() => { foreach (DataGridViewRow r in grid.Rows) r.Cells[0].Value = true; });
            Csv(form, "buttonCsvOut", dir + "/science.csv");
            Assert.Equal(3, Host.TakeMessages().Count(m => m == ": CSVファイル書き出し完了！"));
            Assert.Contains("一次関数のグラフ", File.ReadAllText(dir + "/math.csv", System.Text.Encoding.GetEncoding(932)));
            // The export also copies the question XML files into a 0000 folder beside the CSV.
            Assert.True(File.Exists(dir + "/0000/100001-Que.xml"));

            foreach (string k in new[] { "Math", "Science" })
            {
                Host.Sql(k, "delete from questions; delete from property_values; delete from GridTbl;");
            }
            // The Math question files are removed so the import must restore them from the
            // exported copies.
            Directory.Delete(Host.Root + "/Math/questions/0000", true);
            // One Science property type is removed before import. The Science GridTbl snapshot
            // must still match afterwards.
            Host.Sql("Science", "delete from property_types where name = '図版・写真作成者'");

            Csv(form, "buttonCsvIn", dir + "/math.csv");
            Csv(form, "buttonCsvIn", dir + "/science.csv");

            Assert.Equal(2, Host.TakeMessages().Count(m => m == ": CSVインポート完了しました！"));
            Assert.Equal(math, Host.Sql("Math", "select " + Columns + " from GridTbl order by id"));
            Assert.Equal(science, Host.Sql("Science", "select " + Columns + " from GridTbl order by id"));
            Assert.Equal("標準", Host.Sql("Math", "select value from property_values where question_id = 100001 and type_id = 1022"));
            Assert.True(File.Exists(Host.Root + "/Math/questions/0000/100001-Que.xml"));
        }

        // 問題画像: <id>-Que-0.png を表示し、もう一度押すとデータ表示に戻る
        [Fact]
        public void PreviewShowsTheQuestionImageAndTogglesBack()
        {
            Host.Reset();
            AddSample();
            // A 40×30 image named after question 100001; its width identifies it in the preview.
            using (Bitmap png = new Bitmap(40, 30)) png.Save(Host.Root + "/Math/questions/0000/100001-Que-0.png", System.Drawing.Imaging.ImageFormat.Png);
            Form_QuestionMentenance form = Host.Open<Form_QuestionMentenance>("buttonQuestionMentenance");
            PictureBox picture = Host.Find<PictureBox>(form, "pictureBox1");

            Host.Click(form, "buttonPreview");
            // The first press shows the image and relabels the button for going back to the data
            // view.
            Assert.True(Host.Run(() => picture.Visible && picture.Image.Width == 40));
            Assert.Equal("問題データ表示", Host.Run(() => Host.Find<Button>(form, "buttonPreview").Text));

            Host.Click(form, "buttonPreview");
            // The second press hides the image and shows panelDB again.
            Assert.True(Host.Run(() => !picture.Visible && Host.Find<Panel>(form, "panelDB").Visible));
        }

        // Wordで開く: 登録した理科の問題を、問題・解答欄・解答のセクションのまま新しい文書に作り直す
        [Fact]
        public void OpenInWordRebuildsARegisteredQuestionWithEverySection()
        {
            Host.Reset();
            // The current subject in the shared settings is switched to Science, so the new
            // question is registered there.
            Host.Sql(null, "update settings set value = 'Science', contents = '理科' where name = 'CurrentKyoka'");
            MakeQuestionTests.NewQuestion("斜方投射", "物理基礎", "標準", "ボールを投げ上げた。", "解答欄: h =", "h = v^2/2g");
            Host.Answer("OK");
            Host.ClickRibbon("Save");
            Form_QuestionMentenance form = Host.Open<Form_QuestionMentenance>("buttonQuestionMentenance");
            Host.Run(() => Host.Find<TextBox>(form, "textBox_TitleSearch").Text = "斜方");
            Host.Click(form, "button_Search");

            Host.Click(form, "buttonOpenWord");

            // Opening in Word builds a new question document named with suffix _2 instead of
            // reopening the saved file.
            Assert.Equal("新規問題_2.docx", Host.App.ActiveDocument.Name);
            Assert.Equal(new[] { "ボールを投げ上げた。", "解答欄: h =", "h = v^2/2g" },
                Enumerable.Range(1, Host.App.ActiveDocument.Sections.Count).Select(i => Host.App.ActiveDocument.Sections[i].Range.Text));
            // The newest task pane is the one created for the rebuilt question, and its title
            // gains the "_改編" suffix.
            UserControl_MakeQuestion pane = (UserControl_MakeQuestion)Host.AddIn.CustomTaskPanes[Host.AddIn.CustomTaskPanes.Count - 1].Control;
            Assert.Equal("問題作成_2", Host.AddIn.CustomTaskPanes[Host.AddIn.CustomTaskPanes.Count - 1].Title);
            Assert.Equal("斜方投射_改編", pane.GetTitle());
        }

        // 一覧の表示設定: 閉じるときに列の表示と順を GridDisp.txt に書き、開き直してクリアでそれを使う
        [Fact]
        public void TheGridLayoutIsSavedOnClosingAndUsedByClear()
        {
            Host.Reset();
            AddSample();
            Form_QuestionMentenance form = Host.Open<Form_QuestionMentenance>("buttonQuestionMentenance");
            Host.Run(() =>
            {
                DataGridView grid = Host.Find<DataGridView>(form, "dataGridView1");
                grid.Columns["K1016"].Visible = false;
                grid.Columns["K1022"].DisplayIndex = 3;
                // Closing on the UI thread is what writes the layout file for the current subject.
                form.Close();
            });
            // Each column is written as header|name|visibility|…, so the hidden K1016 appears as
            // "型|K1016|False|".
            Assert.Contains("型|K1016|False|", File.ReadAllText(Host.Root + "/Math/GridDisp.txt"));

            form = Host.Open<Form_QuestionMentenance>("buttonQuestionMentenance");
            DataGridView reopened = Host.Find<DataGridView>(form, "dataGridView1");
            // Reopening shows all columns again. The saved layout is applied only when Clear is
            // pressed.
            Assert.True(Host.Run(() => reopened.Columns["K1016"].Visible));
            Host.Click(form, "button_Clear");
            Assert.False(Host.Run(() => reopened.Columns["K1016"].Visible));
            Assert.Equal(3, Host.Run(() => reopened.Columns["K1022"].DisplayIndex));
        }
    }
}
