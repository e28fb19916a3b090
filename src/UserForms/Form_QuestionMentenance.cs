/*
 * Maintains a question bank stored in a per-subject SQL Server Compact database. On load it reads
 * the subject ID, fills the textbook selector and a category tree from an XML file, binds the
 * recorded questions from GridTbl to dataGridView1 and shows the first one. Category combo boxes
 * tagged 1030, 1017, 1018 and 1019 cascade: each is refilled from the children of the tree node
 * whose full path the selections above it spell out. The search button turns the tree selection
 * and the filter controls in flowLayoutPanel1 into a WHERE clause, with most user values sent as
 * @pN parameters, and loads the result into the grid's existing table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using CalriTix.MyClass;
using System.Text.RegularExpressions;
using System.Drawing.Drawing2D;
using System.IO;
using CalriTix.UserForms;

namespace CalriTix.UserForms
{
    public partial class Form_QuestionMentenance : Form
    {
        #region　メンバ変数

        const int CONTROL_WIDTH = 350;
        private string g_strTag;

        Dictionary<string, string> dbArry = null;
        Dictionary<string, string> dbUpdateArry = null;
        Dictionary<string, string> downLoadArry = null;
        Dictionary<string, string> downSashiArry = null;

        List<string> listID = null;

        /// <summary>
        /// Subject ID read from ClsDB at load. It chooses the connection string and the folder of
        /// the category XML, and the value "Math" switches the grid headers and the booklet filter
        /// in the search.
        /// </summary>
        string strID = "";
        /// <summary>
        /// Stays true while the load handler builds the controls and is cleared only after
        /// MakeAddItemControl has run.
        /// </summary>
        bool LoadFlag = true;
        string strNendo = null;
        string strPage = null;

        Label labelShuroku;
        FlowLayoutPanel flowShuroku;
        FlowLayoutPanel flowShuroku2;
        CheckBox chekShuroku1;
        CheckBox chekShuroku2;
        TextBox[] myTextBoxes;
        Label[] myLabels;
        CheckBox[,] myChekBoxes;
        ComboBox[] myComboBoxes;
        FlowLayoutPanel[] myFlowPanels;
        CheckBox[] myChekBoxes4;
        RadioButton radioGakkoH;
        RadioButton radioGakkoJH;
        FlowLayoutPanel flowGakko;
        FlowLayoutPanel flowSeries;
        Label labelSeries;

        Label labelSashiJH;
        Label labelText;
        Label labelShidosho;
        private Label labelSystem1;
        private Label labelSystem2;
        private Label labelSystem3;
        private Label labelSystem4;
        private Label labelSystem5;
        FlowLayoutPanel flowText;
        FlowLayoutPanel flowShidosho;
        FlowLayoutPanel flowSankousho;
        FlowLayoutPanel flowMondai;
        /// <summary>
        /// In Math mode, the Name of each checked box becomes a K1006 value in the search.
        /// </summary>
        CheckBox[] seriesChekBoxes;
        private Label labelSystem1Text1;
        private Label labelSystem1Text2;
        private Label labelSystem1Text3;
        private Label labelSystem2Text1;
        private Label labelSystem2Text2;
        private Label labelSystem2Text3;
        private FlowLayoutPanel flowSystem1;
        private FlowLayoutPanel flowSystem2;
        private FlowLayoutPanel flowSystem3;
        private FlowLayoutPanel flowSystem4;
        private FlowLayoutPanel flowSystem5;
        private FlowLayoutPanel flowSystem6;
        private FlowLayoutPanel flowSystem7;
        private FlowLayoutPanel flowSystem8;
        private FlowLayoutPanel flowSystem9;
        private Label labelSashiH;
        private CheckedListBox listSashiBox;
        /// <summary>
        /// Kept parallel to the items of listSashiBox: the search reads SashiList[i] for each
        /// checked item i, so both lists need the same order and length.
        /// </summary>
        private List<string> SashiList;

        private string[] dispList;
        private ImageList imageList1;
        private Panel panel1;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private SplitContainer splitContainer3;
        private Panel panel2;
        private TreeView treeView_Categories;
        private Panel panel3;
        private Label label7;
        private Button button_Clear;
        private Button buttonKensaku;
        private Label label8;
        private FlowLayoutPanel flowLayoutPanel1;
        private DataGridView dataGridView1;
        private ToolTip toolTip1;
        private Panel panelDB;
        private Label labelK1016;
        private Label label17;
        private Label label16;
        private Label label14;
        private Label label13;
        private Label label12;
        private Label label11;
        private Label label10;
        private Label label9;
        private Label label6;
        private Label label5;
        private Label label4;
        private Label label3;
        private ComboBox comboBoxK1003;
        private TextBox textBoxK1001;
        private Label label2;
        private Label label22;
        private Label label23;
        private Label label24;
        private Label label25;
        private Label label26;
        private Label label27;
        private Label labelK1008;
        private Label labelK1002;
        private Label labelK1019;
        private Label labelK1018;
        private Label labelK1017;
        private Label labelK1030;
        private TextBox textBoxK1004;
        private TextBox textBoxK1016;
        private TextBox textBoxK1021;
        private TextBox textBoxTitle;
        private TextBox textBoxCategoryCode;
        private TextBox textBoxMyflg;
        private TextBox textBoxK1028;
        private TextBox textBoxK1027;
        private TextBox textBoxK1026;
        private TextBox textBoxK1012;
        private ComboBox comboBoxK1022;
        private ComboBox comboBoxK1002;
        private ComboBox comboBoxK1019;
        private ComboBox comboBoxK1018;
        private ComboBox comboBoxK1017;
        private ComboBox comboBoxK1030;
        private ComboBox comboBoxK1011;
        private TextBox textBoxK1010;
        private TextBox textBoxK1007;
        private ComboBox comboBoxK1006;
        private ComboBox comboBoxK1005;
        private TextBox textBoxFilename;
        private TextBox textBoxK1008;
        private ComboBox comboBox_DataSelect;
        private Button buttonUpdateAll;
        private Button buttonUpdate;
        private TextBox textBoxK1025;
        private PictureBox pictureBox1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 問題削除ToolStripMenuItem;
        private Label label15;
        private FlowLayoutPanel flowLayoutPanel2;
        private SaveFileDialog saveFileDialog1;
        private OpenFileDialog openFileDialog1;
        private Panel panelA;
        private Button buttonOpenWord;
        private Button buttonCsvIn;
        private Button buttonCsvOut;
        private Button buttonPreview;
        private Button button_Search;
        private Label label1;
        private TextBox textBox_TitleSearch;
        private Panel panelB;
        private Button buttonFolderSel;
        private TextBox textBoxFolder;
        private Label label19;
        private TextBox textBoxDownLoadCode;
        private Label label18;
        private Button buttonMakeDownLoadSet;
        private Button buttonDispMondai;
        private Button buttonMakeDownload;
        private Button buttonListClear;
        private Button buttonListAdd;
        private Button buttonAllClear;
        private Button buttonAllSel;
        private DataGridView dataGridView2;
        private FolderBrowserDialog folderBrowserDialog1;
        private Button buttonWordUpdate;
        private CheckBox checkBoxNew;

        private int tabIndex = 1;
        private IContainer components = null;

        #endregion

        #region　初期化

        public Form_QuestionMentenance()
        {
            InitializeComponent();
        }

        void Form_QuestionMentenance_Load_1(object sender, EventArgs e)
        {
            downLoadArry = new Dictionary<string, string>();
            downSashiArry = new Dictionary<string, string>();
            listID = new List<string>();

            // strID has to be set before MakeTreeView and MakeDataGrid, because both build a path
            // or a connection string from it.
            strID = ClsDB.GetKyokaID();

            this.LoadFlag = true;

            FontSizeChanges();
            panelB.Visible = false;
            panelA.Visible = true;
            dataGridView2.Visible = false;
            //コントロールを作成
            MakeTreeView();
            MakeDataGrid();
            MakeAddItemControl();
            LoadFlag = false;

            // Cells[1] holds the question id, not the title: MakeDataGrid inserts the Select
            // column at index 0, which shifts id from 0 to 1 and title from 1 to 2.
            if (dataGridView1.RowCount > 0)
            {
                AllClear();
                this.MondaiDisp(dataGridView1.Rows[0].Cells[1].Value.ToString());
            }
            else
            {
                this.AllClear();
            }
            this.MakePropatyContorol(1);
            this.textBox_TitleSearch.Focus();
            this.chekShuroku2.Enabled = false;
        }

        /// <summary>
        /// Binds the recorded questions to dataGridView1, sets Japanese headers for the 13 query
        /// columns, hides some of them, and then prepends a Select checkbox column. If GetGridData
        /// returns null after a database error, the method returns early and leaves the grid as it
        /// was.
        /// </summary>
        private void MakeDataGrid()
        {
            DataTable dt2 = null;
            dt2 = GetGridData(strID);
            if (dt2 == null)
            {
                return;
            }
            dataGridView1.Columns.Clear();
            dataGridView1.DataSource = dt2;
            dataGridView1.Select();
            dataGridView1.Focus();

            // The header index follows the SELECT column order. In the non-Math layout, columns 5
            // to 7 are part, chapter and section, and the type and subject columns are hidden. In
            // Math, the same columns are chapter, section and item, and only id and the remarks
            // column are hidden.
            if (strID != "Math")
            {
                dataGridView1.Columns[0].HeaderText = "ID";
                dataGridView1.Columns[1].HeaderText = "問題タイトル";
                dataGridView1.Columns[2].HeaderText = "難易度";
                dataGridView1.Columns[3].HeaderText = "型";
                dataGridView1.Columns[4].HeaderText = "科目";
                dataGridView1.Columns[5].HeaderText = "部名";
                dataGridView1.Columns[6].HeaderText = "章名";
                dataGridView1.Columns[7].HeaderText = "節名";
                dataGridView1.Columns[8].HeaderText = "教科";
                dataGridView1.Columns[9].HeaderText = "収録冊子（分類）";
                dataGridView1.Columns[10].HeaderText = "登録日";
                dataGridView1.Columns[11].HeaderText = "更新日";
                dataGridView1.Columns[12].HeaderText = "備考";

                dataGridView1.Columns[0].Visible = false;
                dataGridView1.Columns[3].Visible = false;
                dataGridView1.Columns[8].Visible = false;
                dataGridView1.Columns[12].Visible = false;
            }
            else
            {
                dataGridView1.Columns[0].HeaderText = "ID";
                dataGridView1.Columns[1].HeaderText = "問題タイトル";
                dataGridView1.Columns[2].HeaderText = "難易度";
                dataGridView1.Columns[3].HeaderText = "型";
                dataGridView1.Columns[4].HeaderText = "科目";
                dataGridView1.Columns[5].HeaderText = "章名";
                dataGridView1.Columns[6].HeaderText = "節名";
                dataGridView1.Columns[7].HeaderText = "項名";
                dataGridView1.Columns[8].HeaderText = "教科";
                dataGridView1.Columns[9].HeaderText = "収録冊子（分類）";
                dataGridView1.Columns[10].HeaderText = "登録日";
                dataGridView1.Columns[11].HeaderText = "更新日";
                dataGridView1.Columns[12].HeaderText = "備考";

                dataGridView1.Columns[0].Visible = false;
                dataGridView1.Columns[12].Visible = false;
            }

            // Inserting at index 0 moves every bound column one place to the right, so any code
            // that indexes cells must add one to the SELECT position.
            DataGridViewCheckBoxColumn checkColumn = new DataGridViewCheckBoxColumn();
            checkColumn.Name = "Select";
            checkColumn.HeaderText = "選択";
            dataGridView1.Columns.Insert(0, checkColumn);

            // The loop starts at 1, which leaves only the Select checkbox column editable.
            for (int i = 1; i < dataGridView1.Columns.Count; i++)
            {
                dataGridView1.Columns[i].ReadOnly = true;
            }

            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridView1.AllowUserToResizeRows = false;
            // Column 2 is the title after the shift. The hidden id column at index 1 could not be
            // made the current cell.
            if (dataGridView1.RowCount > 0)
            {
                dataGridView1.CurrentCell = dataGridView1[2, 0];
            }
        }

        //検索結果を一覧に入れる（列は作り直さず、見出し・非表示・読み取り専用の設定を残す）
        private void SetGridData(DataTable dt)
        {
            // The search SQL selects the same thirteen columns as GetGridData. Clear followed by
            // Merge therefore keeps the same DataTable instance and its column mapping, including
            // the inserted Select column.
            DataTable dtGrid = dataGridView1.DataSource as DataTable;
            if (dt != null && dtGrid != null)
            {
                dtGrid.Clear();
                dtGrid.Merge(dt);
            }
            else
            {
                // This path runs when either table is null. A null search result, after a database
                // error, unbinds the grid and leaves it empty.
                dataGridView1.DataSource = dt;
            }
        }

        private void MakeTreeView()
        {
            // The textbook selector shows each row's title and returns its code. FindString
            // matches the first item whose text starts with the stored subject name and returns -1
            // when none does, which leaves nothing selected.
            DataTable dt = ClsDB.GetDataSetTextBooks();
            comboBox_DataSelect.DataSource = dt;
            comboBox_DataSelect.DisplayMember = "title";
            comboBox_DataSelect.ValueMember = "code";
            string kyoka = ClsDB.GetKyoka();
            comboBox_DataSelect.SelectedIndex = comboBox_DataSelect.FindString(kyoka);

            // The category file is read from <system
            // root>\keirinkanHS\<strID>\question_category.xml.
            string strRootPath = ClsDB.GetSysavelRoot();
            string strFolder = strRootPath + "\\keirinkanHS\\" + strID;
            string strPath = strFolder + "\\question_category.xml";

            treeView_Categories.Nodes.Clear();
            ClsXml cs = new ClsXml(strPath);
            // The tree is rebuilt with ClsXml's TNode as its single root node. GetTreeItems always
            // starts its search from Nodes[0].
            treeView_Categories.Nodes.Add(cs.TNode);
            treeView_Categories.Nodes[0].Expand();
            treeView_Categories.Nodes[0].Expand();
        }

        /// <summary>
        /// Returns the display texts of the direct children of the node whose path equals strPath.
        /// It returns an empty array rather than null when no node matches, so callers can pass the
        /// result to AddRange and test its Length without a null check.
        /// </summary>
        private string[] GetTreeItems(string strPath)
        {
            string[] strArray = null;

            TreeNode rootTreeNode = treeView_Categories.Nodes[0];
            TreeNode tNOde = GetTreeNode(rootTreeNode, strPath);
            if (tNOde != null)
            {
                int cnt = tNOde.Nodes.Count;
                strArray = new string[cnt];
                for (int i = 0; i < cnt; i++)
                {
                    strArray[i] = tNOde.Nodes[i].Text;
                }
                return strArray;
            }
            else
            {
                strArray = new string[0];
                return strArray;
            }
        }

        #endregion

        #region　ツリービューの下階層作成

        /// <summary>
        /// Depth-first search. The starting node matches on its Text, which for the root equals its
        /// FullPath. Children match on FullPath, joined with the tree's PathSeparator (a backslash
        /// by default). The first match in pre-order wins, and null means no node has that path.
        /// </summary>
        private TreeNode GetTreeNode(TreeNode inNode, string strPath)
        {
            if (inNode.Text == strPath)
            {
                return inNode;
            }
            else
            {
                TreeNode tNode;
                int cnt = inNode.Nodes.Count;
                for (int i = 0; i < cnt; i++)
                {
                    tNode = inNode.Nodes[i];
                    if (tNode.FullPath == strPath)
                    {
                        return tNode;
                    }
                    else if (tNode.Nodes.Count > 0)
                    {
                       TreeNode inNode1 = GetTreeNode(tNode, strPath);
                       if (inNode1 != null)
                       {
                           return inNode1;
                       }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Mirrors a directory tree as TreeNodes. Each child folder becomes a node named after its
        /// last path segment, filled recursively before it is added.
        /// </summary>
        private void SetNewNode(string path, TreeNodeCollection nodes)
        {
            string[] s = Directory.GetDirectories(path);

            foreach (string p in s)
            {
                // The parent path and its separator are stripped. For example, parent C:\a with
                // child C:\a\b gives the node text "b".
                string s3 = p.Substring(path.Length + 1);
                //新しいTreeNodeを作る
                TreeNode n = new TreeNode();
                n.Text = s3;
                //TreeNodeにパスを下の階層に向ってセットしていく
                SetNewNode(p, n.Nodes);
                nodes.Add(n);
            }
        }
        #endregion

        #region　データベース関連

        /// <summary>
        /// 問題データを取得する
        /// </summary>
        private DataTable GetGridData(string kyokaID)
        {
            // Each subject has its own connection string, chosen by kyokaID.
            string connString = ClsDB.GetConnectStringKyoka(kyokaID);
            DataSet ds = new DataSet("GridData");
            SqlCeDataAdapter da;
            DataTable dt = null;

            using (SqlCeConnection conn = new SqlCeConnection(connString))
            {
                try
                {
                    conn.Open();
                    string sql;
                    if (kyokaID == "Math")
                    {
                        sql = "SELECT id, title, K1022, K1016, K1030, K1017, K1018, K1019, K1011, my_flg, created, modified, K1021 FROM GridTbl ";
                    }
                    else
                    {
                        sql = "SELECT id, title, K1022, K1016, K1030, K1017, K1018, K1019, K1011, my_flg, created, modified, K1021 FROM GridTbl ";
                    }
                    // Only rows flagged as recorded data are loaded, in id order.
                    sql += " WHERE my_flg = N'収録データ'";
                    sql += " ORDER BY id";

                    da = new SqlCeDataAdapter(sql, conn);
                    da.Fill(ds, "Grid");
                    dt = ds.Tables["Grid"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }

            return dt;
        }

        /// <summary>
        /// 検索用のパラメータを追加し、その名前を返す
        /// </summary>
        private static string AddSqlParam(List<SqlCeParameter> sqlParams, object value)
        {
            string name = "@p" + sqlParams.Count;
            sqlParams.Add(new SqlCeParameter(name, value));
            return name;
        }

        #endregion

        #region　反映ボタン

        private void dataGridView1_RowHeaderMouseClick_1(object sender, DataGridViewCellMouseEventArgs e)
        {
            int i = e.RowIndex;
            this.AllClear();
            // Cells[1] is the id column after the Select column was inserted. The detail area is
            // cleared first, then refilled for the clicked row.
            MondaiDisp(dataGridView1.Rows[i].Cells[1].Value.ToString());

        }

        #endregion

        #region　検索条件作成
        /// <summary>
        /// タグから該当のコンボボックスを取得する
        /// </summary>
        private ComboBox GetComboBox(string tag)
        {
            ComboBox combox = null;
            for (int i = 0; i < panelDB.Controls.Count; i++)
            {
                if (panelDB.Controls[i].Tag != null)
                {
                    if (panelDB.Controls[i].Tag.ToString() == tag)
                    {
                        string t1 = panelDB.Controls[i].GetType().ToString();
                        t1 = t1.Substring(t1.LastIndexOf(".") + 1);
                        if (t1 == "ComboBox")
                        {
                            combox = (ComboBox)panelDB.Controls[i];
                        }
                    }
                }
            }
            return combox;
        }

        /// <summary>
        /// チェンジイベント
        /// </summary>
        private void myChekBoxes_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox ch = sender as CheckBox;
            if (ch != null)
            {
                
            }
        }

        /// <summary>
        /// コンボボックス値変化イベント、下位のコンボボックスの項目を更新
        /// </summary>
        private void myComboBoxes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Tags 1030, 1017, 1018 and 1019 form a four-level hierarchy. Changing one level
            // refills only the level directly below it, using the category tree's child names. For
            // example, 1030 = A and 1017 = B build カテゴリ\A\B, whose children fill 1018.
            ComboBox cmb = sender as ComboBox;
            if (cmb != null)
            {
                if (cmb.Tag.ToString() == "1030")
                {
                    ComboBox cmb1 = GetComboBox("1017");
                    string strPath = "カテゴリ\\" + cmb.Text;
                    string[] strTreeItems = GetTreeItems(strPath);
                    // The items are replaced rather than appended, so entries from an earlier
                    // parent selection do not remain.
                    cmb1.Items.Clear();
                    cmb1.Items.AddRange(strTreeItems);
                    // With no children, the text is also cleared so that no value from the
                    // previous parent stays visible.
                    if (strTreeItems.Length == 0)
                    {
                        cmb1.Text = null;
                    }
                }
                if (cmb.Tag.ToString() == "1017")
                {
                    string strPath = "カテゴリ\\";
                    ComboBox cmb1 = GetComboBox("1030");
                    // The upper level's text becomes part of the path only when that combo has
                    // items. The 1030 and 1017 combos are assumed to exist in panelDB.
                    if (cmb1.Items.Count > 0)
                    {
                        strPath += cmb1.Text;
                    }
                    strPath = strPath + "\\" + cmb.Text;
                    ComboBox cmb2 = GetComboBox("1018");
                    string[] strTreeItems = GetTreeItems(strPath);
                    cmb2.Items.Clear();
                    cmb2.Items.AddRange(strTreeItems);
                    if (strTreeItems.Length == 0)
                    {
                        cmb2.Text = null;
                    }
                }
                if (cmb.Tag.ToString() == "1018")
                {
                    ComboBox cmb3 = GetComboBox("1019");
                    // Only the 1019 combo is checked for null. If panelDB holds no 1019 combo, a
                    // change at level 1018 does nothing.
                    if (cmb3 != null)
                    {
                        string strPath = "カテゴリ\\";
                        ComboBox cmb1 = GetComboBox("1030");
                        if (cmb1.Items.Count > 0)
                        {
                            strPath += cmb1.Text;
                        }
                        ComboBox cmb2 = GetComboBox("1017");
                        if (cmb2.Items.Count > 0)
                        {
                            strPath = strPath + "\\" + cmb2.Text;
                        }
                        strPath = strPath + "\\" + cmb.Text;
                        string[] strTreeItems = GetTreeItems(strPath);
                        cmb3.Items.Clear();
                        cmb3.Items.AddRange(strTreeItems);
                        if (strTreeItems.Length == 0)
                        {
                            cmb3.Text = null;
                        }
                    }
                }
            }
        }

        #endregion

        #region　検索ボタン

        /// <summary>
        /// 検索のＳＱＬ文を組み立てて、データを取得する
        /// </summary>
        private void buttonKensaku_Click_1(object sender, EventArgs e)
        {
            // Every filter group adds "AND (...)" to the base query, with alternatives inside a
            // group joined by OR. Values typed or chosen by the user go into sqlParams through
            // AddSqlParam, except the validated page and problem numbers, which are written in as
            // zero-padded literals.
            string sql = "";

            string tag = "";
            string s_level = "";
            List<SqlCeParameter> sqlParams = new List<SqlCeParameter>();

            // The selected tree node's Tag is used as a category-code prefix. With no selection,
            // or an untagged node, the search falls back to the root case.
            if (treeView_Categories.SelectedNode != null && treeView_Categories.SelectedNode.Tag != null)
            {
                tag = treeView_Categories.SelectedNode.Tag.ToString();
            }
            else
            {
                tag = "root";
            }

            // The filter-control count is read once, and every loop below indexes
            // flowLayoutPanel1.Controls by it.
            int m = this.flowLayoutPanel1.Controls.Count;

            // Selects the same thirteen columns, in the same order, as GetGridData, so the rows
            // merge into the bound table in SetGridData.
            if (strID != "Math")
            {
                sql = "SELECT id, title, K1022, K1016, K1030, K1017, K1018, K1019, K1011, my_flg, created, modified, K1021 FROM GridTbl ";
            }
            else
            {
                sql = "SELECT id, title, K1022, K1016, K1030, K1017, K1018, K1019, K1011, my_flg, created, modified, K1021 FROM GridTbl ";
            }

            if (tag == "root")
            {
                // The root case restricts only by id instead of by category.
                sql += " WHERE id > 10000 ";
            }
            else
            {
                // This is a prefix match. For example, a tag of 0102 becomes the parameter value
                // 0102%, which matches every category code that starts with 0102.
                sql += " WHERE category_code Like " + AddSqlParam(sqlParams, tag + "%");
            }
            // When chekShuroku1 is checked, the search is restricted to recorded questions, the
            // same condition that GetGridData applies at load.
            if (chekShuroku1.Checked )
            {
                sql += " AND my_flg = N'収録データ'";
            }

            // Math filters booklets by the Names of the checked series boxes. Other subjects use
            // the SashiList entries at the indexes of the checked listSashiBox items. For example,
            // two checked entries give AND (K1006 = @p1 OR K1006 = @p2) when the category
            // parameter is @p0.
            if (strID == "Math")
            {
                s_level = "";
                for (int i1 = 0; i1 < seriesChekBoxes.Length; i1++)
                {
                    CheckBox ch = (seriesChekBoxes[i1] as CheckBox);
                    if (ch.Checked)
                    {
                        if (s_level != "")
                        {
                            s_level = s_level + " OR K1006 = " + AddSqlParam(sqlParams, ch.Name);
                        }
                        else
                        {
                            s_level = s_level + "K1006 = " + AddSqlParam(sqlParams, ch.Name);
                        }
                    }
                }
                if (s_level != "")
                {
                    sql = sql + " AND (" + s_level + ")";
                }
            }
            else
            {
                s_level = "";
                for (int i1 = 0; i1 < this.listSashiBox.Items.Count; i1++)
                {
                    if (this.listSashiBox.GetItemChecked(i1))
                    {
                        if (s_level != "")
                        {
                            s_level = s_level + " OR K1006 = " + AddSqlParam(sqlParams, SashiList[i1]);
                        }
                        else
                        {
                            s_level = s_level + "K1006 = " + AddSqlParam(sqlParams, SashiList[i1]);
                        }
                    }
                }
                if (s_level != "")
                {
                    sql = sql + " AND (" + s_level + ")";
                }
            }

            // Difficulty uses the panel tagged 1022. The Text of every checked child is ORed
            // against K1022, and each child of that panel is treated as a CheckBox.
            s_level = "";
            //難易度
            for (int i = 0; i < m; i++)
            {
                if (this.flowLayoutPanel1.Controls[i].Tag != null)
                {
                    if (flowLayoutPanel1.Controls[i].Tag.ToString() == "1022")
                    {
                        FlowLayoutPanel flp = ((flowLayoutPanel1.Controls[i]) as FlowLayoutPanel);
                        int m1 = flp.Controls.Count;
                        for (int j = 0; j < m1; j++)
                        {
                            CheckBox ch = ((flp.Controls[j]) as CheckBox);
                            if (ch.Checked)
                            {
                                if (s_level != "")
                                {
                                    s_level = s_level + " OR K1022 = " + AddSqlParam(sqlParams, ch.Text);
                                }
                                else
                                {
                                    s_level = s_level + "K1022 = " + AddSqlParam(sqlParams, ch.Text);
                                }
                            }
                        }
                    }
	            }
            }

            if (s_level != "")
            {
                sql = sql + " AND (" + s_level + ")";
            }

            s_level = "";
            //式（横１列）（複数）
            for (int i = 0; i < m; i++)
            {
                if (this.flowLayoutPanel1.Controls[i].Tag != null)
                {
                    string s1 = flowLayoutPanel1.Controls[i].GetType().ToString();
                    s1 = s1.Substring(s1.LastIndexOf(".") + 1);
                    string s2 = flowLayoutPanel1.Controls[i].Tag.ToString();
                    if (s1 == "FlowLayoutPanel"&&s2 != "1022")
                    {
                        FlowLayoutPanel flp = ((flowLayoutPanel1.Controls[i]) as FlowLayoutPanel);
                        int m1 = flp.Controls.Count;
                        for (int j = 0; j < m1; j++)
                        {
                            CheckBox ch = ((flp.Controls[j]) as CheckBox);
                            if (ch.Checked)
                            {
                                if (s_level != "")
                                {
                                    s_level = s_level + " OR K" + s2 + " = " + AddSqlParam(sqlParams, ch.Text);
                                }
                                else
                                {
                                    s_level = s_level + "K" + s2 + " = " + AddSqlParam(sqlParams, ch.Text);
                                }
                            }
                        }
                    }
                }
                //最後の式の作成
                if (s_level != "")
                {
                    sql = sql + " AND (" + s_level + ")";
                    s_level = "";
                }
            }
            
            s_level = "";
            //チェックボックス（チェック時に有効）
            for (int i = 0; i < m; i++)
            {
                if (this.flowLayoutPanel1.Controls[i].Tag != null)
                {
                    string s1 = flowLayoutPanel1.Controls[i].GetType().ToString();
                    s1 = s1.Substring(s1.LastIndexOf(".") + 1);
                    string s2 = flowLayoutPanel1.Controls[i].Tag.ToString();
                    if (s1 == "CheckBox")
                    {
                        CheckBox ch = ((flowLayoutPanel1.Controls[i]) as CheckBox);
                        if (ch.Checked)
                        {
                            if (s_level != "")
                            {
                                s_level = s_level + " OR K" + s2 + " = '1'";
                            }
                            else
                            {
                                s_level = s_level + "K" + s2 + " = '1'";
                            }
                        }
                    }
                }
                //最後の式の作成
                if (s_level != "")
                {
                    sql = sql + " AND (" + s_level + ")";
                    s_level = "";
                }
            }

            s_level = "";
            //ページ
            for (int i = 0; i < m; i++)
            {
                if (this.flowLayoutPanel1.Controls[i].Tag != null)
                {
                    if (flowLayoutPanel1.Controls[i].Tag.ToString() == "1007")
                    {
                        TextBox textBox1007 = ((flowLayoutPanel1.Controls[i]) as TextBox);
                        if (textBox1007.Text.Length > 0)
                        {
                            string s3 = textBox1007.Text;
                            if (Regex.IsMatch(s3, @"^[0-9]{0,3}$"))
                            {
                                int i1 = int.Parse(s3);
                                s_level = s_level + "K1007 = '" + i1.ToString("000") + "'";
                            }
                            else
                            {
                                //数字入力して下さい
                                MessageBox.Show("ページ番号を３桁以内の半角数字で入力してください！");
                                textBox1007.Focus();
                                return;
                            }
                        }
                    }
                }
            }

            //最後の式の作成
            if (s_level != "")
            {
                sql = sql + " AND (" + s_level + ")";
            }

            //問題番号
            s_level = "";
            // The problem number, tagged 1010, is validated and padded to three digits in the same
            // way as the page and compared with K1010.
            for (int i = 0; i < m; i++)
            {
                if (this.flowLayoutPanel1.Controls[i].Tag != null)
                {
                    if (flowLayoutPanel1.Controls[i].Tag.ToString() == "1010")
                    {
                        TextBox textBox1007 = ((flowLayoutPanel1.Controls[i]) as TextBox);
                        if (textBox1007.Text.Length > 0)
                        {
                            string s3 = textBox1007.Text;
                            if (Regex.IsMatch(s3, @"^[0-9]{0,3}$"))
                            {
                                int i1 = int.Parse(s3);
                                s_level = s_level + "K1010 = '" + i1.ToString("000") + "'";
                            }
                            else
                            {
                                //数字入力して下さい
                                MessageBox.Show("問題番号を３桁以内の半角数字で入力してください！");
                                textBox1007.Focus();
                                return;
                            }
                        }
                    }
                }
            }
            if (s_level != "")
            {
                sql = sql + " AND (" + s_level + ")";
            }

            //Text
            s_level = "";
            // Every other tagged TextBox except 1021 and 1007 adds a contains match, K<tag> Like
            // '%text%'. Tag 1010 is not excluded, so a problem number of 5 also adds K1010 Like
            // '%5%' alongside K1010 = '005'.
            for (int i = 0; i < m; i++)
            {
                if (this.flowLayoutPanel1.Controls[i].Tag != null)
                {
                    string s1 = flowLayoutPanel1.Controls[i].GetType().ToString();
                    s1 = s1.Substring(s1.LastIndexOf(".") + 1);
                    string s2 = flowLayoutPanel1.Controls[i].Tag.ToString();
                    if (s2 != "1021" && s2 != "1007" && s1 == "TextBox")
                    {
                        TextBox ch = ((flowLayoutPanel1.Controls[i]) as TextBox);
                        if (ch.Text.Length > 0)
                        {
                            string s3 = ch.Text;
                            s_level = s_level + "K" + s2 + " Like " + AddSqlParam(sqlParams, "%" + s3 + "%");
                        }
                    }
                }
                //最後の式の作成
                if (s_level != "")
                {
                    sql = sql + " AND (" + s_level + ")";
                    s_level = "";
                }
            }

            sql += " ORDER BY id";

            string connString = ClsDB.GetConnectStringKyoka(strID);
            DataSet ds = new DataSet("GridData");
            DataTable dt = null;

            using (SqlCeConnection conn = new SqlCeConnection(connString))
            {
                try
                {
                    conn.Open();
                    SqlCeDataAdapter da = new SqlCeDataAdapter(sql, conn);
                    // Parameters are attached in the order they were created, which matches the
                    // @pN names already written into the SQL.
                    foreach (SqlCeParameter param in sqlParams)
                    {
                        da.SelectCommand.Parameters.Add(param);
                    }
                    da.Fill(ds, "Grid");
                    dt = ds.Tables["Grid"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            // After a database error dt is null, and SetGridData unbinds the grid.
            SetGridData(dt);
            // When the result has no rows, Rows[0] throws and the empty catch absorbs it. The
            // detail area then stays as AllClear left it, and Cells[1] is again the id column.
            try
            {
                this.AllClear();
                MondaiDisp(dataGridView1.Rows[0].Cells[1].Value.ToString());
            }
            catch
            {

            }

        }

        #endregion
    }
}
