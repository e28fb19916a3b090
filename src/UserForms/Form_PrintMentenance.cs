/*
 * Lists the current subject's saved prints in one grid. Selecting a row fills the file name, the
 * category, the template and name combos, and a second grid with the print's questions. The Open
 * button opens the stored .docx and attaches an update pane named after the print ID. Ribbon keeps
 * this form on Globals.ThisAddIn.formPrintMnt, and the getters hand the edited values and the
 * question grid to other code.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CalriTix.MyClass;
using Microsoft.Office.Tools;

namespace CalriTix.UserForms
{
    /// <summary>
    /// プリントメンテナンス（収録データのプリントを開いて修正する）
    /// </summary>
    public partial class Form_PrintMentenance : Form
    {
        private string strKyokaID = null;	//教科ID

        public Form_PrintMentenance()
        {
            InitializeComponent();
        }

        private void Form_PrintMentenance_Load(object sender, EventArgs e)
        {
            strKyokaID = ClsDB.GetKyokaID();

            // The combos are filled before the grid is bound, because SelectionChanged, which may
            // run as soon as the grid is bound, selects items in them.
            UserControl_MakePrint.SetTemplateNames(strKyokaID, comboBoxTemplate, comboBoxNameQ, comboBoxNameA, comboBoxNameC, label7);
            dataGridView1.DataSource = ClsDB.GetPrintDataSetGrid(strKyokaID, "ment");
        }

        //選択したプリントの構成を表示（閉じるときは何もしない）
        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            // Skipping while the form is disposing avoids reading cells and the database as it
            // closes.
            if (dataGridView1.CurrentRow == null || this.Disposing)
            {
                return;
            }
            DataGridViewRow row = dataGridView1.CurrentRow;
            // Cells are read by column name, so the bound data must contain these columns; a
            // DBNull value becomes "".
            textBoxFileName.Text = row.Cells["filename"].Value.ToString();
            textBoxCategory.Text = row.Cells["category_code"].Value.ToString();
            SelectID(comboBoxTemplate, row.Cells["template_id"].Value);
            SelectID(comboBoxNameQ, row.Cells["name_id"].Value);
            SelectID(comboBoxNameA, row.Cells["name_ans_id"].Value);
            SelectID(comboBoxNameC, row.Cells["name_col_id"].Value);

            // dataGridView2 is filled row by row, which requires it to have no DataSource;
            // clearing it first drops the previous print's questions.
            dataGridView2.Rows.Clear();
            DataTable dt = ClsDB.GetPrintListData(strKyokaID, row.Cells["id"].Value.ToString());
            foreach (DataRow dr in dt.Rows)
            {
                dataGridView2.Rows.Add(dr["question_id"].ToString(), dr["title"].ToString());
            }
        }

        //IDの行を選択（ない場合は未選択）
        private static void SelectID(ComboBox cmb, object id)
        {
            // Starting at -1 leaves nothing selected when no item matches. The loop has no break,
            // so the last matching item wins. Every item must be a DataRowView.
            cmb.SelectedIndex = -1;
            for (int i = 0; i < cmb.Items.Count; i++)
            {
                if (((DataRowView)cmb.Items[i])["id"].ToString() == id.ToString())
                {
                    cmb.SelectedIndex = i;
                }
            }
        }

        //プリント文書を修正パネル付きで開く
        private void buttonOpen_Click(object sender, EventArgs e)
        {
            if (dataGridView1.CurrentRow == null)
            {
                MessageBox.Show("プリントを選択してください！");
                return;
            }
            string strID = dataGridView1.CurrentRow.Cells["id"].Value.ToString();
            // Files sit in a folder named from the ID's third character plus "000": ID "P12345"
            // gives "...\2000\P12345.docx". An ID shorter than three characters throws.
            string strPath = ClsDB.GetPathName(strKyokaID, "print", false) + "\\" + strID.Substring(2, 1) + "000\\" + strID + ".docx";
            Ribbon.OpenDocument(strPath);

            //パネル名 = 文書名（ClsWord.DeleteCustomPanes で閉じる）
            UserControl_UpdatePrint uc = new UserControl_UpdatePrint();
            uc.SetID(strID);
            uc.SetTitle(dataGridView1.CurrentRow.Cells["title"].Value.ToString());
            uc.SetPanelName(strID);
            Globals.ThisAddIn.userControlUpdatePrint = uc;
            // The pane is added after OpenDocument has activated the document, and its title is
            // the print ID.
            CustomTaskPane pane = Globals.ThisAddIn.CustomTaskPanes.Add(uc, strID);
            pane.Visible = true;
        }

        public bool GetMakeAgainF()
        {
            return checkBoxMakeAgain.Checked;
        }

        public string GetFileName()
        {
            return textBoxFileName.Text;
        }

        public string GetTemplate()
        {
            return comboBoxTemplate.Text;
        }

        public string GetCategoryCode()
        {
            return textBoxCategory.Text;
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
            return dataGridView2;
        }
    }
}
