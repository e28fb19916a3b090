/*
 * Handles four actions on the question-maintenance form: a bulk update of edited fields, deletion
 * of one question, CSV export and CSV import. For the bulk update, MarkUpdatedAll scans the input
 * panels for violet-highlighted controls whose value differs from the loaded dbArry entry. It
 * collects tag-to-value pairs into dbUpdateArry and captures the year and page text for validation
 * before DBUpdate(1) writes them. Export writes a header and then one MakeCsv record per checked
 * grid row, copying each question's files with CopyData. Import parses "M"/"S" rows and hands each
 * to DatabaseKosin, which inserts or updates the question, its properties, the grid table and its
 * files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.FileIO;
using System.Data.SqlServerCe;
using System.IO;
using CalriTix.MyClass;
using System.Security.AccessControl;
using System.Security.Principal;

namespace CalriTix.UserForms
{
    public partial class Form_QuestionMentenance : Form
    {
        /// <summary>
        /// Runs in a fixed order: reset, collect changes, validate year and page, ask for
        /// confirmation, write. Any validation failure focuses the offending box and returns before
        /// the database is touched.
        /// </summary>
        private void buttonUpdateAll_Click(object sender, EventArgs e)
        {
            // Null means "not being updated". MarkUpdatedAll sets these only when the year box
            // (tag 1004) or the page box (tag 1007) is highlighted and changed, so an untouched
            // box skips its validation below.
            strNendo = null;
            strPage = null;

            // A new dictionary is created on every click, so changes from an earlier attempt never
            // carry over. MarkUpdatedAll fills it before the count check.
            dbUpdateArry = new Dictionary<string, string>();
            MarkUpdatedAll();

            // The dictionary is empty when no highlighted control differs from its loaded value.
            // For example, a field typed back to its original text is turned white by
            // MarkUpdatedAll and is not queued.
            if (dbUpdateArry.Count == 0)
            {
                MessageBox.Show("更新データが有りません！");
                return;
            }

            if (strNendo != null)
            {
                try
                {
                    // double.Parse accepts decimals, so "2010.5" passes. The range check is
                    // inclusive: 2000 and 2100 pass, 1999 fails. Non-numeric text, including an
                    // empty string, throws and is caught below, so a cleared year is rejected.
                    double dd = double.Parse(strNendo);
                    if (2000 > dd || 2100 < dd)
                    {
                        MessageBox.Show("年度が間違っています！");
                        textBoxK1004.Focus();
                        return;
                    }
                }
                catch
                {
                    MessageBox.Show("年度が間違っています！");
                    textBoxK1004.Focus();
                    return;
                }
            }
            if (strPage != null)
            {
                // Unlike the year, an empty page is accepted and goes straight to confirmation.
                if (strPage == "")
                {
                    //何もしない
                }
                else
                {
                    try
                    {
                        double dp = double.Parse(strPage);
                        // The range is inclusive from 0 to 999. For example, "1000" and "-1" get
                        // the three-digit message, while "abc" throws and gets the generic page
                        // message.
                        if (0 > dp || 999 < dp)
                        {
                            MessageBox.Show("ページは３桁以内の数字で入力してください！");
                            textBoxK1007.Focus();
                            return;
                        }
                    }
                    catch
                    {
                        MessageBox.Show("ページが間違っています！");
                        textBoxK1007.Focus();
                        return;
                    }
                }
            }

            // Answering No returns without writing, and the violet highlights stay on screen.
            DialogResult result = MessageBox.Show("問題リスト表の全てのピンク表示された項目が一括更新されます。更新しますか？",
                "確認",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question
                );

            if (result == DialogResult.Yes)
            {
                // DBUpdate returns 0 on success. ClearControl is called only in that case, so
                // after a failure this method leaves the controls as they are.
                int res = DBUpdate(1);
                if (res == 0)
                {
                    MessageBox.Show("データベースを一括更新しました！");
                    ClearControl();
                }
                else
                {
                    MessageBox.Show("データベース書き込みに失敗しました！");
                }
            }
        }

        //一括更新作業
        private void MarkUpdatedAll()
        {
            // Holds the tag of the last TextBox visited. The outer catch shows it so the failing
            // field can be identified. ComboBoxes do not update it.
            string strTag = "";

            try
            {
                // The first pass covers TextBox and ComboBox controls in panelDB. The short type
                // name after the last dot is compared, so "System.Windows.Forms.TextBox" becomes
                // "TextBox"; a derived control class has a different name and falls to default.
                foreach (Control ctrl in panelDB.Controls)
                {
                    string strCtrl = ctrl.GetType().ToString();
                    strCtrl = strCtrl.Substring(strCtrl.LastIndexOf(".") + 1);
                    switch (strCtrl)
                    {
                        case "TextBox":
                            TextBox txt = (TextBox)ctrl;
                            // Tag must be set. A null Tag throws here, outside the inner try, so
                            // the outer catch shows a message and the rest of panelDB is not
                            // scanned.
                            string strIndex = txt.Tag.ToString();
                            strTag = strIndex;
                            try 
                            {
                                // A tag missing from dbArry throws KeyNotFoundException. The empty
                                // catch then skips this control silently.
                                string strVal = dbArry[strIndex];

                                // Violet marks an edited control. If the text matches the loaded
                                // value, the highlight is cleared to white instead of the value
                                // being queued.
                                if (txt.BackColor == Color.Violet)
                                {
                                    if (strVal != txt.Text)
                                    {
                                        // Only these two tags are captured for the year and page
                                        // checks in buttonUpdateAll_Click.
                                        if (strIndex == "1004")
                                        {
                                            strNendo = txt.Text;
                                        }
                                        if (strIndex == "1007")
                                        {
                                            strPage = txt.Text;
                                        }

                                        try
                                        {
                                            // Add throws on a duplicate key, and the empty catch
                                            // keeps the first value seen for that tag.
                                            dbUpdateArry.Add(strIndex, txt.Text);
                                        }
                                        catch { }
                                    }
                                    else
                                    {
                                        txt.BackColor = Color.White;
                                    }
                                }
                            }
                            catch { }
                            break;
                        // The displayed Text is compared and stored, not a selected index, so
                        // dbArry must hold the text form of the value.
                        case "ComboBox":
                            ComboBox cbo = (ComboBox)ctrl;
                            string strCboIndex = cbo.Tag.ToString();
                            try
                            {
                                string strVal = dbArry[strCboIndex];
                                if (cbo.BackColor == Color.Violet)
                                {
                                    if (strVal != cbo.Text)
                                    {
                                        try
                                        {
                                            dbUpdateArry.Add(strCboIndex, cbo.Text);
                                        }
                                        catch { }
                                    }
                                    else
                                    {
                                        cbo.BackColor = Color.White;
                                    }
                                }
                            }
                            catch { }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch(Exception ex)
            {
                // After this message, control still continues to the second pass below.
                MessageBox.Show(strTag + "--" + ex.Message);
            }

            //他の項目の取得
            try
            {
                // The second pass covers flowLayoutPanel2: TextBoxes, CheckBoxes and nested
                // FlowLayoutPanels of RadioButtons. Here the dbArry lookups are not guarded one by
                // one. A missing tag or null Tag ends the whole pass through the empty catch at
                // the end, keeping entries already added.
                foreach (Control ctrl in flowLayoutPanel2.Controls)
                {
                    string strCtrl = ctrl.GetType().ToString();
                    strCtrl = strCtrl.Substring(strCtrl.LastIndexOf(".") + 1);
                    string strIndex = "";
                    string str1 = "";
                    string strData = "";
                    switch (strCtrl)
                    {
                        case "TextBox":
                            TextBox txt = (TextBox)ctrl;
                            strIndex = txt.Tag.ToString();
                            // Throws if this tag was not loaded into dbArry, which ends the pass.
                            str1 = dbArry[strIndex];
                            if (txt.BackColor == Color.Violet)
                            {
                                if (str1 != txt.Text)
                                {
                                    try
                                    {
                                        dbUpdateArry.Add(strIndex, txt.Text);
                                    }
                                    catch { }
                                }
                                else
                                {
                                    txt.BackColor = Color.White;
                                }
                            }
                            break;
                        case "CheckBox":
                            CheckBox chk = (CheckBox)ctrl;
                            strIndex = chk.Tag.ToString();
                            str1 = dbArry[strIndex];
                            // Check state is encoded as the string "1" or "0" and compared with
                            // the stored string. A stored value in any other form, such as "True",
                            // always counts as changed.
                            if (chk.Checked)
                            {
                                strData = "1";
                            }
                            else
                            {
                                strData = "0";
                            }
                            if (chk.BackColor == Color.Violet)
                            {
                                if (str1 != strData)
                                {
                                    try
                                    {
                                        dbUpdateArry.Add(strIndex, strData);
                                    }
                                    catch { }
                                }
                                else
                                {
                                    chk.BackColor = Color.White;
                                }
                            }
                            break;
                        // Radio groups sit in child panels. Only a checked button is considered
                        // and its Text becomes the value. Unchecked buttons are skipped even when
                        // violet, so their color is left unchanged.
                        case "FlowLayoutPanel":
                            foreach (Control ctrl1 in ctrl.Controls)
                            {
                                string strCtrl1 = ctrl1.GetType().ToString();
                                strCtrl1 = strCtrl1.Substring(strCtrl1.LastIndexOf(".") + 1);
                                switch (strCtrl1)
                                {
                                    case "RadioButton":
                                        RadioButton rdo = (RadioButton)ctrl1;
                                        strIndex = rdo.Tag.ToString();
                                        // The lookup runs before the Checked test, so a missing
                                        // tag on any radio button, checked or not, ends the pass.
                                        str1 = dbArry[strIndex];
                                        if (rdo.Checked)
                                        {
                                            strData = rdo.Text;
                                            if (rdo.BackColor == Color.Violet)
                                            {
                                                if (str1 != strData)
                                                {
                                                    try
                                                    {
                                                        dbUpdateArry.Add(strIndex, strData);
                                                    }
                                                    catch { }
                                                }
                                                else
                                                {
                                                    rdo.BackColor = Color.White;
                                                }
                                            }
                                        }
                                        break;
                                    default:
                                        break;
                                }

                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch
            {
            }

        }

        //問題削除
        private void 問題削除ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // There is nothing to delete in an empty grid.
            if (dataGridView1.RowCount == 0)
            {
                return;
            }
            try
            {
                // If no row is selected, SelectedRows[0] throws, the empty outer catch swallows
                // it, and nothing happens.
                int iRow = dataGridView1.SelectedRows[0].Index;
                // Column 1 holds the question ID, used as strQid by every later step.
                string strQid = dataGridView1.Rows[iRow].Cells[1].Value.ToString();

                //DB削除と関連ファイルの削除
                bool bl = ClsDB.IsQuestionUsedInPrints(strID, strQid);
                // This check runs before any confirmation, so a question used in a print is
                // refused without prompting.
                if (bl == true)
                {
                    MessageBox.Show("この問題は既にプリントに使用されているので削除できません！");
                    return;
                }

                // Two separate Yes answers are required before anything is removed.
                DialogResult result = MessageBox.Show("選択した問題を削除しますか？",
                    "問題削除",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question
                    );

                if (result == DialogResult.Yes)
                {
                    //削除確認
                    result = MessageBox.Show("本当に削除しますか？",
                        "問題削除",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question
                        );

                    if (result == DialogResult.Yes)
                    {
                        //Dbから削除
                        DeleteWord(strID, strQid);
                        // DeleteWord has already run above, so the question's files are gone
                        // before these deletes. A nonzero result from either call returns early
                        // and leaves the grid row in place.
                        int icnt = ClsDB.DeleteQuestion(strID, strQid);
                        int icnt1 = ClsDB.DeleteQuestionList(strID, strQid);
                        if (icnt != 0 || icnt1 != 0)
                        {
                            return;
                        }

                        // The row count is taken before the bound row is deleted. A value above 1
                        // means at least one row remains to display afterwards.
                        int jRow = dataGridView1.RowCount;
                        ((DataRowView)dataGridView1.CurrentRow.DataBoundItem).Delete();
                        if (jRow > 1)
                        {
                            // After the delete, CurrentRow is the row now at that position. If
                            // clearing or redisplaying throws, the preview falls back to the blank
                            // image.
                            int idx = dataGridView1.CurrentRow.Index;
                            try
                            {
                                //Mono では RowEnter が削除前の次の行で来るので、現在行の問題を表示し直す
                                AllClear();
                                MondaiDisp(dataGridView1.Rows[idx].Cells[1].Value.ToString());
                                MondaiPreView(dataGridView1.Rows[idx].Cells[1].Value.ToString());
                            }
                            catch
                            {
                                pictureBox1.Image = Properties.Resources.blank;
                            }
                        }
                        else
                        {
                            // The last row was removed, so there is no question left to preview.
                            pictureBox1.Image = Properties.Resources.blank;
                        }
                    }
                }
            }
            catch { }
        }

        //Wordフィルの削除
        private void DeleteWord(string kyokaID, string mondaiID)
        {
            // Every failure here, including a missing folder or an ID shorter than three
            // characters, is swallowed. The caller continues with the database deletes.
            try
            {
                // The result picks which folder GetPathName returns, through its third argument.
                bool bl = ClsDB.IsMyMondai(kyokaID, mondaiID);
                string strPath = ClsDB.GetPathName(kyokaID, "question", bl);

                // The subfolder is the third character of the ID followed by "000". For example,
                // an ID "AB7xyz" maps to folder "7000".
                string strPath1 = mondaiID.Substring(2, 1) + "000";
                strPath1 = strPath + "\\" + strPath1;

                string strFol = strPath1 + "\\" + mondaiID + "-*";

                string strUser = System.Environment.UserDomainName + "\\" + System.Environment.UserName;

                // The pattern matches every file whose name starts with the ID followed by a
                // hyphen.
                string[] files = System.IO.Directory.GetFiles(strPath1 + "\\", mondaiID + "-*");
                foreach (string item in files)
                {
                    try
                    {
                        ClsWord.AddFileSecurity(item, strUser, FileSystemRights.FullControl, AccessControlType.Allow);
                        File.Delete(item);
                    }
                    catch { }
                }
            }
            catch { }
        }

        //CSVファイルの出力
        private void buttonCsvOut_Click(object sender, EventArgs e)
        {
            // Several quoted cells contain embedded newlines, so the header spans many physical
            // lines but forms one CSV record of 25 named columns and three empty ones. Its first
            // cell is not "M" or "S", so import skips it.
            string strHead = "教科・科目,領域,学校種," + '"' + "収録冊子\n";
            strHead += "（年度）" + '"' + "," + '"' + "収録冊子\n";
            strHead += "（分類）" + '"' + "," + '"' + "収録冊子\n";
            strHead += "（名称）" + '"' + ",ページ," + '"' + "問題種リスト選択用\n";
            strHead += "（変更不可）" + '"' + "," + '"' + "問題種\n";
            strHead += "（変更可）" + '"' + ",問題番号," + '"' + "学年・教科・科目\n";
            strHead += "（指導要領）" + '"' + "," + '"' + "著作権\n";
            strHead += "（二次利用）" + '"' + ",ファイル名,問題タイトル,カテゴリー,型," + '"' + "備考\n";
            strHead += "（キーワード検索）" + '"' + ",難易度,登録年月日,更新日,問題著作者,著作権備考,データ入力者," + '"' + "図版・写真\n";
            strHead += "作成者" + '"' + ",ID,,,";

            string strFolder = "";
            string wpath = "";
            string strKosya;
            // Any subject other than "Math" gets the science file name.
            if (strID == "Math")
            {
                strKosya = "数学_問題DB.csv";
            }
            else
            {
                strKosya = "理科_問題DB.csv";
            }

            saveFileDialog1.FileName = strKosya;
            saveFileDialog1.InitialDirectory = @"C:\";
            saveFileDialog1.Filter = "CSVファイル(*.CSV)|*.CSV|すべてのファイル(*.*)|*.*";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.Title = "CSVファイルの名前を指定してください";
            saveFileDialog1.RestoreDirectory = true;
            saveFileDialog1.OverwritePrompt = true;
            saveFileDialog1.CheckPathExists = true;
            //[ファイル]ダイアログを表示する
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                //OKボタンがクリックされたとき
                strFolder = saveFileDialog1.FileName;
            }

            // A cancelled dialog leaves strFolder empty, and nothing is written.
            if (strFolder == "")
            {
                return;
            }

            this.Refresh();
            Cursor cursrBuf = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // Question files are copied into subfolders of the CSV's own directory.
            wpath = Path.GetDirectoryName(strFolder);

            // Shift_JIS in .NET is code page 932, the same encoding the import reads with.
            StreamWriter myStreamWriter = new StreamWriter(strFolder, false, Encoding.GetEncoding("shift_jis"));
            try
            {
                //Streamオブジェクトを作成しヘッダー部を書き込む
                myStreamWriter.WriteLine(strHead);

                for (int i = 0; i < dataGridView1.Rows.Count; i++)
                {
                    // Column 0 is a checkbox. A null value, from a row never toggled, counts as
                    // unchecked.
                    if (dataGridView1[0, i].Value != null && (bool)dataGridView1[0, i].Value == true)
                    {
                        string strQid = dataGridView1.Rows[i].Cells[1].Value.ToString();
                        // MakeCsv and CopyData both act only on "収録データ" questions. Rows with
                        // another flag are checked but produce no record and no copy.
                        int ic = MakeCsv(myStreamWriter, strQid, wpath);

                        if (dataGridView1.Rows[i].Cells["my_flg"].Value.ToString() == "収録データ")
                        {
                            int ii = CopyData(strQid, wpath);
                            if (ii != 0)
                            {
                                // A copy error is reported but does not stop the export. The next
                                // row is still processed.
                                MessageBox.Show("問題　" + strQid + "　でファイルコピーエラーが発生しました！");
                            }
                        }
                    }
                }
            }
            finally
            {
                // The writer is closed even if a row throws, so the rows written so far are
                // flushed. The exception then propagates, and the completion message is not shown.
                myStreamWriter.Close();
                Cursor.Current = cursrBuf;
            }
            MessageBox.Show("CSVファイル書き出し完了！");
        }

        /// <summary>
        /// Builds one CSV record field by field, with a comma after each and WriteLine after the
        /// last. It returns 0 on every path shown and expects GetDataSetGrid to return at least one
        /// row.
        /// </summary>
        private int MakeCsv(StreamWriter sw, string strQid, string strPath)
        {
            int iRet = 0;
            DataTable dt = null;
            string strData = "";
            string strBuff = "";
            string strConv = null;

            //問題種とプロパティを取得
            dt = ClsDB.GetDataSetGrid(strID, strQid);
            if (dt != null)
            {
                // Questions with any other flag write nothing at all, not even an empty line.
                if (dt.Rows[0]["my_flg"].ToString() == "収録データ")
                {
                    #region　CSV データ

                    // The subject code here is what import reads back as fields[0].
                    if (strID == "Math")
                    {
                        strData = "M,";
                    }
                    else
                    {
                        strData = "S,";
                    }
                    sw.Write(strData);

                    //領域
                    if (strID == "Science")
                    {
                        // The area column is filled only for Science. Math writes an empty cell.
                        strData = dt.Rows[0]["K1002"].ToString() + ",";
                    }
                    else
                    {
                        strData = "" + ",";
                    }
                    sw.Write(strData);

                    //学種
                    strBuff = dt.Rows[0]["K1003"].ToString();
                    // With sw 1, ConvertItemValue returns the converted name from the PropertyConv
                    // table, or "" when no row matches. An unmatched value therefore exports as an
                    // empty cell.
                    strConv = ConvertItemValue("学校種", strBuff, 1);
                    strData = strConv + ",";
                    sw.Write(strData);

                    //年度
                    strData = dt.Rows[0]["K1004"].ToString() + ",";
                    sw.Write(strData);

                    //分類
                    strBuff = dt.Rows[0]["K1005"].ToString();
                    strConv = ConvertItemValue("収録冊子（分類）", strBuff, 1);
                    strData = strConv + ",";
                    sw.Write(strData);

                    //名称
                    strBuff = dt.Rows[0]["K1006"].ToString();
                    strConv = ConvertItemValue("収録冊子（名称）", strBuff, 1);
                    strData = strConv + ",";
                    sw.Write(strData);

                    //ページ
                    strData = dt.Rows[0]["K1007"].ToString() + ",";
                    sw.Write(strData);

                    //問題種
                    strBuff = dt.Rows[0]["K1008"].ToString();
                    // Writes two columns: the selection-list code and the question kind. Known
                    // kinds repeat the same code in both columns. Otherwise, GetKigou2 is used and
                    // the first column gets its first two characters; for example, "1学期中間テスト"
                    // gives "Ty" and "Ty1".
                    strConv = GetKigou(strBuff);
                    if (strConv == "Errer")
                    {
                        string strTemp = GetKigou2(strBuff);
                        // Math.Min keeps Substring valid for results shorter than two characters,
                        // including "".
                        strData = strTemp.Substring(0, Math.Min(2, strTemp.Length)) + "," + strTemp + ",";
                    }
                    else
                    {
                        strData = strConv + "," + strConv + ",";
                    }
                    sw.Write(strData);

                    //問題番号
                    strData = dt.Rows[0]["K1010"].ToString() + ",";
                    sw.Write(strData);

                    //学年
                    strData = dt.Rows[0]["K1011"].ToString() + ",";
                    sw.Write(strData);

                    //著作権
                    strBuff = dt.Rows[0]["K1012"].ToString();
                    strConv = ConvertItemValue("著作権", strBuff, 1);
                    strData = strConv + ",";
                    sw.Write(strData);

                    //ファイル名
                    strData = '"' + dt.Rows[0]["filename"].ToString() + '"' + ",";
                    // The file name and title are wrapped in quotes, so commas inside them stay in
                    // one field.
                    sw.Write(strData);

                    //問題タイトル
                    strData = '"' + dt.Rows[0]["title"].ToString() + '"' + ",";
                    sw.Write(strData);

                    //カテゴリー
                    strBuff = dt.Rows[0]["K1030"].ToString();
                    // Joins K1030 with each non-empty K1017, K1018 and K1019 using a full-width ＞.
                    // For example, "A", "B", "" and "C" give "A＞B＞C".
                    strData = '"' + strBuff;
                    strBuff = dt.Rows[0]["K1017"].ToString();
                    if (strBuff != "")
                    {
                        strData += "＞" + strBuff;
                    }
                    strBuff = dt.Rows[0]["K1018"].ToString();
                    if (strBuff != "")
                    {
                        strData += "＞" + strBuff;
                    }
                    strBuff = dt.Rows[0]["K1019"].ToString();
                    if (strBuff != "")
                    {
                        strData += "＞" + strBuff;
                    }
                    strData = strData + '"' + ",";
                    sw.Write(strData);

                    //型
                    strBuff = dt.Rows[0]["K1016"].ToString();
                    strData = '"' + strBuff + '"' + ",";
                    sw.Write(strData);

                    //型説明
                    strBuff = dt.Rows[0]["K1021"].ToString();
                    // K1021 fills the column the header labels 備考（キーワード検索）.
                    strData = '"' + strBuff + '"' + ",";
                    sw.Write(strData);

                    //難易度
                    strBuff = dt.Rows[0]["K1022"].ToString();
                    strConv = ConvertItemValue("難易度", strBuff, 1);
                    strData = strConv + ",";
                    sw.Write(strData);

                    //登録年月日
                    strData = dt.Rows[0]["created"].ToString() + ",";
                    // The created and modified values go through ToString of the column value, so
                    // their text form follows that value's default formatting.
                    sw.Write(strData);

                    //更新日
                    strData = dt.Rows[0]["modified"].ToString() + ",";
                    sw.Write(strData);

                    //著作者
                    strBuff = dt.Rows[0]["K1025"].ToString();
                    strData = '"' + strBuff + '"' + ",";
                    sw.Write(strData);

                    //著作権備考
                    strBuff = dt.Rows[0]["K1026"].ToString();
                    strData = '"' + strBuff + '"' + ",";
                    sw.Write(strData);

                    //データ入力者
                    strBuff = dt.Rows[0]["K1027"].ToString();
                    strData = '"' + strBuff + '"' + ",";
                    sw.Write(strData);

                    // K1028 fills the header's 図版・写真作成者 column.
                    strBuff = dt.Rows[0]["K1028"].ToString();
                    strData = '"' + strBuff + '"' + ",";
                    sw.Write(strData);

                    //ID
                    strBuff = dt.Rows[0]["id"].ToString();
                    // The ID ends the record. It is column 24, which DatabaseKosin reads as
                    // fields[24].
                    strData = '"' + strBuff + '"';
                    sw.WriteLine(strData);
                    #endregion
                }
            }
            return iRet;
        }

        //Word出題の記号変換
        private string GetKigou(string strMondaishu)
        {
            string strKigou = "";
            // Maps fixed kind names to two-letter codes. "学年末テスト" and "学年末総合問題" both give "Ga".
            // Any other name returns the sentinel "Errer", which MakeCsv tests for.
            switch (strMondaishu)
            {
                case "問":
                    strKigou = "To";
                    break;
                case "練習問題":
                    strKigou = "Re";
                    break;
                case "基本の確かめ":
                    strKigou = "Ki";
                    break;
                case "章末問題":
                    strKigou = "Sm";
                    break;
                case "くり返し練習":
                    strKigou = "Ku";
                    break;
                case "算数から数学へ":
                    strKigou = "Sa";
                    break;
                case "力をつけよう":
                    strKigou = "Ct";
                    break;
                case "力だめし":
                    strKigou = "Cd";
                    break;
                case "学年末テスト":
                    strKigou = "Ga";
                    break;
                case "基本のチェック<用語のチェック>":
                    strKigou = "Yo";
                    break;
                case "基本のチェック<理解度チェック>":
                    strKigou = "Ri";
                    break;
                case "学年末総合問題":
                    strKigou = "Ga";
                    break;
                default:
                    strKigou = "Errer";
                    break;
            }

            return strKigou;
        }

        //Word出題の記号変換2
        private string GetKigou2(string strMondaishu)
        {
            string strKigou = "";
            string strTemp = "";
            string strNo = "";
            string strRyoiki = "";
            // Both ASCII and full-width digits are listed, so a number suffix is found in either
            // form.
            char[] symbols = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '０', '１', '２', '３', '４', '５', '６', '７', '８', '９' };
            // Checks run in order and the first match wins. "章末評価問題" must be tested before
            // "末評価問題", which it contains; otherwise chapter-end items would be coded "Ta".
            if (strMondaishu.Contains("小テスト"))
            {
                // The label is removed and whatever remains is appended. For example, "小テスト3"
                // gives "St3".
                strTemp = strMondaishu.Replace("小テスト", "");
                strKigou = "St" + strTemp;
                return strKigou;
            }
            if (strMondaishu.Contains("学期中間テスト"))
            {
                strTemp = strMondaishu.Replace("学期中間テスト", "");
                strKigou = "Ty" + strTemp;
                return strKigou;
            }
            if (strMondaishu.Contains("学期期末テスト"))
            {
                strTemp = strMondaishu.Replace("学期期末テスト", "");
                strKigou = "Kt" + strTemp;
                return strKigou;
            }
            if (strMondaishu.Contains("単元末問題<力だめし>"))
            {
                strTemp = strMondaishu.Replace("単元末問題<力だめし>", "");
                strKigou = "Ch" + strTemp;
                return strKigou;
            }
            // The remainder is split at its first digit into area and number. For example,
            // "生命章末評価問題2" leaves "生命2" and gives "Sy1-2". With no digit, the number is empty,
            // giving "Sy1-".
            if (strMondaishu.Contains("章末評価問題"))
            {
                strTemp = strMondaishu.Replace("章末評価問題", "");
                int iii = strTemp.IndexOfAny(symbols);
                strNo = "";
                if (iii != -1)
                {
                    strNo = strTemp.Substring(iii);
                    strRyoiki = strTemp.Replace(strNo, "");
                }
                else
                    strRyoiki = strTemp;
                string strCon2 = GetRyoiki(strRyoiki);
                strKigou = "Sy" + strCon2 + "-" + strNo;
                return strKigou;
            }
            // Only the area code reaches the result. For example, "地球末評価問題" gives "Ta2".
            if (strMondaishu.Contains("末評価問題"))
            {
                strTemp = strMondaishu.Replace("末評価問題", "");
                int iii = strTemp.IndexOfAny(symbols);
                strNo = "3";
                if (iii != -1)
                {
                    strNo = strTemp.Substring(iii);
                    strRyoiki = strTemp.Replace(strNo, "");
                }
                else
                    strRyoiki = strTemp;
                string strCon2 = GetRyoiki(strRyoiki);
                strKigou = "Ta" + strCon2;
                return strKigou;
            }

            // No label matched, so "" is returned and MakeCsv writes two empty cells.
            return strKigou;
        }

        //Word出題の記号変換3
        private string GetRyoiki(string strRyoiki)
        {
            string strKigou = "";
            // Each of the six named areas maps to 1 through 6. Any unknown name also maps to 6,
            // the same as 複合.
            switch (strRyoiki)
            {
                case "生命":
                    strKigou = "1";
                    break;
                case "地球":
                    strKigou = "2";
                    break;
                case "粒子<物質>":
                    strKigou = "3";
                    break;
                case "エネルギー":
                    strKigou = "4";
                    break;
                case "環境":
                    strKigou = "5";
                    break;
                case "複合":
                    strKigou = "6";
                    break;
                default:
                    strKigou = "6";
                    break;
            }
            return strKigou;
        }

        //プロパティ名の変換
        private static string ConvertItemValue(string strBunrui, string strValue, int sw)
        {
            string strData = "";
            // Each call opens its own SQL CE connection, so MakeCsv opens five per exported
            // question.
            string strConn = ClsDB.GetConnectString();

            using (SqlCeConnection conn = new SqlCeConnection(strConn))
            {
                try
                {
                    DataSet ds = new DataSet("Propertys");
                    SqlCeDataAdapter sda;

                    DataTable dt = null;
                    conn.Open();

                    // The query is parameterized. A null argument is sent as "", so it matches
                    // only rows with an empty value.
                    string sql = "SELECT * FROM PropertyConv Where bunrui = @bunrui and value = @value";
                    SqlCeCommand pcmd = new SqlCeCommand(sql, conn);
                    pcmd.Parameters.AddWithValue("@bunrui", strBunrui ?? "");
                    pcmd.Parameters.AddWithValue("@value", strValue ?? "");
                    sda = new SqlCeDataAdapter(pcmd);
                    sda.Fill(ds, "Property");
                    dt = ds.Tables["Property"];
                    if (dt.Rows.Count > 0)
                    {
                        // With sw 2, the result is column 4, a '|', then column 2; any other sw
                        // returns column 2 alone. Columns are picked by position in SELECT *, so
                        // they depend on the table's column order.
                        if (sw == 2)
                        {
                            strData = dt.Rows[0][4].ToString() + '|' + dt.Rows[0][2].ToString();
                        }
                        else
                        {
                            strData = dt.Rows[0][2].ToString();
                        }
                    }
                    else
                    {
                        strData = "";
                    }
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    strData = "";
                }
                finally
                {
                    if (conn != null)
                    {
                        conn.Close();
                    }
                }
            }

            return strData;
        }

        //ファイルのコピー
        private int CopyData(string strQid, string strCsvFolder)
        {
            int iRet = 0;
            // Always uses GetPathName with false. DeleteWord instead chooses this flag through
            // IsMyMondai.
            string strPath = ClsDB.GetPathName(strID, "question", false);

            // Uses the same third-character "000" subfolder rule as DeleteWord, mirrored under the
            // CSV folder.
            string strPath1 = strQid.Substring(2, 1) + "000";
            string strFOrg = strPath + "\\" + strPath1;
            string strFBup = strCsvFolder + "\\" + strPath1;

            string strAfter;
            // GetFiles is outside the per-file try. A missing source folder throws to the caller,
            // which ends the export loop.
            string[] files = System.IO.Directory.GetFiles(strFOrg + "\\", strQid + "-*");
            foreach (string item in files)
            {
                try
                {
                    // The destination folder is created only when at least one file exists to
                    // copy.
                    if (!(System.IO.Directory.Exists(strFBup)))
                    {
                        System.IO.Directory.CreateDirectory(strFBup);
                    }
                    // The destination path swaps the source folder prefix for the CSV one. For
                    // example, "<src>\7000\X-1.doc" becomes "<csv>\7000\X-1.doc".
                    strAfter = item.Replace(strFOrg, strFBup);
                    System.IO.File.Copy(item, strAfter, true);
                }
                catch
                {
                    // Returns -1 if any file failed. The remaining files are still attempted.
                    iRet = -1;
                }
            }

            return iRet;
        }

        //CSVファイルのインポート
        private void buttonCsvIn_Click(object sender, EventArgs e)
        {
            string wpath = "";
            string strFolder = "";

            openFileDialog1.FileName = "default.CSV";
            openFileDialog1.InitialDirectory = @"C:\";
            openFileDialog1.Filter = "CSVファイル(*.CSV)|*.CSV|すべてのファイル(*.*)|*.*";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.Title = "CSVファイルを選択してください";
            openFileDialog1.RestoreDirectory = true;
            openFileDialog1.CheckFileExists = true;
            openFileDialog1.CheckPathExists = true;

            //[ファイル]ダイアログを表示する
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                //OKボタンがクリックされたとき
                wpath = openFileDialog1.FileName;
            }
            // A cancelled dialog leaves wpath empty, and nothing is imported.
            if (wpath == null || wpath == "")
            {
                return;
            }

            this.Refresh();
            Cursor cursrBuf = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // The CSV's directory is passed to DatabaseKosin as the source location for the files
            // CopyFiles handles.
            strFolder = Path.GetDirectoryName(wpath);


            //CSVリストの作成
            ArrayList arridx = new ArrayList();
            // Quote handling lets the header's multi-line quoted cells parse as one record. Code
            // page 932 matches the Shift_JIS encoding used by export.
            TextFieldParser tfp =new TextFieldParser(wpath, System.Text.Encoding.GetEncoding(932));
            tfp.TextFieldType = FieldType.Delimited;
            tfp.Delimiters = new String[] { "," };
            tfp.HasFieldsEnclosedInQuotes = true;
            tfp.TrimWhiteSpace = true;

            long icnt = 0;

            try
            {
                // The whole file is parsed before any database write. A malformed line throws into
                // the catch below before anything is saved. Rows not starting with "M" or "S",
                // including the header, are dropped.
                while (tfp.EndOfData == false)
                {
                    string[] fields = tfp.ReadFields();
                    if (fields[0] == "M" || fields[0] == "S")
                    {
                        arridx.Add(fields);
                        icnt += 1;
                    }
                }

                for (int i = 0; i < icnt; i++)
                {
                    string[] fields = (string[])arridx[i];


                    // Sets the form's strID field to the row's subject, so after the loop it holds
                    // the subject of the last row processed.
                    if (fields[0] == "M")
                    {
                        strID = "Math";
                    }
                    else if (fields[0] == "S")
                    {
                        strID = "Science";
                    }

                    // The import stops at the first failing row, and rows already processed stay
                    // written. The message names fields[12], which the export layout fills with
                    // the file name.
                    int ires =  DatabaseKosin(strFolder, fields);
                    if (ires != 0)
                    {
                        MessageBox.Show(fields[12] + "　でエラーが発生しました！");
                        // Returning inside try still runs the finally block, which restores the
                        // cursor and closes the parser.
                        return;
                    }
                }

                Cursor.Current = cursrBuf;
                MessageBox.Show("CSVインポート完了しました！");
                this.BringToFront();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                Cursor.Current = cursrBuf;
                tfp.Close();
                this.BringToFront();
            }
            return;
        }

        //データベースの更新
        private int DatabaseKosin(string wpath, string[] fields)
        {
            // Inserts or updates one CSV row. It returns 0 on success and -1 after showing a
            // message on most failures.
            int iRet = 0;
            string strMondai = fields[12];

            string strID;
            // The local strID shadows the form field and comes only from fields[0]. Unknown codes
            // become "XXXX".
            switch (fields[0])
            {
                case "M":
                    strID = "Math";
                    break;
                case "S":
                    strID = "Science";
                    break;
                case "P":
                    strID = "Physical";
                    break;
                case "C":
                    strID = "Chemistry";
                    break;
                case "B":
                    strID = "Biology";
                    break;
                case "E":
                    strID = "Earth";
                    break;
                case "H":
                    strID = "Human";
                    break;
                default:
                    strID = "XXXX";
                    break;
            }

            // The ID exported in column 24 is passed to CopyFiles along with the ID used in the
            // database.
            string strQid = fields[24];

            // A null result leads to the new-question branch. Otherwise, the returned value is
            // used as the existing question's ID.
            string strBuff = ClsDB.ExcelQuestionExist(strID, fields);
            if (strBuff == null)
            {
                //新規データ収録
                strBuff = ClsDB.GetMondaiID2(strID, 1);

                //フォルダの確認
                string strPath = ClsDB.GetPathName(strID, "question", false);
                // The new ID's third character picks the "000" subfolder, which is created if
                // missing so the file copy has a destination.
                string strPath1 = strBuff.Substring(2, 1) + "000";
                strPath1 = strPath + "\\" + strPath1;
                if (!System.IO.Directory.Exists(strPath1))
                {
                    System.IO.Directory.CreateDirectory(strPath1);
                }
                //問題データの書き込み
                int icnt = ExcelQuestionSave(strID, strBuff, fields);
                if (icnt != 0)
                {
                    MessageBox.Show("問題　" + strMondai + "　でDB登録エラーが発生しました！");
                    return -1;
                }
                //プロパティ値の登録
                iRet = ClsDB.ExcelPropertySave(strID, strBuff, fields);
                //問題リストへの登録
                if (strID.Length > 0)
                {
                    int icnt2 = ClsDB.UppdateGridTbl(strID, strBuff);
                    if (icnt2 != 0)
                    {
                        MessageBox.Show("DB再構築時にエラーが発生しました！");
                        return -1;
                    }
                }

                //ファイルのコピー
                int icnt1 = CopyFiles(strID, strBuff, strQid, wpath);
                if (icnt1 != 0)
                {
                    MessageBox.Show("問題　" + strMondai + "　でファイルコピーエラーが発生しました！");
                    return -1;
                }
            }
            else
            {
                //更新
                //問題リスト表
                int icnt = ExcelQuestionSave(strID, strBuff, fields);
                if (icnt != 0)
                {
                    MessageBox.Show("問題　" + strMondai + "　で問題DB登録エラーが発生しました！");
                    return -1;
                }
                //プロパティ削除
                int icnt1 = Deleteproperty_values(strID, strBuff);
                if (icnt1 != 0)
                {
                    MessageBox.Show("問題　" + strMondai + "　でプロパティ削除エラーが発生しました！");
                    return -1;
                }

                //プロパティ値の登録
                int icnt2 = ClsDB.ExcelPropertySave(strID, strBuff, fields);
                if (icnt2 != 0)
                {
                    MessageBox.Show("問題　" + strMondai + "　でプロパティ登録エラーが発生しました！");
                    return -1;
                }
                if (strID.Length > 0)
                {
                    int icnt5 = ClsDB.UppdateGridTbl(strID, strBuff);
                    if (icnt5 != 0)
                    {
                        MessageBox.Show("DB再構築時にエラーが発生しました！");
                        return -1;
                    }
                }

                //ファイルのコピー
                int icnt3 = CopyFiles(strID, strBuff, strQid, wpath);
                if (icnt3 != 0)
                {
                    MessageBox.Show("問題　" + strMondai + "　でファイルコピーエラーが発生しました！");
                    return -1;
                }
            }
            // In the update branch, iRet is still 0 here. In the new-question branch, it carries
            // the ExcelPropertySave result.
            return iRet;
        }
    }
}
