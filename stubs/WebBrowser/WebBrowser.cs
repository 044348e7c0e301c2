// Stand-in for the page view of WinForms' WebBrowser (the Internet Explorer engine), which has no engine under Mono
// here, so the pages stayed blank. This file is compiled into ServerManager.Lib, in the namespace of CBWebBrowserCtrl,
// where it takes the place of System.Windows.Forms.WebBrowser for that control (the nearer namespace wins over the
// using); the callers stay as they are. No browser engine is rebuilt: the page is parsed with HtmlAgilityPack and
// shown as plain text in a LinkLabel. Head, style and script are left out; whitespace folds as in HTML; block
// elements start a new line (paragraphs, headings, lists and tables leave an empty line after them); each a href is
// a link. A click on a link raises Navigating as the browser does; unless a handler cancels it, an absolute address is
// handed to the desktop, as the program's other links are. No layout, styles, images, scripts or forms; the page is
// not scrolled (every caller turns the scroll bars off).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using HtmlAgilityPack;

namespace ServerManager.Lib.Forms
{
    public class WebBrowser : Panel
    {
        private static readonly string[] Lines = { "div", "li", "tr", "hr", "dt", "dd", "center" };
        private static readonly string[] Paragraphs = { "p", "h1", "h2", "h3", "h4", "h5", "h6", "ul", "ol", "dl", "table", "pre", "blockquote", "form" };
        private static readonly string[] Hidden = { "head", "title", "style", "script", "#comment" };

        private readonly LinkLabel view = new LinkLabel { Dock = DockStyle.Fill, LinkBehavior = LinkBehavior.HoverUnderline };
        private string documentText = string.Empty;

        public event WebBrowserNavigatingEventHandler Navigating;

        public WebBrowser()
        {
            Padding = new Padding(8);
            BackColor = SystemColors.Window;
            view.LinkClicked += view_LinkClicked;
            Controls.Add(view);
        }

        public bool ScrollBarsEnabled { get; set; }

        public string DocumentText
        {
            get { return documentText; }
            set
            {
                documentText = value ?? string.Empty;
                HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(documentText);
                StringBuilder text = new StringBuilder();
                List<Tuple<int, int, string>> links = new List<Tuple<int, int, string>>();
                Render(doc.DocumentNode, text, links);
                view.Text = text.ToString().TrimEnd();
                view.Links.Clear();
                foreach (Tuple<int, int, string> link in links)
                {
                    view.Links.Add(link.Item1, link.Item2, link.Item3);
                }
            }
        }

        private static void Render(HtmlNode node, StringBuilder text, List<Tuple<int, int, string>> links)
        {
            foreach (HtmlNode n in node.ChildNodes)
            {
                string name = n.Name.ToLowerInvariant();
                if (Array.IndexOf(Hidden, name) >= 0)
                {
                    continue;
                }
                if (name == "br")
                {
                    text.Append('\n');
                    continue;
                }
                if (n.NodeType == HtmlNodeType.Text)
                {
                    string t = Regex.Replace(HtmlEntity.DeEntitize(n.InnerText), @"\s+", " ");
                    if (text.Length == 0 || text[text.Length - 1] == '\n' || text[text.Length - 1] == ' ')
                    {
                        t = t.TrimStart();
                    }
                    text.Append(t);
                    continue;
                }
                int breaks = Array.IndexOf(Paragraphs, name) >= 0 ? 2 : Array.IndexOf(Lines, name) >= 0 ? 1 : 0;
                EndLine(text, breaks);
                int start = text.Length;
                Render(n, text, links);
                string href = n.GetAttributeValue("href", null);
                if (name == "a" && href != null && text.Length > start)
                {
                    links.Add(Tuple.Create(start, text.Length - start, HtmlEntity.DeEntitize(href)));
                }
                EndLine(text, breaks);
            }
        }

        /// <summary>
        /// Ends the text with the given number of line breaks (none at the start of the page).
        /// </summary>
        private static void EndLine(StringBuilder text, int breaks)
        {
            if (breaks == 0)
            {
                return;
            }
            while (text.Length > 0 && text[text.Length - 1] == ' ')
            {
                text.Length--;
            }
            int have = 0;
            while (have < text.Length && text[text.Length - 1 - have] == '\n')
            {
                have++;
            }
            if (text.Length > have)
            {
                text.Append('\n', Math.Max(0, breaks - have));
            }
        }

        private void view_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string href = (string)e.Link.LinkData;
            Uri url;
            if (!Uri.TryCreate(href, UriKind.RelativeOrAbsolute, out url))
            {
                return;
            }
            WebBrowserNavigatingEventArgs args = new WebBrowserNavigatingEventArgs(url, null);
            if (Navigating != null)
            {
                Navigating(this, args);
            }
            if (!args.Cancel && url.IsAbsoluteUri)
            {
                ProcessExtentions.StartAsych(href);
            }
        }
    }
}
