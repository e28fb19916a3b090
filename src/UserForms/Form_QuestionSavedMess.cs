/*
 * A message form whose controls, including the label1 that a subclass rewrites, come from
 * InitializeComponent.
 */
using System.Windows.Forms;

namespace CalriTix.UserForms
{
    /// <summary>
    /// 問題登録完了メッセージ
    /// </summary>
    public partial class Form_QuestionSavedMess : Form
    {
        public Form_QuestionSavedMess()
        {
            InitializeComponent();
        }
    }
}
