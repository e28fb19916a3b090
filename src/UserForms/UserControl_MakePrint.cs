/*
 * Shows a panel for making a print: loading it reads the subject ID from ClsDB, fills the format
 * and name-field combo boxes through SetTemplateNames, and builds the folder tree from the
 * subject's print_directory.xml under the configured root folder. The category button opens a
 * dialog whose choice is read while the dialog is closing and is also stored on the add-in. The
 * public getters hand back what the panel currently holds, so they give meaningful values only
 * after Load has run.
 */
using System;
using System.Windows.Forms;
using CalriTix.MyClass;

namespace CalriTix.UserForms
{
    /// <summary>
    /// プリント作成パネル
    /// </summary>
    public partial class UserControl_MakePrint : UserControl
    {
        /// <summary>
        /// Set in Load; until then it is null, and so is what GetKyokaID returns.
        /// </summary>
        private string strKyokaID = null;	//教科ID

        public UserControl_MakePrint()
        {
            InitializeComponent();
        }

        private void UserControl_MakePrint_Load(object sender, EventArgs e)
        {
            strKyokaID = ClsDB.GetKyokaID();

            SetTemplateNames(strKyokaID, comboBoxTemplate, comboBoxNameQ, comboBoxNameA, comboBoxNameC, label7);

            //登録先（マイプリントのフォルダ）
            string strPath = ClsDB.GetSettings("RootFolder") + "\\" + strKyokaID + "\\print_directory.xml";
            ClsXml xml = new ClsXml(strPath);
            treeView_Folder.Nodes.Clear();
            treeView_Folder.Nodes.Add(xml.TNode);
            treeView_Folder.ExpandAll();
            // Selecting the root node here means GetFolder has a node to read even if the user
            // never clicks the tree.
            treeView_Folder.SelectedNode = treeView_Folder.Nodes[0];
        }

        /// <summary>
        /// 書式と名前欄（問題・解答・コラム）の選択肢を入れる。コラムは理科のみ
        /// </summary>
        internal static void SetTemplateNames(string strKyokaID, ComboBox template, ComboBox nameQ, ComboBox nameA, ComboBox nameC, Label labelC)
        {
            // Kind 1 fills the format list; kind 2 below fills each name field, each combo box
            // getting the result of its own call.
            template.DataSource = ClsDB.GetDataSetTemplates(strKyokaID, 1);
            template.DisplayMember = "title";
            foreach (ComboBox names in new ComboBox[] { nameQ, nameA, nameC })
            {
                names.DataSource = ClsDB.GetDataSetTemplates(strKyokaID, 2);
                names.DisplayMember = "title";
            }
            labelC.Visible = (strKyokaID == "Science");
            nameC.Visible = (strKyokaID == "Science");
            // Clearing the selection leaves the hidden column field without a chosen name for
            // subjects other than Science.
            if (strKyokaID != "Science")
            {
                nameC.SelectedIndex = -1;
            }
        }

        //カテゴリの選択
        private void buttonCategory_Click(object sender, EventArgs e)
        {
            Form_CategoryChange frm = new Form_CategoryChange();
            // The handler is attached before ShowDialog so it runs while the dialog closes, ahead
            // of Dispose.
            frm.FormClosing += new FormClosingEventHandler(formCategoryChange_FormClosing);
            frm.ShowDialog();
            frm.Dispose();
        }

        //選択したノードは画面を閉じる前に読む（閉じると選択が消える環境がある）
        private void formCategoryChange_FormClosing(object sender, FormClosingEventArgs e)
        {
            Form_CategoryChange frm = (Form_CategoryChange)sender;
            if (frm.DialogResult == DialogResult.OK)
            {
                textBoxCategory.Text = frm.StrCategory;
                // The text box only shows the category's display text; the tag is what goes to the
                // add-in as the print category.
                Globals.ThisAddIn.PrintCategry = frm.StrTag;
            }
        }

        public string GetKyokaID()
        {
            return strKyokaID;
        }

        public string GetTitle()
        {
            return textBoxTitle.Text;
        }

        public string GetTemplate()
        {
            return comboBoxTemplate.Text;
        }

        //登録先のパス（'>' 区切り、マイプリントから）
        public string GetFolder()
        {
            // FullPath joins node texts with the tree's PathSeparator, a backslash by default, so
            // a path "Root\A\B" comes back as "Root>A>B".
            return treeView_Folder.SelectedNode.FullPath.Replace("\\", ">");
        }

        public string GetName_Q()
        {
            return comboBoxNameQ.Text;
        }

        public string GetName_A()
        {
            return comboBoxNameA.Text;
        }

        public string GetName_C()
        {
            return comboBoxNameC.Text;
        }

        public DataGridView GetDataGrid()
        {
            return dataGridView1;
        }
    }
}
