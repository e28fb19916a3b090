/*
 * Saves the active Word document in one of four roles: a print, a question, a template or a
 * name-column file. Prints and questions also get rows in a per-subject SQL Server Compact
 * database, and every role can get PNG page previews. SavePrint and SaveQuestion read their form
 * from the custom task pane whose title they are given. On a duplicate title they delete the old
 * rows and move the old files into TempFolder\BACK, then insert new rows, call SaveAs2 on the
 * active document more than once and finish by rendering previews. A preview is made by copying a
 * .docx, opening the copy hidden, exporting it as XPS and turning each XPS page into a PNG through
 * WPF. State is shared through Globals.ThisAddIn: the document name list, the task panes, the
 * overwrite flags and the DocumentSave_F flag set before saves. Integer results are 0, -1 after
 * database or write failures, or -9 on the early-exit paths described at each method.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Data.SqlServerCe;
using Reg = System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Windows.Xps.Packaging;
using System.Windows.Media;
using System.Windows;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;


using Word = Microsoft.Office.Interop.Word;
using System.Windows.Documents;
using System.Windows.Xps;
using System.Drawing.Printing;
using System.Security.AccessControl;
using MessageBox = System.Windows.Forms.MessageBox;


namespace CalriTix.MyClass
{

    /// <summary>
    /// Holds only static members; per-call values live in locals, and anything shared between calls
    /// lives in Globals.ThisAddIn.
    /// </summary>
    public sealed class ClsWord
    {
        /// <summary>
        /// Booleans are boxed into object fields because the Word interop methods take every
        /// optional argument by ref object. FALSE is passed as the Visible argument of
        /// Documents.Open and as the SaveChanges argument of Close.
        /// </summary>
        private static object TRUE = true;
        private static object FALSE = false;
        /// <summary>
        /// Type.Missing is passed for each optional Word argument so that Word applies its own
        /// default for that position.
        /// </summary>
        private static object MISSING = Type.Missing;
        private static object openFormat = Word.WdOpenFormat.wdOpenFormatDocument;

        /// <summary>
        /// Renders the PNG preview of one section of a question document. It copies fname to a temp
        /// .docx, opens the copy hidden, deletes every section except secno and clears the header
        /// text of that section. It then exports XPS and passes it to SaveXpsPages, which writes
        /// path\idname-N.png. secno is 1-based, as Word's Sections collection is, and the file
        /// fname itself is never opened in Word. Word and XPS errors are swallowed, so a failed
        /// render leaves no PNGs and raises nothing.
        /// </summary>
        public static void CreateQuestionPreview(string fname, string path, string idname, string kyokaID, int secno)
        {
            // Both temp names use the temp folder, the resta_ prefix and a timestamp down to a
            // ten-thousandth of a second, and then differ by extension. Each name reads the clock
            // separately.
            object tmpDocFileName = System.IO.Path.GetTempPath() + "resta_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-ffff ") + ".docx";
            object outDocFileName = System.IO.Path.GetTempPath() + "resta_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-ffff ") + ".xps";
            // Replaces any file already at the temp name. All Word work happens on this copy, so
            // sections can be deleted without touching fname. This copy sits outside the try, so a
            // missing fname throws to the caller.
            System.IO.File.Copy(fname, tmpDocFileName.ToString(), true);

            //変更禁止
            Word.Document doc = null;
            // Any failure in here, including one inside SaveXpsPages, lands in the catch below,
            // which closes the copy without saving if it is still open.
            try
            {
                object format = Word.WdSaveFormat.wdFormatXPS;
                // The twelfth argument of Documents.Open is Visible, so FALSE opens the copy
                // without showing a window.
                doc =
                Globals.ThisAddIn.Application.Documents.Open(
                ref tmpDocFileName, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING,
                ref MISSING, ref MISSING, ref MISSING, ref FALSE, ref MISSING, ref MISSING, ref MISSING, ref MISSING);
                doc.Activate();
                doc.ActiveWindow.View.Type = Word.WdViewType.wdPrintView;

                /*プレビュー用に不要セクションを削除する*/

                try
                {
                    // Walks from the last section down to the first, so deleting section i never
                    // renumbers a section that is still to be visited. Example: with three
                    // sections and secno 2, section 3 is deleted, section 2 keeps its body and
                    // loses its header text, and then section 1 is deleted. An error here stops
                    // the trimming but not the export.
                    for (int i = doc.Sections.Count; i >= 1; i--)
                    {
                        if (i != secno)
                        {
                            object start = Missing.Value;
                            object end = Missing.Value;
                            // Passing Missing for both arguments deletes the whole range of the
                            // section.
                            doc.Sections[i].Range.Delete(ref start, ref end);
                            continue;
                        }
                        // Only the primary header of the kept section is cleared, so the preview
                        // shows the body without that header text.
                        doc.Sections[i].Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text = null;
                    }

                }
                catch { }



                //クローズしないと保存できない？

                doc.SaveAs2(ref outDocFileName, ref format, ref MISSING, ref MISSING, ref MISSING,
        ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING,
        ref MISSING, ref MISSING, ref MISSING, ref MISSING);
                // Marks the copy as unchanged so that the Close with default arguments on the next
                // line does not ask whether to keep the section deletions.
                doc.Saved = true;

                doc.Close(ref MISSING, ref MISSING, ref MISSING);
                // Cleared so that the catch below does not try to close a document that is already
                // closed.
                doc = null;

                // Runs only after Word has closed the document, because SaveXpsPages opens the XPS
                // file itself and reads it.
                SaveXpsPages(outDocFileName, path, idname);
            }
            catch
            {
                // FALSE as SaveChanges discards the trimming, and the temp copy is then deleted
                // below like on the success path.
                if (doc != null)
                    doc.Close(ref FALSE, ref MISSING, ref MISSING);
            }


            // The account is built in Domain\User form for the access rule that AddFileSecurity
            // adds.
            string userName = System.Environment.UserDomainName + "\\" + System.Environment.UserName;
            try
            {
                // Grants the current user full control before each delete. Both deletes share one
                // try, so if deleting the XPS throws, the temp .docx is left in the temp folder.
                AddFileSecurity(outDocFileName.ToString(), userName, FileSystemRights.FullControl, AccessControlType.Allow);
                System.IO.File.Delete(outDocFileName.ToString());
                System.IO.File.Delete(tmpDocFileName.ToString());
            }
            catch
            {
            }


        }

        /// <summary>
        /// Same pipeline as CreateQuestionPreview without the section trimming. It copies fullPath
        /// to a temp .docx, opens it hidden, exports XPS and writes one PNG per page as
        /// outPath\infname-N.png. It is used for print previews, where infname ends in -Prn, and
        /// for template and name-column previews. Word and XPS errors are swallowed, so a failure
        /// partway leaves only the PNGs written before it.
        /// </summary>
        public static void CreatePreview(string fullPath, string outPath, string infname)
        {

            // 一時コピー
            object tmpDocFileName = System.IO.Path.GetTempPath() + "resta_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-ffff ") + ".docx";
            object outDocFileName = System.IO.Path.GetTempPath() + "resta_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-ffff ") + ".xps";
            // fullPath must exist. This copy runs outside any try, so a missing source throws to
            // the caller; SavePrint relies on that to roll back its rows.
            System.IO.File.Copy(fullPath, tmpDocFileName.ToString(), true);

            Word.Document doc = null;
            try
            {
                // 一時Wordファイルを非表示で開く
                object format = Word.WdSaveFormat.wdFormatXPS;
                // Opened with Visible set to FALSE, as in CreateQuestionPreview, so the user never
                // sees the copy.
                doc =
                    Globals.ThisAddIn.Application.Documents.Open(
                    ref tmpDocFileName, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING,
        ref MISSING, ref MISSING, ref MISSING, ref FALSE, ref MISSING, ref MISSING, ref MISSING, ref MISSING);
                doc.Activate();
                doc.ActiveWindow.View.Type = Word.WdViewType.wdPrintView;

                //クローズしないと保存できない？

                doc.SaveAs2(ref outDocFileName, ref format, ref MISSING, ref MISSING, ref MISSING,
        ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING,
        ref MISSING, ref MISSING, ref MISSING, ref MISSING);
                // Marks the copy unchanged so that the following Close does not prompt; the export
                // has already produced the XPS file.
                doc.Saved = true;

                doc.Close(ref MISSING, ref MISSING, ref MISSING);
                // Cleared so the catch does not close the document a second time.
                doc = null;

                // The XPS file is read only after Word has closed the document.
                SaveXpsPages(outDocFileName, outPath, infname);
            }
            catch
            {
                // On failure the copy is closed without saving, and the temp files are still
                // deleted below.
                if (doc != null)
                    doc.Close(ref FALSE, ref MISSING, ref MISSING);
            }

            string userName = System.Environment.UserDomainName + "\\" + System.Environment.UserName;
            try
            {
                // Each delete needs the rights granted first. The temp .docx is deleted only if
                // deleting the XPS did not throw.
                AddFileSecurity(outDocFileName.ToString(), userName, FileSystemRights.FullControl, AccessControlType.Allow);
                System.IO.File.Delete(outDocFileName.ToString());
                System.IO.File.Delete(tmpDocFileName.ToString());
            }
            catch
            {
            }


        }

        //XPSの各ページをPNGで出力する（WPFを使う部分。WPFがない環境では呼び出し元のcatchで終わる）
        private static void SaveXpsPages(object outDocFileName, string outPath, string infname)
        {
            // One variable is reused for every page; each bitmap is saved and disposed before the
            // next page is rendered.
            System.Drawing.Bitmap imageDoc;

            // Opened read-only. The finally block disposes it, so the file lock is released before
            // the caller deletes the XPS.
            System.Windows.Xps.Packaging.XpsDocument xdoc = new XpsDocument(outDocFileName.ToString(), System.IO.FileAccess.Read);
            try
            {
                FixedDocumentSequence fds = xdoc.GetFixedDocumentSequence();
                DocumentReferenceCollection drc = fds.References;

                // Loops over every document reference, but the page count and the pages come from
                // the paginator of the whole sequence. Page numbering starts at 0 for each
                // reference.
                foreach (DocumentReference doref in drc)
                {
                    // The FixedDocument is fetched without forcing a reload, but the pages below
                    // are taken from fds, not from it.
                    FixedDocument fixedDoc = doref.GetDocument(false);
                    int pageCount = fds.DocumentPaginator.PageCount;
                    for (int pageNumber = 0; pageNumber < pageCount; pageNumber++)
                    {
                        // Each paginator page's visual is cast to FixedPage, the type an XPS page
                        // has, so that TranslateBitmap can lay it out at its own size.
                        FixedPage fixedPage = (FixedPage)fds.DocumentPaginator.GetPage(pageNumber).Visual;
                        imageDoc = TranslateBitmap(fixedPage);
                        // Names are zero-based. With outPath C:\p, infname Q1-Que and two pages,
                        // the files are C:\p\Q1-Que-0.png and C:\p\Q1-Que-1.png. Callers delete
                        // older PNGs with the same prefix first, because a render with fewer pages
                        // would otherwise leave higher-numbered files in place.
                        imageDoc.Save(outPath + "\\" + infname + "-" + pageNumber.ToString() + ".png");
                        imageDoc.Dispose();

                    }
                }
            }
            finally
            {
                if (xdoc != null)
                    ((IDisposable)xdoc).Dispose();
            }
        }

        /// <summary>
        /// Rasterizes one fixed page into a GDI+ bitmap. It lays the page out at its own size and
        /// renders it to a 96 dpi RenderTargetBitmap. It then encodes that as PNG in memory and
        /// decodes it back as a System.Drawing.Bitmap. The caller owns the result and must dispose
        /// it.
        /// </summary>
        private static Bitmap TranslateBitmap(FixedPage fixedPage)
        {
            Bitmap PngBitmap = null;

            // Rendering draws the result of layout, so the page is measured, arranged at its own
            // width and height and updated before it is drawn.
            System.Windows.Size sz = new System.Windows.Size(fixedPage.Width, fixedPage.Height);
            fixedPage.Measure(sz);
            fixedPage.Arrange(new Rect(new System.Windows.Point(), sz));
            fixedPage.UpdateLayout();

            BitmapImage bitmapImage = new BitmapImage();

            // At 96 dpi one WPF unit is one pixel, so the bitmap size is the page size with the
            // fraction cut off. For example, an A4 page of about 793.7 by 1122.5 units gives 793
            // by 1122 pixels.
            RenderTargetBitmap rtb = new RenderTargetBitmap((int)sz.Width, (int)sz.Height, 96, 96, PixelFormats.Default);
            rtb.Render(fixedPage);
            // PNG is used as the bridge between WPF and GDI+ because it keeps every pixel of the
            // rendered page.
            BitmapEncoder pngEncoder = new PngBitmapEncoder();
            BitmapFrame bf = BitmapFrame.Create(rtb);
            pngEncoder.Frames.Add(bf);
            MemoryStream ms = new MemoryStream();

            try
            {
                // Rewinding the stream to 0 is needed because Save leaves the position at the end,
                // where the Bitmap constructor would find no image.
                pngEncoder.Save(ms);
                ms.Position = 0;
                // A Bitmap built from a stream needs that stream for its whole life, so a second
                // Bitmap is copied from it. That copy survives the disposal of both the first
                // Bitmap and the memory stream in the finally block.
                using (Bitmap msBitmap = new Bitmap(ms))
                    PngBitmap = new Bitmap(msBitmap);
            }
            finally
            { ms.Dispose(); }

   
            return PngBitmap;

        }


        /// <summary>
        /// 文書名を--新規series_0--で作成する。
        /// </summary>
        public static string GetNewDocumentName(string strBunrui)
        {
            // Finds the highest number after the last underscore among the DocumentsList entries
            // that contain strBunrui, adds one, and registers and returns 新規 + strBunrui + _ +
            // that number. Example: with entries 新規プリント_1 and 新規プリント_3 and strBunrui プリント, the
            // result is 新規プリント_4. With no matching entry the result ends in _1.
            string retDocName = null;

            int intDocNameNo = 0;
            int iMax = 0; //最大No

            foreach (string strDoc in Globals.ThisAddIn.DocumentsList)
            {
                // Contains matches anywhere in the entry, so any entry holding strBunrui as part
                // of a longer name also counts toward the maximum.
                if (strDoc.Contains(strBunrui))
                {
                    try
                    {
                        // With no underscore, LastIndexOf gives -1 and Substring(0) returns the
                        // whole name, which normally fails to parse and is skipped by the catch.
                        int iStart = strDoc.LastIndexOf("_");
                        string strNumber = strDoc.Substring(iStart + 1);
                        intDocNameNo = int.Parse(strNumber);

                        // iMax starts at 0, so zero or negative suffixes never raise it.
                        if (iMax < intDocNameNo)
                        {
                            iMax = intDocNameNo;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            iMax++;
            retDocName = "新規" + strBunrui + "_" + iMax.ToString();
            // The new name is added to the list at once, so a second call made before any document
            // closes gets the next number rather than the same one.
            Globals.ThisAddIn.DocumentsList.Add(retDocName);

            return retDocName;
        }

        /// <summary>
        /// 表示中の文書が当アプリで作成される文書かどうかをチェックする。
        /// </summary>
        /// <param name="strDocName"></param>
        /// <returns></returns>
        public static bool IsMyDocument(string strDocName)
        {
            // Strips the extension at the last dot and looks for the rest in DocumentsList. For
            // example, 新規プリント_4.docx matches the entry 新規プリント_4 made by GetNewDocumentName. A name
            // with no dot makes Substring throw, and that case, like a null name, ends in false.
            bool bRet = false;
            try
            {
                string strSripper = strDocName.Substring(0, strDocName.LastIndexOf("."));

                if (Globals.ThisAddIn.DocumentsList.Contains(strSripper))
                {
                    return true;
                }
            }
            catch
            {
            }
            return bRet;
        }

        /// <summary>
        /// 表示中の文書に対応するPanel名を返す。
        /// Panel名 = "プリント作成_新規プリント_0" or "問題作成_新規問題_0"
        /// </summary>
        /// <param name="strDocName"></param>
        /// <returns></returns>
        public static string GetPanelName(string strDocName)
        {
            // Turns a document name into the task pane title built for it and returns that title
            // only if a pane with it exists. Example: 新規プリント_4.docx is stripped to 新規プリント_4, the
            // number after the last underscore is 4, and the title is プリント作成_4. A name with both
            // keywords is treated as a print, because プリント is tested first.
            string strRet = null;
            string strPanelName = null;

            try
            {
                // A name with no dot throws here, and the catch below turns that into a null
                // result.
                string strSripper = strDocName.Substring(0, strDocName.LastIndexOf("."));
                int ixStart = strSripper.LastIndexOf("_");
                string No = strSripper.Substring(ixStart + 1);

                if (strSripper.Contains("プリント"))
                {
                    strPanelName = "プリント作成_" + No;
                }
                else if (strSripper.Contains("問題"))
                {
                    strPanelName = "問題作成_" + No;
                }

                // Every pane is made visible during the search, not only the matching one. If
                // several panes share the title, the last one wins; null is returned when none
                // matches or when any step throws.
                for (int i = 0; i < Globals.ThisAddIn.CustomTaskPanes.Count; i++)
                {
                    Globals.ThisAddIn.CustomTaskPanes[i].Visible = true;
                    string tmpName = Globals.ThisAddIn.CustomTaskPanes[i].Title;

                    if (tmpName == strPanelName)
                    {
                        strRet = tmpName;
                    }
                }
            }
            catch
            {
            }
            return strRet;

        }

        /// <summary>
        /// 表示中の文書をリストから削除する
        /// </summary>
        /// <param name="strDocName"></param>
        public static void DeleteCustomPanes(string strDocName)
        {
            // Removes the first task pane whose title, with every 作成 removed, equals the document
            // name without its extension and with every 新規 removed. Example: pane プリント作成_4 becomes
            // プリント_4, and document 新規プリント_4.docx becomes プリント_4, so that pane is removed.
            for (int i = 0; i < Globals.ThisAddIn.CustomTaskPanes.Count; )
            {
                try
                {
                    string panelName = Globals.ThisAddIn.CustomTaskPanes[i].Title;
                    panelName = panelName.Replace("作成", "");
                    string tmpDocName = strDocName.Substring(0, strDocName.LastIndexOf("."));
                    tmpDocName = tmpDocName.Replace("新規", "");

                    if (panelName == tmpDocName)
                    {
                        // The method returns right after RemoveAt, so the shifted indexes of the
                        // remaining panes are never visited. i is advanced only at the bottom of
                        // the loop, which also runs after a caught error.
                        Globals.ThisAddIn.CustomTaskPanes.RemoveAt(i);
                        return;
                    }
                }
                catch
                {
                }
                i++;
            }
        }


        public static int SavePrint(string strPanelTitle)
        {
            // Saves the active document as a print. It confirms with the user, reads the form from
            // the pane titled strPanelTitle, copies the subject's database file aside and replaces
            // any print with the same title. It then inserts the prints row and its print_list
            // rows, saves the document three times and renders the preview. Returns 0 on success,
            // -9 when the user answers No or the database copy fails, and -1 when deleting the old
            // print, writing the list or any later step fails.
            int iResult = 0;
            DateTime currentDateTime = DateTime.Now;

            //フォームから各テキストボックスの中身を引き出し、上書き確認後、
            //XMLからファイルの登録先のパスを引き出し、保存
            //カテゴリ、テキストボックスの中身をもとにファイル名の決定

            string tmpMsg = "プリントタイトル、登録先を確認してください。" + '\n' + "よろしいですか？";
            DialogResult result = MessageBox.Show(tmpMsg, "確認",
            MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == System.Windows.Forms.DialogResult.No)
            {
                return -9;
            }

            CalriTix.UserForms.UserControl_MakePrint pObj = null;
            // Every pane is checked. A control of another type makes the cast throw, which is
            // swallowed, and if several panes share the title the last match is used.
            for (int i = 0; i < Globals.ThisAddIn.CustomTaskPanes.Count; i++)
            {
                try
                {
                    if (Globals.ThisAddIn.CustomTaskPanes[i].Title == strPanelTitle)
                    {
                        pObj = (CalriTix.UserForms.UserControl_MakePrint)Globals.ThisAddIn.CustomTaskPanes[i].Control;
                    }
                }
                catch { }
            }
            // When no pane provides a UserControl_MakePrint, nothing below runs and 0 is returned.
            if (pObj != null)
            {
                string tmpFlg = "マイデータ";
                string kyokaID = pObj.GetKyokaID();
                string docTitle = pObj.GetTitle(); //★mカンマは入らないはず★
                // File name of the my_print copy: title, underscore, the creation time as
                // yyyyMMdd-HHmmss, then .docx. Two saves of one title within the same second give
                // the same name.
                string pTitle = docTitle + "_" + currentDateTime.ToString("yyyyMMdd-HHmmss") + ".docx";

                // A fresh id from ClsDB. It is replaced by the old print's id when the title
                // already exists, so replacing a print keeps its id.
                string printID = ClsDB.GetPrintID2(kyokaID, 2);
                // テンプレートIDの取得
                string templateID = ClsDB.GetPTemplateID(kyokaID, pObj.GetTemplate());

                string strPath = ClsDB.GetSettings("RootFolder");
                string strPathKyoka = strPath + "\\" + kyokaID;
                string filePath = strPathKyoka + "\\print_category.xml";

                // カテゴリXMLファイルの読み込み
                ClsXml XMlCategry = new ClsXml(filePath);
                string categryCode = "";
                // The category comes from the add-in's shared PrintCategry value, and an empty
                // string is stored when that value is null.
                if (Globals.ThisAddIn.PrintCategry != null)
                {
                    categryCode = Globals.ThisAddIn.PrintCategry;
                }

                // ディレクトリXMLファイルの読み込み
                filePath = strPathKyoka + "\\print_directory.xml";
                ClsXml XMlDirectory = new ClsXml(filePath);

                // ディレクトリID(コード)の取得
                string strUIDirectryPath = pObj.GetFolder();
                // The pane gives the folder as segments joined by >, so A>B becomes A\B. That form
                // is both the key for the XML lookup under マイプリント and the subfolder used for the
                // first save below.
                strUIDirectryPath = strUIDirectryPath.Replace(">", "\\");
                string DirectryCode = XMlDirectory.GetXmlTagID(strUIDirectryPath, "マイプリント");

                // 名前欄IDの取得
                string nameQuestion = pObj.GetName_Q();
                string strQuestionID = ClsDB.GetPNamesID(kyokaID, nameQuestion);
                string nameAnswer = pObj.GetName_A();
                string strAnswerID = ClsDB.GetPNamesID(kyokaID, nameAnswer);
                string nameCollum = pObj.GetName_C();
                string strCollumID = ClsDB.GetPNamesID(kyokaID, nameCollum);


                //フォームから項目の引き出し
                System.Windows.Forms.DataGridView dtGv = pObj.GetDataGrid();

                // Reset before the duplicate check; it is set to true again only when an existing
                // print is replaced.
                Globals.ThisAddIn.OverWrite_F = false;

                //面倒なのでDB退避
                try
                {
                    // Copies this subject's Repository.sdf to TempFolder\BACK\<kyokaID>, replacing
                    // the previous copy, before any row changes. Creating that folder also creates
                    // TempFolder\BACK, which DeleteWord lists later. Its cleanup deletes only the
                    // top-level files of BACK, so this copy in the subfolder survives.
                    string strDBPath = ClsDB.GetSysavelRoot();
                    string strBackFile = strDBPath + "\\keirinkanHS\\" + kyokaID + "\\Repository.sdf";
                    string strTmpDB = ClsDB.GetSettings("TempFolder") + "\\BACK\\" + kyokaID;
                    string strTmpFile = strTmpDB + "\\Repository.sdf";

                    if (!Directory.Exists(strTmpDB))
                    {
                        Directory.CreateDirectory(strTmpDB);
                    }
                    File.Copy(strBackFile, strTmpFile, true);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("DB退避エラーが発生しました！");
                    // Any failure of the copy stops the save before the database is touched.
                    return -9;
                }

                //プリントのタイトル(内)重複チェック
                string retIsDuplicat = ClsDB.IsPrintTitleDuplicat(kyokaID, docTitle);

                // A non-null result is the file name under which a print with this title is
                // already registered.
                if (retIsDuplicat != null)
                {
                    tmpMsg = "タイトル[" + docTitle + "]は既にファイル名 [" + retIsDuplicat + "]で登録されています。" + '\n' +
                "上書き登録しますか?";

                    result = MessageBox.Show(tmpMsg, "確認",
                    MessageBoxButtons.YesNo);

                    if (result == System.Windows.Forms.DialogResult.No)
                    {
                        return -9;
                    }

                    //重複ファイル名(プリント)の削除処理
                    string retDelPrintID = ClsDB.GetPrintIDFromTitle(kyokaID, docTitle);
                    // The old print's directory code is read before its rows are deleted, because
                    // DeleteWord needs it to find the old my_print file.
                    string retDelDirectryCode = ClsDB.GetPrintDataSetGrid(kyokaID, retDelPrintID).Rows[0]["directory_code"].ToString();
                    int ret = ClsDB.DeletePrint(kyokaID, retDelPrintID);
                    int ret2 = ClsDB.DeletePrintList(kyokaID, retDelPrintID);
                    // Both deletes must return 0; otherwise -1 is returned before any file is
                    // moved or any row is inserted.
                    if (ret != 0 || ret2 != 0)
                    {
                        return -1;
                    }
                    // Moves the old files into TempFolder\BACK and deletes them. DeleteWord shows
                    // its own error messages and never stops the save.
                    DeleteWord(kyokaID, retDelPrintID, retIsDuplicat, retDelDirectryCode);
                    printID = retDelPrintID;

                    //印刷完了時にDB文書ファイルの更新処理を行う

                    Globals.ThisAddIn.OverWrite_F = true;
                    // The replaced print's id is kept in shared state next to OverWrite_F for use
                    // after this method returns.
                    Globals.ThisAddIn.OverWrite_ID = retDelPrintID;
                }

                string strConn = ClsDB.GetConnectStringKyoka(kyokaID);
                // Only the prints insert runs on this connection; the list rows and any rollback
                // go through their own connections.
                using (SqlCeConnection conn = new SqlCeConnection(strConn))
                {
                    try
                    {
                        conn.Open();

                        /// 新規登録
                        string sql = "INSERT INTO prints (id, title, directory_code, category_code, template_id, name_id, name_col_id, name_ans_id, my_flg, created, modified, filename) \r\n"
                            + "                        VALUES (@ID, @TITLE, @DIRECTORY, @CATEGORY, @TEMPLATEID, @NAMEID, @NAMEIDC, @NAMEIDA, @MYFLG, @CREATED, @MODIFIED, @FILENAME)";
                        SqlCeCommand cmd = new SqlCeCommand(sql, conn);

                        var plist = new List<SqlCeParameter>();
                        plist.Add(new SqlCeParameter("@ID", printID));
                        plist.Add(new SqlCeParameter("@TITLE", docTitle));
                        plist.Add(new SqlCeParameter("@DIRECTORY", DirectryCode));
                        plist.Add(new SqlCeParameter("@CATEGORY", categryCode));    //★
                        plist.Add(new SqlCeParameter("@TEMPLATEID", templateID));  //★
                        plist.Add(new SqlCeParameter("@NAMEID", strQuestionID));
                        plist.Add(new SqlCeParameter("@NAMEIDC", strCollumID));
                        plist.Add(new SqlCeParameter("@NAMEIDA", strAnswerID));
                        plist.Add(new SqlCeParameter("@MYFLG", tmpFlg));
                        // Created and modified both take the current time, each read separately.
                        plist.Add(new SqlCeParameter("@CREATED", DateTime.Now));
                        plist.Add(new SqlCeParameter("@MODIFIED", DateTime.Now));
                        plist.Add(new SqlCeParameter("@FILENAME", pTitle));

                        foreach (SqlCeParameter item in plist) cmd.Parameters.Add(item);
                        cmd.ExecuteNonQuery();


                        //プリントリストDB登録

                        if (SavePrintList(dtGv, kyokaID, printID) != 0)
                        {
                            // If any list row fails, DeletePrintData removes the print_list rows
                            // already written and the prints row before -1 is returned.
                            DeletePrintData(kyokaID, printID);
                            return -1;
                        }

                        //文書ファイルの更新
                        //文書ファイルを保存
                        // 変更文書名の取得
                        string oldName = Globals.ThisAddIn.Application.ActiveDocument.Name;

                        // First save: the visible copy under the my_print root, in the folder
                        // chosen in the pane, named pTitle.
                        string path = ClsDB.GetPathName(kyokaID, "my_print", false);
                        path = path + "\\" + strUIDirectryPath + "\\" + pTitle;

                        // Set to true right before each of the three saves below; keep that
                        // pairing when adding or moving a save.
                        Globals.ThisAddIn.DocumentSave_F = true;

                        // Missing for every optional SaveAs2 argument leaves the format and
                        // options to Word's defaults.
                        object Path = path;
                        object Format = Missing.Value;
                        object LockComments = Missing.Value;
                        object Password = Missing.Value;
                        object AddToRecentFiles = Missing.Value;
                        object WritePassword = Missing.Value;
                        object ReadOnlyRecommended = Missing.Value;
                        object EmbedTrueTypeFonts = Missing.Value;
                        object SaveNativePictureFormat = Missing.Value;
                        object SaveFormsData = Missing.Value;
                        object SaveAsAOCELetter = Missing.Value;
                        object Encoding = Missing.Value;
                        object InsertLineBreaks = Missing.Value;
                        object AllowSubstitutions = Missing.Value;
                        object LineEnding = Missing.Value;
                        object AddBiDiMarks = Missing.Value;


                        // After SaveAs2, Word treats the active document as this file, so each
                        // later SaveAs2 moves it to another file again.
                        Globals.ThisAddIn.Application.ActiveDocument.SaveAs2(
                            ref Path, ref Format, ref LockComments, ref Password, ref AddToRecentFiles,
                            ref WritePassword, ref ReadOnlyRecommended, ref EmbedTrueTypeFonts, ref SaveNativePictureFormat,
                            ref SaveFormsData, ref SaveAsAOCELetter, ref Encoding, ref InsertLineBreaks, ref AllowSubstitutions,
                            ref LineEnding, ref AddBiDiMarks);
                        string textPath = ClsDB.GetPathName(kyokaID, "print", true);
                        // Second save: the database copy at <print path>\<third character of the
                        // id>000\<id>.docx. For example, an id P0512 gives folder 5000 and file
                        // 5000\P0512.docx. The id must have at least three characters, or
                        // Substring throws into the catch below.
                        string preDir = printID.Substring(2, 1) + "000";
                        textPath = textPath + "\\" + preDir;

                        if (!Directory.Exists(textPath))
                        {
                            Directory.CreateDirectory(textPath);
                        }

                        // The folder is kept because the preview PNGs go next to the database
                        // copy.
                        string printDir = textPath;
                        textPath = textPath + "\\" + printID + ".docx";

                        /////////////////テキスト部・プレビューファイルの出力

                        object TextPath = textPath;
                        Globals.ThisAddIn.DocumentSave_F = true;
                        Globals.ThisAddIn.Application.ActiveDocument.SaveAs2(
                            ref TextPath, ref Format, ref LockComments, ref Password, ref AddToRecentFiles,
                            ref WritePassword, ref ReadOnlyRecommended, ref EmbedTrueTypeFonts, ref SaveNativePictureFormat,
                            ref SaveFormsData, ref SaveAsAOCELetter, ref Encoding, ref InsertLineBreaks, ref AllowSubstitutions,
                            ref LineEnding, ref AddBiDiMarks);

                        string tmpPath = ClsDB.GetSettings("TempFolder");
                        string tmpFile = tmpPath + "\\" + oldName;
                        object oFile = tmpFile;

                        Globals.ThisAddIn.DocumentSave_F = true;
                        // The third save moves the active document to TempFolder under its old
                        // name, so further edits in Word no longer touch the two saved copies.
                        Globals.ThisAddIn.Application.ActiveDocument.SaveAs2(
                            ref oFile, ref Format, ref LockComments, ref Password, ref AddToRecentFiles,
                            ref WritePassword, ref ReadOnlyRecommended, ref EmbedTrueTypeFonts, ref SaveNativePictureFormat,
                            ref SaveFormsData, ref SaveAsAOCELetter, ref Encoding, ref InsertLineBreaks, ref AllowSubstitutions,
                            ref LineEnding, ref AddBiDiMarks);


                        /////////////★★★印刷ファイルの更新処理はPrintAddinOpen側で行う
                        //印刷用ファイルを削除

                        string printFilename = printID + "-Prn";
                        // Old PNGs for this print are deleted first, because a new render with
                        // fewer pages would leave higher-numbered files from the last render. Each
                        // file is handled in its own try, so one locked file does not stop the
                        // rest.
                        try
                        {
                            string userName = System.Environment.UserDomainName + "\\" + System.Environment.UserName;

                            //一時退避folder内の印刷・プレビューファイルを削除にした
                            string[] fileEntries = Directory.GetFiles(printDir + "\\", printFilename + "-*.png");
                            foreach (string fileName in fileEntries)
                            {
                                // ファイル削除処理
                                try
                                {
                                    AddFileSecurity(fileName, userName, FileSystemRights.FullControl, AccessControlType.Allow);
                                    System.IO.File.Delete(fileName);
                                }
                                catch
                                {
                                }
                            }

                        }
                        catch
                        {
                        }
                        // Renders from the my_print copy at path and writes <printID>-Prn-N.png
                        // into printDir. Word and XPS errors stay inside CreatePreview, but a
                        // missing source throws from its File.Copy into the catch below, which
                        // removes the new rows.
                        CreatePreview(path, printDir, printFilename);

                    }
                    catch (Exception e)
                    {
                        // Any exception after the connection opens is shown, the prints and
                        // print_list rows for printID are removed, and -1 is returned. Files
                        // already saved stay on disk.
                        System.Windows.Forms.MessageBox.Show(e.Message);
                        DeletePrintData(kyokaID, printID);
                        iResult = -1;
                    }
                    finally
                    {
                        if (conn != null)
                        {
                            //切断
                            conn.Close();
                        }
                    }
                }
            }
            // Still 0 when no pane matched, or when every step succeeded.
            return iResult;
        }
        public static int SaveQuestion(string strPanelTitle)
        {

            // Saves the active document as a question. It validates the pane, replaces any
            // question with the same title, writes one property row per filled field and inserts
            // the questions row. It then rebuilds the extraction table, saves the document twice
            // in TempFolder, and writes each section as WordOpenXML with a PNG preview. Returns 0
            // on success, -9 on failed validation or a No answer, and -1 on database failure or
            // when any section step throws.
            int iResult = 0;
            DateTime currentDateTime = DateTime.Now;
            List<string> strXmlAttriValue = new List<string>();
            string attr, val, newjcol;

            //入力チェック
            CalriTix.UserForms.UserControl_MakeQuestion pObj = null;
            // A pane with this title must exist. When none matches, pObj stays null and the next
            // line throws to the caller; there is no try here, so a control of another type also
            // throws from the cast.
            int i = 0;
            for (; i < Globals.ThisAddIn.CustomTaskPanes.Count; i++)
            {
                if (Globals.ThisAddIn.CustomTaskPanes[i].Title == strPanelTitle)
                {
                    pObj = (CalriTix.UserForms.UserControl_MakeQuestion)Globals.ThisAddIn.CustomTaskPanes[i].Control;
                }
            }

            // Any nonzero result of the pane's own input check ends the save with -9, and no
            // message is shown from here.
            int intChk = pObj.NyuryokuCheck();
            if (intChk != 0)
            {
                return -9;
            }

            string tmpFlg = "マイデータ";
            string kyokaID = pObj.GetKyokaID();
            // A fresh id from ClsDB, replaced by the old question's id when the title already
            // exists.
            string questionID = ClsDB.GetMondaiID2(kyokaID, 2);
            string docTitle = pObj.GetTitle();
            if (docTitle.Length == 0)
            {
                MessageBox.Show("タイトルを入力してください！", "確認");
                return -9;
            }

            string category;
            // A throw from GetCategory and an empty string are both reported as no category
            // selected, and both return -9.
            try
            {
                category = pObj.GetCategory();
            }
            catch
            {
                MessageBox.Show("カテゴリを選択してください！", "確認");
                return -9;
            }
            if (category.Length == 0)
            {
                MessageBox.Show("カテゴリを選択してください！", "確認");
                return -9;
            }

            // The file name recorded in the questions row: title, underscore, creation time as
            // yyyyMMdd-HHmmss, then .docx.
            string strFileName = docTitle + "_" + currentDateTime.ToString("yyyyMMdd-HHmmss") + ".docx";

            //フォームからの引き出し
            System.Windows.Forms.FlowLayoutPanel uiPanel = pObj.GetFlowPanel();

            //問題タイトルの重複チェック
            string retIsDuplicat = ClsDB.IsQuestionTitleDuplicat(kyokaID, docTitle);

            // A non-null result is the file name under which a question with this title is already
            // registered.
            if (retIsDuplicat != null)
            {
                string tmpMsg = "タイトル[" + docTitle + "]は既に、" + '\n' +
                                "ファイル名 [" + retIsDuplicat + "]で登録されています。" + '\n' +
                                "上書き登録しますか?";
                DialogResult result = MessageBox.Show(tmpMsg, "確認",
                MessageBoxButtons.YesNo);

                if (result == System.Windows.Forms.DialogResult.No)
                {
                    return -9;
                }

                //重複ファイル名(問題)の削除処理
                string retDelQuestionID = ClsDB.GetQuestionIDFromTitle(kyokaID, docTitle);
                int ret = ClsDB.DeleteQuestion(kyokaID, retDelQuestionID);
                int ret2 = ClsDB.DeleteQuestionList(kyokaID, retDelQuestionID);
                // Both deletes must return 0; otherwise -1 is returned before any file is moved.
                if (ret != 0 || ret2 != 0)
                {
                    return -1;
                }

                //問題文書ファイルを退避してから削除
                try
                {
                    // The old question files sit in <question path>\<third character of the id>000
                    // and match <id>-*, which covers both the section XML files and the PNGs
                    // written further down.
                    string wordFilePath = ClsDB.GetPathName(kyokaID, "question", true);
                    string shufixPath = retDelQuestionID.Substring(2, 1) + "000";
                    wordFilePath = wordFilePath + "\\" + shufixPath;
                    string userName = System.Environment.UserDomainName + "\\" + System.Environment.UserName;
                    string disPath = ClsDB.GetSettings("TempFolder") + "\\BACK";

                    // 退避フォルダの不要ファイルを削除
                    Directory.CreateDirectory(disPath);
                    // Creating BACK is a no-op when it exists. Its top-level files are cleared
                    // before the new copies are made, and files that cannot be deleted are
                    // skipped; subfolders such as the database copies are left alone.
                    string[] bkEntries = Directory.GetFiles(disPath);

                    foreach (string bkName in bkEntries)
                    {
                        try
                        {
                            AddFileSecurity(bkName, userName, FileSystemRights.FullControl, AccessControlType.Allow);
                            System.IO.File.Delete(bkName);
                        }
                        catch
                        {
                        }
                    }

                    string[] fileEntries = Directory.GetFiles(wordFilePath + "\\", retDelQuestionID + "-*");

                    //WindowsXPとWindows7で動作が異なるためユーザーアクセス権限付与処理を追加
                    foreach (string fileName in fileEntries)
                    {
                        try
                        {
                            // Each file is copied into BACK before it is deleted. Copy and delete
                            // share one try, so a file that cannot be copied is not deleted.
                            string sendName = disPath + "\\" + Path.GetFileName(fileName);
                            File.Copy(fileName, sendName, true);
                            AddFileSecurity(fileName, userName, FileSystemRights.FullControl, AccessControlType.Allow);
                            System.IO.File.Delete(fileName);
                        }
                        catch
                        {
                        }
                    }
                }
                catch { }

                // From here on the new rows and files use the old id, and the shared overwrite
                // flags record the replacement.
                questionID = retDelQuestionID;
                Globals.ThisAddIn.OverWrite_F = true;
                Globals.ThisAddIn.OverWrite_ID = retDelQuestionID;
            }

#region DB書込みの準備

            // Collects attribute|value strings from the pane. Each control's Tag holds the
            // attribute name and must be set, or ToString throws to the caller.
            foreach (System.Windows.Forms.Control tmpC in uiPanel.Controls)
            {

                // Controls are matched by the last segment of their full type name, so only
                // controls whose type name is exactly TextBox, ComboBox, FlowLayoutPanel, CheckBox
                // or RadioButton count.
                string tmpCname = tmpC.GetType().ToString();
                tmpCname = tmpCname.Substring(tmpCname.LastIndexOf(".") + 1);
                switch (tmpCname)
                {
                    case "TextBox":
                        System.Windows.Forms.TextBox ttc = (System.Windows.Forms.TextBox)tmpC;
                        attr = ttc.Tag.ToString();
                        val = ttc.Text;
                        // Empty text adds nothing, so an empty field produces no property row.
                        if (val.Length > 0)
                        {
                            newjcol = attr + "|" + val;
                            strXmlAttriValue.Add(newjcol);
                        }
                        break;
                    case "ComboBox":
                        System.Windows.Forms.ComboBox ccb = (System.Windows.Forms.ComboBox)tmpC;
                        attr = ccb.Tag.ToString();
                        val = ccb.Text;
                        if (val.Length > 0)
                        {
                            newjcol = attr + "|" + val;
                            strXmlAttriValue.Add(newjcol);
                        }
                        break;
                    case "FlowLayoutPanel":
                        // Only one level of nesting is read: checked CheckBoxes and RadioButtons
                        // inside a FlowLayoutPanel, each giving its caption as the value.
                        foreach (System.Windows.Forms.Control tmpC2 in tmpC.Controls)
                        {

                            string tmpC2name = tmpC2.GetType().ToString();
                            tmpC2name = tmpC2name.Substring(tmpC2name.LastIndexOf(".") + 1);

                            switch (tmpC2name)
                            {

                                case "CheckBox":
                                    System.Windows.Forms.CheckBox ttc2 = (System.Windows.Forms.CheckBox)tmpC2;
                                    val = ttc2.Text;
                                    attr = ttc2.Tag.ToString();
                                    // Several checked boxes with the same Tag give several pairs
                                    // with the same attribute.
                                    if (ttc2.Checked)
                                    {
                                        newjcol = attr + "|" + val;
                                        strXmlAttriValue.Add(newjcol);
                                    }
                                    break;
                                case "RadioButton":
                                    System.Windows.Forms.RadioButton rrc = (System.Windows.Forms.RadioButton)tmpC2;
                                    val = rrc.Text;
                                    attr = rrc.Tag.ToString();
                                    if (rrc.Checked)
                                    {
                                        newjcol = attr + "|" + val;
                                        strXmlAttriValue.Add(newjcol);
                                    }
                                    break;
                            }
                        }
                        break;
                }

            }



            foreach (string tmpstring in strXmlAttriValue)
            {
                // Splits at the first bar, so a value may itself contain bars: level|A|B gives
                // attribute level and value A|B.
                attr = tmpstring.Substring(0, tmpstring.IndexOf("|"));
                val = tmpstring.Substring(tmpstring.IndexOf("|") + 1);
                // title pairs are skipped, and my_flg only sets the flag stored in the questions
                // row; every other attribute becomes a property row.
                if (attr == "title")  //titleForTree
                {
                }
                else if (attr == "my_flg")
                {
                    // Any my_flg value other than マイデータ is stored as 収録データ.
                    if (val == "マイデータ")
                    {
                        tmpFlg = "マイデータ";
                    }
                    else
                    {
                        tmpFlg = "収録データ";//
                    }
                }
                else
                {
                    // Property rows are written before the questions row exists. On the first
                    // failure, DeleteQuestionData removes every property_values row for this id,
                    // including those written earlier in this loop.
                    iResult = ClsDB.PropertySave(kyokaID, questionID, attr, val);
                    if (iResult != 0)
                    {
                        DeleteQuestionData(kyokaID, questionID);
                        return -1;
                    }
                }
            }

#endregion

            // ////////////DB操作

                string strConn = ClsDB.GetConnectStringKyoka(kyokaID);
                // Only SqlCeException is caught here; after it, the property rows and any
                // questions row for this id are removed and -1 is returned.
                using (SqlCeConnection conn = new SqlCeConnection(strConn))
                {
                    try
                    {
                        conn.Open();

                        /// 新規登録
                        string sql = "INSERT INTO questions (id, title, category_code, my_flg, created, modified, filename, uppdate) \r\n"
                            + "                        VALUES (@ID, @TITLE, @CATEGORY, @MYFLG, @CREATED, @MODIFIED, @FILENAME, @UPPDATE)";
                        SqlCeCommand cmd = new SqlCeCommand(sql, conn);

                        var plist = new List<SqlCeParameter>();
                        plist.Add(new SqlCeParameter("@ID", questionID));
                        plist.Add(new SqlCeParameter("@TITLE", docTitle));
                        plist.Add(new SqlCeParameter("@CATEGORY", category));
                        plist.Add(new SqlCeParameter("@MYFLG", tmpFlg));
                        plist.Add(new SqlCeParameter("@CREATED", DateTime.Now));
                        plist.Add(new SqlCeParameter("@MODIFIED", DateTime.Now));
                        plist.Add(new SqlCeParameter("@FILENAME", strFileName));

                        // @UPPDATE is always 1 for a question saved here.
                        int intUppdate = 1;
                        plist.Add(new SqlCeParameter("@UPPDATE", intUppdate));
                        foreach (SqlCeParameter item in plist) cmd.Parameters.Add(item);
                        cmd.ExecuteNonQuery();

                    }
                    catch (SqlCeException  e)
                    {
                        DeleteQuestionData(kyokaID, questionID);
                        System.Windows.Forms.MessageBox.Show(e.Message);
                        return -1;
                    }
                    finally
                    {
                        if (conn != null)
                        {
                            //切断
                            conn.Close();
                        }
                    }
                }
            //問題抽出データベースに転送

            if (kyokaID != "")
            {
                // Runs only when the subject id is not empty. A nonzero result returns -1, and the
                // rows inserted above stay in place.
                int iRet = ClsDB.UppdateGridTbl(kyokaID, questionID);
                if (iRet != 0)
                {
                    System.Windows.Forms.MessageBox.Show("DB再構築時にエラーが発生しました！");
                    return -1;
                }
            }
            //問題文書作成・保存処理

            //文書ファイルの更新
            //ファイルの保存
            string oldName = Globals.ThisAddIn.Application.ActiveDocument.Name;

            //問題文書ファイル保存先
            string tempPath = ClsDB.GetPathName(kyokaID, "question", true);     // pattern
            // Same folder rule as for prints: the third character of the id followed by 000.
            string preDir = questionID.Substring(2, 1) + "000";
            tempPath = tempPath + "\\" + preDir;

            if (!Directory.Exists(tempPath))
            {
                // フォルダがなければ作成する
                Directory.CreateDirectory(tempPath);
            }
            //問題及び解答解説書き込み文書ファイル
            string tmpPath = ClsDB.GetSettings("TempFolder");
            // First save: TempFolder\<questionID>.docx, the file the section previews are cut from
            // below.
            string tmpFile = tmpPath + "\\" + questionID + ".docx";
            object oFile = tmpFile;
            object Format = Missing.Value;
            object LockComments = Missing.Value;
            object Password = Missing.Value;
            object AddToRecentFiles = Missing.Value;
            object WritePassword = Missing.Value;
            object ReadOnlyRecommended = Missing.Value;
            object EmbedTrueTypeFonts = Missing.Value;
            object SaveNativePictureFormat = Missing.Value;
            object SaveFormsData = Missing.Value;
            object SaveAsAOCELetter = Missing.Value;
            object Encoding = Missing.Value;
            object InsertLineBreaks = Missing.Value;
            object AllowSubstitutions = Missing.Value;
            object LineEnding = Missing.Value;
            object AddBiDiMarks = Missing.Value;

            // Set to true right before each SaveAs2 in this method.
            Globals.ThisAddIn.DocumentSave_F = true;
            Globals.ThisAddIn.Application.ActiveDocument.SaveAs2(
                ref oFile, ref Format, ref LockComments, ref Password, ref AddToRecentFiles,
                ref WritePassword, ref ReadOnlyRecommended, ref EmbedTrueTypeFonts, ref SaveNativePictureFormat,
                ref SaveFormsData, ref SaveAsAOCELetter, ref Encoding, ref InsertLineBreaks, ref AllowSubstitutions,
                ref LineEnding, ref AddBiDiMarks);

            //クリアしないので所定フォルダーに保存してからクリアするか、
            //または保存せずにクリアするか(操作操作と時間効果の点では変わらない)

            string tmpFilePath = tmpPath + "\\" + oldName;
            object oTmpFile = tmpFilePath;

            Globals.ThisAddIn.DocumentSave_F = true;
            // The second save moves the active document to TempFolder under its old name. The
            // first copy is left as it was, and the previews read from that copy.
            Globals.ThisAddIn.Application.ActiveDocument.SaveAs2(
                ref oTmpFile, ref Format, ref LockComments, ref Password, ref AddToRecentFiles,
                ref WritePassword, ref ReadOnlyRecommended, ref EmbedTrueTypeFonts, ref SaveNativePictureFormat,
                ref SaveFormsData, ref SaveAsAOCELetter, ref Encoding, ref InsertLineBreaks, ref AllowSubstitutions,
                ref LineEnding, ref AddBiDiMarks);

            // Sections are numbered from 1. Each one is written as WordOpenXML and rendered
            // separately, and an error in one section shows a message, sets -1 and moves on to the
            // next.
            Word.Document doc = Globals.ThisAddIn.Application.ActiveDocument;
            for (i = 1; i <= doc.Sections.Count; i++)
            {
                try
                {
                    // WordOpenXML gives the section's content as a flat OPC XML package, which is
                    // what the .xml file receives.
                    string setsText = doc.Sections[i].Range.WordOpenXML;

                    // Suffix by section number: 1 is Que; 2 is Col for the subject id Science and
                    // Ans otherwise; 3 is Ans; any later section is XXX. Example: a non-Science
                    // document with two sections gives <id>-Que and <id>-Ans.
                    switch (i)
                    {
                        case 1:
                            tmpFlg = "Que";
                            break;
                        case 2:
                            if (kyokaID == "Science")
                            {
                                tmpFlg = "Col";
                            }
                            else
                            {
                                tmpFlg = "Ans";
                            }
                            break;
                        case 3:
                            tmpFlg = "Ans";
                            break;
                        default:
                            tmpFlg = "XXX";
                            break;
                    }
                    // The XML files go into the same numbered folder as the old files that were
                    // moved to BACK.
                    string setsPath = tempPath;
                    //問題

                    setsPath = setsPath + "\\" + questionID + "-" + tmpFlg + ".xml";

                    /////////////テキスト部・プレビューファイルの出力

                    //空文書以外保存
                    if (doc.Sections[i].Range.Text.Length > 5)
                    {
                        // Only sections whose text is longer than five characters get an XML file,
                        // but every section still gets a preview. The writer replaces any existing
                        // file of that name.
                        StreamWriter strmW = new StreamWriter(setsPath, false);
                        strmW.Write(setsText);
                        strmW.Close();
                    }

                    //プレビュー用の印刷/準備ファイル名作成
                    string printFilename = questionID + "-" + tmpFlg;
                    // PNGs named <id>-<suffix>-*.png are removed before CreateQuestionPreview
                    // renders section i of the first saved copy into tempPath under the same
                    // prefix.
                    try
                    {
                        // //★★ボトルネック

                        string userName = System.Environment.UserDomainName + "\\" + System.Environment.UserName;
                        string[] fileEntries = Directory.GetFiles(tempPath + "\\", printFilename + "-*.png");
                        
                        // ファイル削除処理
                        //WindowsXPとWindows7で動作が異なるためユーザーアクセス権限付与処理を追加
                        foreach (string fileName in fileEntries)
                        {
                            string checkName = fileName;

                            try
                            {
                                AddFileSecurity(checkName, userName, FileSystemRights.FullControl, AccessControlType.Allow);
                                System.IO.File.Delete(checkName);
                            }
                            catch
                            {
                                // A file that cannot be deleted is skipped, and the new render
                                // writes over the names it reuses.
                                continue;
                            }
                        }

                    }
                    catch
                    {
                    }
                    //*-0.png等を作成
                    CreateQuestionPreview(tmpFile, tempPath, printFilename, kyokaID, i);
                }
                catch (Exception e1)
                {
                    // Errors from this section, including a missing temp copy thrown by
                    // CreateQuestionPreview, are shown here and do not stop later sections.
                    System.Windows.Forms.MessageBox.Show(e1.Message);
                    iResult = -1;
                }
            }

            // -1 if any section failed, otherwise the 0 left by the property loop.
            return iResult;
        }

        public static int SaveTemplate()
        {
            // Saves the active document as a template (書式) file. With OldWordName set, Yes
            // overwrites that file and returns -9. No then asks whether to save under a new name
            // taken from Form_InputTitleName, saving to
            // <RootFolder>\<subject>\templates\<name>.docx, rendering a preview and adding it to
            // the settings grid. With no OldWordName, a new file is saved the same way but without
            // a preview, and the active document is closed.
            int iResult = 0;
            string strMsg;
            DialogResult result;


            // 上書きか、新規作成かを判別する
            if (Globals.ThisAddIn.OldWordName != null)
            {
                // 編集後のファイルを保存する
                strMsg = "書式[" + Globals.ThisAddIn.OldTitleName + "]に上書きしますか？";
                // Yes overwrites the file the template was opened from; No falls through to the
                // save-under-a-new-name question.
                result = MessageBox.Show(strMsg, "", MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    // 上書き
                    object fileName = Globals.ThisAddIn.OldWordName;
                    object Format = Missing.Value;
                    object LockComments = Missing.Value;
                    object Password = Missing.Value;
                    object AddToRecentFiles = Missing.Value;
                    object WritePassword = Missing.Value;
                    object ReadOnlyRecommended = Missing.Value;
                    object EmbedTrueTypeFonts = Missing.Value;
                    object SaveNativePictureFormat = Missing.Value;
                    object SaveFormsData = Missing.Value;
                    object SaveAsAOCELetter = Missing.Value;
                    object Encoding = Missing.Value;
                    object InsertLineBreaks = Missing.Value;
                    object AllowSubstitutions = Missing.Value;
                    object LineEnding = Missing.Value;
                    object AddBiDiMarks = Missing.Value;

                    // アクティブな文書を別名のファイルとして保存する  
                    Globals.ThisAddIn.Application.ActiveDocument.SaveAs2(
                        ref fileName, ref Format, ref LockComments, ref Password, ref AddToRecentFiles,
                        ref WritePassword, ref ReadOnlyRecommended, ref EmbedTrueTypeFonts, ref SaveNativePictureFormat,
                        ref SaveFormsData, ref SaveAsAOCELetter, ref Encoding, ref InsertLineBreaks, ref AllowSubstitutions,
                        ref LineEnding, ref AddBiDiMarks);
                    
                    //元々の設定で空の文書も作っておかないと、編集が保存された扱いにならない
                    if(Globals.ThisAddIn.Application.Documents.Count == 1)
                    {
                        // Adds a blank document when only one document is open.
                        object template = System.Reflection.Missing.Value;
                        object newTemplate = System.Reflection.Missing.Value;
                        object documentType = System.Reflection.Missing.Value;
                        object visible = System.Reflection.Missing.Value;
                        Globals.ThisAddIn.Application.Documents.Add(ref template, ref newTemplate, ref documentType, ref visible);
                    }

                    // The settings form is restored and brought forward on every path except the
                    // success of the save-as path, which does the same before its blank-document
                    // check.
                    Globals.ThisAddIn.formSettings.WindowState = System.Windows.Forms.FormWindowState.Normal;
                    Globals.ThisAddIn.formSettings.BringToFront();
                    // Returns -9 even though the file was saved.
                    return -9;

                }
                else // 別名保存
                {
                    strMsg = "別名で保存しますか？";
                    result = MessageBox.Show(strMsg, "", MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {

                        // Tells the shared name dialog which kind of name it is asking for; the
                        // chosen name is read back from NamesTitle.
                        Globals.ThisAddIn.NamesTitleShurui = "書式";
                        CalriTix.UserForms.Form_InputTitleName naIn = new CalriTix.UserForms.Form_InputTitleName();
                        DialogResult btnClickData = naIn.ShowDialog();

                        // Cancel returns -9 without saving.
                        if (btnClickData == DialogResult.Cancel)
                        {
                            Globals.ThisAddIn.formSettings.WindowState = System.Windows.Forms.FormWindowState.Normal;
                            Globals.ThisAddIn.formSettings.BringToFront();
                            return -9;
                        }

                        string strPath = ClsDB.GetSettings("RootFolder");
                        string kyokaID = ClsDB.GetKyokaID();
                        string wordFileName = Globals.ThisAddIn.NamesTitle + ".docx";
                        // With name A and subject id S, the file is
                        // <RootFolder>\S\templates\A.docx.
                        string fileName = strPath + "\\" + kyokaID + "\\templates\\" + wordFileName;

                        object fName = fileName;
                        object Format = Missing.Value;
                        object LockComments = Missing.Value;
                        object Password = Missing.Value;
                        object AddToRecentFiles = Missing.Value;
                        object WritePassword = Missing.Value;
                        object ReadOnlyRecommended = Missing.Value;
                        object EmbedTrueTypeFonts = Missing.Value;
                        object SaveNativePictureFormat = Missing.Value;
                        object SaveFormsData = Missing.Value;
                        object SaveAsAOCELetter = Missing.Value;
                        object Encoding = Missing.Value;
                        object InsertLineBreaks = Missing.Value;
                        object AllowSubstitutions = Missing.Value;
                        object LineEnding = Missing.Value;
                        object AddBiDiMarks = Missing.Value;

                        //保存
                        Globals.ThisAddIn.DocumentSave_F = true;
                        Globals.ThisAddIn.Application.ActiveDocument.SaveAs2(
                            ref fName, ref Format, ref LockComments, ref Password, ref AddToRecentFiles,
                            ref WritePassword, ref ReadOnlyRecommended, ref EmbedTrueTypeFonts, ref SaveNativePictureFormat,
                            ref SaveFormsData, ref SaveAsAOCELetter, ref Encoding, ref InsertLineBreaks, ref AllowSubstitutions,
                            ref LineEnding, ref AddBiDiMarks);


                        //プレビューファイルの保存先PATH
                        string outPath = strPath + "\\" + kyokaID + "\\templates";

                        // Preview PNGs are written next to the template as <name>-N.png; PNGs left
                        // by an earlier, longer template of the same name are not removed first.
                        CreatePreview(fileName, outPath, Globals.ThisAddIn.NamesTitle);


                        // The new name and path are passed to the settings form's first grid.
                        Globals.ThisAddIn.formSettings.SetGridView1(Globals.ThisAddIn.NamesTitle, fileName);
                        Globals.ThisAddIn.formSettings.WindowState = System.Windows.Forms.FormWindowState.Normal;
                        Globals.ThisAddIn.formSettings.BringToFront();

                        if (Globals.ThisAddIn.Application.Documents.Count == 1)
                        {
                            object template = System.Reflection.Missing.Value;
                            object newTemplate = System.Reflection.Missing.Value;
                            object documentType = System.Reflection.Missing.Value;
                            object visible = System.Reflection.Missing.Value;

                            Globals.ThisAddIn.Application.Documents.Add(ref template, ref newTemplate, ref documentType, ref visible);
                        }



                    }
                    else
                    {
                        Globals.ThisAddIn.formSettings.WindowState = System.Windows.Forms.FormWindowState.Normal;
                        Globals.ThisAddIn.formSettings.BringToFront();
                        return -9;
                    }
                }
            }
            else // 新規にファイルを作成する
            {
                // New template: the name is asked first, and Cancel returns -9 after restoring the
                // settings form.
                Globals.ThisAddIn.NamesTitleShurui = "書式";
                CalriTix.UserForms.Form_InputTitleName naIn = new CalriTix.UserForms.Form_InputTitleName();
                result = naIn.ShowDialog();

                if (result == DialogResult.Cancel)
                {
                    Globals.ThisAddIn.formSettings.WindowState = System.Windows.Forms.FormWindowState.Normal;
                    Globals.ThisAddIn.formSettings.BringToFront();
                    return -9;
                }

                string strPath = ClsDB.GetSettings("RootFolder");
                string kyokaID = ClsDB.GetKyokaID();
                string wordFileName = Globals.ThisAddIn.NamesTitle + ".docx";
                // Same path rule as the save-as branch:
                // <RootFolder>\<subject>\templates\<name>.docx.
                string fileName = strPath + "\\" + kyokaID + "\\templates\\" + wordFileName;

                object fName = fileName;
                object Format = Missing.Value;
                object LockComments = Missing.Value;
                object Password = Missing.Value;
                object AddToRecentFiles = Missing.Value;
                object WritePassword = Missing.Value;
                object ReadOnlyRecommended = Missing.Value;
                object EmbedTrueTypeFonts = Missing.Value;
                object SaveNativePictureFormat = Missing.Value;
                object SaveFormsData = Missing.Value;
                object SaveAsAOCELetter = Missing.Value;
                object Encoding = Missing.Value;
                object InsertLineBreaks = Missing.Value;
                object AllowSubstitutions = Missing.Value;
                object LineEnding = Missing.Value;
                object AddBiDiMarks = Missing.Value;

                //保存
                Globals.ThisAddIn.DocumentSave_F = true;
                // After this save the active document is closed, cast to Word._Document because
                // Close is ambiguous on Word.Document between the method and the Close event.
                Globals.ThisAddIn.Application.ActiveDocument.SaveAs2(
                    ref fName, ref Format, ref LockComments, ref Password, ref AddToRecentFiles,
                    ref WritePassword, ref ReadOnlyRecommended, ref EmbedTrueTypeFonts, ref SaveNativePictureFormat,
                    ref SaveFormsData, ref SaveAsAOCELetter, ref Encoding, ref InsertLineBreaks, ref AllowSubstitutions,
                    ref LineEnding, ref AddBiDiMarks);

                ((Word._Document)Globals.ThisAddIn.Application.ActiveDocument).Close();

                // The count check below then adds a blank document when exactly one document is
                // left open.
                Globals.ThisAddIn.formSettings.SetGridView1(Globals.ThisAddIn.NamesTitle, fileName);
                Globals.ThisAddIn.formSettings.WindowState = System.Windows.Forms.FormWindowState.Normal;
                Globals.ThisAddIn.formSettings.BringToFront();

                //NameタイトルDB登録は行うが、Searchタブへの登録は行わない。
                if (Globals.ThisAddIn.Application.Documents.Count == 1)
                {
                    object template = System.Reflection.Missing.Value;
                    object newTemplate = System.Reflection.Missing.Value;
                    object documentType = System.Reflection.Missing.Value;
                    object visible = System.Reflection.Missing.Value;
                    Globals.ThisAddIn.Application.Documents.Add(ref template, ref newTemplate, ref documentType, ref visible);
                }
            }

            // Reached only by the save-as and new-file paths, which return 0.
            return iResult;
        }
        public static int SaveNameColumn()
        {
            // Same flow as SaveTemplate for name-column (名前欄) files in the names folder, with
            // three differences: every path that saves renders a preview, the grid update goes to
            // SetGridView2, and cancelling the name dialog for a new file returns -9 without
            // restoring the settings form. The method ends by adding a blank document when none is
            // open.
            int iResult = 0;
            string strMsg;
            DialogResult result;


            // 上書きか、新規作成かを判別する
            if (Globals.ThisAddIn.OldWordName != null)
            {
                // 編集後のファイルを保存する
                strMsg = "タイトル・名前欄 [" + Globals.ThisAddIn.OldTitleName + "]に上書きしますか？";
                // Yes overwrites the file the name column was opened from; No falls through to the
                // save-under-a-new-name question.
                result = MessageBox.Show(strMsg, "", MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    // 上書き
                    object fileName = Globals.ThisAddIn.OldWordName;
                    object Format = Missing.Value;
                    object LockComments = Missing.Value;
                    object Password = Missing.Value;
                    object AddToRecentFiles = Missing.Value;
                    object WritePassword = Missing.Value;
                    object ReadOnlyRecommended = Missing.Value;
                    object EmbedTrueTypeFonts = Missing.Value;
                    object SaveNativePictureFormat = Missing.Value;
                    object SaveFormsData = Missing.Value;
                    object SaveAsAOCELetter = Missing.Value;
                    object Encoding = Missing.Value;
                    object InsertLineBreaks = Missing.Value;
                    object AllowSubstitutions = Missing.Value;
                    object LineEnding = Missing.Value;
                    object AddBiDiMarks = Missing.Value;

                    // アクティブな文書を別名のファイルとして保存する  
                    Globals.ThisAddIn.Application.ActiveDocument.SaveAs2(
                        ref fileName, ref Format, ref LockComments, ref Password, ref AddToRecentFiles,
                        ref WritePassword, ref ReadOnlyRecommended, ref EmbedTrueTypeFonts, ref SaveNativePictureFormat,
                        ref SaveFormsData, ref SaveAsAOCELetter, ref Encoding, ref InsertLineBreaks, ref AllowSubstitutions,
                        ref LineEnding, ref AddBiDiMarks);

                    string kyokaid = ClsDB.GetKyokaID();
                    string strPath = ClsDB.GetSettings("RootFolder");

                    //プレビューファイルの保存先PATH
                    string outPath = strPath + "\\" + kyokaid + "\\names";
                    // The overwrite preview uses the existing file name without its extension, so
                    // the PNG names match those made when the file was first saved.
                    string infname = System.IO.Path.GetFileNameWithoutExtension(Globals.ThisAddIn.OldWordName);

                    // Rendered from the file just written, so the preview shows the edited
                    // content.
                    CreatePreview(Globals.ThisAddIn.OldWordName, outPath, infname);

                    //空の文書
                    if (Globals.ThisAddIn.Application.Documents.Count == 1)
                    {
                        object template = System.Reflection.Missing.Value;
                        object newTemplate = System.Reflection.Missing.Value;
                        object documentType = System.Reflection.Missing.Value;
                        object visible = System.Reflection.Missing.Value;
                        Globals.ThisAddIn.Application.Documents.Add(ref template, ref newTemplate, ref documentType, ref visible);
                    }

                    Globals.ThisAddIn.formSettings.WindowState = System.Windows.Forms.FormWindowState.Normal;
                    Globals.ThisAddIn.formSettings.BringToFront();
                    // Returns -9 even though the file was saved and previewed.
                    return -9;
                }
                else // 別名保存
                {
                    strMsg = "別名で保存しますか？";
                    result = MessageBox.Show(strMsg, "", MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {

                        // Tells the shared name dialog it is asking for a name-column name; the
                        // result comes back in NamesTitle.
                        Globals.ThisAddIn.NamesTitleShurui = "名前欄";
                        CalriTix.UserForms.Form_InputTitleName naIn = new CalriTix.UserForms.Form_InputTitleName();
                        DialogResult btnClickData = naIn.ShowDialog();

                        if (btnClickData == DialogResult.Cancel)
                        {
                            Globals.ThisAddIn.formSettings.WindowState = System.Windows.Forms.FormWindowState.Normal;
                            Globals.ThisAddIn.formSettings.BringToFront();
                            return -9;
                        }

                        // The new file goes to <RootFolder>\<subject>\names\<name>.docx.
                        string strPath = ClsDB.GetSettings("RootFolder");
                        string kyokaID = ClsDB.GetKyokaID();
                        string wordFileName = Globals.ThisAddIn.NamesTitle + ".docx";
                        string fileName = strPath + "\\" + kyokaID + "\\names\\" + wordFileName;

                        object fName = fileName;
                        object Format = Missing.Value;
                        object LockComments = Missing.Value;
                        object Password = Missing.Value;
                        object AddToRecentFiles = Missing.Value;
                        object WritePassword = Missing.Value;
                        object ReadOnlyRecommended = Missing.Value;
                        object EmbedTrueTypeFonts = Missing.Value;
                        object SaveNativePictureFormat = Missing.Value;
                        object SaveFormsData = Missing.Value;
                        object SaveAsAOCELetter = Missing.Value;
                        object Encoding = Missing.Value;
                        object InsertLineBreaks = Missing.Value;
                        object AllowSubstitutions = Missing.Value;
                        object LineEnding = Missing.Value;
                        object AddBiDiMarks = Missing.Value;

                        //保存
                        Globals.ThisAddIn.DocumentSave_F = true;
                        Globals.ThisAddIn.Application.ActiveDocument.SaveAs2(
                            ref fName, ref Format, ref LockComments, ref Password, ref AddToRecentFiles,
                            ref WritePassword, ref ReadOnlyRecommended, ref EmbedTrueTypeFonts, ref SaveNativePictureFormat,
                            ref SaveFormsData, ref SaveAsAOCELetter, ref Encoding, ref InsertLineBreaks, ref AllowSubstitutions,
                            ref LineEnding, ref AddBiDiMarks);


                        //プレビューファイルの保存先PATH
                        string outPath = strPath + "\\" + kyokaID + "\\names";

                        // Previews are written into the names folder as <name>-N.png.
                        CreatePreview(fileName, outPath, Globals.ThisAddIn.NamesTitle);

                        // The new entry goes to the settings form's second grid.
                        Globals.ThisAddIn.formSettings.SetGridView2(Globals.ThisAddIn.NamesTitle, fileName);
                        Globals.ThisAddIn.formSettings.WindowState = System.Windows.Forms.FormWindowState.Normal;
                        Globals.ThisAddIn.formSettings.BringToFront();

                        if (Globals.ThisAddIn.Application.Documents.Count == 1)
                        {
                            object template = System.Reflection.Missing.Value;
                            object newTemplate = System.Reflection.Missing.Value;
                            object documentType = System.Reflection.Missing.Value;
                            object visible = System.Reflection.Missing.Value;

                            Globals.ThisAddIn.Application.Documents.Add(ref template, ref newTemplate, ref documentType, ref visible);
                        }



                    }
                    else
                    {
                        Globals.ThisAddIn.formSettings.WindowState = System.Windows.Forms.FormWindowState.Normal;
                        Globals.ThisAddIn.formSettings.BringToFront();
                        return -9;
                    }
                }
            }
            else // 新規にファイルを作成する
            {
                // New name column: Cancel returns -9 straight away, leaving the settings form as
                // it is.
                Globals.ThisAddIn.NamesTitleShurui = "名前欄";
                CalriTix.UserForms.Form_InputTitleName naIn = new CalriTix.UserForms.Form_InputTitleName();
                result = naIn.ShowDialog();

                if (result == DialogResult.Cancel)
                {
                    return -9;
                }

                string strPath = ClsDB.GetSettings("RootFolder");
                string kyokaID = ClsDB.GetKyokaID();
                string wordFileName = Globals.ThisAddIn.NamesTitle + ".docx";
                string fileName = strPath + "\\" + kyokaID + "\\names\\" + wordFileName;

                object fName = fileName;
                object Format = Missing.Value;
                object LockComments = Missing.Value;
                object Password = Missing.Value;
                object AddToRecentFiles = Missing.Value;
                object WritePassword = Missing.Value;
                object ReadOnlyRecommended = Missing.Value;
                object EmbedTrueTypeFonts = Missing.Value;
                object SaveNativePictureFormat = Missing.Value;
                object SaveFormsData = Missing.Value;
                object SaveAsAOCELetter = Missing.Value;
                object Encoding = Missing.Value;
                object InsertLineBreaks = Missing.Value;
                object AllowSubstitutions = Missing.Value;
                object LineEnding = Missing.Value;
                object AddBiDiMarks = Missing.Value;

                //保存
                Globals.ThisAddIn.DocumentSave_F = true;
                Globals.ThisAddIn.Application.ActiveDocument.SaveAs2(
                    ref fName, ref Format, ref LockComments, ref Password, ref AddToRecentFiles,
                    ref WritePassword, ref ReadOnlyRecommended, ref EmbedTrueTypeFonts, ref SaveNativePictureFormat,
                    ref SaveFormsData, ref SaveAsAOCELetter, ref Encoding, ref InsertLineBreaks, ref AllowSubstitutions,
                    ref LineEnding, ref AddBiDiMarks);

                //プレビューファイルの保存先PATH
                string outPath = strPath + "\\" + kyokaID + "\\names";

                // Unlike a new template, a new name column is previewed and its document is left
                // open.
                CreatePreview(fileName, outPath, Globals.ThisAddIn.NamesTitle);

                Globals.ThisAddIn.formSettings.SetGridView2(Globals.ThisAddIn.NamesTitle, fileName);
                Globals.ThisAddIn.formSettings.WindowState = System.Windows.Forms.FormWindowState.Normal;
                Globals.ThisAddIn.formSettings.BringToFront();
            }

            // Only the save-as and new-file paths reach this check, because the other paths return
            // earlier.
            if (Globals.ThisAddIn.Application.Documents.Count == 0)
            {
                object template = System.Reflection.Missing.Value;
                object newTemplate = System.Reflection.Missing.Value;
                object documentType = System.Reflection.Missing.Value;
                object visible = System.Reflection.Missing.Value;

                Globals.ThisAddIn.Application.Documents.Add(ref template, ref newTemplate, ref documentType, ref visible);
            }

            return iResult;
        }

        /// <summary>
        /// 画面から取得した印刷の構成情報をデータベースに書き込む
        /// </summary>
        /// <param name="dgv">設問一覧</param>
        /// <param name="strKyokaID">教科ID</param>
        /// <param name="printID">印刷ID</param>
        /// <returns>0:書込み成功、0以外：書込み失敗</returns>
        private static int SavePrintList(DataGridView dgv, string strKyokaID, string printID)
        {
            // Writes one print_list row per grid row, in grid order, with positions starting at 1.
            // It stops at the first nonzero ClsDB result and returns it. The last grid row is left
            // out; for example, RowCount 4 writes rows 0 to 2 as positions 1 to 3. Each written
            // row's Column_ID cell must hold a value, or ToString throws to the caller.
            int Rc = 0;
            // A grid with RowCount 0 gives -1 here, the loop does not run, and 0 is returned.
            int rowCount = dgv.RowCount - 1; //★センテイ行最後削除必要
            string QuestionID;
            int i;

            for (i = 0; i < rowCount; i++)
            {
                QuestionID = dgv.Rows[i].Cells["Column_ID"].Value.ToString();
                // The position is i + 1, so list positions run 1, 2, 3 in the order the rows
                // appear in the grid.
                Rc = ClsDB.WritePrintList(strKyokaID, printID, QuestionID, (i + 1));
                if (Rc != 0)
                {
                    return Rc;
                }
            }
            return Rc;
        }
        /// <summary>
        /// プリント書込み失敗時、データベース上のプリント文書を削除する
        /// </summary>
        /// <param name="strKyokaID"></param>
        /// <param name="printID"></param>
        private static void DeletePrintData(string strKyokaID, string printID)
        {
            // Rolls back a print by id: its print_list rows are deleted first, then its prints
            // row, on one connection.
            string strConn = ClsDB.GetConnectStringKyoka(strKyokaID);
            using (SqlCeConnection conn = new SqlCeConnection(strConn))
            {
                try
                {
                    conn.Open();

                    /// プリントリスト削除
                    string sql = "DELETE FROM print_list WHERE print_id = @ID";
                    SqlCeCommand cmd = new SqlCeCommand(sql, conn);

                    var plist = new List<SqlCeParameter>();
                    plist.Add(new SqlCeParameter("@ID", printID));
                    foreach (SqlCeParameter item in plist) cmd.Parameters.Add(item);
                    cmd.ExecuteNonQuery();


                    /// プリント削除
                    string sql2 = "DELETE FROM prints WHERE id = @ID";
                    SqlCeCommand cmd2 = new SqlCeCommand(sql2, conn);

                    var plist2 = new List<SqlCeParameter>();
                    plist2.Add(new SqlCeParameter("@ID", printID));
                    foreach (SqlCeParameter item in plist2) cmd2.Parameters.Add(item);
                    cmd2.ExecuteNonQuery();


                }
                catch (SqlCeException e)
                {
                    // A SqlCeException is shown and ends the method, so if the first delete fails
                    // the prints row stays.
                    System.Windows.Forms.MessageBox.Show(e.Message);
                }
                finally
                {
                    if (conn != null)
                    {
                        //切断
                        conn.Close();
                    }
                }
            }


        }
        private static void DeleteQuestionData(string strKyokaID, string questionID)
        {
            // Same rollback for a question: its property_values rows first, then its questions
            // row. A SqlCeException is swallowed without any message.
            string strConn = ClsDB.GetConnectStringKyoka(strKyokaID);
            using (SqlCeConnection conn = new SqlCeConnection(strConn))
            {
                try
                {
                    conn.Open();

                    /// クエスチョンリスト削除
                    string sql = "DELETE FROM property_values WHERE question_id = @ID";
                    SqlCeCommand cmd = new SqlCeCommand(sql, conn);

                    var plist = new List<SqlCeParameter>();
                    plist.Add(new SqlCeParameter("@ID", questionID));
                    foreach (SqlCeParameter item in plist) cmd.Parameters.Add(item);
                    cmd.ExecuteNonQuery();


                    /// クエスチョン削除
                    string sql2 = "DELETE FROM questions WHERE id = @ID";
                    SqlCeCommand cmd2 = new SqlCeCommand(sql2, conn);

                    var plist2 = new List<SqlCeParameter>();
                    plist2.Add(new SqlCeParameter("@ID", questionID));
                    foreach (SqlCeParameter item in plist2) cmd2.Parameters.Add(item);
                    cmd2.ExecuteNonQuery();

                }
                catch (SqlCeException)
                {
                }
                finally
                {
                    if (conn != null)
                    {
                        //切断
                        conn.Close();
                    }
                }
            }

        }
        /// <summary>
        /// プリント文書一式を直接編集でもどす(退避先にファイル削除)
        /// </summary>
        /// <param name="inkyokaID"></param>
        /// <param name="printID"></param>
        /// <param name="fileName"></param>
        /// <param name="directoryCode"></param>
        public static void DeleteWord(string inkyokaID, string printID, string fileName, string directoryCode)
        {
            // Moves a print's files into TempFolder\BACK before deleting them: the visible copy
            // under my_print, the database copy <id>.docx and every <id>-Prn-* preview. Top-level
            // files already in BACK are deleted first. Any error outside the per-file tries, such
            // as a missing BACK folder or XML file, shows a message and skips the remaining steps.
            try
            {

                string strPath = ClsDB.GetSettings("RootFolder");
                string strPathKyoka = strPath + "\\" + inkyokaID;
                string filePath = strPathKyoka + "\\print_directory.xml";              // XML file name
                ClsXml XMlDirectory = new ClsXml(filePath);
                // The directory code is turned back into the >-separated path under マイプリント, the
                // reverse of the lookup SavePrint does, and then into a folder path.
                string inDirectoryPath = XMlDirectory.GetXmlFullPath(directoryCode, "マイプリント"); //root
                inDirectoryPath = inDirectoryPath.Replace(">", "\\");


                string tempPath = ClsDB.GetPathName(inkyokaID, "my_print", false);
                string wordFile, backFile, backWord;
                
                tempPath = tempPath + "\\" + inDirectoryPath;
                tempPath = tempPath + "\\" + fileName;

                string userName = System.Environment.UserDomainName + "\\" + System.Environment.UserName;
                // SavePrint's database backup creates a subfolder of this folder before calling
                // here, so the folder exists when it is listed.
                string closeFile = ClsDB.GetSettings("TempFolder") + "\\BACK";

                //フォルダ内の不要ファイルを削除

                string[] bkEntries = Directory.GetFiles(closeFile);

                // Only top-level files are deleted, so the database copies in subfolders of BACK
                // are kept.
                foreach (string bkName in bkEntries)
                {
                    // ファイル削除処理
                    wordFile = bkName;
                    try
                    {
                        AddFileSecurity(wordFile, userName, FileSystemRights.FullControl, AccessControlType.Allow);
                        System.IO.File.Delete(wordFile);
                    }
                    catch
                    {
                        continue;
                    }
                }


                // The full path of the old visible copy is recorded in OverWrite_Word before the
                // file is moved.
                wordFile = tempPath;

                
                //WindowsXPとWindows7で動作が異なるためユーザーアクセス権限付与処理を追加

                Globals.ThisAddIn.OverWrite_Word = wordFile;
                // Copy and delete share one try, so a file that cannot be copied into BACK is left
                // in place.
                try
                {
                    backFile = Path.GetFileName(wordFile);
                    backWord = closeFile + "\\" + backFile;
                    File.Copy(wordFile, backWord, true);
                    AddFileSecurity(wordFile, userName, FileSystemRights.FullControl, AccessControlType.Allow);
                    System.IO.File.Delete(wordFile);
                }
                catch
                {
                }

                //文書ファイルの置き場所
                string wordfilePath = ClsDB.GetPathName(inkyokaID, "print", true);
                // Same folder rule as SavePrint: the third character of the print id followed by
                // 000.
                string shufixPath = printID.Substring(2, 1) + "000";
                wordfilePath = wordfilePath + "\\" + shufixPath;

                  //文書ファイル
                string dicPath = wordfilePath + "\\" + printID + ".docx";

                try
                {
                    backFile = Path.GetFileName(dicPath);
                    backWord = closeFile + "\\" + backFile;
                    File.Copy(dicPath, backWord, true);
                    AddFileSecurity(dicPath, userName, FileSystemRights.FullControl, AccessControlType.Allow);
                    System.IO.File.Delete(dicPath);
                }
                catch
                {
                }

                // Matches every preview file of this print, <id>-Prn-<n>.png, each copied to BACK
                // before it is deleted.
                string[] fileEntries = Directory.GetFiles(wordfilePath + "\\", printID + "-Prn-*");

                foreach (string fileName2 in fileEntries)
                {
                    // ファイル削除処理
                    wordFile = fileName2;

                    try
                    {
                        backFile = Path.GetFileName(wordFile);
                        backWord = closeFile + "\\" + backFile;
                        File.Copy(wordFile, backWord, true);
                        AddFileSecurity(wordFile, userName, FileSystemRights.FullControl, AccessControlType.Allow);
                        System.IO.File.Delete(wordFile);
                    }
                    catch
                    {
                        continue;
                    }
                }

            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
            }
        }
        public static int IsCdRead()
        {
            // Checks that question data can be reached. A question path on the drive returned by
            // GetDrive counts as not installed, and so does an empty path. In either case, when a
            // drive is known, the user is asked to insert the CD until
            // <drive>:<CD_DATA_PATH>\<subject>_問題 exists. OK checks again and Cancel returns -1;
            // every other path returns 0, including the case of an empty drive.
            int iResult = 0;
            string strDrv = ClsDB.GetDrive();
            string kyokaID = ClsDB.GetKyokaID();
            string mondaiPath = ClsDB.GetPathName(kyokaID, "question", false);

            // Compares only the first character of the path with the drive string,
            // case-sensitively. The drive string is joined with a colon below, so it is used
            // without one.
            if (!string.IsNullOrEmpty(mondaiPath) && mondaiPath.Substring(0, 1) == strDrv)
            {
                mondaiPath = null;
            }
            if (string.IsNullOrEmpty(mondaiPath))
            {

                if (!string.IsNullOrEmpty(strDrv))
                {
                    bool loop = true;
                    string CdDataPath = strDrv + ":" + Globals.ThisAddIn.CD_DATA_PATH + "\\" +
                        kyokaID + "_問題";

                    // Repeats until the folder exists or the user cancels; each pass shows the
                    // dialog again.
                    while (loop)
                    {
                        if (!Directory.Exists(CdDataPath))
                        {
                            string fmsg = "問題データがインストールされていません。" + Environment.NewLine + "ドライブ [" + strDrv + "] にCDをセットしてください。";

                            DialogResult dr = MessageBox.Show(fmsg, "確認",
              MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);

                            if (dr == DialogResult.Cancel)
                            {
                                return -1;
                            }
                        }
                        else
                        {
                            loop = false;
                        }
                    }
                }
            }
            return iResult;
        }

        /// <summary>
        /// Adds one access rule for account to fileName, keeping the existing rules. It runs only
        /// when the common application data folder path contains ProgramData; on any other layout
        /// it does nothing. Every failure, such as a missing file or a refused change, is
        /// swallowed, so callers go on to their File.Delete either way.
        /// </summary>
        public static void AddFileSecurity(string fileName, string account,
            FileSystemRights rights, AccessControlType controlType)
        {
            // WindowsXPの場合には処理を行わない
            String specialFolderName = System.Environment.GetFolderPath(
                Environment.SpecialFolder.CommonApplicationData);
            if (specialFolderName.Contains("ProgramData")) {
            
            try
            {
                // ファイルのアクセス権情報を取得する
                FileSecurity fileSecurity = File.GetAccessControl(fileName);

                // ユーザーのある権限を設定する
                fileSecurity.AddAccessRule(new FileSystemAccessRule(account, rights, controlType));

                // 設定したアクセス権情報をファイルに適用する
                File.SetAccessControl(fileName, fileSecurity);
            }
            catch (Exception )
            {
            }   
            }
        }

    }
}
