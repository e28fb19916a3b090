using System.Windows.Forms;

namespace CalriTix.UserForms
{
    /// <summary>
    /// 問題編集用パネル
    /// </summary>
    public class UserControl_UpdateQuestion : UserControl
    {
    }
}
