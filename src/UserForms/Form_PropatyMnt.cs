using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;
using CalriTix.MyClass;
using System.Drawing;

namespace CalriTix.UserForms
{
    public partial class Form_PropatyMnt : Form
    {
        // 教科ID格納用
        private string strKyokaID = null;

        /// <summary>
        /// Values of the row shown in the editor, as SetItems loaded them, keyed by id, auth, name,
        /// memo, default, sort, distribution, input_option and input_method. Apart from id and
        /// auth, these keys equal the Tag strings of the Panel2 controls, which is how MarkUpdated
        /// pairs a control with its original value; after a successful update the written values
        /// are copied back in so they become the new baseline.
        /// </summary>
        Dictionary<string, string> dbArry;
        /// <summary>
        /// Changed values found by MarkUpdated, keyed by control Tag; DBUpdate turns each entry
        /// into one SET assignment, so its contents decide which columns an update touches.
        /// </summary>
        Dictionary<string, string> dbUpdateArry;

        /// <summary>
        /// True while Form_PropatyMnt_Load binds and positions comboBox_DataSelect, so the
        /// SelectedIndexChanged events raised by that setup do not save the subject choice or
        /// reload the lists.
        /// </summary>
        private bool LoadFlag = true;

        public Form_PropatyMnt()
        {
            // Builds the controls and wires their events; the data is not loaded until the Load
            // event runs.
            InitializeComponent();
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form_PropatyMnt_Load(object sender, EventArgs e)
        {
            // Both dictionaries are created here rather than at declaration, so SetItems,
            // MarkUpdated and the click handlers rely on Load having run first.
            dbArry = new Dictionary<string, string>();
            dbUpdateArry = new Dictionary<string, string>();

            // Set before DataSource is assigned, because binding and the SelectedIndex assignment
            // below both raise comboBox_DataSelect_SelectedIndexChanged.
            LoadFlag = true;
            // コンボボックスに値をセットする
            DataTable dt = ClsDB.GetDataSetTextBooks();
            // Each textbook row shows its title in the list and supplies its code as
            // SelectedValue, which the change handler later takes as the subject ID.
            comboBox_DataSelect.DataSource = dt;
            comboBox_DataSelect.DisplayMember = "title";
            comboBox_DataSelect.ValueMember = "code";

            // 教科
            string kyoka = ClsDB.GetKyoka();
            // 教科ＩＤを取得
            strKyokaID = ClsDB.GetKyokaID();
            // FindString matches the start of the item text, so the saved subject name selects the
            // first title beginning with it; with no match the index is -1 and nothing is
            // selected.
            comboBox_DataSelect.SelectedIndex = comboBox_DataSelect.FindString(kyoka);
            // From here on, a selection change by the user reloads both lists for the newly chosen
            // subject.
            LoadFlag = false;
            // The lists are empty on first load, so they are filled here without clearing; the
            // subject-change handler clears them before calling the same methods.
            SetKihonKomoku();
            SetTuikaKoumoku();
            // The editor starts on the row named "学年" as a basic item (sw = 1), so its format and
            // order fields are locked; if no such row exists, the fields are left empty.
            SetItems("学年",1);
        }

        /// <summary>
        /// 基本項目を取得
        /// </summary>
        private void SetKihonKomoku()
        {
            // The connection string depends on strKyokaID, so this list reflects whichever subject
            // is currently selected.
            string connectionString = ClsDB.GetConnectStringKyoka(strKyokaID);
            DataSet ds = new DataSet("KihonData");
            SqlCeDataAdapter da;
           
            DataTable dt = null;
            
            // The adapter fills ds while the connection is open; the rows are read from the
            // DataTable after the connection is closed, which works because a DataSet holds its
            // data independently of the connection.
            using (SqlCeConnection con = new SqlCeConnection(connectionString))
            {
                try
                {
                    con.Open();

                    // Only basic rows are read, in ascending sort order, and that order becomes
                    // the display order of listBox1.
                    string strSql = "SELECT * FROM property_types WHERE (basic = 1) ORDER BY sort";

                    da = new SqlCeDataAdapter(strSql, con);
                    da.Fill(ds, "Kihon");
                    dt = ds.Tables["Kihon"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (con != null)
                    {
                        con.Close();
                    }

                }


                // The row-count check keeps SelectedIndex = 0 from being set on an empty list,
                // which the ListBox would reject with an exception.
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        listBox1.Items.Add(dt.Rows[i]["name"].ToString());
                    }
                    // Selecting the first entry only highlights it: listBox1_SelectedIndexChanged
                    // is empty and the editor is filled only by a click, so the editor may show a
                    // different item from the highlighted one.
                    listBox1.SelectedIndex = 0;


                }





            }

        }

