using System.Windows.Forms;

namespace CalriTix.UserForms
{
    /// <summary>
    /// プリント登録完了メッセージ
    /// </summary>
    public partial class Form_PrintSavedMess : Form
    {
        public Form_PrintSavedMess()
        {
            InitializeComponent();
        }
    }
}
