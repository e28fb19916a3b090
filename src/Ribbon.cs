/*
 * Supplies the ribbon markup from an embedded resource and handles its button callbacks. The
 * question and print buttons first call MakeDocument, which clears the add-in's working values,
 * opens a template or a blank document, activates it and saves it into the temp folder under a new
 * name. AddPane then attaches a task pane whose title is built from that name, and the control is
 * stored on Globals.ThisAddIn so other code can reach it. The maintenance and settings buttons
 * open modeless forms, and two of these are also kept on ThisAddIn.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CalriTix.MyClass;
using CalriTix.UserForms;
using Microsoft.Office.Tools;
using Office = Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;

namespace CalriTix
{
    /// <summary>
    /// COM visibility lets Office invoke the callbacks named in the ribbon XML; these must stay
    /// public and take an IRibbonControl.
    /// </summary>
    [ComVisible(true)]
    public class Ribbon : Office.IRibbonExtensibility
    {
        public Ribbon()
        {
        }

        #region IRibbonExtensibility のメンバー

        public string GetCustomUI(string ribbonID)
        {
            // ribbonID is not checked, so the same markup is returned for every ribbon.
            return GetResourceText("CalriTix.Ribbon.xml");
        }

        #endregion

        #region リボンのコールバック

        //問題作成
        public void OnMakeQuestion(Office.IRibbonControl control)
        {
            // Example: RootFolder "C:\data" and subject ID "01" give
            // "C:\data\01\templates\問題テンプレート.docx".
            string strTemplate = ClsDB.GetSettings("RootFolder") + "\\" + ClsDB.GetKyokaID() + @"\templates\問題テンプレート.docx";

            string docName = MakeDocument("問題", strTemplate);
            UserControl_MakeQuestion uc = new UserControl_MakeQuestion();
            uc.SetPanelName(AddPane("問題", docName, uc));
            Globals.ThisAddIn.userControlMakeQuestion = uc;
        }

        //プリント作成
        public void OnMakePrint(Office.IRibbonControl control)
        {
            string docName = MakeDocument("プリント", null);
            UserControl_MakePrint uc = new UserControl_MakePrint();
            AddPane("プリント", docName, uc);
            Globals.ThisAddIn.userControlMakePrint = uc;
        }

        //問題メンテナンス
        public void OnQuestionMentenance(Office.IRibbonControl control)
        {
            new Form_QuestionMentenance().Show();
        }

        //項目メンテナンス
        public void OnPropatyMnt(Office.IRibbonControl control)
        {
            new Form_PropatyMnt().Show();
        }

        //プリントメンテナンス
        public void OnPrintMentenance(Office.IRibbonControl control)
        {
            // Each click replaces the stored form; an earlier one stays open but is no longer
            // referenced here.
            Globals.ThisAddIn.formPrintMnt = new Form_PrintMentenance();
            Globals.ThisAddIn.formPrintMnt.Show();
        }

        //書式・名前欄
        public void OnSettings(Office.IRibbonControl control)
        {
            Globals.ThisAddIn.formSettings = new Form_Settings();
            Globals.ThisAddIn.formSettings.Show();
        }

        #endregion

        #region ヘルパー

        /// <summary>
        /// 文書（null は白紙の文書）を開いて作業中にする
        /// </summary>
        internal static Word.Document OpenDocument(string strPath)
        {
            // Missing.Value fills every optional COM parameter, so Word uses its defaults for
            // them.
            object oMissing = Missing.Value;
            Word.Document doc;
            if (strPath != null)
            {
                object oPath = strPath;
                doc = Globals.ThisAddIn.Application.Documents.Open(ref oPath,
                    ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                    ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                    ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                    ref oMissing, ref oMissing, ref oMissing);
            }
            else
            {
                doc = Globals.ThisAddIn.Application.Documents.Add(ref oMissing, ref oMissing, ref oMissing, ref oMissing);
            }
            // Activation makes this the active document, so a task pane added afterwards attaches
            // to its window.
            doc.Activate();
            return doc;
        }

        /// <summary>
        /// 作業中の値を消してから文書を開き、新規文書名（"新規問題_1" など）で一時フォルダに保存する
        /// </summary>
        internal static string MakeDocument(string strBunrui, string strPath)
        {
            Globals.ThisAddIn.HensuClear();
            Word.Document doc = OpenDocument(strPath);

            string docName = ClsWord.GetNewDocumentName(strBunrui);
            Globals.ThisAddIn.CurrentDocName = docName + ".docx";
            object oMissing = Missing.Value;
            object oFileFormat = Word.WdSaveFormat.wdFormatDocumentDefault;
            // Saving at once gives the new document a file: "新規問題_1" is saved as
            // "<TempFolder>\新規問題_1.docx", while CurrentDocName keeps "新規問題_1.docx".
            object tempFullName = ClsDB.GetSettings("TempFolder") + "\\" + docName + ".docx";
            doc.SaveAs(ref tempFullName, ref oFileFormat, ref oMissing,
                ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                ref oMissing);
            return docName;
        }

        /// <summary>
        /// 作業中の文書に作成パネルを付ける。パネル名 = "問題作成_1" など（ClsWord.GetPanelName と同じ）
        /// </summary>
        internal static string AddPane(string strBunrui, string docName, UserControl uc)
        {
            // The suffix runs from the last '_', inclusive: "新規問題_1" gives "_1" and the panel
            // "問題作成_1". A name with no '_' makes Substring(-1) throw.
            string panelName = strBunrui + "作成" + docName.Substring(docName.LastIndexOf("_"));
            CustomTaskPane pane = Globals.ThisAddIn.CustomTaskPanes.Add(uc, panelName);
            pane.Visible = true;
            return panelName;
        }

        private static string GetResourceText(string resourceName)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            // GetManifestResourceStream returns null for an unknown name, and the StreamReader
            // constructor then throws. The name must match the embedded Ribbon.xml's resource
            // name.
            using (StreamReader resourceReader = new StreamReader(asm.GetManifestResourceStream(resourceName)))
            {
                return resourceReader.ReadToEnd();
            }
        }

        #endregion
    }
}
