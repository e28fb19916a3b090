namespace CalriTix
{
    using System;
    using System.Data;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using Microsoft.Office.Tools.Word;
    using Word = Microsoft.Office.Interop.Word;
    using Office = Microsoft.Office.Core;
    using System.Security.Permissions;
    using Microsoft.Office.Tools;
    using CalriTix.UserForms;
    using System.IO;
    using System.Diagnostics;
    using System.Security.AccessControl;
    using CalriTix.MyClass;
    using System.Reflection;
    using System.Collections.Generic;

    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(0)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase
    {
        public bool KanrishaMode;
        public string OverWrite_ID;
        public string OverWrite_Word;
        public UserControl_MakePrint userControlMakePrint;
        public UserControl_MakeQuestion userControlMakeQuestion;
        public UserControl_UpdateQuestion userControlUpdateQuestion;
        public UserControl_UpdatePrint userControlUpdatePrint;
        public Form_PrintNew formPrintNew;
        public Form_Settings formSettings;
        public CustomTaskPane myCustomTaskPane;
        public CustomTaskPane myCustomTaskPane2;
        public Form_PrintMentenance formPrintMnt;
        public string CurrentDocName;
        public int callQuestionMode;
        public int PrintMakeMode;
        public int kyoukaSentaku;
        public string MondaiID;
        public int SaveInterval;

        internal Microsoft.Office.Tools.CustomTaskPaneCollection CustomTaskPanes;
        internal Microsoft.Office.Tools.SmartTagCollection VstoSmartTags;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        internal Microsoft.Office.Interop.Word.Application Application;

        public string CD_DATA_PATH = @"\Keirinkan";
        
        public bool OverWrite_F = false;
        public bool Sushiki30_F = false;

        public int PrintFolderMode = 0;

        public System.Collections.Generic.List<string> ControlsList = new System.Collections.Generic.List<string>();
        public System.Collections.Generic.List<string> DocumentsList = new System.Collections.Generic.List<string>();
        public string PrintID = null;
        public string RuidaiID = null;
        public System.Collections.Generic.List<string> MondaiList = new System.Collections.Generic.List<string>();
        public string PrintTitle = null;
        public string PrintCategry = null;
        public string PrintFolder = null;
        public string PrintTemplate = null;
        public string PrintNameColumnQ = null;
        public string PrintNameColumnA = null;
        public string PrintNameColumnC = null;
        public bool PrintMake_F = false;
        public bool DocumentSave_F = false;
        public bool NotAutosave_F = false;

        public string NamesTitle = null;
        public string NamesTitleShurui = "書式";

        public string OldWordName = null;
        public string OldTitleName = null;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        private object missing = System.Type.Missing;
        
        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            //自動保存の間隔を退避して止める（終了時に戻す）
            SaveInterval = Application.Options.SaveInterval;
            Application.Options.SaveInterval = 0;

            Application.DocumentBeforeClose += new Word.ApplicationEvents4_DocumentBeforeCloseEventHandler(Application_DocumentBeforeClose);
            Application.DocumentBeforeSave += new Word.ApplicationEvents4_DocumentBeforeSaveEventHandler(Application_DocumentBeforeSave);
        }

        protected override Office.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return new Ribbon();
        }

        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
            Globals.ThisAddIn.Application.Options.SaveInterval = Globals.ThisAddIn.SaveInterval;

            try
            {
                string UD = ClsDB.GetSysavelRoot();
                string ConfigPath = UD + "\\keirinkanHS\\Configure.sdf";
                string TempFolder_BACK = UD + "\\keirinkanHS\\TEMP\\BACK";

                if (File.Exists(ConfigPath))
                {
                    string id = Environment.UserDomainName + "\\" + Environment.UserName;

                    string[] fs = Directory.GetFiles(ClsDB.GetSettings("TempFolder") + "\\", "*.*");
                    string filename;
                    for (int i = 0; i < fs.Length; i++)
                    {
                        filename = fs[i];
                        try
                        {
                            ClsWord.AddFileSecurity(filename, id, FileSystemRights.FullControl, AccessControlType.Allow);
                            File.Delete(filename);
                        }
                        catch
                        {
                        }
                    }
                
                    fs = Directory.GetFiles(TempFolder_BACK + "\\", "*.*");
                    for (int i = 0; i < fs.Length; i++)
                    {
                        filename = fs[i];
                        try
                        {
                            ClsWord.AddFileSecurity(filename, id, FileSystemRights.FullControl, AccessControlType.Allow);
                            File.Delete(filename);
                        }
                        catch
                        {
                        }
                    }
                
                }
                
            }
            catch
            {
            }
            
        }
        private void Application_DocumentBeforeClose(Word.Document doc, ref bool Cancel)
        {
            if (Globals.ThisAddIn.formSettings != null)
            {
                Globals.ThisAddIn.formSettings.WindowState = FormWindowState.Normal;
                Globals.ThisAddIn.formSettings.BringToFront();
            }

            if (Globals.ThisAddIn.Application.Documents.Count == 1)
            {
                if (ClsWord.IsMyDocument(doc.Name))
                {
                    string mess = "";
                    if (!doc.Saved)
                    {
                       mess="この文書は保存されていませんが "+Environment.NewLine;
                    }

                    DialogResult dr = MessageBox.Show(mess + "[若葉書房高校ＤＢシステム] を終了しますか？"
                                                    , "確認"
                                                    , MessageBoxButtons.YesNo
                                                    , MessageBoxIcon.Question);
                    if (dr == DialogResult.No)
                    {
                        Cancel = true;
                        return;
                    }
                    doc.Saved = true;
                }
            }
        }
        
        private void Application_DocumentBeforeSave(Word.Document doc, ref bool SaveAsUI, ref bool Cancel)
        {
            if (!SaveAsUI)
            {
                if (ClsWord.IsMyDocument(doc.Name))
                {
                    string panelName;
                    int ret;
                    string MessageString;
                    if (doc.Name.Contains("プリント"))
                    {
                        panelName = ClsWord.GetPanelName(doc.Name);               
                        if (Globals.ThisAddIn.DocumentSave_F == false)
                        {
                            ret = ClsWord.SavePrint(panelName);
                            if (ret == 0)
                            {
                                MessageString = "";
                                if (Globals.ThisAddIn.Sushiki30_F)
                                {
                                    Form_PrintSavedMess SO = new Form_PrintSavedMess();
                                    SO.ShowDialog();
                                    Globals.ThisAddIn.Sushiki30_F = false;
                                    doc.Saved = true;
                                }
                                else
                                {
                                    MessageString = "プリントをデータベースに登録しました！";
                                    System.Windows.Forms.MessageBox.Show(MessageString);
                                }
                            }
                            else
                            {
                                if (ret == -9)
                                {
                                    Cancel = true;
                                    return;
                                }
                                System.Windows.Forms.MessageBox.Show("プリントの登録に失敗しました！");
                                Cancel = true;
                                return;
                            }                                 
                        }
                    }

                    if (doc.Name.Contains("問題"))
                    {
                        if (Globals.ThisAddIn.DocumentSave_F == false)
                        {
                            panelName = ClsWord.GetPanelName(doc.Name);
                            ret = ClsWord.SaveQuestion(panelName);
                            if (ret == 0)
                            {
                                MessageString = "";
                                if (Globals.ThisAddIn.Sushiki30_F)
                                {
                                    Form_QuestionSavedMess SO = new Form_QuestionSavedMess();
                                    SO.ShowDialog();
                                    Globals.ThisAddIn.Sushiki30_F = false;
                                    doc.Saved = true;
                                }
                                else
                                {                                    
                                    MessageString = "問題をデータベースに登録しました！";
                                    System.Windows.Forms.MessageBox.Show(MessageString);
                               }
                            }
                            else
                            {
                                if (ret == -9)
                                {
                                    Cancel = true;
                                    return;
                                }
                                System.Windows.Forms.MessageBox.Show("問題の登録に失敗しました！");
                                Cancel = true;
                                return;
                            }
                        }
                    }
                    
                    try
                    {                        
                        if(doc.Name.Contains("書式"))
                        {
                            ret = ClsWord.SaveTemplate();
                            if (ret == 0)
                            {                                
                            }
                            else
                            {
                                if (ret == -9)
                                {
                                    Cancel = true;
                                    return;
                                }
                                System.Windows.Forms.MessageBox.Show("書式の登録に失敗しました！");
                                Cancel = true;
                                return;
                            }
                        }
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show("書式の登録に失敗しました！");
                        Cancel = true;
                    }
                    
                    try
                    {                         
                        if (doc.Name.Contains("名前欄"))
                        {
                            ret = ClsWord.SaveNameColumn();
                            if (ret == 0)
                            {                                
                            }
                            else
                            {
                                if (ret == -9)
                                {
                                    Cancel = true;
                                    return;
                                }
                                System.Windows.Forms.MessageBox.Show("タイトル・名前欄の登録に失敗しました！");
                                Cancel = true;
                                return;
                            }
                        }
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show("タイトル・名前欄の登録に失敗しました！");
                        Cancel = true;
                    }

                }
            }

        }
        
        public void InsertPicture(string FileName, int wraptype)
        {   
            int StrInx =Application.Selection.Start;
            int EndInx=Application.Selection.End;
            
            if (FileName != null)
            {
                object SaveWithDocument = true;
                object Anchor = false;
                object sInx = StrInx;
                object eInx = EndInx;
                Word.Range rft = Application.ActiveDocument.Range(ref sInx, ref eInx);
                rft.Select();

                object arg = rft;                
                Word.InlineShape sh=Application.Selection.InlineShapes.AddPicture(FileName, ref missing, ref missing, ref arg);
                Word.Shape shs=sh.ConvertToShape();            
                
                switch (wraptype)
                {
                    case 0:
                        shs.WrapFormat.Type = Word.WdWrapType.wdWrapInline;
                        break;
                    case 1:
                        shs.WrapFormat.Type = Word.WdWrapType.wdWrapSquare;
                        break;
                    case 2:
                        shs.WrapFormat.Type = Word.WdWrapType.wdWrapTight;
                        break;
                    case 3:
                        shs.WrapFormat.Type = Word.WdWrapType.wdWrapThrough;
                        break;
                    case 4:
                        shs.WrapFormat.Type = Word.WdWrapType.wdWrapTopBottom;
                        break;
                    case 5:
                        shs.WrapFormat.Type = Word.WdWrapType.wdWrapBehind;
                        break;
                    case 6:
                        shs.WrapFormat.Type = Word.WdWrapType.wdWrapNone;
                        break;                   
                }                        
            }
        }
        
        public void HensuClear()
        {
            CurrentDocName = null;
            PrintID = null;
            MondaiID = null;
            RuidaiID = null;
            MondaiList.Clear();
            PrintTitle = null;
            PrintCategry = null;
            PrintFolder = null;
            PrintTemplate = null;
            PrintNameColumnQ = null;
            PrintNameColumnA = null;
            PrintNameColumnC = null;
            PrintMake_F = false;
            DocumentSave_F = false;
            NotAutosave_F = false;
            NamesTitle = null;
            NamesTitleShurui = "書式";
            OldWordName = null;
            OldTitleName = null;
        }

        #region VSTO で生成されたコード

        /// <summary>
        /// デザイナーのサポートに必要なメソッドです。
        /// コード エディターでこのメソッドの内容を変更しないでください。
        /// </summary>
        private void InternalStartup()
        {
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }
        
        #region アドイン ウィザードで定義されるフィールド
        
        /// <summary>
        /// 既定のコンストラクタ
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ThisAddIn(Microsoft.Office.Tools.Word.ApplicationFactory factory, System.IServiceProvider serviceProvider) 
                    : base(factory, serviceProvider, "AddIn", "ThisAddIn")
        {
            Globals.Factory = factory;
            
        }
        
        /// <summary>
        /// VSTO の起動に大きく関わるコードです。このメソッドは編集できません。
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        protected override void Initialize()
        {
            base.Initialize();
            this.Application = base.GetHostItem<Microsoft.Office.Interop.Word.Application>(typeof(Microsoft.Office.Interop.Word.Application), "Application");
            Globals.ThisAddIn = this;

            System.Windows.Forms.Application.EnableVisualStyles();
            this.InitializeCachedData();
            this.InitializeControls();
            this.InitializeComponents();
            this.InitializeData();
            
        }
        
        /// <summary>
        /// VSTO の起動に大きく関わるコードです。このメソッドは編集できません。
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        protected override void FinishInitialization()
        {
            this.InternalStartup();
            this.OnStartup();
        }
        
        /// <summary>
        /// デザイナのバインドに大きく関わるコードです。このメソッドは編集できません。
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        protected override void InitializeDataBindings()
        {
            this.BeginInitialization();
            this.BindToData();
            this.EndInitialization();
        }
        
        /// <summary>
        /// デザイナのバインドに大きく関わるコードです。このメソッドは編集できません。
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        private void InitializeCachedData()
        {
            if ((this.DataHost == null))
            {
                return;
            }
            if (this.DataHost.IsCacheInitialized)
            {
                this.DataHost.FillCachedData(this);
            }
        }
        
        /// <summary>
        /// データバインドに大きく関わるコードです。このメソッドは編集できません。
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        private void InitializeData()
        {
        }
        
        /// <summary>
        /// デザイナのバインドに大きく関わるコードです。このメソッドは編集できません。
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        private void BindToData()
        {
        }
        
        /// <summary>
        /// 指定されたメンバーのデータのキャッシュを開始します。
        /// キャッシュされていないデータはデータソースにアクセスします。
        /// </summary>
        /// <param name="MemberName">キャッシュを開始するメンバーの名前。</param>
        /// <remarks>キャッシュを開始できるのは、連結されたメンバーのみです。</remarks>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StartCaching(string MemberName)
        {
            this.DataHost.StartCaching(this, MemberName);
        }
        
        /// <summary>
        /// 指定されたメンバーのデータのキャッシュを中止します。
        /// 必要に応じてキャッシュ データを書き込みます。
        /// </summary>
        /// <param name="MemberName">キャッシュを中止するメンバーの名前。</param>
        /// <remarks>キャッシュを中止できるのは、連結されたメンバーのみです。</remarks>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StopCaching(string MemberName)
        {
            this.DataHost.StopCaching(this, MemberName);
        }
        
        /// <summary>
        /// メンバーのデータがキャッシュされているかどうかを示す値を取得します。
        /// </summary>
        /// <param name="MemberName">データのキャッシュ状態を取得するメンバーの名前。</param>
        /// <returns>メンバーのデータがキャッシュされている場合は true。それ以外の場合は false。</returns>
        /// <remarks>データバインドされたメンバーのみをキャッシュできます。</remarks>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool IsCached(string MemberName)
        {
            return this.DataHost.IsCached(this, MemberName);
        }
        
        /// <summary>
        /// デザイナのサポートに大きく関わるコードです。このメソッドは編集できません。
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        private void BeginInitialization()
        {
            this.BeginInit();
            this.CustomTaskPanes.BeginInit();
            this.VstoSmartTags.BeginInit();
        }
        
        /// <summary>
        /// デザイナのサポートに大きく関わるコードです。このメソッドは編集できません。
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        private void EndInitialization()
        {
            this.VstoSmartTags.EndInit();
            this.CustomTaskPanes.EndInit();
            this.EndInit();
        }
        
        /// <summary>
        /// デザイナのサポートに大きく関わるコードです。このメソッドは編集できません。
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        private void InitializeControls()
        {
            this.CustomTaskPanes = Globals.Factory.CreateCustomTaskPaneCollection(null, null, "CustomTaskPanes", "CustomTaskPanes", this);
            this.VstoSmartTags = Globals.Factory.CreateSmartTagCollection(null, null, "VstoSmartTags", "VstoSmartTags", this);
            
        }
        
        /// <summary>
        /// デザイナのサポートに大きく関わるコードです。このメソッドは編集できません。
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        private void InitializeComponents()
        {
        }
        
        /// <summary>
        /// メンバーのデータが再フィルされるかどうか（つまり、キャッシュされていないかどうか）を示す値を取得します。
        /// </summary>
        /// <param name="MemberName">データが再フィルされるかどうかを取得するメンバーの名前。</param>
        /// <returns>メンバーのデータが再フィルされる場合は true。キャッシュされている場合は false。</returns>
        /// <remarks>データバインドされたメンバーのみをキャッシュできます。</remarks>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool NeedsFill(string MemberName)
        {
            return this.DataHost.NeedsFill(this, MemberName);
        }
        
        /// <summary>
        /// シャットダウンに大きく関わるコードです。このメソッドは編集できません。
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        protected override void OnShutdown()
        {
            this.VstoSmartTags.Dispose();
            this.CustomTaskPanes.Dispose();
            base.OnShutdown();
        }
        
        #endregion

        #endregion
    }
}
