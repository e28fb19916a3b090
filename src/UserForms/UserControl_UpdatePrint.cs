/*
 * Shows a print's ID and title in a Word task pane and saves the active Word document, either as a
 * full registration or as a file-only save. Save first asks for confirmation. When the
 * print-management form reports a re-registration, SavePrint backs up the subject's SDF database,
 * replaces the print's rows, writes the .docx and a temp copy, and rebuilds the PNG previews; if
 * it fails, the database backup and backed-up images are copied back. Otherwise only the .docx,
 * the temp copy and the previews are written. Close discards changes and removes the custom panes,
 * and m_strKyokaID is filled on Load before any of this runs.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Windows.Forms;

using Microsoft.Office.Tools.Word;

using CalriTix.MyClass;

namespace CalriTix.UserForms
{
    /// <summary>
    /// プリントを編集するか？
    /// </summary>
    public partial class UserControl_UpdatePrint : UserControl
    {

        /// <summary>
        /// Subject ID, read once in the Load handler; every SDF, backup and print-folder path below
        /// uses it, so those paths lack this segment until Load has run.
        /// </summary>
        string m_strKyokaID    = ""; // 教科ID

        /// <summary>
        /// 
        /// </summary>
        public UserControl_UpdatePrint()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="strID"></param>
        public void SetID(string strID)
        {
            // The read-only ID box is the only source of the print ID for saving; the folder code
            // takes its third character, so IDs shorter than three characters make Substring
            // throw.
            this.textBoxID.Text = strID;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="title"></param>
        public void SetTitle(string title)
        {
            // SavePrint reads this box back and inserts its text as the title column.
            this.textBoxTitle.Text = title;
        }

        private string strPanelName;
        /// <summary>
        /// 
        /// </summary>
        /// <param name="strTitle"></param>
        public void SetPanelName(string strTitle)
        {
            this.strPanelName = strTitle;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonEnd_Click(object sender, EventArgs e)
        {
            // Any exception is swallowed, so if Close fails, DeleteCustomPanes is skipped and the
            // pane stays.
            try
            {
                // Wordのドキュメント名を取得
                string wordName = Globals.ThisAddIn.Application.ActiveDocument.Name;

                // Marking the document clean stops Word from prompting on close; together with
                // wdDoNotSaveChanges, unsaved edits are discarded.
                Globals.ThisAddIn.Application.ActiveDocument.Saved = true;

                // Document を閉じる時に Saveしない設定を追加
                object docObj = System.Reflection.Missing.Value;
                // The remaining optional Close arguments are passed as Missing so Word uses its
                // defaults.
                object saveOption = Microsoft.Office.Interop.Word.WdSaveOptions.wdDoNotSaveChanges;
                Globals.ThisAddIn.Application.ActiveDocument.Close(ref saveOption, ref docObj, ref docObj);

                // 最後に、作成したCustomTaskPaneオブジェクトを削除
                ClsWord.DeleteCustomPanes(wordName);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_UpdatePrint_Load(object sender, EventArgs e)
        {
            // 教科IDを取得
            m_strKyokaID = ClsDB.GetKyokaID();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            // 確認
            string strMess = "データベースに保存しますか？";
            // With only Yes and No offered, any result other than No proceeds to saving.
            DialogResult res = MessageBox.Show(strMess, "確認",
                 MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (res == System.Windows.Forms.DialogResult.No)
            {
                return;
            }
            else
            {

                // Read before any SaveAs so the ID and file names stay the same throughout.
                string strID = this.textBoxID.Text; // プリントID



                // Wordのドキュメント名を取得
                string wordName = Globals.ThisAddIn.Application.ActiveDocument.Name;
                // SavePrint returns 0 on success, -9 when the database backup could not be made,
                // and -1 when deleting, inserting or writing the list or files failed.
                int intErr;

                //////////////////////////////////////////
                // 修正作業
                //////////////////////////////////////////
                if (Globals.ThisAddIn.formPrintMnt.GetMakeAgainF() == true)
                {

                    // カーソルを砂時計にする
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                    // The flag is raised only for the duration of SavePrint and lowered right
                    // after; an exception escaping SavePrint would leave it set.
                    Globals.ThisAddIn.NotAutosave_F = true;
                    intErr = SavePrint();
                    Globals.ThisAddIn.NotAutosave_F = false;

                    // カーソルを元に戻し
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                    // Nonzero results go to the restore branch, which rolls the database back from
                    // the copy SavePrint made.
                    if (intErr == 0)
                    {
                        string strmess = "";

                        // 指数３０対応
                        if (Globals.ThisAddIn.Sushiki30_F == true)
                        {
                            // When the Sushiki30 flag is set, a dialog replaces the plain message,
                            // and the flag is cleared so the next save shows the normal message.
                            Form_PrintSavedMess webFrm = new Form_PrintSavedMess();
                            webFrm.ShowDialog();
                            Globals.ThisAddIn.Sushiki30_F = false;
                        }
                        else
                        {
                            strmess = "プリントをデータベースに登録しました！";
                            MessageBox.Show(strmess);
                        }

                        // Both flags are reset so neither the add-in nor Word treats the freshly
                        // saved document as having unsaved changes.
                        Globals.ThisAddIn.DocumentSave_F = false;
                        Globals.ThisAddIn.Application.ActiveDocument.Saved = true;

                    }
                    else
                    {
                        // DB書き戻し

                        //////// SDF ///////
                        try
                        {

                            // Reverse of SavePrint's backup: the copy in TempFolder\BACK\<subject>
                            // overwrites the live Repository.sdf, undoing the deletes and inserts.
                            string strRoot = ClsDB.GetSysavelRoot();
                            string strSdfmae = strRoot + @"\keirinkanHS\" + m_strKyokaID + @"\Repository.sdf";

                            string strBackup = ClsDB.GetSettings("TempFolder") + "\\BACK\\" + m_strKyokaID;
                            string strSdfato = strBackup + @"\Repository.sdf";

                            System.IO.File.Copy(strSdfato, strSdfmae, true);
                        }
                        catch
                        {
                            MessageBox.Show("DB退避エラーが発生しました！");
                            return;
                        }

                        //////// 画像ファイル ///////
                        if (Globals.ThisAddIn.OverWrite_F == true)
                        {
                            // 上書き処理
                            try
                            {
                                // OverWrite_F is true only if SavePrint got past deleting the old
                                // rows, and OverWrite_ID then holds the print ID; for ID "AB3123"
                                // the folder becomes "<print path>\3000".
                                string strBackPrintID = Globals.ThisAddIn.OverWrite_ID;     // バックアッププリントID
                                string strPath = ClsDB.GetPathName(m_strKyokaID, "print", false);
                                string strFolder = strBackPrintID.Substring(2, 1) + "000";

                                strFolder = strPath + @"\" + strFolder;

                                // ユーザー名を取得
                                string strUsername = System.Environment.UserDomainName + "\\" + System.Environment.UserName;

                                // バックアップフォルダを取得
                                string strBackup = ClsDB.GetSettings("TempFolder") + "\\BACK";
                                // Matches every file in TempFolder\BACK (not the subject subfolder
                                // used for the SDF) whose name starts with the print ID, e.g.
                                // "AB3123*", and copies each back, overwriting; a failure on one
                                // file does not stop the others.
                                string[] files1 = System.IO.Directory.GetFiles(strBackup + "\\", strBackPrintID + "*");
                                foreach (string ff in files1)
                                {
                                    try
                                    {
                                        string strfilename = System.IO.Path.GetFileName(ff);

                                        string fileTo = strFolder + @"\" + strfilename;

                                        System.IO.File.Copy(ff, fileTo, true);

                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }

                        // Shown after the restore whatever the restore outcome, unless the SDF
                        // copy itself failed and returned early.
                        strMess = "プリントの登録に失敗しました！";
                        MessageBox.Show(strMess);

                    } // 処理終了
                    // Ends the registration path so the file-only save below does not also run.
                    return;

                }// プリント修正処理終

                //////////////////////////////////////////
                // 上書き処理
                //////////////////////////////////////////
                // ドキュメントを修正
                try
                {
                    // ドキュメント作成

                    string strName, strFolder;
                    // File-only path: no database rows are touched, only the document and its
                    // previews.
                    string strPath = ClsDB.GetPathName(m_strKyokaID, "print", false);
                    // Folder code is the ID's third character plus "000", e.g. "XY7001" gives
                    // "7000"; the folder is created if missing.
                    strFolder = strID.Substring(2, 1) + "000";
                    strFolder = strPath + @"\" + strFolder;

                    if (System.IO.Directory.Exists(strFolder) == false)
                    {
                        System.IO.Directory.CreateDirectory(strFolder);
                    }

                    strName = strFolder + @"\" + strID + ".docx";
                    object fileName1 = strName;
                    // DocumentSave_F is set before each SaveAs and stays true on this path, unlike
                    // the registration path, which clears it afterwards.
                    Globals.ThisAddIn.DocumentSave_F = true;

                    object missing = System.Reflection.Missing.Value;
                    // Word's SaveAs also re-points the open document at the new file, so after the
                    // second SaveAs below the active document is the temp copy; wordName was
                    // captured earlier so that copy keeps the original document name.
                    Globals.ThisAddIn.Application.ActiveDocument.SaveAs(ref fileName1,
                             ref missing, ref missing, ref missing, ref missing,
                             ref missing, ref missing, ref missing, ref missing, 
                             ref missing, ref missing, ref missing, ref missing,
                             ref missing, ref missing, ref missing);
 
                    string tempPath, tempName;
                    tempPath = ClsDB.GetSettings("TempFolder");
                    tempName = tempPath + @"\" + wordName;

                    object filenameT = tempName;

                    Globals.ThisAddIn.DocumentSave_F = true;
                    // TempFolder にも保存　上書き時用
                    Globals.ThisAddIn.Application.ActiveDocument.SaveAs(ref filenameT,
                             ref missing, ref missing, ref missing, ref missing,
                             ref missing, ref missing, ref missing, ref missing,
                             ref missing, ref missing, ref missing, ref missing,
                             ref missing, ref missing, ref missing);
                    


                    // Previews are named "<ID>-Prn", and the old "<ID>-Prn-*.png" files are
                    // deleted first so pages from an earlier preview do not remain next to the new
                    // set.
                    string strFilePngName = strID + "-Prn";
   
                    try
                    {
                        // ユーザー名を取得
                        string strUsername = System.Environment.UserDomainName + "\\" + System.Environment.UserName;
                        string[] files = System.IO.Directory.GetFiles(strFolder + @"\",
                                              strFilePngName + "-*.png");
                        foreach (string ff in files)
                        {
                            try
                            {
                                // Full control is granted to the current domain user before
                                // deleting; failures for a single file, or for the whole listing,
                                // are ignored and the preview is still created.
                                ClsWord.AddFileSecurity(ff, strUsername, System.Security.AccessControl.FileSystemRights.FullControl,
                                    System.Security.AccessControl.AccessControlType.Allow);

                                System.IO.File.Delete(ff);
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch
                    {
                    }
                    // プレビュー作成
                    ClsWord.CreatePreview(strName, strFolder, strFilePngName);
                }
                catch
                {
                    // Any failure while saving the document or creating the preview ends here, and
                    // the success message is not shown.
                    MessageBox.Show("プリントの保存に失敗しました！");
                    return;
                }

                MessageBox.Show("プリントを保存しました！");

            }

        }


        /// <summary>
        /// プリントを保存する
        /// </summary>
        /// <returns></returns>
        private int SavePrint()
        {
            // Stays 0 unless the database block's catch sets -1; the backup and delete failures
            // return directly.
            int intResult = 0;

            DateTime nowDt = System.DateTime.Now;

            // The flag column is always written with this fixed value.
            string myflg        = "収録データ";         // 常に収録
            string strKyokaID   = m_strKyokaID;         // 教科ID
            string strFileName  = Globals.ThisAddIn.formPrintMnt.GetFileName();       // ファイル名
            string strID        = this.textBoxID.Text;                      // プリントID
            string strTitle     = this.textBoxTitle.Text;                   // プリントタイトル

            // Template name from the print-management form is turned into an ID for this subject.
            string templat_id   = ClsDB.GetPTemplateID(strKyokaID, Globals.ThisAddIn.formPrintMnt.GetTemplate());    // テンプレートID
            string strRootPath  = ClsDB.GetSettings("RootFolder");          // ディレクトリ名
            string strKyokaPath = strRootPath + @"\" + strKyokaID;          // 教科ディレクトリ名
            string strCategory  = Globals.ThisAddIn.formPrintMnt.GetCategoryCode();            // カテゴリ

            // Directory code is fixed for every print saved here.
            string strDir       = "default";                                // ディレクトリ名
    
            string name_q       = Globals.ThisAddIn.formPrintMnt.GetName_Q();              // 問題担当
            string name_id      = ClsDB.GetPNamesID(strKyokaID, name_q);                // 問題担当ID
            // A name that ClsDB cannot match falls back to ID "1000"; the answer and column names
            // are handled the same way.
            if (name_id == null)
            {
                name_id = "1000";
            }

            string name_a       = Globals.ThisAddIn.formPrintMnt.GetName_A();              // 解説担当
            string name_id_ans  = ClsDB.GetPNamesID(strKyokaID, name_a);                // 解説担当ID
            if (name_id_ans == null)
            {
                name_id_ans = "1000";
            }

            string name_id_col  = null;                                     //  コラム担当ID
            // The column author is looked up only for subject "Science"; every other subject
            // stores "1000".
            if (strKyokaID == "Science")
            {
                string name_c = Globals.ThisAddIn.formPrintMnt.GetName_C();            // コラム担当
                name_id_col = ClsDB.GetPNamesID(strKyokaID, name_c);            // コラム担当ID
                if (name_id_col == null)
                {
                    name_id_col = "1000";
                }

            }
            else
            {
                name_id_col = "1000";
            }
            // Grid whose rows SavePrintList writes as this print's item list.
            System.Windows.Forms.DataGridView  dgv = Globals.ThisAddIn.formPrintMnt.GetDataGrid();            // DataGrid

            // Cleared first so that if the backup or the deletes fail, the caller's restore skips
            // copying images back.
            Globals.ThisAddIn.OverWrite_F = false;    // 上書き保存

            //////// SDF ///////
            try
            {
                // The live database sits under the Sysavel root at
                // keirinkanHS\<subject>\Repository.sdf, and the backup goes to
                // TempFolder\BACK\<subject>, created if absent.
                string strRoot     = ClsDB.GetSysavelRoot();
                string strSdfmae   = strRoot + @"\keirinkanHS\" + m_strKyokaID + @"\Repository.sdf";

                string strBackup   = ClsDB.GetSettings("TempFolder") + "\\BACK\\" + m_strKyokaID;
                string strSdfato   = strBackup + @"\Repository.sdf";

                if (!System.IO.Directory.Exists(strBackup))
                {
                    // フォルダ BACK が無ければ作成する
                    System.IO.Directory.CreateDirectory(strBackup);
                }

                // Overwrites any earlier backup; on failure the method returns -9 before any rows
                // are deleted.
                System.IO.File.Copy(strSdfmae, strSdfato, true);
            }
            catch
            {
                MessageBox.Show("DB退避エラーが発生しました！");
                return -9;
            }

            // 同一IDデータ削除
            int intErr1 = ClsDB.DeletePrint(strKyokaID, strID);
            // Both deletes have already run; if either reports nonzero, -1 is returned and
            // OverWrite_F stays false.
            int intErr2 = ClsDB.DeletePrintList(strKyokaID, strID);
            if ((intErr1 != 0) || (intErr2 != 0))
            {
                return -1;
            }
            else
            {
                // Set only after the old rows are gone, telling the caller's restore which ID's
                // backed-up images to copy back.
                Globals.ThisAddIn.OverWrite_F = true;
                Globals.ThisAddIn.OverWrite_ID = strID;   // 上書き保存対象ID
            }


            string strConn;

            // sdf ファイル ////
            strConn = ClsDB.GetConnectStringKyoka(strKyokaID);
            // The using block and the finally both close the connection, so the early return from
            // the list failure still releases it.
            using (SqlCeConnection conn = new SqlCeConnection(strConn))
            {
                try
                {
                    // データベースを開く
                    conn.Open();

                    // クエリの作成
                    string sql = @"INSERT INTO prints (id, title, directory_code, category_code, template_id, name_id, name_col_id, name_ans_id, my_flg, created, modified, filename) 
                        VALUES (@ID, @TITLE, @DIRECTORY, @CATEGORY, @TEMPLATEID, @NAMEID, @NAMEIDC, @NAMEIDA, @MYFLG, @CREATED, @MODIFIED, @FILENAME)";

                    // One INSERT with twelve named parameters; created and modified each call
                    // DateTime.Now separately, so they can differ slightly.
                    var cmd = new SqlCeCommand(sql, conn);

                    //** 共通項目 パラメタ 
                    var parameters = new List<SqlCeParameter>();
                    parameters.Add(new SqlCeParameter("@ID", strID));
                    parameters.Add(new SqlCeParameter("@TITLE", strTitle));
                    parameters.Add(new SqlCeParameter("@DIRECTORY", strDir));
                    parameters.Add(new SqlCeParameter("@CATEGORY", strCategory));
                    parameters.Add(new SqlCeParameter("@TEMPLATEID", templat_id));
                    parameters.Add(new SqlCeParameter("@NAMEID", name_id));
                    parameters.Add(new SqlCeParameter("@NAMEIDC", name_id_col));
                    parameters.Add(new SqlCeParameter("@NAMEIDA", name_id_ans));
                    parameters.Add(new SqlCeParameter("@MYFLG", myflg));
                    parameters.Add(new SqlCeParameter("@CREATED", System.DateTime.Now));
                    parameters.Add(new SqlCeParameter("@MODIFIED", System.DateTime.Now));
                    parameters.Add(new SqlCeParameter("@FILENAME", strFileName));

                    // cmd.Parameters にパラメタを追加
                    foreach (var p in parameters) cmd.Parameters.Add(p);

                    // クエリ実行
                    cmd.ExecuteNonQuery();

                    // A list failure returns -1 with the print row already inserted; the caller
                    // undoes it by restoring the SDF backup.
                    if (SavePrintList(dgv, this.m_strKyokaID, strID) != 0)
                    {
                        return -1;
                    }

                    // Wordのドキュメント名を取得
                    string wordName = Globals.ThisAddIn.Application.ActiveDocument.Name;
                    // ドキュメント作成

                    string strName, strFolder;
                    // Same folder and file naming as the file-only path; the database rows are
                    // written before the files, so a SaveAs failure is caught, gives -1, and
                    // triggers the database restore.
                    string strPath = ClsDB.GetPathName(m_strKyokaID, "print", false);
                    strFolder = strID.Substring(2, 1) + "000";
                    strFolder = strPath + @"\" + strFolder;

                    if (System.IO.Directory.Exists(strFolder) == false)
                    {
                        System.IO.Directory.CreateDirectory(strFolder);
                    }


                    strName = strFolder + @"\" + strID + ".docx";

                    object fileName1 = strName ;

                    Globals.ThisAddIn.DocumentSave_F = true;

                    object miss = System.Reflection.Missing.Value;
                    Globals.ThisAddIn.Application.ActiveDocument.SaveAs(ref fileName1,
                         ref miss, ref miss, ref miss, ref miss,
                         ref miss, ref miss, ref miss, ref miss,
                         ref miss, ref miss, ref miss, ref miss,
                         ref miss, ref miss, ref miss);

                    string tempPath, tempName;
                    tempPath = ClsDB.GetSettings("TempFolder");
                    tempName = tempPath + @"\" + wordName;

                    object filenameT = tempName;

                    Globals.ThisAddIn.DocumentSave_F = true;
                    // TempFolder にも保存　上書き時用
                    Globals.ThisAddIn.Application.ActiveDocument.SaveAs(ref filenameT,
                             ref miss, ref miss, ref miss, ref miss,
                             ref miss, ref miss, ref miss, ref miss,
                             ref miss, ref miss, ref miss, ref miss,
                             ref miss, ref miss, ref miss);


                    // プレビュー作成
                    string strFilePngName = strID + "-Prn";

                    try
                    {
                        // ユーザー名を取得
                        string strUsername = System.Environment.UserDomainName + "\\" + System.Environment.UserName;
                        string[] files = System.IO.Directory.GetFiles(strFolder + @"\",
                                              strFilePngName + "-*.png");
                        foreach (string ff in files)
                        {
                            try
                            {
                                ClsWord.AddFileSecurity(ff, strUsername, System.Security.AccessControl.FileSystemRights.FullControl,
                                    System.Security.AccessControl.AccessControlType.Allow);

                                System.IO.File.Delete(ff);
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch
                    {
                    }


                    // Not wrapped separately, so a preview failure also reaches the catch below
                    // and makes the result -1.
                    ClsWord.CreatePreview(strName, strFolder, strFilePngName);

                }
                catch (Exception err)
                {
                    // The exception text is shown here, and the caller then shows its own failure
                    // message as well.
                    MessageBox.Show(err.Message);
                    intResult = -1;
                }
                finally
                {
                    // データベースを閉じる
                    if (conn != null)
                    {
                        conn.Close();
                    }
                }
            }

            // 0 only when the insert, the list rows, both SaveAs calls and the preview all
            // completed.
            return intResult;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dgv"></param>
        /// <param name="strKyokaID"></param>
        /// <param name="printID"></param>
        /// <returns></returns>
        private int SavePrintList(DataGridView dgv, string strKyokaID, string printID)
        {
            // The last grid row is skipped; with 4 rows, indices 0 to 2 are written with order
            // numbers 1 to 3, and with 0 or 1 row nothing is written and 0 is returned.
            int intRowCount = dgv.RowCount;

            for (int i = 0; i < intRowCount - 1; ++i)
            {
                string strID = dgv.Rows[i].Cells["Column_ID2"].Value.ToString();

                // Order numbers are 1-based, following the grid order; a null Column_ID2 value
                // makes ToString throw, which SavePrint's catch turns into -1.
                int intErr = ClsDB.WritePrintList(strKyokaID, printID, strID, i + 1);
                if (intErr != 0)
                {
                    // Returns the first nonzero code at once; rows written before it are left for
                    // the caller's SDF restore to undo.
                    return intErr;
                }
            }

            return 0;
        }
    }
}
