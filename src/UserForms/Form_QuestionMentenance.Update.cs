/*
 * Handles editing of one question record on this form. Cascading category combo boxes rebuild
 * their lower levels from a category tree and show the matching category code. Label clicks toggle
 * a violet mark on inputs with the same Tag, and a button switches between the data panel and an
 * image of the question. On update, MarkUpdated compares each input in panelDB and
 * flowLayoutPanel2 with the stored values in dbArry, paints changed ones orange-red and collects
 * them in dbUpdateArry. buttonUpdate_Click then checks year and page, DBUpdate writes everything
 * in one transaction, and ClearControl removes the marks.
 */
using CalriTix.MyClass;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;

namespace CalriTix.UserForms
{
    public partial class Form_QuestionMentenance : System.Windows.Forms.Form
    {
        /// <summary>
        /// カテゴリーコンボボックスの検索項目表示
        /// </summary>
        private void comboBoxK1030_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The handler branches on the sender's Tag rather than on which combo raised it, so
            // the same method can serve every category level: 1030 is the top level, then 1017,
            // 1018 and 1019 below it.
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                // Top level changed: the path is just the category root plus this text, e.g.
                // "カテゴリ\A". The next level is refilled from that tree node and the lower levels
                // are blanked, so no stale child selection survives a parent change.
                if (comboBox.Tag.ToString() == "1030")
                {
                    ComboBox combo1017 = GetComboBox("1017");
                    string s = "カテゴリ\\" + comboBox.Text;
                    string[] arry = GetTreeItems(s);
                    combo1017.Items.Clear();
                    combo1017.Items.AddRange(arry);
                    // With no children under the chosen node, the next combo's text is cleared as
                    // well, so it cannot keep showing a value from the previous parent.
                    if( arry.Length == 0 )
                        combo1017.Text = null;

                    comboBoxK1017.Text = null;
                    comboBoxK1018.Text = null;
                    comboBoxK1019.Text = null;
                    // The code box always tracks the deepest level chosen so far, so picking only
                    // a top category already yields that category's code.
                    textBoxCategoryCode.Text = GetCategoryCode(s);
                }
                // Second level changed: the path is rebuilt from the parent combo's text, e.g.
                // "カテゴリ\A\B", and is then used both to fill level 1018 and to look up the code.
                if (comboBox.Tag.ToString() == "1017")
                {
                    string s = "カテゴリ\\";

                    ComboBox combo1030 = GetComboBox("1030");
                    // The parent's text is only added when the parent combo has items, so an
                    // unpopulated level contributes nothing to the path.
                    if (combo1030.Items.Count > 0)
                        s += combo1030.Text;

                    s += "\\" + comboBox.Text;
                    ComboBox combo1018 = GetComboBox("1018");
                    string[] arry = GetTreeItems(s);
                    combo1018.Items.Clear();
                    combo1018.Items.AddRange(arry);
                    if (arry.Length == 0)
                        combo1018.Text = null;

                    comboBoxK1018.Text = null;
                    comboBoxK1019.Text = null;
                    textBoxCategoryCode.Text = GetCategoryCode(s);
                }
                if (comboBox.Tag.ToString() == "1018")
                {
                    // The third-level branch only runs when a 1019 combo can be found; the other
                    // branches do not make this check.
                    ComboBox combo1019 = GetComboBox("1019");
                    if (combo1019 != null)
                    {
                        string s = "カテゴリ\\";

                        ComboBox combo1030 = GetComboBox("1030");
                        if (combo1030.Items.Count > 0)
                            s += combo1030.Text;

                        ComboBox combo1017 = GetComboBox("1017");
                        if (combo1017.Items.Count > 0)
                            s += "\\" + combo1017.Text;

                        // Example: with 1030 = "A", 1017 = "B" and this combo = "C", the path
                        // becomes "カテゴリ\A\B\C".
                        s += "\\" + comboBox.Text;
                        string[] arry = GetTreeItems(s);
                        combo1019.Items.Clear();
                        combo1019.Items.AddRange(arry);
                        if (arry.Length == 0)
                            combo1019.Text = null;

                        comboBoxK1019.Text = null;
                        textBoxCategoryCode.Text = GetCategoryCode(s);
                    }
                }
                // Bottom level changed: there is no lower combo to refill, so only the full
                // four-part path is built and the category code is looked up.
                if (comboBox.Tag.ToString() == "1019")
                {
                    string s = "カテゴリ\\";

                    ComboBox combo1030 = GetComboBox("1030");
                    if (combo1030.Items.Count > 0)
                        s += combo1030.Text;

                    ComboBox combo1017 = GetComboBox("1017");
                    if (combo1017.Items.Count > 0)
                        s += "\\" + combo1017.Text;

                    ComboBox combo1018 = GetComboBox("1018");
                    if (combo1018.Items.Count > 0)
                        s += "\\" + combo1018.Text;

                    s += "\\" + comboBox.Text;
                    textBoxCategoryCode.Text = GetCategoryCode(s);
                }
            }
        }

        /// <summary>
        /// Toggles a violet mark on every TextBox or ComboBox in panelDB whose Tag equals the
        /// clicked label's Tag. A second click turns it back to white, so the label works as an
        /// on/off marker for its field.
        /// </summary>
        private void label3_Click(object sender, EventArgs e)
        {
            Label crl = sender as Label;
            string tag = crl.Tag.ToString();
            // Any exception, such as a control with no Tag, silently ends the loop; controls after
            // the failing one are then not toggled.
            try
            {
                foreach (Control ct in panelDB.Controls)
                {
                    string controlType = ct.GetType().ToString();
                    // The control kind is taken from the short type name after the last dot, so
                    // only controls whose class is named exactly TextBox or ComboBox match here;
                    // subclasses with other names are skipped.
                    controlType = controlType.Substring(controlType.LastIndexOf(".") + 1);
                    switch (controlType)
                    {
                        case "TextBox":
                            TextBox txt = ct as TextBox;
                            string s1 = txt.Tag.ToString();
                            if (tag == s1)
                            {
                                if (txt.BackColor == Color.Violet)
                                    txt.BackColor = Color.White;
                                else
                                    txt.BackColor = Color.Violet;
                            }
                            break;
                        case "ComboBox":
                            ComboBox com = ct as ComboBox;
                            string s2 = com.Tag.ToString();
                            if (tag == s2)
                            {
                                if (com.BackColor == Color.Violet)
                                    com.BackColor = Color.White;
                                else
                                    com.BackColor = Color.Violet;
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
        /// Same violet toggle as label3_Click, but for flowLayoutPanel2: text boxes and check boxes
        /// directly in it, and radio buttons one level down inside nested FlowLayoutPanels.
        /// </summary>
        private void myLabels2_Click(object sender, EventArgs e)
        {
            Label crl = sender as Label;
            string tag = crl.Tag.ToString();
            string s = "";
            try
            {
                foreach (Control ct in flowLayoutPanel2.Controls)
                {
                    string controlType = ct.GetType().ToString();
                    controlType = controlType.Substring(controlType.LastIndexOf(".") + 1);
                    switch (controlType)
                    {
                        case "TextBox":
                            TextBox txt = ct as TextBox;
                            s = txt.Tag.ToString();
                            if (tag == s)
                            {
                                if (txt.BackColor == Color.Violet)
                                    txt.BackColor = Color.White;
                                else
                                    txt.BackColor = Color.Violet;
                            }
                            break;
                        case "CheckBox":
                            CheckBox chk = ct as CheckBox;
                            s = chk.Tag.ToString();
                            if (tag == s)
                            {
                                if (chk.BackColor == Color.Violet)
                                    chk.BackColor = Color.White;
                                else
                                    chk.BackColor = Color.Violet;
                            }
                            break;
                        case "FlowLayoutPanel":
                            // Radio buttons sit in their own inner panels, so each nested
                            // FlowLayoutPanel is scanned one level deep; deeper nesting is not
                            // searched.
                            foreach (Control ct1 in ct.Controls)
                            {
                                string controlType1 = ct1.GetType().ToString();
                                controlType1 = controlType1.Substring(controlType1.LastIndexOf(".") + 1);
                                switch (controlType1)
                                {
                                    case "RadioButton":
                                        RadioButton rd = ct1 as RadioButton;
                                        s = rd.Tag.ToString();
                                        if (tag == s)
                                        {
                                            if (rd.BackColor == Color.Violet)
                                                rd.BackColor = Color.White;
                                            else
                                                rd.BackColor = Color.Violet;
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

        /// <summary>
        /// 問題画像プレビュー
        /// </summary>
        private void buttonPreview_Click(object sender, EventArgs e)
        {
            // With no current row, cell [1, 0] is selected so the first row's column 1, which
            // holds the question ID, can still be previewed. This throws if the grid has no rows.
            if (dataGridView1.CurrentRow == null)
                dataGridView1.CurrentCell = dataGridView1[1, 0];

            if (dataGridView1.CurrentRow != null && dataGridView1.SelectedRows.Count > 0)
            {
                // The button caption doubles as the view state: when it offers the image, the
                // image is loaded and shown and the caption switches; otherwise the data panel is
                // brought back.
                if (buttonPreview.Text == "問題画像表示")
                {
                    dataGridView1.Select();
                    int i = dataGridView1.CurrentRow.Index;

                    // Column 1 of the current row supplies the question ID used to find the image
                    // file.
                    MondaiPreView(dataGridView1.Rows[i].Cells[1].Value.ToString());
                    panelDB.Visible = false;
                    pictureBox1.Visible = true;
                    pictureBox1.BringToFront();
                    buttonPreview.Text = "問題データ表示";
                }
                else
                {
                    pictureBox1.Visible = false;
                    panelDB.Visible = true;
                    panelDB.BringToFront();
                    buttonPreview.Text = "問題画像表示";
                }
            }
        }
        /// <summary>
        /// Loads the question's first page image into pictureBox1. On any failure, such as a
        /// missing file or a bad ID, it shows the blank resource image instead.
        /// </summary>
        private void MondaiPreView(string strQid)
        {
            try
            {


                // IsMyMondai decides which root folder GetPathName returns for this question, so
                // the same ID can resolve to different storage roots.
                bool bf = ClsDB.IsMyMondai(strID, strQid);
                string strRootFolder = ClsDB.GetPathName(strID, "question", bf);

                // The subfolder is the third character of the question ID followed by "000". For
                // example, an ID whose third character is "3" is looked up in root\3000\ as
                // "<ID>-Que-0.png". An ID shorter than three characters throws and falls into the
                // blank image.
                string s1 = strQid.Substring(2, 1);
                s1 = s1 + "000";
                s1 = strRootFolder + "\\" + s1;

                string tfn = s1 + "\\" + strQid + "-Que-0.png";
                // The image is copied to a temp file with a timestamp in its name, so the stored
                // file is never opened for reading by the picture box.
                string fn = ClsDB.GetSettings("TempFolder") + "\\Temp_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-ffff ") + ".png";
                File.Copy(tfn, fn, true);

                Image oldImage = this.pictureBox1.Image;
                // Copying into a new Bitmap inside the using block releases the file lock when the
                // loaded image is disposed. Without this copy, File.Delete on the temp file would
                // fail while the picture box still held it.
                using (Image image = Image.FromFile(fn.Replace('\\', Path.DirectorySeparatorChar)))
                {
                    this.pictureBox1.Image = new Bitmap(image);
                }
                File.Delete(fn);
                // The previous image is disposed only after the new one is assigned, so the
                // picture box never points at a disposed image.
                if (oldImage != null)
                {
                    oldImage.Dispose();
                }
            }
            catch
            {
                this.pictureBox1.Image = Properties.Resources.blank;
            }
        }
        /// <summary>
        /// Looks up the code for a category path in the per-user file question_category.xml under
        /// RootFolder\strID. The path passed in has the same "カテゴリ\..." form that the category
        /// combo handler builds.
        /// </summary>
        private string GetCategoryCode(string strPath)
        {
            string strRootFolder = ClsDB.GetSettings("RootFolder");
            string strStoreFolder = strRootFolder + "\\" + strID;
            string s1 = strStoreFolder + @"\question_category.xml";
            ClsXml clsXml = new ClsXml(s1);
            string s = clsXml.GetXmlTagID(strPath, "カテゴリ");
            return s;
        }


        /// <summary>
        /// フォーム更新
        /// </summary>
        private void buttonUpdate_Click(object sender, EventArgs e)
        {

            // strNendo and strPage are cleared first because MarkUpdated sets them only when the
            // year or page box has changed. A null after the scan therefore means "unchanged, skip
            // validation".
            strNendo = null;
            strPage = null;

            // A fresh dictionary is needed on each click, because MarkUpdated adds with Add and
            // would otherwise mix old changes with new ones.
            dbUpdateArry = new Dictionary<string, string>();
            MarkUpdated();

            if (dbUpdateArry.Count == 0)
            {
                MessageBox.Show("データが変更されていません！");
                return;
            }
            // A changed year must parse as a number from 2000 to 2100 inclusive. Text that does
            // not parse gets the same message and focus as an out-of-range value.
            if( strNendo != null )
            { 
                try
                {
                    double a1 = double.Parse(strNendo);
                    if (a1 < 2000 || a1 > 2100)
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
                // An empty page is accepted as a valid change, so clearing the page box is
                // allowed. Otherwise the value must parse and lie from 0 to 999.
                if (strPage == "")
                {
                }
                else
                {
                    try
                    {
                        double a1 = double.Parse(strPage);
                        if (a1 < 0 || a1 > 999)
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
            DialogResult result = MessageBox.Show("選択された行データの赤く表示された項目が更新されます。更新しますか？",
                        "確認",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                // Mode 0 updates only the record loaded in dbArry. A return of 0 means the
                // transaction committed, so the orange-red change marks can be removed.
                int a = DBUpdate(0);
                if (a == 0)
                {
                    MessageBox.Show("データベースを更新しました！");
                    ClearControl();
                }
                else
                {
                    MessageBox.Show("データベース書き込みに失敗しました！");

                }
            }
        }
        /// <summary>
        /// Compares every editable control against the values loaded in dbArry, keyed by the
        /// control's Tag. Changed controls turn orange-red and their new value is stored in
        /// dbUpdateArry; unchanged ones return to white. It also captures the changed year (1004)
        /// and page (1007) text for buttonUpdate_Click to check.
        /// </summary>
        private void MarkUpdated()
        {
            string ss = "";
            try
            {
                foreach (Control ct in panelDB.Controls)
                {
                    string controlType = ct.GetType().ToString();
                    controlType = controlType.Substring(controlType.LastIndexOf(".") + 1);

                    switch (controlType)
                    {
                        case "TextBox":
                            TextBox txt = ct as TextBox;
                            string tag = txt.Tag.ToString();
                            // ss keeps the tag being processed so the outer error message can name
                            // the field that failed.
                            ss = tag;
                            try
                            {
                                // A tag missing from dbArry throws KeyNotFoundException, which the
                                // inner catch swallows. That control is then skipped without
                                // marking.
                                string s2 = dbArry[tag];
                                // Lavender text boxes are not marked or compared as normal edits.
                                // Only the category_code box among them is recorded when its text
                                // differs, since the category combos fill it rather than the user.
                                if (txt.BackColor != Color.Lavender)
                                {
                                    if (s2 != txt.Text)
                                    {
                                        txt.BackColor = Color.OrangeRed;
                                        if (tag == "1004")
                                            strNendo = txt.Text;
                                        if (tag == "1007")
                                            strPage = txt.Text;

                                        try
                                        {
                                            // Add throws if the tag is already present. That
                                            // exception is ignored, so when two controls share a
                                            // tag, the first changed value collected is the one
                                            // written.
                                            dbUpdateArry.Add(tag, txt.Text);
                                        }
                                        catch
                                        { }
                                    }
                                    else
                                        txt.BackColor = Color.White;
                                }
                                else
                                {
                                    if (s2 != txt.Text)
                                    {
                                        if (tag == "category_code")
                                        {
                                            try
                                            {
                                                dbUpdateArry.Add(tag, txt.Text);
                                            }
                                            catch
                                            { }
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }

                            break;
                        // Combo boxes have no Lavender exception: any difference from the stored
                        // text is marked and recorded.
                        case "ComboBox":
                            ComboBox combo = ct as ComboBox;
                            string tag2 = combo.Tag.ToString();
                            try
                            {
                                string s2 = dbArry[tag2];
                                if (s2 != combo.Text)
                                {
                                    combo.BackColor = Color.OrangeRed;
                                    try
                                    {
                                        dbUpdateArry.Add(tag2, combo.Text);
                                    }
                                    catch
                                    { }
                                }
                                else
                                    combo.BackColor = Color.White;
                            }
                            catch
                            {
                            }

                            break;
                    }
                }

            }
            catch (Exception w)
            {
                MessageBox.Show(ss + "--" + w.Message);
            }

            // In this second loop a single try surrounds the whole scan, so a tag missing from
            // dbArry stops the scan of all remaining flowLayoutPanel2 controls, not just the
            // failing one.
            try
            {
                foreach (Control ct in flowLayoutPanel2.Controls)
                {
                    string controlType = ct.GetType().ToString();
                    controlType = controlType.Substring(controlType.LastIndexOf(".") + 1);
                    string s1 = "";
                    string s2 = "";
                    string s3 = "";
                    switch (controlType)
                    {
                        case "TextBox":
                            TextBox txt = ct as TextBox;
                            s1 = txt.Tag.ToString();
                            s2 = dbArry[s1];
                            if (s2 != txt.Text)
                            {
                                txt.BackColor = Color.OrangeRed;
                                try
                                {
                                    dbUpdateArry.Add(s1, txt.Text);
                                }
                                catch
                                { }
                            }
                                else
                                    txt.BackColor = Color.White;
                            break;
                        case "CheckBox":
                            CheckBox chk = ct as CheckBox;
                            s1 = chk.Tag.ToString();
                            s2 = dbArry[s1];
                            // Check boxes are stored as "0" or "1", and an empty stored value
                            // counts as "0". For example, a stored "" with the box unchecked is no
                            // change, while a stored "" with the box checked records "1".
                            if (s2 == "")
                                s2 = "0";
                            if (chk.Checked)
                                s3 = "1";
                            else
                                s3 = "0";

                            if (s2 != s3)
                            {
                                chk.BackColor = Color.OrangeRed;
                                try
                                {
                                    dbUpdateArry.Add(s1, s3);
                                }
                                catch
                                { }
                            }
                                else
                                    chk.BackColor = Color.White;
                            break;
                        case "FlowLayoutPanel":
                            foreach (Control ct1 in ct.Controls)
                            {
                                string controlType1 = ct1.GetType().ToString();
                                controlType1 = controlType1.Substring(controlType1.LastIndexOf(".") + 1);
                                switch (controlType1)
                                {
                                    // Only the checked radio button in each group is compared, and
                                    // its Text is the value written. Unchecked buttons keep
                                    // whatever color they had.
                                    case "RadioButton":
                                        RadioButton rd = ct1 as RadioButton;
                                        s1 = rd.Tag.ToString();
                                        s2 = dbArry[s1];
                                        if (rd.Checked == true)
                                        {
                                            s3 = rd.Text;
                                            if (s2 != s3)
                                            {
                                                rd.BackColor = Color.OrangeRed;
                                                try
                                                {
                                                    dbUpdateArry.Add(s1, s3);
                                                }
                                                catch
                                                { }
                                            }
                                            else
                                                rd.BackColor = Color.White;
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

        private static void AddValueParameters(SqlCeCommand cmd, string prefix, List<string> values)
        {
            for (int v = 0; v < values.Count; v++)
                cmd.Parameters.Add(new SqlCeParameter(prefix + v, values[v]));
        }

        /// <summary>
        /// Writes the collected changes in one transaction and returns 0 on commit, -1 when dbArry
        /// has no "ID", and -2 when SQL fails and the transaction is rolled back. Mode 0 targets
        /// the current record; mode 1 applies the same values to every row in the grid.
        /// </summary>
        private int DBUpdate(int sw)
        // sw=0 コントロールから更新  1=一括更新
        {
            int retVal;
            bool isPropeType = false;
            string id = null;
            try
            {
                // The record ID comes from the loaded data rather than the grid selection, so mode
                // 0 always writes the record that MarkUpdated compared against.
                id = dbArry["ID"];
            }
            catch
            {
                return -1; //ダメ！
            }
            string ids = "";
            List<string> idValues = new List<string>();
            // In mode 1 the IN list is built as parameter names only, e.g. "@ID0,@ID1,@ID2" for
            // three rows, with the IDs from column 1 supplied later as values.
            if (sw == 1)
            {
                for (int i = 0; i < dataGridView1.Rows.Count; i++)
                {
                    if (ids.Length > 0)
                        ids = ids + ",@ID" + i;
                    else
                        ids = "@ID" + i;
                    idValues.Add(dataGridView1.Rows[i].Cells[1].Value.ToString());
                }
            }

            string s1 = ClsDB.GetConnectStringKyoka(strID);
            using (SqlCeConnection cn = new SqlCeConnection(s1))
            {
                try
                {
                    cn.Open();
                    // All three tables are changed inside this one transaction, so a failure in
                    // any statement rolls back every write made before it.
                    SqlCeTransaction tr = cn.BeginTransaction();
                    try
                    {
                        // トランザクション内のSqlCommand用のSQL文を作成
                        // questionsテーブル用

                        string stbsql = "UPDATE GridTbl SET ";
                        List<string> setValues = new List<string>();
                        foreach (KeyValuePair<string, string> kvp in dbUpdateArry)
                        {
                            string key = kvp.Key;
                            // Keys beginning with "1" are property-type fields. In GridTbl their
                            // column is the key with a "K" prefix, e.g. "1007" → K1007, and the
                            // flag makes the property_values step run later.
                            if (key.Substring(0, 1) == "1")
                            {
                                key = "K" + key;
                                isPropeType = true;
                            }
                            // Example: with changes {"1007": "12", "category_code": "C5"}, the
                            // statement grows to "UPDATE GridTbl SET K1007 = @V0,category_code =
                            // @V1, modified = @MODIFIED". The trailing comma of the last column is
                            // absorbed by the modified clause.
                            stbsql = stbsql + key + " = @V" + setValues.Count + ",";
                            setValues.Add(kvp.Value);
                        }
                        stbsql = stbsql + " modified = @MODIFIED"; ;

                        if (sw == 0)
                        {
                            stbsql = stbsql + " WHERE id = @QID";
                            SqlCeCommand cmd1 = new SqlCeCommand(stbsql, cn, tr);
                            List<SqlCeParameter> cmd1plst = new List<SqlCeParameter>
                                {
                                    new SqlCeParameter("@QID", id),
                                    new SqlCeParameter("@MODIFIED", DateTime.Now)};
                            foreach (SqlCeParameter p in cmd1plst)
                                cmd1.Parameters.Add(p);
                            AddValueParameters(cmd1, "@V", setValues);
                            cmd1.ExecuteNonQuery();
                        }
                        else
                        {
                            stbsql = stbsql + " WHERE id in (" + ids + ")";
                            SqlCeCommand cmd1 = new SqlCeCommand(stbsql, cn, tr);
                            List<SqlCeParameter> cmd1plst = new List<SqlCeParameter>
                                {
                                    new SqlCeParameter("@MODIFIED", DateTime.Now)};
                            foreach (SqlCeParameter p in cmd1plst)
                                cmd1.Parameters.Add(p);
                            AddValueParameters(cmd1, "@V", setValues);
                            AddValueParameters(cmd1, "@ID", idValues);
                            cmd1.ExecuteNonQuery();
                        }

                        // The questions table only receives keys not starting with "1". If every
                        // change is a property field, this statement still runs and sets only
                        // uppdate and modified.
                        stbsql = "UPDATE questions SET ";
                        setValues = new List<string>();
                        foreach (KeyValuePair<string, string> kvp in dbUpdateArry)
                        {
                            // setValues is renumbered from @V0 for this statement, so the
                            // parameters line up with this SET list and not with the GridTbl one.
                            if (kvp.Key.Substring(0, 1) != "1")
                            {
                                stbsql = stbsql + kvp.Key + " = @V" + setValues.Count + ",";
                                setValues.Add(kvp.Value);
                            }
                        }
                        // uppdate is set to 2 on every questions row this method touches,
                        // whichever fields changed.
                        stbsql = stbsql + " uppdate = 2,";
                        stbsql = stbsql + " modified = @MODIFIED"; ;
                        if (sw == 0)
                        {
                            stbsql = stbsql + " WHERE id = @QID";
                            SqlCeCommand cmd1 = new SqlCeCommand(stbsql, cn, tr);
                            List<SqlCeParameter> cmd1plst = new List<SqlCeParameter>
                                {
                                    new SqlCeParameter("@QID", id),
                                    new SqlCeParameter("@MODIFIED", DateTime.Now)};
                            foreach (SqlCeParameter p in cmd1plst)
                                cmd1.Parameters.Add(p);
                            AddValueParameters(cmd1, "@V", setValues);
                            cmd1.ExecuteNonQuery();
                        }
                        else
                        {
                            stbsql = stbsql + " WHERE id in (" + ids + ")";
                            SqlCeCommand cmd1 = new SqlCeCommand(stbsql, cn, tr);
                            List<SqlCeParameter> cmd1plst = new List<SqlCeParameter>
                                {
                                    new SqlCeParameter("@MODIFIED", DateTime.Now)};
                            foreach (SqlCeParameter p in cmd1plst)
                                cmd1.Parameters.Add(p);
                            AddValueParameters(cmd1, "@V", setValues);
                            AddValueParameters(cmd1, "@ID", idValues);
                            cmd1.ExecuteNonQuery();
                        }

                        // 項目データ
                        if (isPropeType == true)
                        {
                            // Property values are written per question ID: once for mode 0, and
                            // once per grid row in mode 1, taking each row's ID from column 1.
                            int rCount = dataGridView1.Rows.Count;
                            if (sw == 0)
                                rCount = 1;
                            for (int i = 0; i < rCount; i++)
                            {
                                if (sw == 1)
                                    id = dataGridView1.Rows[i].Cells[1].Value.ToString();
                                foreach (KeyValuePair<string, string> kvp in dbUpdateArry)
                                {
                                    if (kvp.Key.Substring(0, 1) == "1")
                                    {
                                        // property_values holds one row per question and type. An
                                        // existing row is found by count, then updated; otherwise
                                        // a new one is inserted with created and modified set to
                                        // now.
                                        s1 = "SELECT Count(*) FROM property_values Where question_id = @QID and type_id = @TID";
                                        SqlCeCommand cmd3 = new SqlCeCommand(s1, cn, tr);
                                        List<SqlCeParameter> cmd3plst = new List<SqlCeParameter>
                                        {
                                            new SqlCeParameter("@QID", id),
                                            new SqlCeParameter("@TID", kvp.Key)};
                                        foreach (SqlCeParameter p in cmd3plst)
                                            cmd3.Parameters.Add(p);
                                        int count = (int)cmd3.ExecuteScalar();
                                        if (count == 0)
                                        {
                                            // INSERT INTO文を作成する
                                            s1 = @"INSERT INTO property_values (question_id, type_id, value, created, modified) 
                                        VALUES (@QID, @TYPEID, @VALUE, @CREATED, @MODIFIED)";

                                            SqlCeCommand cmd2 = new SqlCeCommand(s1, cn, tr);
                                            List<SqlCeParameter> cmd2plst = new List<SqlCeParameter>
                                        {
                                            new SqlCeParameter("@QID", id),
                                            new SqlCeParameter("@TYPEID", kvp.Key),
                                            new SqlCeParameter("@VALUE", kvp.Value),
                                            new SqlCeParameter("@CREATED", DateTime.Now),
                                            new SqlCeParameter("@MODIFIED", DateTime.Now)};
                                            foreach (SqlCeParameter p in cmd2plst)
                                                cmd2.Parameters.Add(p);
                                            cmd2.ExecuteNonQuery();
                                        }
                                        else
                                        {
                                            stbsql = "UPDATE property_values SET ";
                                            stbsql = stbsql + "value = @VALUE,";
                                            stbsql = stbsql + " modified = @MODIFIED";
                                            stbsql = stbsql + " WHERE question_id = @QID";
                                            stbsql = stbsql + " AND type_id = @TID";
                                            SqlCeCommand cmd1 = new SqlCeCommand(stbsql, cn, tr);
                                            List<SqlCeParameter> cmd1plst = new List<SqlCeParameter>
                                            {
                                                new SqlCeParameter("@QID", id),
                                                new SqlCeParameter("@TID", kvp.Key),
                                                new SqlCeParameter("@MODIFIED", DateTime.Now),
                                                new SqlCeParameter("@VALUE", kvp.Value)
                                            };
                                            foreach (SqlCeParameter p in cmd1plst)
                                                cmd1.Parameters.Add(p);
                                            cmd1.ExecuteNonQuery();
                                        }
                                    }
                                }
                            }
                        }
                        tr.Commit();
                        retVal = 0;
                    }
                    catch (SqlCeException eee)
                    {
                        tr.Rollback();
                        MessageBox.Show(eee.Message);
                        retVal = -2;
                    }
                }
                finally
                {
                    cn.Close();
                }
            }
            return retVal;
        }


        /// <summary>
        /// Returns orange-red change marks to white in both panels after a successful update.
        /// Violet marks set by the label clicks and Lavender boxes are left as they are.
        /// </summary>
        private void ClearControl()
        {
            try
            {
                foreach (Control ct in panelDB.Controls)
                {
                    string controlType = ct.GetType().ToString();
                    controlType = controlType.Substring(controlType.LastIndexOf(".") + 1);

                    switch (controlType)
                    {
                        case "TextBox":
                            TextBox txt = ct as TextBox;
                            string tag = txt.Tag.ToString();
                            // Only OrangeRed is reset, so this undoes exactly the marks
                            // MarkUpdated applied and nothing else.
                            if (txt.BackColor == Color.OrangeRed)
                                txt.BackColor = Color.White;
                            break;
                        case "ComboBox":
                            ComboBox combo = ct as ComboBox;
                            string tag2 = combo.Tag.ToString();
                            if (combo.BackColor == Color.OrangeRed)
                                combo.BackColor = Color.White;
                            break;
                    }
                }

            }
            catch
            {
            }

            try
            {
                foreach (Control ct in flowLayoutPanel2.Controls)
                {
                    string controlType = ct.GetType().ToString();
                    controlType = controlType.Substring(controlType.LastIndexOf(".") + 1);
                    switch (controlType)
                    {
                        case "TextBox":
                            TextBox txt = ct as TextBox;
                            if (txt.BackColor == Color.OrangeRed)
                                txt.BackColor = Color.White;
                            break;
                        case "CheckBox":
                            CheckBox chk = ct as CheckBox;
                            if (chk.BackColor == Color.OrangeRed)
                                chk.BackColor = Color.White;
                            break;
                        // Radio buttons are cleared through their nested FlowLayoutPanels,
                        // matching the one-level search used in MarkUpdated.
                        case "FlowLayoutPanel":
                            foreach (Control ct1 in ct.Controls)
                            {
                                string controlType1 = ct1.GetType().ToString();
                                controlType1 = controlType1.Substring(controlType1.LastIndexOf(".") + 1);
                                switch (controlType1)
                                {
                                    case "RadioButton":
                                        RadioButton rd = ct1 as RadioButton;
                                        if (rd.BackColor == Color.OrangeRed)
                                            rd.BackColor = Color.White;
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
