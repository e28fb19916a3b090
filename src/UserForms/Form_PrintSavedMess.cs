/*
 * Reuses the question-saved form, changing only label1's text after the base constructor has built
 * it.
 */
namespace CalriTix.UserForms
{
    /// <summary>
    /// プリント登録完了メッセージ（問題の登録完了と同じ画面で、文だけを替える）
    /// </summary>
    public class Form_PrintSavedMess : Form_QuestionSavedMess
    {
        public Form_PrintSavedMess()
        {
            this.label1.Text = "プリントをデータベースに登録しました！";
        }
    }
}
