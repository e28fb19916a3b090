// Replacement for Microsoft.VisualBasic (absent from Debian's Mono): Strings.Split and the
// FileIO.TextFieldParser members the CSV import calls, reading delimited fields, quoted fields
// (which may hold delimiters, line breaks and doubled quotes) and skipping blank lines as the real one does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.VisualBasic
{
    /// <summary>
    /// Covers only Split and the delimited reading of TextFieldParser, whose settings are plain
    /// properties with no checks on what they are set to.
    /// </summary>
    public enum CompareMethod { Binary = 0, Text = 1 }

    public static class Strings
    {
        public static string[] Split(string Expression, string Delimiter = " ", int Limit = -1, CompareMethod Compare = CompareMethod.Binary)
        {
            if (string.IsNullOrEmpty(Expression)) return new string[] { "" };
            if (string.IsNullOrEmpty(Delimiter)) return new string[] { Expression };
            StringComparison cmp = Compare == CompareMethod.Text ? StringComparison.CurrentCultureIgnoreCase : StringComparison.Ordinal;
            List<string> parts = new List<string>();
            int start = 0;
            int at;
            while ((Limit < 0 || parts.Count < Limit - 1) && (at = Expression.IndexOf(Delimiter, start, cmp)) >= 0)
            {
                parts.Add(Expression.Substring(start, at - start));
                start = at + Delimiter.Length;
            }
            parts.Add(Expression.Substring(start));
            return parts.ToArray();
        }
    }
}

namespace Microsoft.VisualBasic.FileIO
{
    public enum FieldType { Delimited = 0, FixedWidth = 1 }

    public class TextFieldParser
    {
        private readonly TextReader reader;

        public TextFieldParser(string path, Encoding defaultEncoding)
        {
            reader = new StreamReader(path, defaultEncoding);
            TrimWhiteSpace = true;
        }

        /// <summary>
        /// The value is stored but never read, so FixedWidth files are still split on Delimiters,
        /// unlike the real parser.
        /// </summary>
        public FieldType TextFieldType { get; set; }
        public string[] Delimiters { get; set; }
        /// <summary>
        /// This defaults to false here, while the real parser defaults to true, so callers must set
        /// it to get quoted fields.
        /// </summary>
        public bool HasFieldsEnclosedInQuotes { get; set; }
        public bool TrimWhiteSpace { get; set; }

        public bool EndOfData
        {
            get
            {
                SkipBlankLines();
                return reader.Peek() < 0;
            }
        }

        private void SkipBlankLines()
        {
            while (reader.Peek() == '\r' || reader.Peek() == '\n') reader.Read();
        }

        private bool AtDelimiter(StringBuilder line, out int length)
        {
            foreach (string d in Delimiters)
            {
                if (line.Length >= d.Length && line.ToString(line.Length - d.Length, d.Length) == d)
                {
                    length = d.Length;
                    return true;
                }
            }
            length = 0;
            return false;
        }

        public string[] ReadFields()
        {
            SkipBlankLines();
            if (reader.Peek() < 0) return null;
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            while (true)
            {
                int c = reader.Read();
                if (c < 0 || c == '\n' || c == '\r')
                {
                    if (c == '\r' && reader.Peek() == '\n') reader.Read();
                    fields.Add(Finish(field, quoted));
                    return fields.ToArray();
                }
                if (c == '"' && HasFieldsEnclosedInQuotes && field.ToString().Trim().Length == 0 && !quoted)
                {
                    // 引用符で囲まれた項目: 閉じ引用符まで（"" は " 一つ）
                    quoted = true;
                    field.Clear();
                    while ((c = reader.Read()) >= 0)
                    {
                        if (c == '"')
                        {
                            // Text after a closing quote is simply appended to the field here,
                            // where the real parser raises MalformedLineException.
                            if (reader.Peek() != '"') break;
                            reader.Read();
                        }
                        field.Append((char)c);
                    }
                    continue;
                }
                int delimiterLength;
                field.Append((char)c);
                if (AtDelimiter(field, out delimiterLength))
                {
                    field.Length -= delimiterLength;
                    fields.Add(Finish(field, quoted));
                    field.Clear();
                    quoted = false;
                }
            }
        }

        private string Finish(StringBuilder field, bool quoted)
        {
            string s = field.ToString();
            return TrimWhiteSpace || quoted ? s.Trim() : s;
        }

        public void Close()
        {
            reader.Dispose();
        }
    }
}
