/*
 * Loads an XML file in which each element carries a Text attribute (display name) and a Tag
 * attribute (code), and builds a TreeNode tree that mirrors it in TNode. The XmlDocument is kept
 * after loading. GetXmlTagID and GetXmlFullPath search that document, not TNode, by walking it in
 * document order through GetNodes and AddNodes. When the file or its folder is missing, TNode is
 * an empty root and both lookups return "".
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace CalriTix.MyClass
{
    /// <summary>
    /// カテゴリ・ディレクトリのXML（要素ごとに Text=表示名, Tag=コード）を扱う
    /// </summary>
    public sealed class ClsXml
    {
        private XmlDocument doc = new XmlDocument();

        //ルートからのツリー（TreeNode.Tag = コード）
        public TreeNode TNode;

        public ClsXml(string xmlPath)
        {
            try
            {
                // With no resolver, Load does not fetch external DTDs or entities named in the
                // file.
                doc.XmlResolver = null;
                doc.Load(xmlPath);
                TNode = MakeNode(doc.DocumentElement);
            }
            catch (System.Exception ex)
            {
                //ファイルがない場合は空のルート（読めないファイルはそのエラーを表示する）
                if (!(ex is System.IO.FileNotFoundException || ex is System.IO.DirectoryNotFoundException))
                {
                    MessageBox.Show(ex.Message);
                }
                TNode = new TreeNode();
                TNode.Tag = "";
            }
        }

        private TreeNode MakeNode(XmlElement elem)
        {
            TreeNode node = new TreeNode(elem.GetAttribute("Text"), 0, 1);
            node.Tag = elem.GetAttribute("Tag");
            foreach (XmlNode child in elem.ChildNodes)
            {
                if (child is XmlElement)
                {
                    node.Nodes.Add(MakeNode((XmlElement)child));
                }
            }
            return node;
        }

        //ルートから下の（パス, 要素）を列挙する。パスは '\' 区切りでルート名から
        private List<KeyValuePair<string, XmlElement>> GetNodes()
        {
            List<KeyValuePair<string, XmlElement>> list = new List<KeyValuePair<string, XmlElement>>();
            if (doc.DocumentElement != null)
            {
                AddNodes(doc.DocumentElement, doc.DocumentElement.GetAttribute("Text"), list);
            }
            return list;
        }

        private void AddNodes(XmlElement elem, string path, List<KeyValuePair<string, XmlElement>> list)
        {
            // A parent is added before its children, so the list is in document order and each
            // lookup returns the first match in that order.
            list.Add(new KeyValuePair<string, XmlElement>(path, elem));
            foreach (XmlNode child in elem.ChildNodes)
            {
                XmlElement ce = child as XmlElement;
                if (ce != null)
                {
                    // Example: root Text "全体" with child "数学" and grandchild "代数" gives the paths
                    // "全体", "全体\数学" and "全体\数学\代数".
                    AddNodes(ce, path + "\\" + ce.GetAttribute("Text"), list);
                }
            }
        }

        /// <summary>
        /// パス（'\' 区切り、ルート名から）のコードを返す。ない場合は ""
        /// </summary>
        public string GetXmlTagID(string path, string rootName)
        {
            foreach (KeyValuePair<string, XmlElement> kv in GetNodes())
            {
                // The match is exact and case-sensitive; if two siblings share a display name, the
                // earlier one's code is returned.
                if (kv.Key == path)
                {
                    return kv.Value.GetAttribute("Tag");
                }
            }
            return "";
        }

        /// <summary>
        /// コードのパス（'>' 区切り、ルート名から）を返す。ない場合は ""
        /// </summary>
        public string GetXmlFullPath(string tagId, string rootName)
        {
            foreach (KeyValuePair<string, XmlElement> kv in GetNodes())
            {
                // A missing Tag reads as "", so a tagId of "" matches the first element that has
                // no Tag.
                if (kv.Value.GetAttribute("Tag") == tagId)
                {
                    // Example: "全体\数学\代数" becomes "全体>数学>代数"; a backslash inside a display name
                    // also turns into '>'.
                    return kv.Key.Replace("\\", ">");
                }
            }
            return "";
        }
    }
}
