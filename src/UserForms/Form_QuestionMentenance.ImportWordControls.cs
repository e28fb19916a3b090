using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using CalriTix.MyClass;
using System.Xml;
using Office = Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;
using System.Drawing;
using System.Xml.Serialization;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using CalriTix.UserForms;


namespace CalriTix.UserForms
{
    public partial class Form_QuestionMentenance : Form
    {
        //==============================================
        private int CopyFiles(string kyokaID, string dbID, string inportID, string inportPath)
        {
            // Returns 0 when the files have been processed. A result of -1 comes only from the
            // branch where the two IDs match.
            int ret = 0;

            //コピー先パス生成
            string dbDirectoryName = dbID.Substring(2, 1) + "000";
            // The folder name is the third character of the ID followed by "000". For example,
            // "Q12345" gives "2000". An ID shorter than three characters throws here.
            string inportDirectoryName = inportID.Substring(2, 1) + "000";
            //コピー元
            string inportPathName = inportPath + "\\" + inportDirectoryName;
            // When the IDs differ, the imported files are renamed to the database ID as they are
            // copied. When the IDs match, the files keep their names.
            if (dbID != inportID)
            {
                //コピー先
                string dbPathName = ClsDB.GetPathName(kyokaID, "question", false);
                string dbFilePathName = dbDirectoryName;

                dbFilePathName = dbPathName + "\\" + dbFilePathName;
                //app _dll_install自身が所属するグループ
                string GroupName =Environment.UserDomainName + "\\" +  System.Environment.UserName;
                
                //コピー先ファイルを削除
                string[] fileList = System.IO.Directory.GetFiles(dbFilePathName + "\\", dbID + "-*");
                // Existing files for the target ID are removed first, so no file from the previous
                // set survives beside the imported ones. A file that still cannot be deleted is
                // left in place, and the loop goes on.
                for (int i = 0; i < fileList.Length; i++)
                {
                    string FilePath = fileList[i];
                    try
                    {
                        // Access for the current domain user is added before each delete.
                        ClsWord.AddFileSecurity(FilePath, GroupName, FileSystemRights.FullControl, AccessControlType.Allow);
                        File.Delete(FilePath);
                    }
                    catch
                    {
                    }
                }
                //inportからdbファイルコピー
                fileList = System.IO.Directory.GetFiles(inportPathName + "\\", inportID + "-*");
                for (int i = 0; i < fileList.Length; i++)
                {
                    string FilePath = fileList[i];
                    // This line swaps only the folder part; the next line swaps the ID in the
                    // name. For example, "Q12345-Que.xml" becomes "Q19999-Que.xml" for database ID
                    // "Q19999". Replace acts on the whole path, so any other occurrence of the
                    // import ID in it changes too.
                    string FilePath2 = FilePath.Replace(inportPathName, dbFilePathName);
                    //IDを書き換え
                    FilePath2 = FilePath2.Replace(inportID, dbID);
                    // Copy overwrites an existing target. Errors in this branch are not caught
                    // here and reach the caller.
                    System.IO.File.Copy(FilePath, FilePath2, true);
                }
            }
            else
            {
                //IDそのままの場合は上書き
                try
                {
                    //コピー先
                    string dbPathName = ClsDB.GetPathName(kyokaID, "question", false);
                    string dbFilePathName = dbDirectoryName;

                    dbFilePathName = dbPathName + "\\" + dbFilePathName;
                    //app _dll_install自身が所属するグループ
                    string GroupName =Environment.UserDomainName + "\\" +  System.Environment.UserName;

                    //コピー先ファイルを削除
                    string[] fileList = System.IO.Directory.GetFiles(dbFilePathName + "\\", dbID + "-*");
                    for (int i = 0; i < fileList.Length; i++)
                    {
                        string FilePath = fileList[i];
                        try
                        {
                            ClsWord.AddFileSecurity(FilePath, GroupName, FileSystemRights.FullControl, AccessControlType.Allow);
                            File.Delete(FilePath);
                        }
                        catch
                        {
                        }
                    }
                    //inportからdbファイルコピー
                    fileList = System.IO.Directory.GetFiles(inportPathName + "\\", inportID + "-*");
                    for (int i = 0; i < fileList.Length; i++)
                    {
                        string FilePath = fileList[i];
                        string FilePath2 = FilePath.Replace(inportPathName, dbFilePathName);

                        System.IO.File.Copy(FilePath, FilePath2, true);
                    }

                }
                catch
                {
                    // In the same-ID branch, any failure in listing, deleting or copying ends the
                    // call with -1.
                    return -1;
                }

            }
            return ret;
        }

