/*
 * Drives the display side of the question maintenance form. The title search box and the category
 * tree each run a SELECT on GridTbl in the current subject's SqlCe database and hand the resulting
 * DataTable to SetGridData. When a row is entered, or a new list is loaded, AllClear empties the
 * editing controls and MondaiDisp refills them from the question named by the row's cell 1 value,
 * recording each loaded value in the dbArry dictionary. Extra property fields are built in
 * flowLayoutPanel2 by MakeAddItemControl from property_types rows with basic = 2, then filled by
 * MakeAddItems and reset by ClearAddItem, all matching on each control's Tag. The shared strID
 * field picks the database, the GridDisp.txt folder and the Math- or Science-only controls, while
 * LoadFlag keeps RowEnter from loading rows while the subject's form is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CalriTix.MyClass;
using System.Data.SqlServerCe;

namespace CalriTix.UserForms
{
    public partial class Form_QuestionMentenance : Form
    {
        //-----------------------------------------
        //タイトル検索ボタン
        private void button_Search_Click_1(object sender, EventArgs e)
        {
            // Searches titles for the current subject. Words split by spaces must all appear
            // (AND), words split by commas may any appear (OR), and text with neither is one word.
            // Each word becomes a LIKE placeholder @w0, @w1 and so on, and its pattern is wrapped
            // in % so it matches anywhere in the title.
            string strConnection = CalriTix.MyClass.ClsDB.GetConnectStringKyoka(strID);
            DataSet dsGridData = new DataSet("GridData");
            SqlCeDataAdapter da;
            DataTable dtGrid = null;

            // Empty input stops here with a prompt and puts focus back on the box, before any
            // connection is opened.
            if (textBox_TitleSearch.Text.Length == 0)
            {
                MessageBox.Show("検索文字列を入力してください！");
                textBox_TitleSearch.Focus();
                return;
            }

            string[] tWord;
            string strWord = textBox_TitleSearch.Text;

            strWord = strWord.Replace("　", " ");
            strWord = strWord.Replace("，", ",");

            // Mixed separators are refused because the WHERE clause below is built either all with
            // AND or all with OR, never a mix of both.
            if (strWord.Contains(" ") && strWord.Contains(","))
            {
                string strmsg = "タイトル検索には「スペース」と「カンマ」の両方を使用することができません！";
                strmsg += '\n' + "「スペース」か「カンマ」のどちらか１つにしてください！";
                MessageBox.Show(strmsg);
                textBox_TitleSearch.Focus();
                return;
            }
         

            string strSQL;
            if (strID == "Math")
            {
                strSQL = "SELECT id, title, K1022, K1016, K1030, K1017, K1018, K1019, K1011, my_flg, created, modified, K1021 FROM GridTbl ";
            }
            else
            {
                strSQL = "SELECT id, title, K1022, K1016, K1030, K1017, K1018, K1019, K1011, my_flg, created, modified, K1021 FROM GridTbl ";
            }
            // Only rows with id above 10000 are searched; the word conditions are appended after
            // this with AND.
            strSQL += " WHERE id > 10000 ";

            string strWhere = "";
            // Holds the LIKE patterns in order. The list's current count names each new
            // placeholder, so placeholder @wN and likeWords[N] always stay paired when the
            // parameters are bound below.
            List<string> likeWords = new List<string>();
            if (strWord.Contains(" "))
            {
                // Split(' ') keeps empty entries, so a doubled or trailing space adds a '%%'
                // pattern that matches any non-null title and does not narrow the AND result.
                // Example: 'a b' gives 'title Like @w0 AND title Like @w1' with '%a%' and '%b%'.
                tWord = strWord.Split(' ');
                foreach (string stWord in tWord)
                {
                    if (strWhere != "")
                    {
                        strWhere += " AND title Like @w" + likeWords.Count;
                    }
                    else
                    {
                        strWhere += "title Like @w" + likeWords.Count;
                    }
                    likeWords.Add("%" + stWord + "%");
                }
            }
            else if (strWord.Contains(","))
            {
                // Here empty entries are dropped, so 'a,,b' or a trailing comma adds no extra
                // condition. Example: 'a,b' gives 'title Like @w0 OR title Like @w1' with '%a%'
                // and '%b%'.
                tWord = strWord.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string stWord in tWord)
                {
                    if (strWhere != "")
                    {
                        strWhere += " OR title Like @w" + likeWords.Count;
                    }
                    else
                    {
                        strWhere += "title Like @w" + likeWords.Count;
                    }
                    likeWords.Add("%" + stWord + "%");
                }
            }
            else
            {
                // No separator: the whole text is one pattern. Example: 'abc' gives '%abc%' bound
                // to @w0.
                strWhere += "title Like @w" + likeWords.Count;
                likeWords.Add("%" + strWord + "%");
            }

            // strWhere is empty only when the comma branch found no non-empty word, as with input
            // made only of commas; the search then returns every row with id above 10000.
            if (strWhere != "")
            {
                // The conditions are wrapped in parentheses so an OR list stays under the id
                // filter: id > 10000 AND (a OR b).
                strSQL += " AND (" + strWhere + ")";
            }

            strSQL += " ORDER BY id";

            using (SqlCeConnection cn = new SqlCeConnection(strConnection))
            {
                try
                {
                    cn.Open();
                    // The words go in as parameters, not as text in the SQL string; the names
                    // added in this loop match the placeholders built above index for index.
                    da = new SqlCeDataAdapter(strSQL, cn);
                    for (int i = 0; i < likeWords.Count; i++)
                    {
                        da.SelectCommand.Parameters.AddWithValue("@w" + i, likeWords[i]);
                    }
                    // Fill runs the SELECT and creates the table 'Grid' in the data set. On a
                    // SqlCeException the message is shown and dtGrid stays null.
                    da.Fill(dsGridData, "Grid");
                    dtGrid = dsGridData.Tables["Grid"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null) cn.Close();
                }
                // SetGridData is called even after a failed query, in which case it receives null.
                SetGridData(dtGrid);

                // After loading, the first row is shown in the editors. If the grid has no rows,
                // Rows[0] throws and the catch leaves the editors as AllClear left them.
                try
                {
                    AllClear();
                    MondaiDisp(dataGridView1.Rows[0].Cells[1].Value.ToString());
                }
                catch
                {
                }

            }
        }
        //<method name="GetTemplatePath">
        //指定した教科のデフォルトテンプぺート 問題テンプレート.docx のパスを返す
        //string strkyokaID      教科コード
        private string GetTemplatePath(string strkyokaID)
        {

            // Only builds the path; whether the file exists is not checked. Example: root R and
            // code Math give R\keirinkanHS\Math\templates\問題テンプレート.docx.
            string strPath = null;

            //教材ルートの取得
            string strRoot = CalriTix.MyClass.ClsDB.GetSysavelRoot();

            //教科コードのフォルダパスの取得
            string strKyokaFolderPath = strRoot + "\\keirinkanHS\\" + strkyokaID;

            //ここで取りたいテンプレート名は問題テンプレートなので、教科フォルダより下層のフォルダ設置有無は関係ない
            strPath = strKyokaFolderPath + @"\templates\問題テンプレート.docx";

            return strPath;

        }


        //カテゴリツリーをクリックしてカテゴリが変更されたとき、編集部の各カテゴリプルダウンを更新する
        //カテゴリツリーはクリックしなくても NodeMouseClick が動くから、クリックしていないときは、このメソッドを動かしてはいけない
        private void SetCategryPullDown(string strFullPath)
        {
            // Turns a tree node's FullPath into selections in the category combo boxes. Segment 0
            // is the top node and is skipped; segments 1 to 4 go to the boxes that GetComboBox
            // returns for 1030, 1017, 1018 and 1019, and any deeper segment is ignored.
            string[] strSp;
            // Backslashes become | so one Split breaks the path into levels. Example: 'カテゴリ\A\B'
            // gives ['カテゴリ','A','B'], selecting A in the 1030 box and B in the 1017 box.
            string strFullPath2 = strFullPath.Replace("\\", "|");
            strSp = strFullPath2.Split('|');

            ComboBox cboWork;

            for (int i = 1; i < strSp.Length; i++)
            {

                switch (i)
                {
                    case 1:
                        cboWork = GetComboBox("1030");
                        // GetComboBox may return null, and then that level is skipped.
                        if (cboWork != null)
                        {
                            // FindString selects the first item whose text starts with the
                            // segment; when none does it returns -1, which leaves the box with no
                            // selection.
                            cboWork.SelectedIndex = cboWork.FindString(strSp[i]);
                        }
                        break;

                    case 2:
                        cboWork = GetComboBox("1017");
                        if (cboWork != null)
                        {
                            cboWork.SelectedIndex = cboWork.FindString(strSp[i]);
                        }
                        break;

                    case 3:
                        cboWork = GetComboBox("1018");
                        if (cboWork != null)
                        {
                            cboWork.SelectedIndex = cboWork.FindString(strSp[i]);
                        }
                        break;

                    case 4:
                        cboWork = GetComboBox("1019");
                        if (cboWork != null)
                        {
                            cboWork.SelectedIndex = cboWork.FindString(strSp[i]);
                        }
                        break;


                }
            }
        }

        //データグリッドの表示設定をロード
        private void SetGridDisp()
        {
            // Restores column layout from GridDisp.txt in the subject folder. Each line is
            // HeaderText|Name|Visible|DisplayIndex, as SaveGridDisp writes it, and field 1 picks
            // the column by name.
            string strRoot = CalriTix.MyClass.ClsDB.GetSysavelRoot();

            //教科コードのフォルダパスを取得
            string strKyokaFolderPath = strRoot + "\\keirinkanHS\\" + strID;
            string strFnameFullPath = strKyokaFolderPath + @"\GridDisp.txt";

            //表示設定ファイルが見つからなかった場合はデータグリッド表示設定はしない
            if (File.Exists(strFnameFullPath))
            {
                using (StreamReader sr = new StreamReader(strFnameFullPath))
                {
                    string buffer;
                    // Example: a line 'Title|title|False|3' hides the column named title and moves
                    // it to display position 3. A line with fewer than four fields, an unknown
                    // column name or a non-numeric index throws out of this method.
                    while ((buffer = sr.ReadLine()) != null)
                    {
                        string[] strSp;
                        string strWork = buffer;
                        strSp = strWork.Split('|');

                        // Only the exact text 'True' counts as visible, which is how SaveGridDisp
                        // writes a true bool.
                        if (strSp[2] == "True")
                        {
                            dataGridView1.Columns[strSp[1]].Visible = true;
                        }
                        else
                        {
                            dataGridView1.Columns[strSp[1]].Visible = false;

                        }
                        // Setting one column's DisplayIndex shifts the indexes of the others, so
                        // the final order comes from applying the lines in the order they were
                        // written.
                        dataGridView1.Columns[strSp[1]].DisplayIndex = Int32.Parse(strSp[3]);
                    }
                }
            }

        }


        //データグリッドの表示設定を保存
        private void SaveGridDisp()
        {
            // Writes one line per column in the Columns collection's order, fields joined by |,
            // and Visible written as True or False for SetGridDisp to read back.
            string strRoot = CalriTix.MyClass.ClsDB.GetSysavelRoot();

            //教科コードのフォルダパスを取得
            string strKyokaFolderPath = strRoot + "\\keirinkanHS\\" + strID;
            string strFnameFullPath = strKyokaFolderPath + @"\GridDisp.txt";

            // A StreamWriter opened on a path overwrites the file or creates it; the subject
            // folder must already exist or the constructor throws.
            using (StreamWriter sw = new StreamWriter(strFnameFullPath))
            {
                foreach (DataGridViewColumn dataGridViewColumn in this.dataGridView1.Columns)
                {
                    string strWork = dataGridViewColumn.HeaderText + "|" + dataGridViewColumn.Name + "|" + dataGridViewColumn.Visible + "|" + dataGridViewColumn.DisplayIndex;
                    sw.WriteLine(strWork);
                }
            }

        }

        //フォームを閉じるとき、データグリッドの表示設定を保存
        private void Form_QuestionMentenance_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The layout is saved only when the QuestionGridSave setting is exactly 'ON';
            // button_Clear_Click uses the same check before restoring it.
            if (CalriTix.MyClass.ClsDB.GetSettings("QuestionGridSave") == "ON")
            {
                SaveGridDisp();
            }
        }


        //行が変わったとき発動
        //列の移動でもここに来るので
        //行移動で発動
        private void dataGridView1_RowEnter_1(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // LoadFlag is true while comboBox_DataSelect_SelectedIndexChanged rebuilds the
                // form, so rows entered during that rebuild load nothing.
                if (LoadFlag != true)
                {
                    AllClear();

                    int intindex = e.RowIndex;
                    // The entered row's cell 1 value goes to both MondaiDisp and MondaiPreView.
                    // Any exception, such as a null cell value, is caught and the editors keep
                    // what AllClear left.
                    MondaiDisp(dataGridView1.Rows[intindex].Cells[1].Value.ToString());
                    MondaiPreView(dataGridView1.Rows[intindex].Cells[1].Value.ToString());
                }
            }
            catch
            {
            }

        }

        //データグリッドビューのヘッダーをクリックしたとき（列移動を含む）発動
        private void dataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {

            //クリックされた列のインデックスから、表示先頭列のヘッドのスクロールを決める
            try
            {
                // A click on the header of a column at index 7 or above scrolls that column to the
                // left edge; columns 0 to 6 leave the scroll position alone. Setting this property
                // can throw for some columns, and the catch ignores that.
                if (e.ColumnIndex > 6)
                {
                    this.dataGridView1.FirstDisplayedScrollingColumnIndex = e.ColumnIndex;
                }
            }
            catch { }
        }



        //拡大率の大きいモニタで表示されたとき、フォントサイズを調整する
        private void FontSizeChanges()
        {
            float DpiX, DpiY;
            float sizeSet;
            // The Graphics object is made only to read the screen DPI and is disposed at once.
            Graphics g = this.CreateGraphics();
            DpiX = g.DpiX;                            // 水平方向の解像度を取得する
            DpiY = g.DpiY;
            g.Dispose();

            // Scales the base size 9 by 96 over the horizontal DPI, in float since DpiX is a
            // float. Example: 144 DPI gives 9 × 96 / 144 = 6, and 120 DPI gives 7.2; at 96 DPI
            // nothing is changed.
            sizeSet = 9 * (96 / DpiX);
            if (DpiX != 96)
            {
                foreach (Control ctrl in this.Controls)
                {
                    ClsWindowsSize.FontSizeChange(ctrl, sizeSet);
                }
            }
        }


        //「クリア」ボタン
        private void button_Clear_Click(object sender, EventArgs e)
        {
            //コントロールクリア
            FlowLayoutPanel flowLayout1 = flowLayoutPanel1;

            // Resets the search panel flowLayoutPanel1: text boxes are emptied, combo boxes lose
            // their selection, and inside a nested FlowLayoutPanel the check boxes and radio
            // buttons are unchecked. Only one level of nesting is visited.
            try
            {
                //FlowLayoutPanel内のControlを取得
                foreach (System.Windows.Forms.Control control in flowLayout1.Controls)
                {
                    // コントロールの型名を取得
                    string typeName = control.GetType().ToString();
                    // Types are matched by the class name after the last dot, so only controls
                    // whose type is exactly TextBox, ComboBox or FlowLayoutPanel are handled; a
                    // subclass has another name and is skipped.
                    typeName = typeName.Substring(typeName.LastIndexOf(".") + 1);

                    //パネルにあるすべてのコントロールにアクセスできる
                    switch (typeName)
                    {
                        case "TextBox":
                            TextBox textBox = (TextBox)control;  //フォームにあるすべてのテキストボックスにアクセスできる
                            textBox.Text = "";
                            break;

                        case "ComboBox":
                            ComboBox comboBox = (ComboBox)control;  //フォームにあるすべてのコンボボックスにアクセスできる
                            // SelectedIndex -1 clears the selection but keeps the item list.
                            comboBox.SelectedIndex = -1;
                            break;

                        case ("FlowLayoutPanel"):
                            foreach (System.Windows.Forms.Control control2 in control.Controls)
                            {
                                // コントロールの型名を取得
                                string typeName2 = control2.GetType().ToString();
                                typeName2 = typeName2.Substring(typeName2.LastIndexOf(".") + 1);

                                switch (typeName2)
                                {
                                    case "CheckBox":
                                        CheckBox checkBox = (CheckBox)control2;  //フォームにあるすべてのチェックボックスにアクセスできる
                                        checkBox.Checked = false;
                                        break;

                                    case "RadioButton":
                                        RadioButton radioButton = (RadioButton)control2;  //フォームにあるすべてのラジオボタンにアクセスできる
                                        radioButton.Checked = false;

                                        break;
                                }

                            }
                            break;

                    }
                }
            }
            catch
            {
            }


            // After the controls are reset the grid is refilled from GetGridData for the current
            // subject, and the saved column layout is reapplied when QuestionGridSave is ON.
            DataTable dtGrid = GetGridData(strID);
            SetGridData(dtGrid);

            //再表示
            if (CalriTix.MyClass.ClsDB.GetSettings("QuestionGridSave") == "ON")
            {
                SetGridDisp();
            }

        }



        //カテゴリツリークリック
        private void treeView_Categories_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // The node's Tag holds the category code used as a prefix filter. A node with no Tag,
            // or empty Tag text, is used only when its text is 'カテゴリ', which is handled as root;
            // any other such node is ignored.
            string strCategory = "";

            if (e.Node.Tag != null)
            {
                strCategory = e.Node.Tag.ToString();
            }
            if (strCategory.Length == 0)
            {
                if (e.Node.Text == "カテゴリ")
                {
                    strCategory = "root";
                }
                else
                {
                    return;
                }
            }

            // The combo boxes follow the clicked node before the query runs, so they change even
            // when the query fails.
            SetCategryPullDown(e.Node.FullPath);

            string strConnection = CalriTix.MyClass.ClsDB.GetConnectStringKyoka(strID);
            DataSet dsGridData = new DataSet("GridData");
            SqlCeDataAdapter da;
            DataTable dtGrid = null;

            using (SqlCeConnection cn = new SqlCeConnection(strConnection))
            {
                try
                {
                    cn.Open();
                    string sql;
                    if (strID == "Math")
                    {
                        sql = "SELECT id, title, K1022, K1016, K1030, K1017, K1018, K1019, K1011, my_flg, created, modified, K1021 FROM GridTbl ";
                    }
                    else
                    {
                        sql = "SELECT id, title, K1022, K1016, K1030, K1017, K1018, K1019, K1011, my_flg, created, modified, K1021 FROM GridTbl ";

                    }

                    //「ルート」はすべて表示
                    if (strCategory == "root")
                    {
                        // Root lists every row with this my_flg value and no category filter.
                        sql = sql + " WHERE my_flg = N'収録データ'";
                    }
                    else
                    {
                        // Category codes match by prefix, so a node also lists rows whose code
                        // begins with its own. Example: Tag '01' becomes the parameter '01%',
                        // which matches 01, 0101, 0102 and so on.
                        sql = sql + " WHERE category_code Like @category";
                        sql = sql + " AND my_flg = N'収録データ'";
                    }
                    sql = sql + " ORDER BY id";

                    da = new SqlCeDataAdapter(sql, cn);
                    // The parameter is added only when the SQL holds the @category placeholder,
                    // keeping the two in step.
                    if (strCategory != "root")
                    {
                        da.SelectCommand.Parameters.AddWithValue("@category", strCategory + "%");
                    }
                    da.Fill(dsGridData, "Grid");
                    dtGrid = dsGridData.Tables["Grid"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null) cn.Close();
                }

                // As in the title search, SetGridData receives null when the query failed. Unlike
                // that search, no row is loaded into the editors here.
                SetGridData(dtGrid);
            }
        }

        //MondaiDisp    問題表示
        private void MondaiDisp(string strMondaiID)
        {

            //データ
            dbArry = new Dictionary<string, string>();

            //テーブルのすべてのフィールドを取得
            DataTable dtMondai;

            // Loads one question through ClsDB.GetDataSetGrid and copies row 0 into the editors.
            // Each value also goes into dbArry, which starts as a fresh dictionary on every call,
            // keyed by the code without K (such as '1003') or by the column name for My_flg,
            // category_code, filename and title. Adding a key twice throws, and each Add sits in
            // its own try, so a duplicate keeps the first value.
            dtMondai = CalriTix.MyClass.ClsDB.GetDataSetGrid(strID, strMondaiID);

            //データがなくなってしまったとき。
            if (dtMondai == null || dtMondai.Rows.Count == 0)
            {
                AllClear();
                return;
            }

            //背景画像の採番ID
            try
            {
                dbArry.Add("ID", strMondaiID);
            }
            catch { }
            //タイトル
            textBoxK1001.Text = dtMondai.Rows[0]["K1001"].ToString();

            //通常プルダウン
            string[] pullDownItems;

            //難易度
            string strCbo = dtMondai.Rows[0]["K1003"].ToString();

            //Dictionary配列に値をセットする（セクションコンボは無条件で代入）ただし、CSVのプルダウン定義をつくるところは排他制御が必要
            try
            {
                dbArry.Add("1003", strCbo);
            }
            catch { }

            //CSVプルダウン
            pullDownItems = GetDropDownItems("1003");
            // Each drop-down follows these steps: store the raw value, reload its items from
            // property_types through GetDropDownItems, select the first item starting with the
            // value, and clear the selection when the value is empty. When GetDropDownItems
            // returns null the box's items are not touched.
            if (pullDownItems != null)
            {
                //プロパティが見つからないこともある
                comboBoxK1003.Items.Clear();
                comboBoxK1003.Items.AddRange(pullDownItems);
                comboBoxK1003.SelectedIndex = comboBoxK1003.FindString(strCbo);
            }

            //データ側で値がなかった場合はクリア
            if (strCbo == "")
            {
                // An empty value is forced to no selection instead of being left to the prefix
                // search.
                comboBoxK1003.SelectedIndex = -1;
            }

            //問題時間
            textBoxK1004.Text = dtMondai.Rows[0]["K1004"].ToString();

            try
            {
                dbArry.Add("1004", textBoxK1004.Text);
            }
            catch { }

            //新課程
            strCbo = dtMondai.Rows[0]["K1005"].ToString();
            try
            {
                dbArry.Add("1005", strCbo);
            }
            catch { }

            pullDownItems = GetDropDownItems("1005");
            if (pullDownItems != null)
            {
                comboBoxK1005.Items.Clear();
                comboBoxK1005.Items.AddRange(pullDownItems);
                comboBoxK1005.SelectedIndex = comboBoxK1005.FindString(strCbo);
            }

            //データ側で値がなかった場合はクリア
            if (strCbo == "")
            {
                comboBoxK1005.SelectedIndex = -1;
            }


            //難易度2
            strCbo = dtMondai.Rows[0]["K1006"].ToString();
            try
            {
                dbArry.Add("1006", strCbo);
            }
            catch { }

            pullDownItems = GetDropDownItems("1006");
            if (pullDownItems != null)
            {
                comboBoxK1006.Items.Clear();
                comboBoxK1006.Items.AddRange(pullDownItems);
                comboBoxK1006.SelectedIndex = comboBoxK1006.FindString(strCbo);
            }

            //データ側で値がなかった場合はクリア
            if (strCbo == "")
            {
                comboBoxK1006.SelectedIndex = -1;
            }



            //得点
            textBoxK1007.Text = dtMondai.Rows[0]["K1007"].ToString();
            try
            {
                dbArry.Add("1007", textBoxK1007.Text);
            }
            catch { }

            //配点1
            textBoxK1008.Text = dtMondai.Rows[0]["K1008"].ToString();
            try
            {
                dbArry.Add("1008", textBoxK1008.Text);
            }
            catch { }

            //配点2
            textBoxK1010.Text = dtMondai.Rows[0]["K1010"].ToString();
            try
            {
                dbArry.Add("1010", textBoxK1010.Text);
            }
            catch { }

            //回帰1
            //出典
            strCbo = dtMondai.Rows[0]["K1011"].ToString();
            try
            {
                dbArry.Add("1011", strCbo);
            }
            catch { }

            pullDownItems = GetDropDownItems("1011");
            if (pullDownItems != null)
            {
                comboBoxK1011.Items.Clear();
                comboBoxK1011.Items.AddRange(pullDownItems);
                comboBoxK1011.SelectedIndex = comboBoxK1011.FindString(strCbo);
            }

            //データ側で値がなかった場合はクリア
            if (strCbo == "")
            {
                comboBoxK1011.SelectedIndex = -1;
            }

            //原本管理
            textBoxMyflg.Text = dtMondai.Rows[0]["My_flg"].ToString();
            try
            {
                dbArry.Add("My_flg", textBoxMyflg.Text);
            }
            catch { }

            //カテゴリのマスター情報
            textBoxCategoryCode.Text = dtMondai.Rows[0]["category_code"].ToString();
            try
            {
                dbArry.Add("category_code", textBoxCategoryCode.Text);
            }
            catch { }

            textBoxFilename.Text = dtMondai.Rows[0]["filename"].ToString();
            try
            {
                dbArry.Add("filename", textBoxFilename.Text);
            }
            catch { }

            //出典ページ
            textBoxTitle.Text = dtMondai.Rows[0]["title"].ToString();
            try
            {
                dbArry.Add("title", textBoxTitle.Text);
            }
            catch { }

            //問題文字列
            //背景画像  
            textBoxK1021.Text = dtMondai.Rows[0]["K1021"].ToString();
            try
            {
                dbArry.Add("1021", textBoxK1021.Text);

            }
            catch { }


            //全数
            if (strID == "Math")
            {
                // Math shows and fills the 1016 field; other subjects hide and empty it and store
                // no 1016 value in dbArry.
                labelK1016.Visible = true;
                textBoxK1016.Visible = true;
                textBoxK1016.Text = dtMondai.Rows[0]["K1016"].ToString();
                try
                {
                    dbArry.Add("1016", textBoxK1016.Text);
                }
                catch { }
            }
            else
            {
                labelK1016.Visible = false;
                textBoxK1016.Visible = false;
                textBoxK1016.Text = null;
            }

            if (strID == "Math")
            {
                // Captions and the fourth category level depend on the subject: Math shows three
                // levels under 1030, and other subjects two, with comboBoxK1019 hidden.
                labelK1017.Text = "章名";
                labelK1018.Text = "節名";
                labelK1019.Text = "項名";
                labelK1019.Visible = true;
                comboBoxK1019.Visible = true;
            }
            else
            {
                labelK1017.Text = "単元名";
                labelK1018.Text = "章名";
                labelK1019.Visible = false;
                comboBoxK1019.Visible = false;
            }
            string[] treeItems;

            //単元
            strCbo = dtMondai.Rows[0]["K1030"].ToString();
            try
            {
                dbArry.Add("1030", strCbo);
            }
            catch { }
            // The 1030 box always gets the children of the tree path 'カテゴリ', while each lower
            // level loads its list only when the row has a value for it.
            treeItems = GetTreeItems("カテゴリ");
            comboBoxK1030.Items.Clear();
            comboBoxK1030.Items.AddRange(treeItems);
            comboBoxK1030.SelectedIndex = comboBoxK1030.FindString(strCbo);
            //データ側で何もなかった場合はクリア
            if (strCbo == "")
            {
                comboBoxK1030.SelectedIndex = -1;
            }


            //章名
            strCbo = dtMondai.Rows[0]["K1017"].ToString();
            try
            {
                dbArry.Add("1017", strCbo);
            }
            catch { }

            //章名があるときだけ
            if (strCbo.Length > 0)
            {
                // Each lower level's list holds the children of the path built from the texts now
                // shown in the levels above, so the steps must run 1030, 1017, 1018, 1019: each
                // reads the Text set by the step before. Example: 1030 showing A and 1017 showing
                // B give the path カテゴリ\A\B for the 1018 list.
                string stree = @"カテゴリ\" + comboBoxK1030.Text;
                treeItems = GetTreeItems(stree);
                comboBoxK1017.Items.Clear();
                comboBoxK1017.Items.AddRange(treeItems);
                comboBoxK1017.SelectedIndex = comboBoxK1017.FindString(strCbo);
            }
            else //リサイクルに入れたとき
            {
                // An empty level empties its list and text; a lower level that has a value still
                // builds its path from this empty text.
                comboBoxK1017.Items.Clear();
                comboBoxK1017.Text = null;
            }


            //節名
            strCbo = dtMondai.Rows[0]["K1018"].ToString();
            try
            {
                dbArry.Add("1018", strCbo);
            }
            catch { }

            //節名があるときだけ
            if (strCbo.Length > 0)
            {
                string stree = @"カテゴリ\" + comboBoxK1030.Text + @"\" + comboBoxK1017.Text;
                treeItems = GetTreeItems(stree);
                comboBoxK1018.Items.Clear();
                comboBoxK1018.Items.AddRange(treeItems);
                comboBoxK1018.SelectedIndex = comboBoxK1018.FindString(strCbo);
            }
            else //リサイクルに入れたとき
            {
                comboBoxK1018.Items.Clear();
                comboBoxK1018.Text = null;
            }


            //項名
            strCbo = dtMondai.Rows[0]["K1019"].ToString();

            try
            {
                dbArry.Add("1019", strCbo);
            }
            catch { }

            //項名があるときだけ
            if (strCbo.Length > 0)
            {
                string stree = @"カテゴリ\" + comboBoxK1030.Text + @"\" + comboBoxK1017.Text + @"\" + comboBoxK1018.Text;
                treeItems = GetTreeItems(stree);
                comboBoxK1019.Items.Clear();
                comboBoxK1019.Items.AddRange(treeItems);
                comboBoxK1019.SelectedIndex = comboBoxK1019.FindString(strCbo);
            }
            else //リサイクルに入れたとき
            {
                comboBoxK1019.Items.Clear();
                comboBoxK1019.Text = null;
            }


            //理科だけの列
            if (strID == "Science")
            {
                // Only Science shows and loads the 1002 drop-down; for other subjects it is hidden
                // and no 1002 value is stored.
                labelK1002.Visible = true;
                comboBoxK1002.Visible = true;
                //理科分野
                strCbo = dtMondai.Rows[0]["K1002"].ToString();
                try
                {
                    dbArry.Add("1002", strCbo);
                }
                catch { }

                pullDownItems = GetDropDownItems("1002");
                if (pullDownItems != null)
                {
                    comboBoxK1002.Items.Clear();
                    comboBoxK1002.Items.AddRange(pullDownItems);
                    comboBoxK1002.SelectedIndex = comboBoxK1002.FindString(strCbo);
                }
                //データ側で値がなかった場合はクリア
                if (strCbo == "")
                {
                    comboBoxK1002.SelectedIndex = -1;
                }
            }
            else
            {
                labelK1002.Visible = false;
                comboBoxK1002.Visible = false;
            }

            //データ区分
            strCbo = dtMondai.Rows[0]["K1022"].ToString();

            try
            {
                dbArry.Add("1022", strCbo);
            }
            catch { }

            pullDownItems = GetDropDownItems("1022");
            if (pullDownItems != null)
            {
                comboBoxK1022.Items.Clear();
                comboBoxK1022.Items.AddRange(pullDownItems);
                comboBoxK1022.SelectedIndex = comboBoxK1022.FindString(strCbo);
            }
            //データ側で値がなかった場合はクリア
            if (strCbo == "")
            {
                comboBoxK1022.SelectedIndex = -1;
            }
            //問題補足
            textBoxK1012.Text = dtMondai.Rows[0]["K1012"].ToString();
            try
            {
                dbArry.Add("1012", textBoxK1012.Text);
            }
            catch { }

            //9=etc
            textBoxK1025.Text = dtMondai.Rows[0]["K1025"].ToString();   
            try
            {
                dbArry.Add("1025", textBoxK1025.Text);
            }
            catch { }


            //10=共通テキスト
            textBoxK1026.Text = dtMondai.Rows[0]["K1026"].ToString();
            try
            {
                dbArry.Add("1026", textBoxK1026.Text);
            }
            catch { }

            // 11=テストコード
            textBoxK1027.Text = dtMondai.Rows[0]["K1027"].ToString();
            try
            {
                dbArry.Add("1027", textBoxK1027.Text);
            }
            catch { }

            // 12=備考  Etc3
            textBoxK1028.Text = dtMondai.Rows[0]["K1028"].ToString();
            try
            {
                dbArry.Add("1028", textBoxK1028.Text);
            }
            catch { }

            // 9項目以降は追加フィールド
            //追加フィールンドのカラム数
            int intc = dtMondai.Columns.Count;
            int ifirst = 0;

            //追加フィールドの最初フィールドのインデックス値検出
            for (int i = 0; i < intc; i++)
            {
                if (dtMondai.Columns[i].ColumnName.ToString() == "K1030")
                {
                    ifirst = i + 1;
                }
            }

            //追加フィールドのインデックスから追加フィールドの値を取り出す
            //追加フィールドの名前
            for (int i = ifirst; i < intc; i++)
            {
                //フィールドの名前を取得
                string strFname = dtMondai.Columns[i].ColumnName.ToString();
                // ToString on a DBNull field gives '', so null fields arrive as empty text.
                string strValue = dtMondai.Rows[0][i].ToString();

                MakeAddItems(strFname, strValue);
            }

        }

        //追加項目（property_types の basic = 2）の入力コントロールを作る
        private void MakeAddItemControl()
        {
            while (flowLayoutPanel2.Controls.Count > 0) flowLayoutPanel2.Controls[0].Dispose();
            // The while loop above disposes the old controls one at a time, since disposing
            // removes each from the panel, so the panel is empty before the current subject's
            // controls are built.
            flowLayoutPanel2.Controls.Clear();

            string strConnection = CalriTix.MyClass.ClsDB.GetConnectStringKyoka(strID);
            DataSet ds = new DataSet("TuikaData");
            DataTable dt = null;

            using (SqlCeConnection cn = new SqlCeConnection(strConnection))
            {
                try
                {
                    cn.Open();
                    // Rows come back in sort order, and controls are added to the flow panel in
                    // that order.
                    SqlCeDataAdapter da = new SqlCeDataAdapter("SELECT * FROM property_types WHERE (basic = 2) ORDER BY sort", cn);
                    da.Fill(ds, "Tuika");
                    dt = ds.Tables["Tuika"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    // On a query error the method returns after the message, leaving the panel
                    // empty.
                    return;
                }
                finally
                {
                    if (cn != null) cn.Close();
                }
            }

            // Each property adds a Label and then one input whose Tag is the property id, which
            // MakeAddItems and ClearAddItem use to find it. input_method 1 makes a TextBox, 2 a
            // nested FlowLayoutPanel of RadioButtons and 4 a CheckBox; any other value gives only
            // the label.
            foreach (DataRow dr in dt.Rows)
            {
                string strCode = dr["id"].ToString();

                //ラベル（クリックで一括更新の対象にする）
                Label label = new Label();
                label.Text = dr["memo"].ToString();
                label.Tag = strCode;
                label.AutoSize = true;
                label.Click += new System.EventHandler(myLabels2_Click);
                flowLayoutPanel2.Controls.Add(label);

                switch (dr["input_method"].ToString())
                {
                    case "1":
                        TextBox textBox = new TextBox();
                        textBox.Tag = strCode;
                        textBox.Size = new Size(160, 19);
                        flowLayoutPanel2.Controls.Add(textBox);
                        break;

                    case "2":
                        FlowLayoutPanel flowPanel = new FlowLayoutPanel();
                        flowPanel.AutoSize = true;
                        // One radio button per |-separated option, all with the same Tag. Example:
                        // 'A|B|C' gives three buttons; being alone in their own panel, they act as
                        // one group.
                        foreach (string strOption in dr["input_option"].ToString().Split('|'))
                        {
                            RadioButton radioButton = new RadioButton();
                            radioButton.Text = strOption;
                            radioButton.Tag = strCode;
                            radioButton.AutoSize = true;
                            flowPanel.Controls.Add(radioButton);
                        }
                        flowLayoutPanel2.Controls.Add(flowPanel);
                        break;

                    case "4":
                        CheckBox checkBox = new CheckBox();
                        checkBox.Tag = strCode;
                        checkBox.AutoSize = true;
                        flowLayoutPanel2.Controls.Add(checkBox);
                        break;
                }
            }
        }

        //追加プロパティにフィールドの値をセットする
        private void MakeAddItems(string strKoumoku, string strValue)
        {
            //先頭のKを除く
            string strKomokuCode = strKoumoku.Substring(1);
            // The column name minus its first character is compared with control Tags, so K2001 is
            // matched as '2001'. The value goes only to the control whose Tag equals that code and
            // is recorded in dbArry under the code. Labels are not matched because only TextBox,
            // CheckBox and FlowLayoutPanel types are handled.
            try
            {
                //FlowLayoutPanel内のControlを取得
                foreach (System.Windows.Forms.Control control in flowLayoutPanel2.Controls)
                {
                    string strCode;

                    // コントロールの型名を取得
                    string typeName = control.GetType().ToString();
                    typeName = typeName.Substring(typeName.LastIndexOf(".") + 1);

                    //パネルにあるすべてのコントロールにアクセスできる
                    switch (typeName)
                    {
                        case "TextBox":
                            TextBox textBox = (TextBox)control;  //フォームにあるすべてのテキストボックスにアクセスできる
                            //Tagを取得してK1000コードを取り出す             
                            strCode = textBox.Tag.ToString();

                            //プロパティTag変数の値が項目コードと一致するときだけ処理
                            if (strKomokuCode == strCode)
                            {
                                textBox.Text = strValue;
                                //データベース項目値のアレイに追加
                                try
                                {
                                    dbArry.Add(strKomokuCode, strValue);
                                }
                                catch { }
                            }


                            break;

                        case "CheckBox":
                            CheckBox checkBox = (CheckBox)control;  //フォームにあるすべてのチェックボックスにアクセスできる

                            strCode = checkBox.Tag.ToString();
                            //プロパティTag変数の値が項目コードと一致するときだけ処理
                            if (strKomokuCode == strCode)
                            {
                                // Only '1' checks the box; any other value, empty included,
                                // unchecks it and is stored as '0'. Example: 'true' gives an
                                // unchecked box and '0'.
                                if (strValue == "1")
                                {
                                    checkBox.Checked = true;
                                }
                                else
                                {
                                    checkBox.Checked = false;
                                    strValue = "0";
                                }
                                try
                                {
                                    dbArry.Add(strKomokuCode, strValue);
                                }
                                catch { }
                            }
                            break;

                        case ("FlowLayoutPanel"):
                            foreach (System.Windows.Forms.Control control2 in control.Controls)
                            {
                                // コントロールの型名を取得
                                string typeName2 = control2.GetType().ToString();
                                typeName2 = typeName2.Substring(typeName2.LastIndexOf(".") + 1);

                                switch (typeName2)
                                {
                                    case "RadioButton":
                                        RadioButton radioButton = (RadioButton)control2;  //フォームにあるすべてのラジオボタンにアクセスできる
                                        strCode = radioButton.Tag.ToString();
                                        string strRdoText = radioButton.Text;

                                        // The button whose text equals the value is checked; if no
                                        // option matches, none is checked but the value is still
                                        // recorded.
                                        if (strKomokuCode == strCode && strValue == strRdoText)
                                        {
                                            radioButton.Checked = true;
                                        }

                                        // The Add runs for every button with this code; after the
                                        // first, each one throws on the duplicate key and is
                                        // ignored, so dbArry holds the value once.
                                        if (strKomokuCode == strCode)
                                        {
                                            try
                                            {
                                                dbArry.Add(strKomokuCode, strValue);
                                            }
                                            catch { }
                                        }

                                        break;
                                }

                            }
                            break;


                    }
                }
            }

            catch
            {
            }
        }



        //プロパティプルダウンの情報取得
        private string[] GetDropDownItems(string strCode)
        {
            //非表示プロパティ対応
            string[] strItems = null;
            // Reads input_option for the given property id and splits it on |. Example: 'X|Y'
            // gives ['X','Y'], and an empty string gives ['']. Null is returned when no row
            // matches, the column is NULL, or the query fails after showing its message; callers
            // then leave the combo box's items as they are.
            string strItem;

            //配列のデータを返すのです
            string strConnection = CalriTix.MyClass.ClsDB.GetConnectStringKyoka(strID);

            using (SqlCeConnection cn = new SqlCeConnection(strConnection))
            {
                try
                {
                    cn.Open();
                    string sql = "SELECT input_option FROM property_types Where id = @ID";


                    SqlCeCommand command = new SqlCeCommand(sql, cn);

                    List<SqlCeParameter> prms = new List<SqlCeParameter>();

                    prms.Add(new SqlCeParameter("@ID", strCode));

                    foreach (SqlCeParameter prm in prms) command.Parameters.Add(prm);

                    Object result = command.ExecuteScalar();
                    // ExecuteScalar returns null when no row matches and DBNull.Value when the
                    // column is NULL; both mean no items.
                    if (result == null || result == DBNull.Value)
                    {
                        strItem = null; //値がないラジオ 届出など
                    }
                    else
                    {
                        strItem = result.ToString();
                    }
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    strItem = null;
                }
                finally
                {
                    if (cn != null) cn.Close();
                }
            }

            if (strItem != null)
            {
                strItems = strItem.Split('|');
            }

            return strItems;
        }



        // 教科プルダウンの変更 
        private void comboBox_DataSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Nothing runs while LoadFlag is set.
            if (LoadFlag != true)
            {
                //教科コードを保存
                string strKyoka = comboBox_DataSelect.SelectedValue.ToString();

                // strID changes first, because the tree, grid, extra fields and drop-down lookups
                // that follow all read it to pick the subject's database.
                this.strID = strKyoka;

                string strwy = comboBox_DataSelect.Text;

                //教科保存
                if (strwy.Contains("数学"))
                {
                    Globals.ThisAddIn.kyoukaSentaku = 1;
                }
                else
                {
                    Globals.ThisAddIn.kyoukaSentaku = 2;
                }

                string ww = comboBox_DataSelect.SelectedValue.ToString();

                ClsDB.KyokaSave(comboBox_DataSelect.Text, ww);

                // LoadFlag stays true during the rebuild, so any RowEnter raised while the tree,
                // grid and fields are remade is ignored; it is reset before the first row is
                // loaded below.
                LoadFlag = true;
                //拡大率の大きいモニターだったら、フォントを大きくする。
                FontSizeChanges();
                //行変更可能否
                this.dataGridView1.AllowUserToResizeRows = false;
                //カテゴリをデータベースから読み込む
                MakeTreeView();
                MakeDataGrid();
                // This must run before MondaiDisp so that the new subject's extra-field controls
                // exist when MakeAddItems fills them.
                MakeAddItemControl();
                LoadFlag = false;

                // With rows, the first row's cell 1 value is loaded and any exception is ignored;
                // with none, the editors are only cleared.
                if (dataGridView1.RowCount > 0)
                {
                    //値があるとき
                    AllClear();

                    try
                    {
                        MondaiDisp(dataGridView1.Rows[0].Cells[1].Value.ToString());
                    }
                    catch { }
                }
                else
                {
                    AllClear();
                }

                //教科が変わったら、編集部の共通プロパティ表示品目も入れ替える
                MakePropatyContorol(1);  //共通プロパティ（JAVAファイルから読まれるプロパティ以外のコントロール作成

                //カテゴリを先頭に戻す
                treeView_Categories.SelectedNode = treeView_Categories.Nodes[0];

                textBox_TitleSearch.Focus();

                //downLoadアレイ削除
                this.downLoadArry.Clear();



            }

        }

        //全部クリア
        private void AllClear()
        {
            //全体クリア
            ClearControl();
            // Returns every editor to empty: text boxes get null text and drop-downs lose both
            // items and text, so MondaiDisp reloads the items before selecting. dbArry is not
            // touched here.
            textBoxK1001.Text = null;

            comboBoxK1003.Items.Clear();
            comboBoxK1003.Text = null;


            textBoxK1004.Text = null;

            //難易度2
            comboBoxK1005.Items.Clear();
            comboBoxK1005.Text = null;


            //応用
            comboBoxK1006.Items.Clear();
            comboBoxK1006.Text = null;


            //得点
            textBoxK1007.Text = null;

            //配点1
            textBoxK1008.Text = null;


            //配点2
            textBoxK1010.Text = null;

            //的中
            comboBoxK1011.Items.Clear();
            comboBoxK1011.Text = null;


            //原本管理
            textBoxMyflg.Text = null;


            //カテゴリのマスター情報
            textBoxCategoryCode.Text = null;


            textBoxFilename.Text = null;

            //出典ページ
            textBoxTitle.Text = null;

            //背景画像フォントサイズ
            textBoxK1021.Text = null;

            //全数
            if (strID == "Math")
            {
                // Visibility of the Math-only 1016 field is reset from strID here too, so a
                // subject change shows even when no row is loaded.
                labelK1016.Visible = true;
                textBoxK1016.Visible = true;
                textBoxK1016.Text = null;
            }
            else
            {
                labelK1016.Visible = false;
                textBoxK1016.Visible = false;
                textBoxK1016.Text = null;
            }

            //理科だけの列
            if (strID == "Science")
            {
                // The Science-only 1002 drop-down is cleared and shown only for Science; for other
                // subjects it is hidden with its items kept.
                labelK1002.Visible = true;
                comboBoxK1002.Visible = true;
                comboBoxK1002.Items.Clear();
                comboBoxK1002.Text = null;

            }
            else
            {
                labelK1002.Visible = false;
                comboBoxK1002.Visible = false;

            }

            //データ区分
            comboBoxK1022.Items.Clear();
            comboBoxK1022.Text = null;

            //出題パターン
            textBoxK1012.Text = null;

            //9=etc
            textBoxK1025.Text = null;


            //10=共通テキスト
            textBoxK1026.Text = null;

            // 11=テストコード
            textBoxK1027.Text = null;

            // 12=備考  Etc3
            textBoxK1028.Text = null;

            // 9項目以降は追加フィールド
            ClearAddItem();
        }

        // 9項目以降は追加フィールド
        private void ClearAddItem()
        {
            // Resets the extra-field controls in place without removing them: text emptied, check
            // boxes and radio buttons unchecked. Matching by type name covers the TextBox,
            // CheckBox and radio-button panels that MakeAddItemControl builds, while Labels keep
            // their text.
            try
            {
                //FlowLayoutPanel内のControlを取得
                foreach (System.Windows.Forms.Control control in flowLayoutPanel2.Controls)
                {
                    // コントロールの型名を取得
                    string typeName = control.GetType().ToString();
                    typeName = typeName.Substring(typeName.LastIndexOf(".") + 1);

                    //パネルにあるすべてのコントロールにアクセスできる
                    switch (typeName)
                    {
                        case "TextBox":
                            TextBox textBox = (TextBox)control;  //フォームにあるすべてのテキストボックスにアクセスできる
                            textBox.Text = "";
                            break;

                        case "CheckBox":
                            CheckBox checkBox = (CheckBox)control;  //フォームにあるすべてのチェックボックスにアクセスできる
                            checkBox.Checked = false;
                            break;

                        case ("FlowLayoutPanel"):
                            foreach (System.Windows.Forms.Control control2 in control.Controls)
                            {
                                // コントロールの型名を取得
                                string typeName2 = control2.GetType().ToString();
                                typeName2 = typeName2.Substring(typeName2.LastIndexOf(".") + 1);

                                switch (typeName2)
                                {
                                    case "RadioButton":
                                        RadioButton radioButton = (RadioButton)control2;  //フォームにあるすべてのラジオボタンにアクセスできる
                                        radioButton.Checked = false;

                                        break;
                                }

                            }
                            break;

                    }
                }
            }
            catch
            {
            }
        }



    }
}