        /// <summary>
        /// 追加項目を取得
        /// </summary>
        private void SetTuikaKoumoku()
        {
            
            // Same flow as SetKihonKomoku, but for added items shown in listBox2; callers that
            // need a fresh list must clear listBox2 first, because this method only appends.
            string connectionString = ClsDB.GetConnectStringKyoka(strKyokaID);
            DataSet ds = new DataSet("TuikaData");
            SqlCeDataAdapter da;

            DataTable dt = null;

            using (SqlCeConnection con = new SqlCeConnection(connectionString))
            {
                try
                {
                    con.Open();
                    // basic = 2 is the value DBAddNew writes, so every item added through this
                    // form appears in this list.
                    string strSql = "SELECT * FROM property_types WHERE (basic = 2) ORDER BY sort";
                    da = new SqlCeDataAdapter(strSql, con);
                    da.Fill(ds, "Tuika");
                    dt = ds.Tables["Tuika"];


                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (con != null)
                    {
                        con.Close();
                    }

                }


                // On an empty result no entry is selected, so listBox2 stays empty and unselected
                // after the last added item is deleted.
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        listBox2.Items.Add(dt.Rows[i]["name"].ToString());
                    }
                    // As with listBox1, this highlight does not load the item into the editor;
                    // only listBox2_Click does.
                    listBox2.SelectedIndex = 0;


                }



            }


        }

        /// <summary>
        /// 教科選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_DataSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores the events raised while Load is still setting up the combo box.
            if (LoadFlag == false)
            {
                // SelectedValue holds the code column of the chosen textbook row, and that code
                // becomes the ID used to build every later connection string.
                string Value = this.comboBox_DataSelect.SelectedValue.ToString();
                // 教科ＩＤを取得
                strKyokaID = Value;
                //数学の場合は教科を1、それ以外は2
                if (comboBox_DataSelect.Text.Contains("数学"))
                {
                    // A title containing "数学" sets the flag to 1 and any other title sets it to 2.
                    Globals.ThisAddIn.kyoukaSentaku = 1;
                }
                else
                {
                    Globals.ThisAddIn.kyoukaSentaku = 2;
                }
                // 教科選択情報を保存
                string kyokaID = this.comboBox_DataSelect.SelectedValue.ToString();
                // Stores the chosen title and its ID so a later Load, which reads them back
                // through ClsDB.GetKyoka and GetKyokaID, starts on this subject.
                ClsDB.KyokaSave(this.comboBox_DataSelect.Text, kyokaID);

                // The list is cleared before reloading because SetKihonKomoku only appends rows.
                listBox1.Items.Clear();

                SetKihonKomoku();

                listBox2.Items.Clear();
                // After both lists are reloaded for the new subject, the editor is reset to the
                // "学年" row of that subject as a basic item.
                SetTuikaKoumoku();
                SetItems("学年", 1);


            }
        }

        /// <summary>
        /// リストボックスの項目をクリックして移動すると発生するイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            
         }

        /// <summary>
        /// 基本項目クリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBox1_Click(object sender, EventArgs e)
        {
            // A click on empty space below the last entry leaves SelectedIndex at -1, so there is
            // nothing to load.
            if (listBox1.SelectedIndex < 0)
            {
                return;
            }
                // The item text is the row's name, so SetItems looks the row up by name; sw = 1
                // marks it as a basic item and locks its format and order.
                string strName = listBox1.SelectedItem.ToString();
                SetItems(strName, 1);

            
        }

        /// <summary>
        /// 追加項目クリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBox2_Click(object sender, EventArgs e)
        {
            // Same guard as listBox1_Click for clicks below the last added item.
            if (listBox2.SelectedIndex < 0)
            {
                return;
            }
            
                string strName = listBox2.SelectedItem.ToString();

                // sw = 2 unlocks the format, order and delete controls that are locked for basic
                // items.
                SetItems(strName,2);

            
        }

        /// <summary>
        /// プロパティ情報をセット
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="sw"></param>
        void SetItems(string strName, int sw)
        {
            // Each value starts empty, so when no row matches strName every field is shown empty
            // and dbArry records empty strings.
            string id = "";
            string memo = "";
            string input_method = "";
            string input_option = "";
            string auth = "";
            string strDefault = "";
            string strDistbution = "";
            string strSeq = "";

            // The baseline is rebuilt from scratch for the newly loaded row, so stale keys from
            // the previous item cannot leak into the next comparison.
            dbArry.Clear();
            // Removes the OrangeRed marks left from the previous item before the new values are
            // shown.
            ClearControl();

            string connectionString = ClsDB.GetConnectStringKyoka(strKyokaID);
            DataSet ds = new DataSet("TuikaData");
            SqlCeDataAdapter da;

            DataTable dt = null;
            
            using (SqlCeConnection con = new SqlCeConnection(connectionString))
            {
                try
                {
                    con.Open();

                    // The lookup is by name, and only the first returned row is used, so if two
                    // rows share a name the first one returned supplies the values.
                    string strSql = "SELECT * FROM property_types WHERE name = @NAME";
                    
                    da = new SqlCeDataAdapter(strSql, con);
                    da.SelectCommand.Parameters.Add(new SqlCeParameter("@NAME", strName));
                    da.Fill(ds, "Tuika");
                    dt = ds.Tables["Tuika"];


                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (con != null)
                    {
                        con.Close();
                    }

                }
                     // Every column is read with ToString, so a DBNull value becomes an empty
                     // string.
                     if (dt.Rows.Count > 0)
                {
                    id = dt.Rows[0]["id"].ToString();
                    memo = dt.Rows[0]["memo"].ToString();
                    input_method = dt.Rows[0]["input_method"].ToString();
                    input_option = dt.Rows[0]["input_option"].ToString();
                    strDefault = dt.Rows[0]["default"].ToString();
                    strDistbution = dt.Rows[0]["distribution"].ToString();
                    strSeq = dt.Rows[0]["sort"].ToString();
                    auth = dt.Rows[0]["auth"].ToString();
                }

                // Dictionary.Add throws ArgumentException when the key already exists; the empty
                // catch discards that, so an existing entry would keep its earlier value.
                try
                {
                    dbArry.Add("id", id);
                }
                catch
                {

                }

                try
                {
                    dbArry.Add("auth", auth);
                }
                catch
                {

                }

                //項目名
                this.textBoxName.Text = strName;

                // The key "name" matches textBoxName's Tag, so a name edited in the editor would
                // be picked up by MarkUpdated.
                try
                {
                    dbArry.Add("name", strName);
                }
                catch
                {

                }

                //表示項目名
                this.textBoxDisplay.Text = memo;

                try
                {
                    dbArry.Add("memo", memo);
                }
                catch
                {

                }

                //初期値
                this.textBoxDefault.Text = strDefault;

                try
                {
                    dbArry.Add("default", strDefault);
                }
                catch
                {

                }
                //並び順
                this.textBoxSeq.Text = strSeq;
                try
                {
                    dbArry.Add("sort", strSeq);
                }
                catch
                {

                }
                //配布用

                if (strDistbution == "1")
                {
                    // Only the stored value "1" checks the box.
                    this.checkBoxHaifu.Checked = true;
                }
                else
                {
                    this.checkBoxHaifu.Checked = false;
                    // Any other stored value, including empty or DBNull, is normalised to "0" so
                    // it matches the "0" MarkUpdated derives from an unchecked box; otherwise an
                    // untouched item would be reported as changed.
                    strDistbution = "0";
                }
                
                try
                {
                    dbArry.Add("distribution", strDistbution);
                }
                catch
                {

                }

                //選択肢

                if (input_method == "2")
                {
                    // Stored code "2" is the selection format, the only one that shows the options
                    // box.
                    this.labelSentaku.Visible = true;
                    this.textBoxSentaku.Visible = true;
                    // Setting SelectedIndex raises comboBoxKeisiki_SelectedIndexChanged, which
                    // applies the same visibility rule again.
                    this.comboBoxKeisiki.SelectedIndex = 1;
                    // Options are stored as one string separated by '|' and are edited one per
                    // line; for example "A|B|C" is shown as "A", "B" and "C" on separate lines,
                    // with a trailing line break after "C".
                    string[] inputop = input_option.Split('|');
                    string strSentaku = "";
                    for (int i = 0; i < inputop.Length; i++)
                    {
                        strSentaku += inputop[i] + Environment.NewLine;
                    }
                    this.textBoxSentaku.Text = strSentaku;
                    try
                    {
                        // The baseline holds the same newline-joined text shown in the box, so an
                        // untouched options box compares equal in MarkUpdated.
                        dbArry.Add("input_option", strSentaku);
                    }
                    catch
                    {

                    }
                }
                else
                {
                    // The hidden options box is emptied so it matches the empty input_option
                    // baseline recorded below.
                    this.labelSentaku.Visible = false;
                    this.textBoxSentaku.Visible = false;
                    this.textBoxSentaku.Text = "";
                    // Stored code "4" selects index 2 (チェックボックス); any other code, including "1"
                    // and empty, selects index 0 (テキスト入力).
                    if(input_method == "4")
                    {
                        this.comboBoxKeisiki.SelectedIndex = 2;
                    }
                    else
                    {
                        this.comboBoxKeisiki.SelectedIndex = 0;
                    }
                    // Records an empty baseline for the hidden options box.
                    dbArry.Add("input_option", "");
                    
                }
                // The baseline for input_method is the combo box's display text, not the stored
                // code, because MarkUpdated compares against cb.Text; DBUpdate maps the index back
                // to a code when writing. The indexer assignment cannot throw on an existing key.
                dbArry["input_method"] = this.comboBoxKeisiki.Text;
            }

            // Basic items cannot be deleted, reordered or have their format changed here; added
            // items can.
            if (sw == 1)
            {
                this.buttonDelete.Enabled = false;
                this.textBoxSeq.ReadOnly = true;
                this.comboBoxKeisiki.BackColor = Color.Lavender;
                this.comboBoxKeisiki.Enabled = false;
            }
            else
            {
                this.buttonDelete.Enabled = true;
                this.textBoxSeq.ReadOnly = false;
                this.comboBoxKeisiki.Enabled = true;
                this.comboBoxKeisiki.BackColor = Color.White;
            }

            // Loading any item switches the form back to update mode and locks the name, which
            // buttonAddNew_Click unlocks only for a new entry.
            this.buttonUpdate.Text = "更　新";
            this.textBoxName.ReadOnly = true;
            this.textBoxName.BackColor = Color.Lavender;

            


        }

        /// <summary>
        /// 項目の変更があれば表示項目を赤字にする
        /// </summary>
        private void MarkUpdated()
        {
            // Holds the Tag of the last TextBox visited, so the error message can name the control
            // being processed when an exception occurs.
            string strControlTag = "";

            try
            {
                // Only Panel2 holds the editor controls. Labels and buttons fall through the
                // switch untouched, and every TextBox, ComboBox and CheckBox in Panel2 has a Tag
                // set in the designer.
                foreach (Control ctrl in this.splitContainer1.Panel2.Controls)
                {
                    string st_name = ctrl.GetType().ToString();
                    // Keeps only the short type name after the last dot; for example
                    // "System.Windows.Forms.TextBox" becomes "TextBox", which the switch cases
                    // match.
                    st_name = st_name.Substring(st_name.LastIndexOf(".") + 1);

                    switch (st_name)
                    {
                        case "TextBox":
                            TextBox tb = (TextBox)ctrl;
                            string strTagName1 = tb.Tag.ToString();

                            strControlTag = strTagName1;

                            string txt1;

                            // A Tag with no entry in dbArry raises KeyNotFoundException, and the
                            // break skips that control without marking it.
                            try
                            {
                                txt1 = (string)dbArry[strTagName1];
                            }
                            catch
                            {
                                break;
                            }

                            // A mismatch is recorded with the control's current text. Because the
                            // caller clears dbUpdateArry first, each Tag is added once per run.
                            if (txt1 != tb.Text)
                            {
                                tb.BackColor = Color.OrangeRed;
                                try
                                {
                                    dbUpdateArry.Add(strTagName1, tb.Text);
                                }
                                catch
                                {
                                }

                            }
                            else
                            {
                                tb.BackColor = Color.White;
                            }


                            break;
                        case "ComboBox":
                            ComboBox cb = (ComboBox)ctrl;
                            string strTagName2 = cb.Tag.ToString();

                            string txt2;

                            try
                            {
                                txt2 = (string)dbArry[strTagName2];
                            }
                            catch
                            {
                                break;
                            }

                            // For comboBoxKeisiki the comparison uses the display text, matching
                            // the text SetItems stored, so for example changing "テキスト入力" to "選択"
                            // is detected.
                            if (txt2 != cb.Text)
                            {
                                cb.BackColor = Color.OrangeRed;
                                try
                                {
                                    dbUpdateArry.Add(strTagName2, cb.Text);
                                }
                                catch
                                {
                                }

                            }
                            else
                            {
                                cb.BackColor = Color.White;
                            }



                            break;
                        case "CheckBox":
                            CheckBox ch = (CheckBox)ctrl;
                            string strTagName3 = ch.Tag.ToString();
                            string txt3;
                            try
                            {
                                // The lookup and the comparison share one try, so a missing key
                                // skips this control as well.
                                txt3 = (string)dbArry[strTagName3];

                                string strFlag = "";
                                // The checked state is turned into the same "1"/"0" text that
                                // SetItems normalises the stored distribution value to.
                                if (ch.Checked)
                                {
                                    strFlag = "1";
                                }
                                else
                                {
                                    strFlag = "0";
                                }

                                if (txt3 != strFlag)
                                {
                                    ch.BackColor = Color.OrangeRed;
                                    try
                                    {
                                        dbUpdateArry.Add(strTagName3, strFlag);
                                    }
                                    catch
                                    {
                                    }

                                }
                                else
                                {
                                    ch.BackColor = Color.White;
                                }
                            }
                            catch
                            {
                                break;
                            }

                            break;



                    }


                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(strControlTag + "--" + ex.Message);
            }

        }

        /// <summary>
        /// 赤字にされたTextBoxを戻す
        /// </summary>
        private void ClearControl()
        {
            try
            {
                // Only controls painted OrangeRed by MarkUpdated are reset; other back colours
                // such as Lavender on locked fields are left alone.
                foreach (Control ctrl in this.splitContainer1.Panel2.Controls)
                {

                    string st_name = ctrl.GetType().ToString();
                    st_name = st_name.Substring(st_name.LastIndexOf(".") + 1);

                    switch (st_name)
                    {
                        case "TextBox":
                            TextBox tb = (TextBox)ctrl;
                            string strTagName1 = tb.Tag.ToString();
                            if (tb.BackColor == Color.OrangeRed)
                            {
                                // A read-only TextBox keeps its OrangeRed colour.
                                if (!tb.ReadOnly)
                                {
                                    tb.BackColor = Color.White;
                                }
                            }

                            break;
                        case "ComboBox":
                            ComboBox cb = (ComboBox)ctrl;
                            string strTagName2 = cb.Tag.ToString();
                            if (cb.BackColor == Color.OrangeRed)
                            {
                                if (cb.Enabled)
                                {
                                    cb.BackColor = Color.White;
                                }
                            }

                            break;
                        case "CheckBox":
                            CheckBox ch = (CheckBox)ctrl;
                            if (ch.BackColor == Color.OrangeRed)
                            {
                                if (ch.Enabled)
                                {
                                    ch.BackColor = Color.White;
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

        /// <summary>
        /// 更新する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            // Starts each attempt with no pending changes, so edits found by an earlier cancelled
            // or failed attempt are not written twice.
            dbUpdateArry.Clear();

            //変更されている項目があるか調べる(新規作成はしない)
            if (buttonUpdate.Text == "更　新")
            {
                // Register mode skips the comparison, because a new entry has no loaded baseline.
                MarkUpdated();
            }

            // In update mode nothing is written when no control differs from dbArry.
            if (dbUpdateArry.Count == 0 && buttonUpdate.Text == "更　新")
            {
                MessageBox.Show("データが変更されていません！");
                return;
            }

            // Accepts only whole numbers from 0 to 99; for example "100" is rejected by the range
            // check and "abc" makes int.Parse throw FormatException, which the catch reports the
            // same way. An empty field is allowed in update mode.
            if (textBoxSeq.Text.Length > 0)
            {
                try
                {
                    int j = int.Parse(textBoxSeq.Text);
                    if (j < 0 || j > 99)
                    {
                        MessageBox.Show("並び順が間違っています！");
                        textBoxSeq.Focus();
                        return;
                    }
                }
                catch
                {
                    MessageBox.Show("並び順が間違っています！");
                    textBoxSeq.Focus();
                    return;
                }
            }
                
                // The confirmation text depends on the mode.
                string msg = "赤く表示された項目が更新されます。更新しますか？";
                if(buttonUpdate.Text == "登　録")
                {
                    msg = "データベースに登録しますか？";
                }

                DialogResult result = MessageBox.Show(msg,
                                                    "確認",
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                {
                    // Return codes: 0 means written, -9 means a validation message was already
                    // shown, and any other value means failure.
                    int i = 0;
                    if (buttonUpdate.Text == "更　新")
                    {
                       i = DBUpdate();
                    }
                    else
                    {
                       i = DBAddNew();
                    }
                    // After a validation message the user fixes the field, so no failure message
                    // is added.
                    if(i == -9)
                    {
                        return;
                    }

                    if (i == 0)
                    {
                        //書き込んだ値を元の値にする
                        foreach (KeyValuePair<string, string> pair in dbUpdateArry)
                        {
                            // Copies the written values into the baseline, so a second press of
                            // the button without further edits reports no changes. In register
                            // mode dbUpdateArry is empty and nothing is copied.
                            dbArry[pair.Key] = pair.Value;
                        }
                        MessageBox.Show("データベースに書き込みました！");
                        ClearControl();
                        // Only the added-items list is reloaded, because DBAddNew always inserts
                        // with basic = 2 and DBUpdate does not change names in the list.
                        listBox2.Items.Clear();
                        SetTuikaKoumoku();
                    }
                    else
                    {
                        MessageBox.Show("データベース書き込みに失敗しました！");
                    }

                }
        }

        /// <summary>
        /// データベースを更新
        /// </summary>
        /// <returns></returns>
        private int DBUpdate()
        {
            int iRet;

            string ID;
            try
            {
                // The row ID comes from the baseline; if no row has been loaded, -1 is returned
                // and nothing is written.
                ID = dbArry["id"];
            }
            catch
            {
                return -1;
            }

            string connectionString = ClsDB.GetConnectStringKyoka(strKyokaID);

            using (SqlCeConnection cn = new SqlCeConnection(connectionString))
            {
                cn.Open();
                try
                {
                    // Every assignment below ends with a comma, and the modified assignment is
                    // appended last without one, so the statement stays valid for any number of
                    // changed keys.
                    string strSQL = "UPDATE property_types SET ";
                    List<SqlCeParameter> dataList = new List<SqlCeParameter>();

                    foreach (KeyValuePair<string, string> pair in dbUpdateArry)
                    {
                        string key = pair.Key;
                        string value = pair.Value;
                        // Converts the one-per-line options back to the stored form; for example
                        // "A\r\nB\r\n" becomes "A|B|" and then "A|B" after the trailing separator
                        // is removed.
                        if (key == "input_option")
                        {
                            value = value.Replace("\r\n", "|").Replace("\n", "|");
                            if (value.Length > 0 && value.LastIndexOf("|") == value.Length - 1)
                            {
                                value = value.Substring(0, value.Length - 1);
                            }
                        }
                        // The value collected here is display text, so the code is taken from the
                        // selected index instead: 0 writes "1", 1 writes "2" and any other index
                        // writes "4", the inverse of the mapping in SetItems.
                        if (key == "input_method")
                        {
                            if (comboBoxKeisiki.SelectedIndex == 0)
                            {
                                value = "1";
                            }
                            else if (comboBoxKeisiki.SelectedIndex == 1)
                            {
                                value = "2";
                            }
                            else
                            {
                                value = "4";
                            }
                        }
                        // These three columns get an int parameter when the text parses as an
                        // integer, and the other keys are passed as text; the key is also used as
                        // the column name, in brackets so that reserved words such as default
                        // work.
                        if (key == "input_method" || key == "distribution" || key == "sort")
                        {
                            strSQL = strSQL + "[" + key + "] = @" + key + ",";
                            dataList.Add(new SqlCeParameter("@" + key, ToDbValue(value)));
                        }
                        else
                        {
                            strSQL = strSQL + "[" + key + "] = @" + key + ",";
                            dataList.Add(new SqlCeParameter("@" + key, value));
                        }
                        // A change to distribution also sets regist, search and seq: "1" sets
                        // regist and search to 1 and seq to the order box value, and "0" sets all
                        // three to 0. For example, checking the box and changing memo yields "SET
                        // [memo] = @memo,[distribution] = @distribution, regist = 1, search = 1,
                        // seq = @SEQ, modified = @MODIFIED", in the dictionary's enumeration
                        // order.
                        if (key == "distribution")
                        {
                            if (value == "1")
                            {
                                strSQL = strSQL + " regist = 1, search = 1,";
                                strSQL = strSQL + " seq = @SEQ,";
                                dataList.Add(new SqlCeParameter("@SEQ", ToDbValue(textBoxSeq.Text)));
                            }
                            else
                            {
                                strSQL = strSQL + " regist = 0, search = 0,";
                                strSQL = strSQL + " seq = 0,";
                            }
                        }

                    }

                    strSQL = strSQL + " modified = @MODIFIED";
                    strSQL = strSQL + " WHERE id = @ID";

                    // The parameters are added after the SQL text is complete, so their names
                    // match the placeholders built above.
                    SqlCeCommand cm = new SqlCeCommand(strSQL, cn);
                    dataList.Add(new SqlCeParameter("@ID", ID));
                    dataList.Add(new SqlCeParameter("@MODIFIED", DateTime.Now));
                    foreach (SqlCeParameter par in dataList) cm.Parameters.Add(par);
                    cm.ExecuteNonQuery();
                    
                    // Returns 0 once the statement runs without exception, whatever the number of
                    // rows affected; a SqlCeException returns -2.
                    iRet = 0;
                    
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    iRet = -2;
                   
                }
                finally
                {
                    if (cn != null)
                    {
                        cn.Close();
                    }

                }
                



            }
            return iRet;
        }

        /// <summary>
        /// 数値項目の値を変換
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private object ToDbValue(string value)
        {
            // Numeric text becomes an int and anything else passes through unchanged; for example
            // "12" becomes 12, while "" or "1a" stays a string.
            int iValue;
            if (int.TryParse(value, out iValue))
            {
                return iValue;
            }
            return value;
        }

        /// <summary>
        /// Empties the editor fields for a new entry; setting the format index to 0 also hides the
        /// options box through the combo box's change handler.
        /// </summary>
        private void AllClear()
        {
            this.textBoxName.Text = null;
            this.textBoxDisplay.Text = null;
            this.comboBoxKeisiki.SelectedIndex = 0;
            this.textBoxDefault.Text = null;
            this.checkBoxHaifu.Checked = false;
            this.textBoxSeq.Text = null;
            this.textBoxSentaku.Text = null;
        }

        /// <summary>
        /// ﾃﾞｰﾀ新規登録
        /// </summary>
        /// <returns></returns>
        private int DBAddNew()
        {
            int iRet;
            //id
            string strID;
            try
            {
                // The new ID is taken before any validation, so this query runs even when
                // validation later stops the insert.
                strID = GetMaxPropertyID();
            }
            catch
            {
                return -1;
            }

            //項目名
            string strName = null;
            if (textBoxName.Text.Length == 0)
            {
                MessageBox.Show("項目名を入力してください！");
                textBoxName.Focus();
                return -9;
            }
            strName = textBoxName.Text;

            // Any existing row with the same name, basic or added, blocks the insert, because
            // SetItems looks items up by name.
            int iDupe = IsKomokuNameDupe(strName);
            if (iDupe > 0)
            {
                MessageBox.Show("この項目名は既に存在しています。別の名前に変更してください！");
                textBoxName.Focus();
                return -9;
            }

            //表示項目名
            string strDisp = null;
            if (textBoxDisplay.Text.Length == 0)
            {
                MessageBox.Show("項目名を入力してください！");
                textBoxDisplay.Focus();
                return -9;
            }

            strDisp = textBoxDisplay.Text;

            //形式
            int iKeisiki = 1;
            // Uses the same index-to-code mapping as DBUpdate: 0 to 1, 1 to 2, and any other index
            // to 4.
            int iSelectedIndex = comboBoxKeisiki.SelectedIndex;

            if(iSelectedIndex == 0)
            {
                iKeisiki = 1;
            }
            else if(iSelectedIndex == 1)
            {
                iKeisiki = 2;
            }
            else
            {
                iKeisiki = 4;
            }

            //初期値
            string strDefault = "";
            if (textBoxDefault.Text.Length > 0)
            {
                strDefault = textBoxDefault.Text;
            }

            //配布用
            int iHaifu = 0;
            if (checkBoxHaifu.Checked)
            {
                iHaifu = 1;
            }
            else
            {
                iHaifu = 0;
            }

            // 並び順
            int iSeq = 25;
            // Unlike the check in buttonUpdate_Click, an empty order is refused here.
            if (textBoxSeq.Text.Length > 0)
            {
                try
                {
                    int j = int.Parse(textBoxSeq.Text);
                    if (j < 0 || j > 99)
                    {
                        MessageBox.Show("並び順が間違っています！");
                        textBoxSeq.Focus();
                        return -9;
                    }
                }
                catch
                {
                    MessageBox.Show("並び順が間違っています！");
                    textBoxSeq.Focus();
                    return -9;
                }
            }
            else
            {
                MessageBox.Show("並び順を入力してください！");
                textBoxSeq.Focus();
                return -9;
            }
            // Parsing again is certain to succeed here, because the checks above already returned
            // for empty, non-numeric and out-of-range text.
            iSeq = int.Parse(textBoxSeq.Text);

            // SEARCH, REGIST, SEQ
            
            int iSearch = 0;
            int iRegist = 0;
            int iDefSeq = 0;
            
            // DBAddNew is called only from buttonUpdate_Click in register mode, so this block sets
            // regist, search and seq from the distribution box the same way DBUpdate does.
            if (buttonUpdate.Text == "登　録")
            {
                if (iHaifu == 1)
                {
                    iRegist = 1;
                    iSearch = 1;
                    iDefSeq = iSeq;
                }
                else
                {
                    iRegist = 0;
                    iSearch = 0;
                    iDefSeq = 0;
                }

            }


            // INPUT_OPTION
            string strSentaku = "";
            // Options are stored only for the selection format; the other formats insert an empty
            // input_option.
            if(comboBoxKeisiki.SelectedIndex == 1)
            {
                if(textBoxSentaku.Text.Length == 0)
                {
                    MessageBox.Show("選択肢を入力してください！");
                    textBoxSentaku.Focus();
                    return -9;
                }
                strSentaku = textBoxSentaku.Text;
                // For example "A\r\nB\r\n" becomes "A|B|" and then "A|B".
                strSentaku = strSentaku.Replace("\r\n", "|").Replace("\n", "|");
                if (strSentaku.LastIndexOf("|") == strSentaku.Length - 1)
                {
                    strSentaku = strSentaku.Substring(0, strSentaku.Length - 1);
                }
            }
           

            string connectionString = ClsDB.GetConnectStringKyoka(strKyokaID);

            using (SqlCeConnection cn = new SqlCeConnection(connectionString))
            {
                cn.Open();

                // The row insert and the GridTbl column change share one transaction, so a
                // SqlCeException in either one rolls back both.
                SqlCeTransaction transaction = cn.BeginTransaction();
                try
                {
                    // Besides the form values, fixed values are written: grid = 0, basic = 2 so
                    // the row appears in listBox2, and auth = 4, the value buttonDelete_Click
                    // requires before it will delete.
                    string strSQL = "INSERT INTO property_types (id, name, input_method, input_option, auth, memo, created, modified, seq, ";
                    strSQL = strSQL + " regist, search, grid, [default], distribution, basic, sort)";
                    strSQL = strSQL + " VALUES (@id, @name, @input_method, @input_option, @auth, @memo, @created, @modified, @seq,";
                    strSQL = strSQL + " @regist, @search, 0, @default, @distribution, 2, @sort)";

                    SqlCeCommand cm = new SqlCeCommand(strSQL, cn, transaction);
                    List<SqlCeParameter> dataList = new List<SqlCeParameter>();
                    dataList.Add(new SqlCeParameter("@id", strID));
                    dataList.Add(new SqlCeParameter("@name", strName));
                    dataList.Add(new SqlCeParameter("@input_method", iKeisiki));
                    dataList.Add(new SqlCeParameter("@input_option", strSentaku));
                    dataList.Add(new SqlCeParameter("@memo", strDisp));
                    dataList.Add(new SqlCeParameter("@auth",4));
                    dataList.Add(new SqlCeParameter("@regist", iRegist));
                    dataList.Add(new SqlCeParameter("@search", iSearch));
                    dataList.Add(new SqlCeParameter("@seq", iDefSeq));
                    dataList.Add(new SqlCeParameter("@default", strDefault));
                    dataList.Add(new SqlCeParameter("@distribution", iHaifu));
                    dataList.Add(new SqlCeParameter("@sort", iSeq));
                    dataList.Add(new SqlCeParameter("@modified", DateTime.Now));
                    dataList.Add(new SqlCeParameter("@created", DateTime.Now));
                    foreach (SqlCeParameter par in dataList) cm.Parameters.Add(par);
                    cm.ExecuteNonQuery();

                    // プロパティ追加と同時にGridTBLにカラム追加
                    string strColum = "K" + strID;
                    // The column name is "K" followed by the new ID; for example ID 1006 adds
                    // column K1006. buttonDelete_Click drops the column with the same name.
                    string sLSQL = "ALTER TABLE GridTbl ADD " + strColum + " nvarchar(300) ";
                    cm = new SqlCeCommand(sLSQL, cn, transaction);
                    cm.ExecuteNonQuery();

                    transaction.Commit();
                    iRet = 0;
                }
                catch (SqlCeException ex)
                {
                    transaction.Rollback();
                    MessageBox.Show(ex.Message);
                    iRet = -2;
                }
                finally
                {
                    if (cn != null)
                    {
                        cn.Close();
                    }

                }

            }

            return iRet;

        }

        /// <summary>
        /// 新規項目に付ける項目ＩＤを取得
        /// </summary>
        /// <returns></returns>
        private string GetMaxPropertyID()
        {
            //新規ＩＤ
            string strID = "1001";
            string connectionString = ClsDB.GetConnectStringKyoka(strKyokaID);
            int iRet;
            object obj;
            using (SqlCeConnection cn = new SqlCeConnection(connectionString))
            {
                try
                {
                    cn.Open();
                    // MAX over an empty table returns a single DBNull, which selects the starting
                    // value 1001.
                    string strSQL = "SELECT Max(id) FROM property_types";
                    SqlCeCommand cm = new SqlCeCommand(strSQL, cn);
                    obj = cm.ExecuteScalar();
                    if (obj == DBNull.Value)
                    {
                        strID = "1001";
                    }
                    else
                    {
                        // The unboxing cast requires the id column to be returned as an int; for
                        // example a maximum of 1005 yields "1006".
                        iRet = (int)obj + 1;
                        strID = iRet.ToString();
                    }

                }
                catch (SqlCeException ex)
                {
                    // After a database error the message is shown and the starting value "1001" is
                    // still returned.
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                    {
                        cn.Close();
                    }

                }
            }

            return strID;
        }
        /// <summary>
        /// 項目の重複を調べる
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        private int IsKomokuNameDupe(string strName)
        {
            int iRet = 0;
            string connectionString = ClsDB.GetConnectStringKyoka(strKyokaID);
            using (SqlCeConnection cn = new SqlCeConnection(connectionString))
            {
                try
                {
                    cn.Open();
                    // Counts rows with the given name in all items, basic and added.
                    string strSQL = "SELECT Count(*) FROM property_types Where name = @NAME";
                    SqlCeCommand cm = new SqlCeCommand(strSQL, cn);
                    List<SqlCeParameter> dataList = new List<SqlCeParameter>();
                    dataList.Add(new SqlCeParameter("@NAME", strName));
                    foreach (SqlCeParameter par in dataList) cm.Parameters.Add(par);
                    // A SqlCeException yields 0, which the caller treats as no duplicate.
                    iRet = (int)cm.ExecuteScalar();

                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    iRet = 0;
                }
                finally
                {
                    if (cn != null)
                    {
                        cn.Close();
                    }

                }

                return iRet;


            }

        }

        /// <summary>
        /// Shows the options box only for index 1 (選択); it runs both on user changes and when
        /// SetItems, AllClear or buttonAddNew_Click set the index in code.
        /// </summary>
        private void comboBoxKeisiki_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(comboBoxKeisiki.SelectedIndex == 1)
            {
                this.labelSentaku.Visible = true;
                this.textBoxSentaku.Visible = true;
            }
            else
            {
                this.labelSentaku.Visible = false;
                this.textBoxSentaku.Visible = false;
            }
        }

        private void buttonAddNew_Click(object sender, EventArgs e)
        {
            // Empties the editor fields first; dbArry is left unchanged because register mode
            // never compares against it.
            AllClear();

            //次のプロパティ順の取得
            string connectionString = ClsDB.GetConnectStringKyoka(strKyokaID);
            string strSeq = "25";
            int iRet;
            object obj;
            using (SqlCeConnection cn = new SqlCeConnection(connectionString))
            {
                try
                {
                    cn.Open();
                    // Proposes the next order value from the largest sort across all rows, basic
                    // and added; for example a maximum of 30 proposes "31", and an empty table
                    // proposes "25". The value is only suggested and must still pass the 0 to 99
                    // check.
                    string strSQL = "SELECT Max(sort) FROM property_types";
                    SqlCeCommand cm = new SqlCeCommand(strSQL, cn);
                    obj = cm.ExecuteScalar();
                    if (obj == DBNull.Value)
                    {
                        strSeq = "25";
                    }
                    else
                    {
                        iRet = (int)obj + 1;
                        strSeq = iRet.ToString();
                    }

                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                    {
                        cn.Close();
                    }

                }
            }

            // The name is editable only for a new entry; SetItems locks it again when any item is
            // loaded.
            this.textBoxName.ReadOnly = false;
            this.textBoxName.BackColor = Color.White;
            this.textBoxName.Text = "新規項目名";
            
            this.textBoxDisplay.Text = "新規項目名";
            this.comboBoxKeisiki.Enabled = true;
            this.comboBoxKeisiki.BackColor = Color.White;
            this.comboBoxKeisiki.SelectedIndex = 0;
            this.textBoxDefault.Text = null;
            this.checkBoxHaifu.Checked = false;
            this.textBoxSeq.Text = strSeq;
            // Switching the text puts buttonUpdate_Click into register mode, so its next press
            // inserts through DBAddNew instead of updating.
            this.buttonUpdate.Text = "登　録";
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // Only rows whose auth is "4", the value DBAddNew writes, may be deleted.
            if(dbArry["auth"] != "4")
            {
                MessageBox.Show("デフォルトのプロパティは削除できません！");
                return;
            }

            string ID;
            try
            {
                ID = dbArry["id"];
            }
            catch
            {
                return;
            }

            string msg = "このプロパティを削除しますか？";

            DialogResult result = MessageBox.Show(msg,
                                                "確認",
                                                MessageBoxButtons.YesNo,
                                                MessageBoxIcon.Question);

            if (result == DialogResult.Yes)
            {
                string connectionString = ClsDB.GetConnectStringKyoka(strKyokaID);

                // The three deletes run in one transaction, so a SqlCeException in any of them
                // rolls back all three.
                using (SqlCeConnection cn = new SqlCeConnection(connectionString))
                {
                    cn.Open();
                    SqlCeTransaction transaction = cn.BeginTransaction();

                    try
                    {
                        // Removes the definition row by its ID.
                        string strSql = @"DELETE FROM property_types  
                        WHERE id = @PID";

                        SqlCeCommand sqlDel = new SqlCeCommand(strSql, cn, transaction);
                        List<SqlCeParameter> dataList1 = new List<SqlCeParameter>();
                        dataList1.Add(new SqlCeParameter("@PID", ID));
                        foreach (SqlCeParameter par in dataList1)
                            sqlDel.Parameters.Add(par);
                        sqlDel.ExecuteNonQuery();

                        // Removes every value stored under this property type, linked through
                        // type_id.
                        strSql = @"DELETE FROM property_values  
                        WHERE type_id = @PID";
                        sqlDel = new SqlCeCommand(strSql, cn, transaction);
                        List<SqlCeParameter> dataList2 = new List<SqlCeParameter>();
                        dataList2.Add(new SqlCeParameter("@PID", ID));
                        foreach (SqlCeParameter par in dataList2)
                            sqlDel.Parameters.Add(par);
                        sqlDel.ExecuteNonQuery();

                        // GridTBLから
                        string strColum = "K" + ID;
                        // Drops the "K"+ID column that DBAddNew added for this property.
                        string sLSQL = "ALTER TABLE GridTbl DROP COLUMN " + strColum;
                        sqlDel = new SqlCeCommand(sLSQL, cn, transaction);
                        sqlDel.ExecuteNonQuery();

                        transaction.Commit();
                        MessageBox.Show("削除しました！");

                        // Reloads the added-items list so the deleted name disappears.
                        listBox2.Items.Clear();
                        SetTuikaKoumoku();




                    }
                    catch (SqlCeException ex)
                    {
                        transaction.Rollback();
                        MessageBox.Show(ex.Message);
                    }
                    finally
                    {
                        if (cn != null)
                        {
                            cn.Close();
                        }

                    }
                }



            }
        }

        

        
    }
}
