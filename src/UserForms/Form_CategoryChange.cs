/*
 * Loads a category tree from an XML file in a directory chosen by the current subject ID and shows
 * it fully expanded so the user can pick a node. The caller then reads the chosen node's path and
 * tag through the two properties. ClsXml parses the file and supplies a single root node.
 */
using CalriTix.MyClass;
using System;
using System.Windows.Forms;

namespace CalriTix.UserForms
{
    /// <summary>
    /// 
    /// </summary>
    public partial class Form_CategoryChange : Form
    {
        /// <summary>
        /// 
        /// </summary>
        public Form_CategoryChange()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Cancel_Click(object sender, EventArgs e)
        {
            button_Cancel.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Update_Click(object sender, EventArgs e)
        {
            button_Update.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form_CategoryChange_Load(object sender, EventArgs e)
        {
            // 教科IDを取得
            string strKyokaID = ClsDB.GetKyokaID();

            // ドキュメントパスを取得
            string strRootDir = ClsDB.GetSysavelRoot();

            // The path is root plus "\keirinkanHS\" plus subject ID, so root C:\Docs and ID 05
            // give C:\Docs\keirinkanHS\05.
            string strDir = strRootDir + @"\keirinkanHS\" + strKyokaID;

            // xml
            string strFileName = strDir + @"\print_category.xml";

            // Clearing first means a repeated load does not add a second copy of the tree.
            this.treeView_Categories.Nodes.Clear();

            ClsXml cls = new ClsXml(strFileName);

            this.treeView_Categories.Nodes.Add(cls.TNode);

            this.treeView_Categories.ExpandAll();

        }

        public string StrCategory
        {
            get {
                // 選択したノードのフルパスを取得。
                string strFullPath = this.treeView_Categories.SelectedNode.FullPath;
                // FullPath joins node texts with backslashes, so "Math\Algebra" becomes
                // "Math>Algebra". Backslashes inside a node's own text also turn into ">". This
                // throws if no node is selected.
                string strFullCate  = strFullPath.Replace(@"\", ">");

                return strFullCate;
            }
        }

        /// <summary>
        /// This throws if no node is selected or the selected node has no Tag.
        /// </summary>
        public string StrTag
        {
            get
            {
                // 選択したノードのTagを取得。
                string strTag = this.treeView_Categories.SelectedNode.Tag.ToString();
                
                return strTag;
            }
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView_Categories_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
        }

    }
}
