using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Word = Microsoft.Office.Interop.Word;

namespace CalriTix.Tests
{
    /// <summary>
    /// Word's part as the host (stubs/WordHost) does it, once for the whole run: the Word stand-in,
    /// the add-in's lifecycle and the window with the ribbon, on one UI thread with its message loop.
    /// Tests run their steps on that thread (Run) and answer its modal dialogs (Answer).
    /// </summary>
    internal static class Host
    {
        /// <summary>
        /// Sql and the tests read the data files under this folder.
        /// </summary>
        public static readonly string Root = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/keirinkanHS";
        public static Word.Application App;
        public static ThisAddIn AddIn;
        public static OfficeStandIn.WordWindow Window;

        /// <summary>
        /// Concurrent because the test thread enqueues answers while the UI thread's timer dequeues
        /// them.
        /// </summary>
        private static readonly ConcurrentQueue<object> answers = new ConcurrentQueue<object>();
        /// <summary>
        /// The last dialog answered. The 50 ms timer may tick again before that dialog has closed,
        /// and this keeps it from answering the same dialog twice.
        /// </summary>
        private static Form answered;
        /// <summary>The text of each dialog answered, in order ("caption: message").</summary>
        public static readonly List<string> Messages = new List<string>();

        private static void Start()
        {
            // Invoke needs the window's handle, so Start waits until the window has been shown.
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                App = new Word.Application();
                object missing = Missing.Value;
                App.Documents.Add(ref missing, ref missing, ref missing, ref missing);
                AddIn = new ThisAddIn(new Microsoft.Office.Tools.Word.ApplicationFactory(), App);
                IEntryPoint entry = AddIn;
                entry.Initialize();
                entry.InitializeDataBindings();
                entry.FinishInitialization();
                Window = new OfficeStandIn.WordWindow(App, entry.CreateRibbonExtensibilityObject());
                // A Forms timer ticks on the UI thread, and a modal dialog's own message loop
                // still dispatches it. Dialogs therefore get answered while a Run step is blocked
                // inside ShowDialog.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) => AnswerDialog();
                timer.Start();
                Window.Shown += (s, e) => ready.Set();
                System.Windows.Forms.Application.Run(Window);
            });
            // WinForms and the COM-style Word objects need a single-threaded apartment.
            ui.SetApartmentState(ApartmentState.STA);
            // A background thread does not keep the test process alive after the run.
            ui.IsBackground = true;
            ui.Start();
            ready.WaitOne();
        }

        /// <summary>Lays the data out afresh (data/install.sh) and closes what earlier tests left open.</summary>
        public static void Reset()
        {
            Install();
            // The host is started once per run; later resets reuse the same thread and window.
            if (Window == null) Start();
            Run(() =>
            {
                // Every form but the main window goes, so no dialog or pane from an earlier test
                // is left for Open or AnswerDialog to find.
                foreach (Form f in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f != Window).ToList()) f.Dispose();
                while (App.Documents.Count > 0) ((Word._Document)App.ActiveDocument).Close();
                object missing = Missing.Value;
                App.Documents.Add(ref missing, ref missing, ref missing, ref missing);
                while (AddIn.CustomTaskPanes.Count > 0) AddIn.CustomTaskPanes.RemoveAt(0);
                AddIn.HensuClear();
                AddIn.DocumentsList.Clear();
                lock (Messages) Messages.Clear();
            });
            // Answers an earlier test queued but never used would otherwise answer this test's
            // first dialogs.
            object dummy;
            while (answers.TryDequeue(out dummy)) { }
        }

        private static void Install()
        {
            // The path is relative to the test assembly's folder, five levels up.
            string data = Path.Combine(Path.GetDirectoryName(typeof(Host).Assembly.Location), "../../../../../data/install.sh");
            Process p = Process.Start(new ProcessStartInfo("bash", "\"" + data + "\"") { UseShellExecute = false });
            p.WaitForExit();
            // Stops the run rather than testing against stale data.
            if (p.ExitCode != 0) throw new InvalidOperationException("data/install.sh failed");
        }

        /// <summary>Runs a step on the UI thread, as a click there would.</summary>
        public static void Run(Action action)
        {
            Exception error = null;
            // Invoke blocks until the step ends, including any modal dialog it opens. Answers must
            // therefore be queued before the step runs. The step's exception is rethrown as the
            // inner exception here.
            Window.Invoke((MethodInvoker)(() =>
            {
                try { action(); }
                catch (Exception e) { error = e; }
            }));
            if (error != null) throw new TargetInvocationException(error);
        }

        public static T Run<T>(Func<T> func)
        {
            T result = default(T);
            Run(() => { result = func(); });
            return result;
        }

        /// <summary>
        /// The answers to the next modal dialogs, in order: a button's text ("Yes", "No", "OK", "Cancel")
        /// or an action on the dialog form (fill it in and press its button).
        /// </summary>
        public static void Answer(params object[] dialogAnswers)
        {
            // Answers are used one per dialog, in the order given.
            foreach (object a in dialogAnswers) answers.Enqueue(a);
        }

        public static string[] TakeMessages()
        {
            lock (Messages)
            {
                string[] m = Messages.ToArray();
                Messages.Clear();
                return m;
            }
        }

        private static void AnswerDialog()
        {
            Form dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            if (dialog == null || dialog == answered) return;
            answered = dialog;
            // A message box keeps its text in this private field. Any other dialog is logged by
            // its type name.
            FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            lock (Messages) Messages.Add(dialog.Text + ": " + (text != null ? text.GetValue(dialog) : dialog.GetType().Name));
            object answer;
            if (!answers.TryDequeue(out answer))
            {
                // With no answer queued, OK is pressed if the dialog has one, otherwise Cancel, so
                // the test gets an entry to fail on rather than hanging.
                lock (Messages) Messages.Add("(unexpected dialog)");
                answer = dialog.Controls.OfType<Button>().Any(b => b.Text == "OK") ? "OK" : "Cancel";
            }
            Action<Form> act = answer as Action<Form>;
            if (act != null)
            {
                act(dialog);
                return;
            }
            // '&' marks a mnemonic, so "&Yes" matches "Yes".
            Button button = dialog.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == (string)answer);
            if (button != null) button.PerformClick();
            else dialog.DialogResult = (string)answer == "No" ? DialogResult.No : DialogResult.Cancel;
        }

        /// <summary>Clicks a ribbon button (or the window's Save / Close / AddSection) by its id.</summary>
        public static void ClickRibbon(string id)
        {
            Run(() => Window.Controls.OfType<ToolStrip>().First().Items[id].PerformClick());
        }

        /// <summary>Clicks a ribbon button and returns the form it opened.</summary>
        public static T Open<T>(string ribbonId) where T : Form
        {
            ClickRibbon(ribbonId);
            return Run(() => System.Windows.Forms.Application.OpenForms.OfType<T>().Last());
        }

        /// <summary>Clicks a button of a form or pane.</summary>
        public static void Click(Control parent, string button)
        {
            Run(() => Find<Button>(parent, button).PerformClick());
        }

        /// <summary>Types the texts into the active document's sections, adding sections as a user would.</summary>
        public static void TypeSections(params string[] texts)
        {
            for (int i = 0; i < texts.Length; i++)
            {
                // This touches controls directly, so it must be called inside Run.
                if (i >= App.ActiveDocument.Sections.Count) Window.Controls.OfType<ToolStrip>().First().Items["AddSection"].PerformClick();
                // "\r" becomes "\r\n", so "a\rb" shows as two lines. A "\r\n" already in the text
                // becomes "\r\r\n".
                Find<TextBox>(Window, "Section" + (i + 1)).Text = texts[i].Replace("\r", "\r\n");
            }
        }

        /// <summary>Runs SQL on a subject's Repository.sdf (or Configure.sdf for null) with sqlite3; rows on lines, columns by '|'.</summary>
        public static string Sql(string kyoka, string sql)
        {
            string file = kyoka == null ? Root + "/Configure.sdf" : Root + "/" + kyoka + "/Repository.sdf";
            // Double quotes in the SQL are escaped with a backslash so they survive argument
            // parsing. Output is read as UTF-8 because the data holds Japanese text.
            ProcessStartInfo info = new ProcessStartInfo("sqlite3", "\"" + file + "\" \"" + sql.Replace("\"", "\\\"") + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            info.StandardOutputEncoding = System.Text.Encoding.UTF8;
            Process p = Process.Start(info);
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output.Trim();
        }

        public static IEnumerable<T> All<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                // Depth first, with each control given before its children.
                if (c is T) yield return (T)c;
                foreach (T t in All<T>(c)) yield return t;
            }
        }

        public static T ByTag<T>(Control parent, string tag) where T : Control
        {
            // Throws when no control has that tag.
            return All<T>(parent).First(c => (c.Tag as string) == tag);
        }

        /// <summary>An answer for a file dialog (Mono's Save / Open dialog form): types the path and presses its button.</summary>
        public static Action<Form> FileDialog(string path)
        {
            return dialog =>
            {
                // The second ComboBox of exactly that type, not a subclass, is taken as the
                // file-name box.
                dialog.Controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).ElementAt(1).Text = path;
                dialog.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            };
        }

        /// <summary>Finds a control by name anywhere under a parent.</summary>
        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants. It throws when the name is not found and fails the cast
            // when the control has another type.
            return (T)parent.Controls.Find(name, true).First();
        }
    }
}
