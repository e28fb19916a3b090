/*
 * Shows the current subject's format templates and name-field templates in two grids. Opening or
 * creating one goes through Ribbon.MakeDocument, which puts a working copy in the temp folder. The
 * source path and title are recorded in Globals.ThisAddIn.OldWordName and OldTitleName, or null
 * for a new one. SetGridView1 and SetGridView2 insert a row into the templates or names table and
 * rebind the matching grid. Paths are stored with the system root replaced by "{root}" and are
 * expanded again when opened.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Windows.Forms;
using CalriTix.MyClass;

namespace CalriTix.UserForms
{
    /// <summary>
    /// 書式・名前欄の一覧と編集
    /// </summary>
    public partial class Form_Settings : Form
    {
        // 教科ID格納用
        private string strKyokaID = null;

        public Form_Settings()
        {
            InitializeComponent();
        }

        private void Form_Settings_Load(object sender, EventArgs e)
        {
            strKyokaID = ClsDB.GetKyokaID();
            // Type 1 fills the format grid and type 2 the name-field grid, matching SetGridView1
            // and SetGridView2.
            dataGridView1.DataSource = ClsDB.GetDataSetTemplates(strKyokaID, 1);
            dataGridView2.DataSource = ClsDB.GetDataSetTemplates(strKyokaID, 2);
        }

        //書式を開く
        private void buttonOpen1_Click(object sender, EventArgs e)
        {
            OpenWord("書式", dataGridView1);
        }

        //名前欄を開く
        private void buttonOpen2_Click(object sender, EventArgs e)
        {
            OpenWord("名前欄", dataGridView2);
        }

        //書式の新規作成
        private void buttonNew1_Click(object sender, EventArgs e)
        {
            Ribbon.MakeDocument("書式", null);
            // Null marks a template that has no stored original.
            Globals.ThisAddIn.OldWordName = null;
            Globals.ThisAddIn.OldTitleName = null;
        }

        //名前欄の新規作成
        private void buttonNew2_Click(object sender, EventArgs e)
        {
            Ribbon.MakeDocument("名前欄", null);
            Globals.ThisAddIn.OldWordName = null;
            Globals.ThisAddIn.OldTitleName = null;
        }

        //選択した書式・名前欄を新規文書名で開く（保存時に上書きか別名かを選ぶ）
        private void OpenWord(string strBunrui, DataGridView dgv)
        {
            if (dgv.CurrentRow == null)
            {
                MessageBox.Show(strBunrui + "を選択してください！");
                return;
            }
            // Reverses the "{root}" substitution made in AddTemplate, giving a full path under the
            // current system root.
            string strPath = dgv.CurrentRow.Cells["path"].Value.ToString().Replace("{root}", ClsDB.GetSysavelRoot());
            // The original file is only read; MakeDocument saves the copy to the temp folder under
            // a new name.
            Ribbon.MakeDocument(strBunrui, strPath);
            Globals.ThisAddIn.OldWordName = strPath;
            Globals.ThisAddIn.OldTitleName = dgv.CurrentRow.Cells["title"].Value.ToString();
        }

        /// <summary>
        /// 新しい書式を一覧とデータベースに登録する
        /// </summary>
        public void SetGridView1(string title, string fullPath)
        {
            // Needs Load to have run first, so that strKyokaID is set.
            AddTemplate("templates", ClsDB.GetTemplatesID(strKyokaID), title, fullPath);
            dataGridView1.DataSource = ClsDB.GetDataSetTemplates(strKyokaID, 1);
        }

        /// <summary>
        /// 新しい名前欄を一覧とデータベースに登録する
        /// </summary>
        public void SetGridView2(string title, string fullPath)
        {
            AddTemplate("names", ClsDB.GetNamesID(strKyokaID), title, fullPath);
            dataGridView2.DataSource = ClsDB.GetDataSetTemplates(strKyokaID, 2);
        }

        private void AddTemplate(string strTable, string strID, string title, string fullPath)
        {
            string strConn = ClsDB.GetConnectStringKyoka(strKyokaID);
            using (SqlCeConnection cn = new SqlCeConnection(strConn))
            {
                try
                {
                    cn.Open();

                    // The table name comes from the callers' fixed strings "templates" or "names";
                    // the values go in as parameters.
                    string strSql = "INSERT INTO " + strTable + " (id, title, path, sort) VALUES (@ID, @TITLE, @PATH, @SORT)";
                    SqlCeCommand cmd = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                    prmCollection.Add(new SqlCeParameter("@ID", strID));
                    prmCollection.Add(new SqlCeParameter("@TITLE", title));
                    // Example: root "C:\sys" turns "C:\sys\01\a.docx" into "{root}\01\a.docx";
                    // every occurrence of the root is replaced.
                    prmCollection.Add(new SqlCeParameter("@PATH", fullPath.Replace(ClsDB.GetSysavelRoot(), "{root}")));
                    // The new ID doubles as the sort key, so the sort order follows the ID.
                    prmCollection.Add(new SqlCeParameter("@SORT", strID));
                    foreach (SqlCeParameter prm in prmCollection)
                    {
                        cmd.Parameters.Add(prm);
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (SqlCeException ex)
                {
                    // Only SQL CE errors are caught and shown; the caller still rebinds its grid
                    // afterwards.
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
        }
    }
}
