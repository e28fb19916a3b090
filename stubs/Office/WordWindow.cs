// Stand-in for Word's window: the add-in ribbon's buttons (from GetCustomUI, each calling its onAction
// callback), Add section / Save / Close commands for the active document, the active document's sections as editable
// text, and the visible task panes added to that document; closing it closes each open document as Word does.
// Not Word's user interface.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;

namespace OfficeStandIn
{
    /// <summary>
    /// Rebuilds the section editors and the document list from the application's state on every
    /// Changed event, so edits made here reach the document objects and come back through
    /// RefreshView; task panes are stacked in a side panel and rebuilt only when the visible set
    /// changes, instead of being docked as in Word.
    /// </summary>
    public class WordWindow : Form
    {
        private readonly Word.Application app;
        private readonly ToolStrip ribbonBar = new ToolStrip();
        private readonly ToolStripComboBox documentBox = new ToolStripComboBox();
        private readonly FlowLayoutPanel sectionPanel = new FlowLayoutPanel();
        private readonly FlowLayoutPanel paneArea = new FlowLayoutPanel();
        private List<Microsoft.Office.Tools.CustomTaskPane> shownPanes = new List<Microsoft.Office.Tools.CustomTaskPane>();

        public WordWindow(Word.Application app, IRibbonExtensibility ribbon)
        {
            this.app = app;
            Text = "Word (stand-in)";
            Width = 1100;
            Height = 760;

            if (ribbon != null)
            {
                // Only elements named button become controls here, each with its fixed label
                // attribute; Word also builds the other ribbon control kinds and calls their
                // callbacks, which this window ignores.
                foreach (XElement b in XDocument.Parse(ribbon.GetCustomUI("Microsoft.Word.Document")).Descendants().Where(e => e.Name.LocalName == "button"))
                {
                    string id = (string)b.Attribute("id");
                    MethodInfo action = ribbon.GetType().GetMethod((string)b.Attribute("onAction"));
                    ribbonBar.Items.Add(new ToolStripButton((string)b.Attribute("label"), null,
                        (s, e) => action.Invoke(ribbon, new object[] { new RibbonControl(id) })) { Name = id });
                }
            }
            ribbonBar.Items.Add(new ToolStripSeparator());
            ribbonBar.Items.Add(documentBox);
            ribbonBar.Items.Add(new ToolStripButton("セクション追加", null, (s, e) => AddSection()) { Name = "AddSection" });
            ribbonBar.Items.Add(new ToolStripButton("保存", null, (s, e) => SaveActive()) { Name = "Save" });
            ribbonBar.Items.Add(new ToolStripButton("閉じる", null, (s, e) => CloseActive()) { Name = "Close" });
            documentBox.DropDownStyle = ComboBoxStyle.DropDownList;
            documentBox.SelectedIndexChanged += (s, e) =>
            {
                Word.Document doc = documentBox.SelectedItem as Word.Document;
                if (doc != null && doc != app.ActiveDocument) doc.Activate();
            };

            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill };
            sectionPanel.Dock = DockStyle.Fill;
            sectionPanel.AutoScroll = true;
            sectionPanel.FlowDirection = FlowDirection.TopDown;
            sectionPanel.WrapContents = false;
            paneArea.Dock = DockStyle.Fill;
            paneArea.AutoScroll = true;
            paneArea.FlowDirection = FlowDirection.TopDown;
            paneArea.WrapContents = false;
            split.Panel1.Controls.Add(sectionPanel);
            split.Panel2.Controls.Add(paneArea);
            Controls.Add(split);
            Controls.Add(ribbonBar);
            split.SplitterDistance = 700;

            app.Changed += (s, e) => RefreshView();
            RefreshView();
        }

        private void AddSection()
        {
            object missing = Missing.Value;
            if (app.ActiveDocument != null) app.ActiveDocument.Sections.Add(ref missing, ref missing);
        }

        private void SaveActive()
        {
            if (app.ActiveDocument == null) return;
            app.SaveDocument(app.ActiveDocument, () =>
            {
                using (SaveFileDialog dlg = new SaveFileDialog { Filter = "Word文書|*.docx", FileName = app.ActiveDocument.Name + ".docx" })
                {
                    return dlg.ShowDialog(this) == DialogResult.OK ? dlg.FileName : null;
                }
            });
        }

        private void CloseActive()
        {
            if (app.ActiveDocument != null) app.CloseDocument(app.ActiveDocument);
        }

        // Word quitting: each open document is closed through the stand-in's Close (DocumentBeforeClose first),
        // the last opened first; a refused close keeps Word and the rest open.
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            foreach (Word.Document doc in app.OpenDocuments.AsEnumerable().Reverse().ToList())
            {
                if (!app.CloseDocument(doc))
                {
                    e.Cancel = true;
                    break;
                }
            }
            base.OnFormClosing(e);
        }

        private void RefreshView()
        {
            Word.Document doc = app.ActiveDocument;
            documentBox.Items.Clear();
            foreach (Word.Document d in app.OpenDocuments) documentBox.Items.Add(d);
            documentBox.SelectedItem = doc;
            Text = (doc == null ? "" : doc.Name + " - ") + "Word (stand-in)";

            sectionPanel.Controls.Clear();
            if (doc != null)
            {
                for (int i = 1; i <= doc.Sections.Count; i++)
                {
                    Word.Section sec = doc.Sections[i];
                    sectionPanel.Controls.Add(new Label { Text = "セクション " + i, AutoSize = true });
                    TextBox box = new TextBox { Multiline = true, Width = 640, Height = 160, ScrollBars = ScrollBars.Vertical, Name = "Section" + i };
                    box.Text = sec.Text.Replace("\r", "\r\n");
                    box.TextChanged += (s, e) =>
                    {
                        sec.Text = box.Text.Replace("\r\n", "\r");
                        doc.Saved = false;
                    };
                    sectionPanel.Controls.Add(box);
                }
            }

            List<Microsoft.Office.Tools.CustomTaskPane> panes = app.TaskPanes.Where(p => p.Visible && p.Document == doc).ToList();
            if (!panes.SequenceEqual(shownPanes))
            {
                shownPanes = panes;
                paneArea.Controls.Clear();
                foreach (Microsoft.Office.Tools.CustomTaskPane pane in panes)
                {
                    GroupBox box = new GroupBox { Text = pane.Title, Width = pane.Control.Width + 8, Height = pane.Control.Height + 24 };
                    pane.Control.Dock = DockStyle.Fill;
                    box.Controls.Add(pane.Control);
                    paneArea.Controls.Add(box);
                }
            }
        }

        private class RibbonControl : IRibbonControl
        {
            public RibbonControl(string id) { Id = id; }
            public string Id { get; private set; }
            /// <summary>
            /// Context is always null here, whereas Word passes the window that holds the ribbon.
            /// </summary>
            public object Context { get { return null; } }
            public string Tag { get { return null; } }
        }
    }
}