        /// <summary>
        /// Deletes every property_values row for one question. Returns 0 on success, or -1 after
        /// showing the SQL CE error. Other exception types are not caught.
        /// </summary>
        private int Deleteproperty_values(string kyokaID, string QuestionID)
        {
            int ret = 0;

            string sqlConectString = ClsDB.GetConnectStringKyoka(kyokaID);

            using (SqlCeConnection cn = new SqlCeConnection(sqlConectString))
            {
                try
                {
                    cn.Open();
                    //SQLステートメント発行
                    string sql = "DELETE FROM property_values  \r\n                        WHERE question_id = @PID";
                    //パラメータの追加
                    SqlCeCommand cmd = new SqlCeCommand(sql, cn);
                    List<SqlCeParameter> paramList = new List<SqlCeParameter>();
                    paramList.Add(new SqlCeParameter("@PID", QuestionID));

                    foreach (SqlCeParameter param in paramList)
                        cmd.Parameters.Add(param);

                    // A delete that affects zero rows still returns 0.
                    cmd.ExecuteNonQuery();
                }
                catch (SqlCeException exc)
                {
                    MessageBox.Show(exc.Message);
                    ret = -1;
                }
                finally
                {
                    if (cn != null)
                    {
                        cn.Close();
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Inserts or updates the questions row keyed by mondaiID. fields must hold at least 15
        /// entries: [12] is the file name, [13] the title and [14] the category path. Returns -1
        /// after showing a SQL CE error, otherwise 0.
        /// </summary>
        private int ExcelQuestionSave(string kyokaID, string mondaiID, string[] fields)
        {
            int ret = 0;

            string sqlConectString = ClsDB.GetConnectStringKyoka(kyokaID);

            using (SqlCeConnection cn = new SqlCeConnection(sqlConectString))
            {
                try
                {
                    cn.Open();
                    //SQLステートメント発行
                    string sql = "SELECT Count(*) FROM questions Where id = @ID";
                    //パラメータの追加
                    SqlCeCommand cmd = new SqlCeCommand(sql, cn);
                    List<SqlCeParameter> paramList = new List<SqlCeParameter>();
                    paramList.Add(new SqlCeParameter("@ID", mondaiID));

                    foreach (SqlCeParameter param in paramList)
                        cmd.Parameters.Add(param);

                    Int32 count = (Int32)cmd.ExecuteScalar();
                    string sysavelRoot = ClsDB.GetSysavelRoot();
                    string saveFolder = sysavelRoot + "\\keirinkanHS\\" + kyokaID;
                    string xmlFile = saveFolder + "\\question_category.xml";
                    // Cleared first because GetCategoryTag writes the tag only on a match. When
                    // nothing matches, this cleared value is what gets saved as category_code,
                    // rather than the tag of an earlier question.
                    g_strTag = "";
                    GetCategoryTag(xmlFile, fields[14]);
                    // Every question saved through this path is marked as recorded data, never as
                    // the user's own data.
                    string myFlag = "収録データ";

                    // A count of zero means insert; any other count means update. This way the
                    // created time is set only once.
                    if (count == 0)
                    {

                        //SQLステートメント発行
                        sql = "INSERT INTO questions (id, title, category_code, my_flg, created, modified, filename, uppdate) \r\n                        VALUES (@ID, @TITLE, @CATEGORY, @MYFLG, @CREATED, @MODIFIED, @FILENAME, @UPDATE)";

                        //パラメータの追加
                        cmd = new SqlCeCommand(sql, cn);
                        paramList = new List<SqlCeParameter>();
                        paramList.Add(new SqlCeParameter("@ID", mondaiID));
                        paramList.Add(new SqlCeParameter("@TITLE", fields[13]));
                        paramList.Add(new SqlCeParameter("@CATEGORY", g_strTag));
                        paramList.Add(new SqlCeParameter("@MYFLG", myFlag));
                        paramList.Add(new SqlCeParameter("@CREATED", System.DateTime.Now));
                        paramList.Add(new SqlCeParameter("@MODIFIED", System.DateTime.Now));
                        paramList.Add(new SqlCeParameter("@FILENAME", fields[12]));
                        paramList.Add(new SqlCeParameter("@UPDATE", 1));

                        foreach (SqlCeParameter param in paramList)
                            cmd.Parameters.Add(param);

                        cmd.ExecuteNonQuery();
                    }
                    else
                    {

                        //SQLステートメント発行
                        sql = "UPDATE questions  \r\n                        SET title = @TITLE, category_code = @CATEGORY,\r\n                            my_flg = @MYFLG, modified = @MODIFIED, filename = @FILENAME, uppdate = @UPDATE\r\n                        Where id = @ID";
                        //パラメータの追加
                        cmd = new SqlCeCommand(sql, cn);
                        paramList = new List<SqlCeParameter>();
                        paramList.Add(new SqlCeParameter("@ID", mondaiID));
                        paramList.Add(new SqlCeParameter("@TITLE", fields[13]));
                        paramList.Add(new SqlCeParameter("@CATEGORY", g_strTag));
                        paramList.Add(new SqlCeParameter("@MYFLG", myFlag));
                        paramList.Add(new SqlCeParameter("@MODIFIED", System.DateTime.Now));
                        paramList.Add(new SqlCeParameter("@FILENAME", fields[12]));
                        paramList.Add(new SqlCeParameter("@UPDATE", 1));

                        foreach (SqlCeParameter param in paramList)
                            cmd.Parameters.Add(param);

                        cmd.ExecuteNonQuery();
                    }


                }
                catch (SqlCeException exc)
                {
                    MessageBox.Show(exc.Message);
                    ret = -1;
                }
                finally
                {
                    if (cn != null)
                    {
                        cn.Close();
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Finds the node whose "Text" path equals the category and leaves its Tag in g_strTag. A
        /// load or search error is shown in a message box, and the tag keeps its prior value.
        /// </summary>
        private void GetCategoryTag(string xmlFile, string category)
        {
            try
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(xmlFile);

                //●　問題カテゴリマスタのカテゴリ
                //デモDBでは＞で繋げている
                // > は　＞　に読み替える
                string oldCategory = category;
                // SearchNode joins levels with the full-width "＞". An ASCII path such as "中1>数と式"
                // must therefore become "中1＞数と式" to match.
                oldCategory = oldCategory.Replace(">", "＞");

                //XMLの階層を読み込む
                SearchNode(xdoc.DocumentElement, "", oldCategory);

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }
        //●階層検索
        void SearchNode(XmlNode inXmlNode, string inText, string inCategory)
        {
            // Walks the tree depth-first, building each node's path from its "Text" attributes.
            // Every child must be an element, since it is cast to XmlElement.
            XmlNode childNode;
            XmlNodeList XmlNodelist;
            string newStr;
            string temStr;

            if (inXmlNode.HasChildNodes)
            {
                XmlNodelist = inXmlNode.ChildNodes;
                for (int i = 0; i <= XmlNodelist.Count - 1; i++)
                {
                    childNode = inXmlNode.ChildNodes[i];
                    temStr = ((XmlElement)childNode).GetAttribute("Text");
                    //ルートノードなのでテキストなし
                    if (inText == "")
                    {
                        // Top-level nodes start the path without a separator.
                        newStr = temStr;
                    }
                    else
                    {
                        newStr = inText + "＞" + temStr;
                    }

                    if (inCategory == newStr)
                    {
                        // A matched node is not searched below, but the walk continues. A later
                        // node with the same path therefore overwrites the tag.
                        g_strTag = ((XmlElement)childNode).GetAttribute("Tag");
                    }
                    else
                    {
                        //再起処理を行う
                        SearchNode(childNode, newStr, inCategory);
                    }
                }
            }
            else
            {
                temStr = ((XmlElement)inXmlNode).GetAttribute("Text");
                newStr = inText + "＞" + temStr;
                if (inCategory == newStr)
                {
                    g_strTag = ((XmlElement)inXmlNode).GetAttribute("Tag");
                }
            }
        }

       /// <summary>
       /// Builds a new Word document from the subject template. It is saved first under a fresh
       /// name in the temp folder. It is then filled with the question XML, the commentary XML
       /// (Science only) and the answer XML, each in its own section.
       /// </summary>
       private void MakeWord(string wordfileID)
        {
            Object oMissing = System.Reflection.Missing.Value;
            Object oFileFormat = Word.WdSaveFormat.wdFormatDocumentDefault;
            string tempPath;
            string xmlpath;
            string strText, strColText, strAnsText;

            tempPath = GetTemplatePath(strID);

            Object oTemplatePath = tempPath;

            //英語、数学の場合は収録かマイデータかの判定
            bool isMyMondai = ClsDB.IsMyMondai(strID, wordfileID);
            // The base folder depends on whether the question is recorded data or user data.
            string pathName = ClsDB.GetPathName(strID, "question", isMyMondai);
            //フォルダ名取得
            string folderName = wordfileID.Substring(2, 1) + "000";
            // The subfolder is the third character of the ID plus "000", the same rule CopyFiles
            // uses to place the files.
            xmlpath = pathName + "\\" + folderName;
            strText = null;
            strColText = null;
            strAnsText = null;

            string filepath = xmlpath + "\\" + wordfileID + "-Que.xml";
            StreamReader sr;

            // A missing part file leaves its text null. The section for that part is still added,
            // only left empty.
            bool isQuestion = System.IO.File.Exists(filepath);
            if (isQuestion)
            {
                sr = new StreamReader(filepath);
                strText = sr.ReadToEnd();
                sr.Close();
            }
            else
            {
                strText = null;
            }

            filepath = xmlpath + "\\" + wordfileID + "-Col.xml";
            if (System.IO.File.Exists(filepath))
            {
                sr = new StreamReader(filepath);
                strColText = sr.ReadToEnd();
                sr.Close();
            }
            else
            {
                strColText = null;
            }

            filepath = xmlpath + "\\" + wordfileID + "-Ans.xml";
            if (System.IO.File.Exists(filepath))
            {
                sr = new StreamReader(filepath);
                strAnsText = sr.ReadToEnd();
                sr.Close();
            }
            else
            {
                strAnsText = null;
            }

            // Make a new Word document with the new text.
            Word.Document doc = Globals.ThisAddIn.Application.Documents.Open(ref oTemplatePath,
                ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                ref oMissing, ref oMissing, ref oMissing);
            doc.Activate();

            String fn = ClsWord.GetNewDocumentName("問題") + ".docx";
            Globals.ThisAddIn.CurrentDocName = fn;

            string tempFolder = ClsDB.GetSettings("TempFolder");
            string fullName = tempFolder + "\\" + fn;

            Object tempFullName = fullName;

            // Saving before any content is inserted gives the document its temp-folder name.
            // Everything added afterwards stays unsaved until the next save.
            doc.SaveAs(ref tempFullName, ref oFileFormat, ref oMissing,
                ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                ref oMissing);

            object objUnit = Word.WdUnits.wdStory;

            // The question XML is appended after the template's existing content.
            Globals.ThisAddIn.Application.Selection.EndKey(ref objUnit, ref oMissing);

            //テンプレの本文を置き換え
            if (strText != null)
            {
                Globals.ThisAddIn.Application.Selection.InsertXML(strText, ref oMissing);
            }
            //オプションがある場合は置き換え
            if (strID == "Science")
            {
                //セクション区切り挿入
                Object what = Type.Missing;
                Object count = Type.Missing;

                // The commentary goes into its own section. This becomes section 2 only if the
                // template has a single section.
                doc.Sections.Add(ref what, ref count);

                Globals.ThisAddIn.Application.ActiveDocument.Sections[2].Range.Select();

                if (strColText != null)
                {
                    Globals.ThisAddIn.Application.Selection.InsertXML(strColText, ref oMissing);
                }

            }

            //セクション区切り挿入
            object what1 = Type.Missing;
            object count1 = Type.Missing;
            doc.Sections.Add(ref what1, ref count1);

            // Science has the extra commentary section, so the answer goes into section 3; other
            // subjects use section 2.
            int b;
            if (strID == "Science")
            {
                b = 3;
            }
            else
            {
                b = 2;
            }
            Globals.ThisAddIn.Application.ActiveDocument.Sections[b].Range.Select();

            if (strAnsText != null)
            {
                Globals.ThisAddIn.Application.Selection.InsertXML(strAnsText, ref oMissing);
            }

            //先頭に移動
            Globals.ThisAddIn.Application.Selection.HomeKey(ref objUnit, ref oMissing);


            //画面表示の表示サイズ
            Globals.ThisAddIn.Application.ActiveWindow.ActivePane.View.Zoom.Percentage = 100;

            // Marked as modified so Word treats the document as having unsaved changes.
            Globals.ThisAddIn.Application.ActiveDocument.Saved = false;

        }
        //選択した問題を Word で開き、改編して登録するための作成パネルを付ける
        private void buttonOpenWord_Click(object sender, EventArgs e)
        {
            // Opens the selected question in Word and attaches a creation pane titled with it.
            // Cell 1 holds the question ID and cell 2 the title; a null value in either throws.
            if (dataGridView1.CurrentRow == null)
            {
                return;
            }
            Globals.ThisAddIn.HensuClear();
            MakeWord(dataGridView1.CurrentRow.Cells[1].Value.ToString());

            UserControl_MakeQuestion uc = new UserControl_MakeQuestion();
            uc.SetTitle(dataGridView1.CurrentRow.Cells[2].Value.ToString());
            // The pane is named after the new document's file name without ".docx".
            uc.SetPanelName(Ribbon.AddPane("問題", Path.GetFileNameWithoutExtension(Globals.ThisAddIn.CurrentDocName), uc));
            Globals.ThisAddIn.userControlMakeQuestion = uc;
        }

        private void radioGakkoH_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            if (radioButton != null)
            {
                // CheckedChanged also fires on the button that becomes unchecked. Acting only on
                // the checked one gives a single rebuild per switch.
                if (radioButton.Checked)
                {
                    MakePropatyContorol(1);
                }
            }
        }
        private void radioGakkoJH_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            if (radioButton != null)
            {
                // Same rule as the 高校 button: only the newly checked button rebuilds.
                if (radioButton.Checked)
                {
                    MakePropatyContorol(2);
                }
            }
        }


        //==========================
        //プロパティコントロール生成
        private void MakePropatyContorol(int sw)
        {
     
            while (flowLayoutPanel1.Controls.Count > 0) flowLayoutPanel1.Controls[0].Dispose();
            // Builds the search property controls. sw 1 is 高校 and 2 is 中高一貫; the value matters
            // only for Math. Disposing a child removes it from the panel, so the loop above ends
            // with the panel empty.
            flowLayoutPanel1.Controls.Clear();
            string strMemo;
            string inputMethod;
            string inputOption;
            string search;
            int thisHeight;
            int thisWidth;
            string property_jpName;
            string thisID;


            // Controls are stored at their row index, so rows skipped below leave null slots in
            // every array.
            DataTable dtbl = ClsDB.GetDataSetPropatys(strID);
            int propertyCount = dtbl.Rows.Count;
            //Label配列
            myLabels = new Label[propertyCount];
            //TextBox配列
            myTextBoxes = new TextBox[propertyCount];
            //FlowLayoutPanel(CheckBox)配列
            myFlowPanels = new FlowLayoutPanel[propertyCount];
            //CheckBox配列
            myChekBoxes = new CheckBox[propertyCount, 10];
            //ComboBox配列
            myComboBoxes = new ComboBox[propertyCount];
            myChekBoxes4 = new CheckBox[propertyCount];

            //中1、中2、中2問題２、中3用シリーズListBox
            //数学用中1、中2、高1、高2
            //英語用　NSI、NSII
            this.flowSeries = new System.Windows.Forms.FlowLayoutPanel();
            this.flowSeries.Name = "flowSeries";
            this.flowSeries.AutoSize = true;
            this.flowSeries.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.flowSeries.Size = new System.Drawing.Size(300, 12);
            this.flowSeries.Anchor = AnchorStyles.None;

            if (strID == "Math")
            {
                radioGakkoH = new RadioButton();
                this.radioGakkoH.AutoSize = true;
                this.radioGakkoH.Tag = "GakkoH";
                this.radioGakkoH.Name = "radioGakkoH";
                this.radioGakkoH.Size = new System.Drawing.Size(48, 16);
                this.radioGakkoH.TabIndex = tabIndex++;
                this.radioGakkoH.UseVisualStyleBackColor = true;
                this.radioGakkoH.Text = "高校";
                if (sw == 1)
                {
                    this.radioGakkoH.Checked = true;
                }
                // The handler is attached after Checked is set, so the initial state does not
                // trigger a rebuild from inside this rebuild.
                this.radioGakkoH.CheckedChanged += new System.EventHandler(this.radioGakkoH_CheckedChanged);

                radioGakkoJH = new RadioButton();
                this.radioGakkoJH.AutoSize = true;
                this.radioGakkoJH.Tag = "GakkoH";
                this.radioGakkoJH.Name = "radioGakkoJH";
                this.radioGakkoJH.Size = new System.Drawing.Size(48, 16);
                this.radioGakkoJH.TabIndex = tabIndex++;
                this.radioGakkoJH.Text = "中高一貫";
                this.radioGakkoJH.UseVisualStyleBackColor = true;
                if (sw == 2)
                {
                    this.radioGakkoJH.Checked = true;
                }
                // Attached after Checked for the same reason as the 高校 button.
                this.radioGakkoJH.CheckedChanged += new System.EventHandler(this.radioGakkoJH_CheckedChanged);

                this.flowGakko = new System.Windows.Forms.FlowLayoutPanel();
                this.flowGakko.Name = "flowGakko";
                this.flowGakko.AutoSize = true;
                this.flowGakko.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
                this.flowGakko.Size = new System.Drawing.Size(159, 12);
                this.flowGakko.Anchor = AnchorStyles.None;

                this.flowGakko.Controls.Add(this.radioGakkoH);
                this.flowGakko.Controls.Add(this.radioGakkoJH);
                this.flowLayoutPanel1.Controls.Add(this.flowGakko);
                this.flowLayoutPanel1.SetFlowBreak(this.flowGakko, true);

                //中高一貫のデータあり
                string series_tag1 = "JH";
                DataTable dtblseries = ClsDB.GetDataSetSeriesPropaty(strID, series_tag1);
                int seriesCountJH = dtblseries.Rows.Count;

                // Without JH series data the school-type row is hidden, not removed; the radio
                // buttons still exist.
                if (seriesCountJH == 0)
                {
                    this.flowGakko.Visible = false;
                }
            }

            this.labelShuroku = new System.Windows.Forms.Label();
            this.labelShuroku.Text = "●収録：";
            this.labelShuroku.Name = "labelShuroku";
            this.labelShuroku.AutoSize = true;
            this.labelShuroku.Anchor = AnchorStyles.None;
            this.labelShuroku.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);

            this.chekShuroku1 = new System.Windows.Forms.CheckBox();
            this.chekShuroku1.AutoSize = true;
            this.chekShuroku1.Name = "chekShuroku1";
            this.chekShuroku1.Size = new System.Drawing.Size(48, 12);
            this.chekShuroku1.TabIndex = 1;
            this.chekShuroku1.Text = "収録データ";
            this.chekShuroku1.UseVisualStyleBackColor = true;


            this.chekShuroku2 = new System.Windows.Forms.CheckBox();
            this.chekShuroku2.AutoSize = true;
            this.chekShuroku2.Name = "chekShuroku2";
            this.chekShuroku2.Size = new System.Drawing.Size(48, 12);
            this.chekShuroku2.TabIndex = 2;
            this.chekShuroku2.Text = "マイデータ";
            this.chekShuroku2.UseVisualStyleBackColor = true;


            this.flowShuroku2 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowShuroku2.Name = "flowShuroku2";
            this.flowShuroku2.AutoSize = true;
            this.flowShuroku2.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.flowShuroku2.Size = new System.Drawing.Size(159, 12);
            this.flowShuroku2.Anchor = AnchorStyles.None;

            this.flowShuroku2.Controls.Add(this.labelShuroku);

            this.flowShuroku = new System.Windows.Forms.FlowLayoutPanel();
            this.flowShuroku.Name = "flowShuroku";
            this.flowShuroku.AutoSize = true;
            this.flowShuroku.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.flowShuroku.Size = new System.Drawing.Size(159, 12);
            this.flowShuroku.Anchor = AnchorStyles.None;


            this.flowShuroku.Controls.Add(this.chekShuroku1);
            this.flowShuroku.Controls.Add(this.chekShuroku2);

            this.flowLayoutPanel1.Controls.Add(this.flowShuroku2);
            this.flowLayoutPanel1.SetFlowBreak(this.flowShuroku2, false);

            this.flowLayoutPanel1.Controls.Add(this.flowShuroku);
            this.flowLayoutPanel1.SetFlowBreak(this.flowShuroku, true);


            // Math chooses its series controls by school type; the other subjects use a list box.
            if (strID == "Math")
            {
                if (sw == 1)
                {
                    MakeSeriesPropaty(1);
                }
                else
                {
                    MakeSeriesPropaty(2);
                }
            }
            else
            {
                MakeSeriesListBox();
            }


            //==============================


            //取得したデータをパネルに表示
            tabIndex = 8;
            // Tab order restarts at 8 for the property controls, whatever indexes the controls
            // above used.
            for (int i = 0; i < propertyCount; i++)
            {
                search = dtbl.Rows[i]["search"].ToString();
                property_jpName = dtbl.Rows[i]["name"].ToString();
                strMemo = dtbl.Rows[i]["memo"].ToString();
                thisID = dtbl.Rows[i]["id"].ToString();

                // Rows whose search value is "0" get no control.
                if (search == "0")
                {
                    continue;
                }
                if (strID == "Math" && sw == 2)
                {
                    // In 中高一貫 mode, property 1011 is left out.
                    if (thisID == "1011")
                    {
                        //中高一貫の場合は分野はない
                        continue;
                    }
                }

                //labelStrat
                myLabels[i] = new Label();
                myLabels[i].Name = "myLabel" + i.ToString();
                myLabels[i].Text = "●" + strMemo + "：";
                myLabels[i].AutoSize = true;
                myLabels[i].Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
                myLabels[i].Anchor = AnchorStyles.None;
                myLabels[i].Size = new System.Drawing.Size(70, 12);
                this.flowLayoutPanel1.Controls.Add(myLabels[i]);
                this.flowLayoutPanel1.SetFlowBreak(myLabels[i], false);


                inputMethod = dtbl.Rows[i]["input_method"].ToString();
                // input_method 1 is a text box, 2 a row of checkboxes, 3 a drop-down list and 4 a
                // single checkbox without text.
                if (inputMethod == "1")
                {
                    thisHeight = 12;

                    // ページ and 問題番号 get 70-wide boxes; every other field is 220 wide.
                    switch (property_jpName)
                    {
                        case "ページ":
                            thisWidth = 70;
                            break;
                        case "問題番号":
                            thisWidth = 70;
                            break;
                        default:
                            thisWidth = 220;
                            break;

                    }

                    myTextBoxes[i] = new TextBox();
                    myTextBoxes[i].Tag = thisID;
                    myTextBoxes[i].TabIndex = tabIndex++;
                    myTextBoxes[i].Name = "myTextBox" + i.ToString();
                    myTextBoxes[i].AutoSize = true;
                    if (thisHeight > 12)
                    {
                        myTextBoxes[i].Multiline = true;
                    }
                    myTextBoxes[i].Size = new System.Drawing.Size(thisWidth, thisHeight);
                    myTextBoxes[i].Anchor = AnchorStyles.None;
                    this.flowLayoutPanel1.Controls.Add(myTextBoxes[i]);
                    this.flowLayoutPanel1.SetFlowBreak(myTextBoxes[i], true);
                }


                //チェックボックスコントロール（FlowLayoutPanelに格納
                if (inputMethod == "2")
                {
                    myFlowPanels[i] = new System.Windows.Forms.FlowLayoutPanel();
                    myFlowPanels[i].Name = "myFlowPanel" + i.ToString();
                    myFlowPanels[i].AutoSize = true;
                    myFlowPanels[i].Tag = thisID;
                    myFlowPanels[i].Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
                    myFlowPanels[i].Size = new System.Drawing.Size(160, 12);
                    myFlowPanels[i].Anchor = AnchorStyles.None;


                    inputOption = dtbl.Rows[i]["input_option"].ToString();
                    string[] optionList = inputOption.Split('|');

                    // Each option takes a slot in a 10-wide array, so input_option may hold at
                    // most 10 '|'-separated items. For example, "A|B|C" gives three checkboxes.
                    for (int j = 0; j < optionList.Length; j++)
                    {
                        myChekBoxes[i, j] = new CheckBox();
                        myChekBoxes[i, j].AutoSize = true;
                        myChekBoxes[i, j].Tag = thisID;
                        myChekBoxes[i, j].Name = "myChekBoxes" + i.ToString() + "-" + j.ToString();
                        myChekBoxes[i, j].Size = new System.Drawing.Size(48, 12);
                        myChekBoxes[i, j].TabIndex = tabIndex++;
                        myChekBoxes[i, j].Text = optionList[j];
                        myChekBoxes[i, j].UseVisualStyleBackColor = true;
                        myChekBoxes[i, j].CheckedChanged += new System.EventHandler(myChekBoxes_CheckedChanged);
                        myFlowPanels[i].Controls.Add(myChekBoxes[i, j]);
                    }
                    this.flowLayoutPanel1.Controls.Add(myFlowPanels[i]);
                    this.flowLayoutPanel1.SetFlowBreak(myFlowPanels[i], true);

                }


                //ドロップダウンリストコントロール
                if (inputMethod == "3")
                {
                    myComboBoxes[i] = new ComboBox();
                    myComboBoxes[i].AutoSize = true;
                    myComboBoxes[i].Tag = thisID;
                    myComboBoxes[i].Name = "myComboBoxes" + i.ToString();
                    myComboBoxes[i].Size = new System.Drawing.Size(140, 12);
                    myComboBoxes[i].TabIndex = tabIndex++;
                    myComboBoxes[i].SelectedIndexChanged += new System.EventHandler(myComboBoxes_SelectedIndexChanged);
                    this.flowLayoutPanel1.Controls.Add(myComboBoxes[i]);
                    this.flowLayoutPanel1.SetFlowBreak(myComboBoxes[i], true);

                    //テンプレの分野
                    if (thisID == "1030")
                    {
                        // Property 1030 lists the items directly under "カテゴリ".
                        string[] listBuff1 = GetTreeItems("カテゴリ");
                        myComboBoxes[i].Items.AddRange(listBuff1);

                    }
                    //テンプレの中学１
                    if (thisID == "1017")
                    {
                        string[] listBuff1 = GetTreeItems("カテゴリ\\中1");
                        myComboBoxes[i].Items.AddRange(listBuff1);
                    }

                    //テンプレの中学２
                    if (thisID == "1018")
                    {
                        // The 1018 list follows the first entry of the 1017 list, not the user's
                        // choice. For example, a first entry "X" loads the items under
                        // "カテゴリ\中1\X".
                        ComboBox comboBox1 = GetComboBox("1017");
                        if (comboBox1.Items.Count > 0)//中1のドロップダブン
                        {
                            string parms1 = "カテゴリ\\中1\\" + comboBox1.Items[0].ToString();

                            string[] listBuff1 = GetTreeItems(parms1);
                            myComboBoxes[i].Items.AddRange(listBuff1);
                        }
                    }
                    if (thisID == "1019")
                    {
                        // Property 1019 needs both the 1017 and 1018 lists. If the 1018 list is
                        // empty, nothing is loaded.
                        string parms1 = "カテゴリ\\中1\\";

                        ComboBox comboBox1 = GetComboBox("1017");
                        if (comboBox1.Items.Count > 0)//中1のドロップダブン
                        {
                            parms1 += comboBox1.Items[0].ToString();
                        }
                        ComboBox comboBox2 = GetComboBox("1018");
                        if (comboBox2.Items.Count > 0)//中2のドロップダブン
                        {
                            parms1 = parms1 + "\\" + comboBox2.Items[0].ToString();
                            string[] listBuff1 = GetTreeItems(parms1);
                            myComboBoxes[i].Items.AddRange(listBuff1);
                        }

                    }

                }


                //非表示用対応（internalで使用）
                if (inputMethod == "4")
                {
                    myChekBoxes4[i] = new CheckBox();
                    myChekBoxes4[i].AutoSize = true;
                    myChekBoxes4[i].Tag = thisID;
                    myChekBoxes4[i].Name = "myChekBoxes2" + i.ToString();
                    myChekBoxes4[i].Size = new System.Drawing.Size(48, 12);
                    myChekBoxes4[i].TabIndex = tabIndex++;
                    myChekBoxes4[i].Text = "";
                    myChekBoxes4[i].UseVisualStyleBackColor = true;
                    this.flowLayoutPanel1.Controls.Add(myChekBoxes4[i]);
                    this.flowLayoutPanel1.SetFlowBreak(myChekBoxes4[i], true);
                }

            }

        }
    }
}
