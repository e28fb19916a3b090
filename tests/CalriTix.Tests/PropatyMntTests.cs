/*
 * Drives the property maintenance form, which lists built-in items in listBox1 and user items in
 * listBox2 for the current subject and edits their property_types rows. Pick simulates a click on
 * a list entry. The tests then update, add or delete an item and check the stored columns, the
 * item's K column in GridTbl and the values removed with it. They also check that a new item
 * appears in the question maintenance form and the make-question pane. Refusals are checked
 * through the exact sequence of dialog texts.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CalriTix.UserForms;
using Xunit;

namespace CalriTix.Tests
{
    public class PropatyMntTests
    {
        // 追加項目を1つ入れる（auth 4 はユーザーの項目、それ以外は組み込み）
        private static void AddItem(int auth)
        {
            // Item 1031 is added together with its K1031 search column; auth 4 puts it in the user
            // list, and any other value makes it built-in.
            Host.Sql("Math", "insert into property_types (id, name, input_method, input_option, auth, memo, seq, regist, search, grid, \"default\", distribution, basic, sort) values (1031, '出典', 1, '', " + auth + ", '出典', 0, 0, 0, 0, '', 0, 2, 30);"
                + "alter table GridTbl add K1031 nvarchar(300);");
        }


        // リストの項目をクリックする
        private static void Pick(Form form, string list, string name)
        {
            Host.Run(() =>
            {
                ListBox box = Host.Find<ListBox>(form, list);
                box.SelectedIndex = box.Items.IndexOf(name);
                // Setting SelectedIndex does not raise Click, so the protected OnClick is invoked
                // through reflection to run the form's click handler.
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { EventArgs.Empty });
            });
        }


        // 一覧: 基本項目と追加項目を並べて1つを表示し、教科を切り替えると理科の項目になる
        [Fact]
        public void ListsTheItemsShowsOneAndSwitchesSubject()
        {
            Host.Reset();
            AddItem(4);
            Form_PropatyMnt form = Host.Open<Form_PropatyMnt>("buttonPropatyMnt");

            Assert.Contains("難易度", Host.Run(() => Host.Find<ListBox>(form, "listBox1").Items.Cast<string>().ToArray()));
            Assert.Equal(new[] { "出典" }, Host.Run(() => Host.Find<ListBox>(form, "listBox2").Items.Cast<string>().ToArray()));
            // When the form opens, the built-in item 科目 is shown.
            Assert.Equal("科目", Host.Run(() => Host.Find<TextBox>(form, "textBoxDisplay").Text));

            Pick(form, "listBox1", "難易度");
            Assert.Equal("選択", Host.Run(() => Host.Find<ComboBox>(form, "comboBoxKeisiki").Text));
            // Choices are shown one per line, each followed by Environment.NewLine, including the
            // last.
            Assert.Equal("易" + Environment.NewLine + "標準" + Environment.NewLine + "難" + Environment.NewLine, Host.Run(() => Host.Find<TextBox>(form, "textBoxSentaku").Text));
            Pick(form, "listBox2", "出典");
            // An item with an empty input_option shows an empty choice box.
            Assert.Equal("", Host.Run(() => Host.Find<TextBox>(form, "textBoxSentaku").Text));

            // Changing the data selector switches both lists to Science and stores CurrentKyoka,
            // so the choice persists.
            Host.Run(() => Host.Find<ComboBox>(form, "comboBox_DataSelect").SelectedValue = "Science");
            Assert.Contains("単元名", Host.Run(() => Host.Find<ListBox>(form, "listBox1").Items.Cast<string>().ToArray()));
            Assert.Empty(Host.Run(() => Host.Find<ListBox>(form, "listBox2").Items.Cast<string>().ToArray()));
            Assert.Equal("Science", Host.Sql(null, "select value from settings where name = 'CurrentKyoka'"));
        }

        // 更新: 表示名・形式（コード）・選択肢・初期値・配布用（登録・検索・seq）・並び順を書く
        [Fact]
        public void UpdateWritesTheChangedDefinitionIncludingTheInputType()
        {
            Host.Reset();
            AddItem(4);
            Form_PropatyMnt form = Host.Open<Form_PropatyMnt>("buttonPropatyMnt");
            Pick(form, "listBox2", "出典");

            Host.Run(() =>
            {
                Host.Find<TextBox>(form, "textBoxDisplay").Text = "出典区分";
                // Here combo index 1 is stored as input_method 2.
                Host.Find<ComboBox>(form, "comboBoxKeisiki").SelectedIndex = 1;
                // Choices typed on separate lines are stored joined by |, without the trailing
                // empty line: input_option becomes 教科書|問題集, which is why the result has one more |
                // field than columns.
                Host.Find<TextBox>(form, "textBoxSentaku").Text = "教科書\n問題集\n";
                Host.Find<TextBox>(form, "textBoxDefault").Text = "教科書";
                // Checking the distribution box sets distribution, regist and search to 1, and seq
                // 12 is also written to sort.
                Host.Find<CheckBox>(form, "checkBoxHaifu").Checked = true;
                Host.Find<TextBox>(form, "textBoxSeq").Text = "12";
            });
            Host.Answer("Yes", "OK");
            Host.Click(form, "buttonUpdate");

            Assert.Equal(": データベースに書き込みました！", Host.TakeMessages().Last());
            Assert.Equal("出典区分|2|教科書|問題集|教科書|1|1|1|12|12",
                Host.Sql("Math", "select memo, input_method, input_option, \"default\", distribution, regist, search, seq, sort from property_types where id = 1031"));

            // 選択肢を空にして更新
            Pick(form, "listBox2", "出典");
            // Clearing the choices stores an empty input_option rather than keeping the old one.
            Host.Run(() => Host.Find<TextBox>(form, "textBoxSentaku").Text = "");
            Host.Answer("Yes", "OK");
            Host.Click(form, "buttonUpdate");
            Assert.Equal(": データベースに書き込みました！", Host.TakeMessages().Last());
            Assert.Equal("", Host.Sql("Math", "select input_option from property_types where id = 1031"));
        }

        // 追加: 新しいIDで登録し、検索表に列を足す。問題メンテナンスと問題作成パネルに追加項目として出る
        [Fact]
        public void AddingAnItemAddsAGridColumnAndShowsUpInTheOtherForms()
        {
            Host.Reset();
            Form_PropatyMnt form = Host.Open<Form_PropatyMnt>("buttonPropatyMnt");

            // AddNew prepares a new item, which receives the next free ID, 1031.
            Host.Click(form, "buttonAddNew");
            Host.Run(() =>
            {
                Host.Find<TextBox>(form, "textBoxName").Text = "出典";
                Host.Find<TextBox>(form, "textBoxDisplay").Text = "出典";
                Host.Find<CheckBox>(form, "checkBoxHaifu").Checked = true;
            });
            Host.Answer("Yes", "OK");
            Host.Click(form, "buttonUpdate");

            // A new item is stored with input method 1, auth 4 (user), basic 2, and regist and
            // search set to 1 from the distribution box.
            Assert.Equal("1031|出典|1|4|2|1|1", Host.Sql("Math", "select id, name, input_method, auth, basic, regist, search from property_types where id = 1031"));
            Assert.Contains("K1031", Host.Sql("Math", "select name from pragma_table_info('GridTbl')"));
            Assert.Equal(new[] { "出典" }, Host.Run(() => Host.Find<ListBox>(form, "listBox2").Items.Cast<string>().ToArray()));

            Form_QuestionMentenance mentenance = Host.Open<Form_QuestionMentenance>("buttonQuestionMentenance");
            // The new item appears in the question maintenance flow panel as a single text box
            // tagged with its type ID.
            Assert.Equal("1031", Host.Run(() => Host.All<TextBox>(Host.Find<FlowLayoutPanel>(mentenance, "flowLayoutPanel2")).Single().Tag));
            UserControl_MakeQuestion pane = MakeQuestionTests.NewQuestion("出典つき", "数学Ⅰ", "易", "本文");
            Assert.NotNull(Host.Run(() => Host.ByTag<TextBox>(pane, "1031")));
        }

        // 削除: ユーザーの項目は値と検索表の列ごと消す
        [Fact]
        public void DeletingAUserItemRemovesItsValuesAndGridColumn()
        {
            Host.Reset();
            AddItem(4);
            // This stored value for 1031 must be removed together with the item.
            Host.Sql("Math", "insert into property_values (question_id, type_id, value) values (100001, 1031, 'p.10')");
            Form_PropatyMnt form = Host.Open<Form_PropatyMnt>("buttonPropatyMnt");
            Pick(form, "listBox2", "出典");

            Host.Answer("Yes", "OK");
            Host.Click(form, "buttonDelete");

            Assert.Equal(": 削除しました！", Host.TakeMessages().Last());
            Assert.Equal("0|0", Host.Sql("Math", "select (select count(*) from property_types where id = 1031), (select count(*) from property_values where type_id = 1031)"));
            Assert.DoesNotContain("K1031", Host.Sql("Math", "select name from pragma_table_info('GridTbl')"));
            Assert.Empty(Host.Run(() => Host.Find<ListBox>(form, "listBox2").Items.Cast<string>().ToArray()));
        }

        // 断る場合: 項目名が空、既にある項目名、組み込みの項目の削除
        [Fact]
        public void EmptyOrDuplicateNamesAndBuiltInDeletesAreRefused()
        {
            Host.Reset();
            // auth 1 makes the item built-in, so deleting it must be refused.
            AddItem(1);
            Form_PropatyMnt form = Host.Open<Form_PropatyMnt>("buttonPropatyMnt");

            Host.Click(form, "buttonAddNew");
            Host.Run(() => Host.Find<TextBox>(form, "textBoxName").Text = "");
            Host.Answer("Yes", "OK");
            // An empty name is refused after the confirmation prompt; the next attempt, 難易度, is
            // refused as an existing name.
            Host.Click(form, "buttonUpdate");
            Host.Run(() => Host.Find<TextBox>(form, "textBoxName").Text = "難易度");
            Host.Answer("Yes", "OK");
            Host.Click(form, "buttonUpdate");

            Pick(form, "listBox2", "出典");
            Host.Answer("OK");
            // Deleting a built-in item shows the refusal with no confirmation prompt, so only OK
            // is queued.
            Host.Click(form, "buttonDelete");

            Assert.Equal(new[]
            {
                "確認: データベースに登録しますか？", ": 項目名を入力してください！",
                "確認: データベースに登録しますか？", ": この項目名は既に存在しています。別の名前に変更してください！",
                ": デフォルトのプロパティは削除できません！"
            }, Host.TakeMessages());
            // The built-in item survives, and no refused attempt added an item with a later ID.
            Assert.Equal("1", Host.Sql("Math", "select count(*) from property_types where id = 1031"));
            Assert.Equal("0", Host.Sql("Math", "select count(*) from property_types where id > 1031"));
        }
    }
}
