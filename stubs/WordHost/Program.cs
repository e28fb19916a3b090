// The host example: does Word's part for the add-in and no more. It creates the Word stand-in with its
// first blank document, loads CalriTix.ThisAddIn through the VSTO stand-in, runs its lifecycle in Word's
// order, shows the stand-in's window with the add-in's ribbon, and shuts the add-in down when the window closes.
using System;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Word = Microsoft.Office.Interop.Word;

namespace WordHost
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Word.Application app = new Word.Application();
            object missing = Missing.Value;
            app.Documents.Add(ref missing, ref missing, ref missing, ref missing);

            IEntryPoint addIn = new CalriTix.ThisAddIn(new Microsoft.Office.Tools.Word.ApplicationFactory(), app);
            addIn.Initialize();
            addIn.InitializeDataBindings();
            addIn.FinishInitialization();

            System.Windows.Forms.Application.Run(new OfficeStandIn.WordWindow(app, addIn.CreateRibbonExtensibilityObject()));
            addIn.OnShutdown();
        }
    }
}
