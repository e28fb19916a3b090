// Stand-in for Microsoft Word and its interop assembly (Microsoft.Office.Interop.Word).
// Not Word: documents are lists of sections of plain text (paragraphs end with '\r'),
// saved by SaveAs/SaveAs2 to a small XML file of this stand-in's own format and read back by Open.
// Only the members the add-in calls, plus the Save/Close commands of the stand-in's window.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Word
{
    public enum WdOpenFormat { wdOpenFormatDocument = 1 }
    public enum WdSaveFormat { wdFormatDocumentDefault = 16, wdFormatXPS = 18 }
    public enum WdViewType { wdPrintView = 3 }
    public enum WdHeaderFooterIndex { wdHeaderFooterPrimary = 1 }
    public enum WdWrapType { wdWrapSquare = 0, wdWrapTight = 1, wdWrapThrough = 2, wdWrapNone = 3, wdWrapTopBottom = 4, wdWrapBehind = 5, wdWrapInline = 7 }
    public enum WdSaveOptions { wdDoNotSaveChanges = 0 }
    public enum WdUnits { wdStory = 6, wdSection = 8 }
    public enum WdGoToItem { wdGoToSection = 0 }

    public delegate void ApplicationEvents4_DocumentBeforeCloseEventHandler(Document Doc, ref bool Cancel);
    public delegate void ApplicationEvents4_DocumentBeforeSaveEventHandler(Document Doc, ref bool SaveAsUI, ref bool Cancel);

    public class Application : IServiceProvider
    {
        internal readonly List<Document> OpenDocuments = new List<Document>(); // 最後が作業中の文書
        internal readonly List<Microsoft.Office.Tools.CustomTaskPane> TaskPanes = new List<Microsoft.Office.Tools.CustomTaskPane>();
        private int newCount;

        public Application()
        {
            Documents = new Documents(this);
            Options = new Options();
        }

        public Documents Documents { get; private set; }
        public Options Options { get; private set; }
        public Document ActiveDocument { get { return OpenDocuments.Count == 0 ? null : OpenDocuments[OpenDocuments.Count - 1]; } }
        public Selection Selection { get { return ActiveDocument.Selection; } }
        public Window ActiveWindow { get { return ActiveDocument.ActiveWindow; } }

        public event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
        public event ApplicationEvents4_DocumentBeforeSaveEventHandler DocumentBeforeSave;

        /// <summary>Raised when documents, their text or the task panes change (for the stand-in's window).</summary>
        public event EventHandler Changed;

        internal void OnChanged()
        {
            if (Changed != null) Changed(this, EventArgs.Empty);
        }

        internal string NextNewName()
        {
            return "文書" + (++newCount);
        }

        /// <summary>The stand-in's Save command: DocumentBeforeSave first (SaveAsUI for a document never saved), then the write.</summary>
        public bool SaveDocument(Document doc, Func<string> askFileName)
        {
            bool saveAsUI = doc.FullName == null;
            bool cancel = false;
            if (DocumentBeforeSave != null) DocumentBeforeSave(doc, ref saveAsUI, ref cancel);
            if (cancel) return false;
            string file = doc.FullName;
            if (file == null)
            {
                file = askFileName == null ? null : askFileName();
                if (file == null) return false;
            }
            doc.Write(file);
            return true;
        }

        /// <summary>The stand-in's Close command: DocumentBeforeClose first, then the document goes.</summary>
        public bool CloseDocument(Document doc)
        {
            bool cancel = false;
            if (DocumentBeforeClose != null) DocumentBeforeClose(doc, ref cancel);
            if (cancel) return false;
            doc.Remove();
            return true;
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return serviceType == typeof(Application) ? this : null;
        }
    }

    public class Options
    {
        public Options() { SaveInterval = 10; }
        public int SaveInterval { get; set; }
    }

    public class Documents
    {
        private readonly Application app;
        internal Documents(Application app) { this.app = app; }

        public int Count { get { return app.OpenDocuments.Count; } }

        /// <summary>
        /// Unlike Word, which opens Word formats and honours these options, this stub reads only
        /// its own XML file format and ignores every argument except FileName.
        /// </summary>
        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible,
            ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            string file = Document.LocalPath(FileName.ToString());
            XElement root = XElement.Load(file);
            Document doc = new Document(app, Path.GetFileName(file));
            doc.FullName = file;
            foreach (XElement s in root.Elements("Section"))
            {
                Section sec = new Section(doc);
                sec.Text = (string)s.Element("Text") ?? "";
                sec.HeaderText = (string)s.Element("Header") ?? "";
                foreach (XElement p in s.Elements("Picture"))
                    sec.Pictures.Add(new Picture { FileName = (string)p.Attribute("File"), WrapType = (WdWrapType)(int)p.Attribute("Wrap") });
                doc.SectionList.Add(sec);
            }
            if (doc.SectionList.Count == 0) doc.SectionList.Add(new Section(doc));
            doc.Saved = true;
            app.OpenDocuments.Add(doc);
            app.OnChanged();
            return doc;
        }

        /// <summary>
        /// Template and the other arguments are ignored, so a blank document is always made, unlike
        /// Word, which bases the new document on Template.
        /// </summary>
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            Document doc = new Document(app, app.NextNewName());
            doc.SectionList.Add(new Section(doc));
            doc.Saved = true;
            app.OpenDocuments.Add(doc);
            app.OnChanged();
            return doc;
        }
    }

    public interface _Document
    {
        void Close();
    }

    public class Document : _Document
    {
        internal readonly Application App;
        internal readonly List<Section> SectionList = new List<Section>();

        internal Document(Application app, string name)
        {
            App = app;
            Name = name;
            Sections = new Sections(this);
            Selection = new Selection(this);
            ActiveWindow = new Window(this);
        }

        public string Name { get; private set; }
        /// <summary>The name shown for the document in the Word stand-in's document list.</summary>
        public override string ToString() { return Name; }
        /// <summary>Full path of the file the document was last read from or written to (null: never saved).</summary>
        public string FullName { get; internal set; }
        public bool Saved { get; set; }
        public Sections Sections { get; private set; }
        public Window ActiveWindow { get; private set; }
        internal Selection Selection { get; private set; }

        /// <summary>
        /// Turns backslashes into forward slashes before any file access, whereas Word takes the
        /// path as given.
        /// </summary>
        internal static string LocalPath(string path)
        {
            return path.Replace('\\', '/');
        }

        // 文書全体の文字位置: セクションの本文を区切り文字1つでつないだ位置
        internal int SectionStart(Section sec)
        {
            int pos = 0;
            foreach (Section s in SectionList)
            {
                if (s == sec) return pos;
                pos += s.Text.Length + 1;
            }
            return pos;
        }

        internal int Length
        {
            get { return SectionStart(null) - 1; }
        }

        internal Section SectionAt(int position)
        {
            foreach (Section s in SectionList)
            {
                if (position <= SectionStart(s) + s.Text.Length) return s;
            }
            return SectionList[SectionList.Count - 1];
        }

        public void Activate()
        {
            App.OpenDocuments.Remove(this);
            App.OpenDocuments.Add(this);
            App.OnChanged();
        }

        /// <summary>
        /// A range made this way has no section, so its Text reads "" and assigning Text does
        /// nothing, unlike Word, where the range covers characters Start to End.
        /// </summary>
        public Range Range(ref object Start, ref object End)
        {
            return new Range(this, null, false, Convert.ToInt32(Start), Convert.ToInt32(End));
        }

        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
            ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding,
            ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
        {
            // FileFormat is ignored and the stub's XML is always written, whereas Word writes the
            // requested format, such as XPS.
            Write(LocalPath(FileName.ToString()));
        }

        public void SaveAs2(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
            ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding,
            ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
        {
            Write(LocalPath(FileName.ToString()));
        }

        public void SaveAs2(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
            ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding,
            ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks,
            ref object CompatibilityMode)
        {
            Write(LocalPath(FileName.ToString()));
        }

        internal void Write(string file)
        {
            XElement root = new XElement("StandInDocument",
                SectionList.Select(s => new XElement("Section",
                    new XElement("Header", s.HeaderText),
                    new XElement("Text", s.Text),
                    s.Pictures.Select(p => new XElement("Picture", new XAttribute("File", p.FileName), new XAttribute("Wrap", (int)p.WrapType))))));
            root.Save(file);
            FullName = file;
            Name = Path.GetFileName(file);
            Saved = true;
            App.OnChanged();
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            // SaveChanges is ignored and the document is dropped without saving or prompting,
            // whereas Word saves it when asked to.
            Remove();
        }

        void _Document.Close()
        {
            Remove();
        }

        internal void Remove()
        {
            App.OpenDocuments.Remove(this);
            App.OnChanged();
        }
    }

    public class Sections
    {
        private readonly Document doc;
        internal Sections(Document doc) { this.doc = doc; }

        public int Count { get { return doc.SectionList.Count; } }

        public Section this[int index] { get { return doc.SectionList[index - 1]; } }

        /// <summary>
        /// Range and Start are ignored and the section is appended at the end, unlike Word, which
        /// inserts a section break at Range.
        /// </summary>
        public Section Add(ref object Range, ref object Start)
        {
            Section sec = new Section(doc);
            doc.SectionList.Add(sec);
            doc.App.OnChanged();
            return sec;
        }
    }

    public class Picture
    {
        public string FileName { get; set; }
        public WdWrapType WrapType { get; set; }
    }

    public class Section
    {
        internal readonly Document Doc;
        internal Section(Document doc)
        {
            Doc = doc;
            Text = "";
            HeaderText = "";
            Pictures = new List<Picture>();
        }

        /// <summary>The section's body, paragraphs ended by '\r' (what a user types in the stand-in's window).</summary>
        public string Text { get; set; }
        public string HeaderText { get; set; }
        public List<Picture> Pictures { get; private set; }

        public Range Range { get { return new Range(Doc, this, false, 0, 0); } }
        public HeadersFooters Headers { get { return new HeadersFooters(this); } }
    }

    public class HeadersFooters
    {
        private readonly Section sec;
        internal HeadersFooters(Section sec) { this.sec = sec; }
        public HeaderFooter this[WdHeaderFooterIndex index] { get { return new HeaderFooter(sec); } }
    }

    public class HeaderFooter
    {
        private readonly Section sec;
        internal HeaderFooter(Section sec) { this.sec = sec; }
        public Range Range { get { return new Range(sec.Doc, sec, true, 0, 0); } }
    }

    /// <summary>A section's body or header, or a span of the whole document.</summary>
    public class Range
    {
        private const string W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        private const string Pkg = "http://schemas.microsoft.com/office/2006/xmlPackage";
        private readonly Document doc;
        private readonly Section sec;
        private readonly bool header;
        private readonly int start, end;

        internal Range(Document doc, Section sec, bool header, int start, int end)
        {
            this.doc = doc;
            this.sec = sec;
            this.header = header;
            this.start = start;
            this.end = end;
        }

        public string Text
        {
            get
            {
                if (sec == null) return "";
                return header ? sec.HeaderText : sec.Text;
            }
            set
            {
                if (sec == null) return;
                if (header) sec.HeaderText = value ?? "";
                else sec.Text = value ?? "";
                doc.App.OnChanged();
            }
        }

        /// <summary>The range as a flat WordprocessingML package, one w:p per paragraph.</summary>
        public string WordOpenXML
        {
            get
            {
                // Only plain paragraph text is exported; Word's package also carries formatting,
                // headers and pictures.
                XNamespace w = W, pkg = Pkg;
                XElement body = new XElement(w + "body",
                    Text.Split('\r').Select(p => new XElement(w + "p", new XElement(w + "r",
                        new XElement(w + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), p)))));
                XDocument x = new XDocument(new XElement(pkg + "package", new XAttribute(XNamespace.Xmlns + "pkg", Pkg),
                    new XElement(pkg + "part", new XAttribute(pkg + "name", "/word/document.xml"),
                        new XElement(pkg + "xmlData", new XElement(w + "document", new XAttribute(XNamespace.Xmlns + "w", W), body)))));
                return x.Declaration + x.ToString(SaveOptions.DisableFormatting);
            }
        }

        internal static string TextOfXml(string xml)
        {
            XNamespace w = W;
            return string.Join("\r", XDocument.Parse(xml).Descendants(w + "p")
                .Select(p => string.Concat(p.Descendants(w + "t").Select(t => t.Value))));
        }

        public int Delete(ref object Unit, ref object Count)
        {
            // Unit and Count are ignored. A body range removes its whole section while other
            // sections remain; otherwise the text is cleared. 1 is always returned, unlike Word,
            // which returns the number of units deleted.
            if (sec != null && !header && doc.SectionList.Count > 1)
            {
                doc.SectionList.Remove(sec);
                doc.App.OnChanged();
            }
            else
            {
                Text = "";
            }
            return 1;
        }

        public void Select()
        {
            if (sec == null)
            {
                doc.Selection.Start = start;
                doc.Selection.End = end;
            }
            else
            {
                doc.Selection.Start = doc.SectionStart(sec);
                doc.Selection.End = doc.Selection.Start + sec.Text.Length;
            }
        }
    }

    public class Selection
    {
        private readonly Document doc;
        internal Selection(Document doc) { this.doc = doc; }

        public int Start { get; internal set; }
        public int End { get; internal set; }

        public InlineShapes InlineShapes { get { return new InlineShapes(doc.SectionAt(Start)); } }

        public int HomeKey(ref object Unit, ref object Extend)
        {
            // Unit and Extend are ignored: the selection always collapses to the document start
            // and 0 is returned, while Word returns how far the selection moved.
            Start = End = 0;
            return 0;
        }

        public int EndKey(ref object Unit, ref object Extend)
        {
            Start = End = doc.Length;
            return 0;
        }

        /// <summary>Inserts the paragraphs of a WordprocessingML package at the selection.</summary>
        public void InsertXML(string XML, ref object Transform)
        {
            // Only the text of w:t elements survives, with paragraphs joined by '\r'. It is
            // inserted at Start without replacing the selected text, unlike Word, which keeps
            // formatting and replaces the selection.
            string text = Range.TextOfXml(XML);
            Section sec = doc.SectionAt(Start);
            int at = Math.Min(Math.Max(Start - doc.SectionStart(sec), 0), sec.Text.Length);
            sec.Text = sec.Text.Insert(at, text);
            Start = End = Start + text.Length;
            doc.Saved = false;
            doc.App.OnChanged();
        }

        public Range GoToNext(WdGoToItem What)
        {
            return GoToSection(doc.SectionList.IndexOf(doc.SectionAt(Start)) + 1);
        }

        public Range GoToPrevious(WdGoToItem What)
        {
            return GoToSection(doc.SectionList.IndexOf(doc.SectionAt(Start)) - 1);
        }

        private Range GoToSection(int index)
        {
            Section sec = doc.SectionList[Math.Max(0, Math.Min(index, doc.SectionList.Count - 1))];
            Start = End = doc.SectionStart(sec);
            return sec.Range;
        }
    }

    public class InlineShapes
    {
        private readonly Section sec;
        internal InlineShapes(Section sec) { this.sec = sec; }

        public InlineShape AddPicture(string FileName, ref object LinkToFile, ref object SaveWithDocument, ref object Range)
        {
            // Only the file name is recorded, on the section at the selection start. LinkToFile,
            // SaveWithDocument and Range are ignored, unlike Word, which places the picture at a
            // given Range.
            Picture p = new Picture { FileName = FileName, WrapType = WdWrapType.wdWrapInline };
            sec.Pictures.Add(p);
            sec.Doc.Saved = false;
            return new InlineShape(p);
        }
    }

    public class InlineShape
    {
        private readonly Picture p;
        internal InlineShape(Picture p) { this.p = p; }
        public Shape ConvertToShape() { return new Shape(p); }
    }

    public class Shape
    {
        internal Shape(Picture p) { WrapFormat = new WrapFormat(p); }
        public WrapFormat WrapFormat { get; private set; }
    }

    public class WrapFormat
    {
        private readonly Picture p;
        internal WrapFormat(Picture p) { this.p = p; }
        public WdWrapType Type { get { return p.WrapType; } set { p.WrapType = value; } }
    }

    public class Window
    {
        private readonly Document doc;
        internal Window(Document doc)
        {
            this.doc = doc;
            View = new View();
            ActivePane = new Pane(View);
        }

        public View View { get; private set; }
        public bool Split { get; set; }
        public Selection Selection { get { return doc.Selection; } }
        public Pane ActivePane { get; private set; }
    }

    public class Pane
    {
        internal Pane(View view) { View = view; }
        public View View { get; private set; }
    }

    public class View
    {
        public View() { Zoom = new Zoom(); }
        public WdViewType Type { get; set; }
        public Zoom Zoom { get; private set; }
    }

    public class Zoom
    {
        public int Percentage { get; set; }
    }
}
