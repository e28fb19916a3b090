using System.Windows.Forms;

namespace CalriTix.UserForms
{
    /// <summary>
    /// 新規プリント
    /// </summary>
    public class Form_PrintNew : Form
    {
    }
}
