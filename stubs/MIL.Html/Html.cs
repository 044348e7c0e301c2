// Stand-in for the MIL.Html parser, which no package registry serves here. Only the document,
// node, element and attribute members the callers use; the parsing and writing are handed on to
// HtmlAgilityPack.
using System.Collections;
using System.Collections.Generic;
using Hap = HtmlAgilityPack;

namespace MIL.Html
{
    public class HtmlDocument
    {
        private readonly Hap.HtmlDocument document;

        private HtmlDocument(Hap.HtmlDocument document)
        {
            this.document = document;
        }

        /// <summary>Parses the HTML text. wantSpaces false drops text nodes made only of white space.</summary>
        public static HtmlDocument Create(string html, bool wantSpaces)
        {
            Hap.HtmlDocument doc = new Hap.HtmlDocument();
            doc.OptionOutputOriginalCase = true;
            doc.LoadHtml(html ?? string.Empty);
            if (!wantSpaces)
            {
                foreach (Hap.HtmlNode text in new List<Hap.HtmlNode>(doc.DocumentNode.Descendants("#text")))
                {
                    if (string.IsNullOrWhiteSpace(text.InnerText))
                        text.Remove();
                }
            }
            return new HtmlDocument(doc);
        }

        /// <summary>The top-level nodes of the document.</summary>
        public HtmlNodeCollection Nodes
        {
            get { return HtmlNodeCollection.Of(document.DocumentNode.ChildNodes); }
        }

        /// <summary>The document written back as HTML, with any changes made through the nodes.</summary>
        public string HTML
        {
            get { return document.DocumentNode.OuterHtml; }
        }
    }

    public abstract class HtmlNode
    {
        internal readonly Hap.HtmlNode Node;

        internal HtmlNode(Hap.HtmlNode node)
        {
            Node = node;
        }

        internal static HtmlNode Wrap(Hap.HtmlNode node)
        {
            if (node.NodeType == Hap.HtmlNodeType.Element)
                return new HtmlElement(node);
            return new HtmlText(node);
        }

        public string HTML
        {
            get { return Node.OuterHtml; }
        }

        public override string ToString()
        {
            return Node.OuterHtml;
        }
    }

    /// <summary>Text, comments and other nodes that are not elements.</summary>
    public class HtmlText : HtmlNode
    {
        internal HtmlText(Hap.HtmlNode node) : base(node)
        {
        }

        public string Text
        {
            get { return Node.InnerText; }
        }
    }

    public class HtmlElement : HtmlNode
    {
        internal HtmlElement(Hap.HtmlNode node) : base(node)
        {
        }

        public string Name
        {
            get { return Node.OriginalName; }
        }

        public HtmlNodeCollection Nodes
        {
            get { return HtmlNodeCollection.Of(Node.ChildNodes); }
        }

        public HtmlAttributeCollection Attributes
        {
            get { return new HtmlAttributeCollection(Node); }
        }
    }

    public class HtmlAttribute
    {
        private readonly Hap.HtmlAttribute attribute;

        internal HtmlAttribute(Hap.HtmlAttribute attribute)
        {
            this.attribute = attribute;
        }

        public string Name
        {
            get { return attribute.OriginalName; }
        }

        public string Value
        {
            get { return attribute.Value; }
            set { attribute.Value = value; }
        }
    }

    public class HtmlAttributeCollection : IEnumerable<HtmlAttribute>
    {
        private readonly Hap.HtmlNode node;

        internal HtmlAttributeCollection(Hap.HtmlNode node)
        {
            this.node = node;
        }

        /// <summary>The attribute of that name (any case), or null when the element has none.</summary>
        public HtmlAttribute this[string name]
        {
            get
            {
                Hap.HtmlAttribute a = node.Attributes[name];
                return a == null ? null : new HtmlAttribute(a);
            }
        }

        public int Count
        {
            get { return node.Attributes.Count; }
        }

        public IEnumerator<HtmlAttribute> GetEnumerator()
        {
            foreach (Hap.HtmlAttribute a in node.Attributes)
                yield return new HtmlAttribute(a);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class HtmlNodeCollection : List<HtmlNode>
    {
        internal static HtmlNodeCollection Of(Hap.HtmlNodeCollection nodes)
        {
            HtmlNodeCollection list = new HtmlNodeCollection();
            foreach (Hap.HtmlNode n in nodes)
                list.Add(HtmlNode.Wrap(n));
            return list;
        }
    }
}
