/*
 * Asks for a title whose kind comes from Globals.ThisAddIn.NamesTitleShurui and is shown in the
 * caption and prompt. OK stores the trimmed text in NamesTitle and sets DialogResult, which closes
 * a form shown with ShowDialog.
 */
using System;
using System.Windows.Forms;

namespace CalriTix.UserForms
{
    /// <summary>
    /// 書式・名前欄のタイトル入力
    /// </summary>
    public partial class Form_InputTitleName : Form
    {
        public Form_InputTitleName()
        {
            InitializeComponent();
        }

        private void Form_InputTitleName_Load(object sender, EventArgs e)
        {
            this.Text = Globals.ThisAddIn.NamesTitleShurui + "のタイトル";
            this.label1.Text = Globals.ThisAddIn.NamesTitleShurui + "のタイトルを入力してください。";
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            // Whitespace-only input counts as empty and keeps the form open.
            if (textBox_Title.Text.Trim().Length == 0)
            {
                MessageBox.Show("タイトルを入力してください！");
                textBox_Title.Focus();
                return;
            }
            Globals.ThisAddIn.NamesTitle = textBox_Title.Text.Trim();
            this.DialogResult = DialogResult.OK;
        }
    }
}
