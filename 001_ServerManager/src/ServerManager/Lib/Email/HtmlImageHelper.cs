using System;
using System.Collections.Generic;
using System.IO;
using MIL.Html;

namespace ServerManager.Lib.Email
{
    /// <summary>
    /// Finds the local images an exported HTML file refers to, so they can travel with it as
    /// attachments or inside its archive.
    /// </summary>
    public static class HtmlImageHelper
    {
        /// <summary>
        /// Each distinct img src of the file that names an existing local file, keyed by the src
        /// as written (so the page still finds it beside itself), with the file resolved against
        /// the HTML file's folder. Web addresses and data URIs are left out.
        /// </summary>
        public static Dictionary<string, FileInfo> GetImages(string htmlFileName)
        {
            Dictionary<string, FileInfo> images = new Dictionary<string, FileInfo>();
            if (string.IsNullOrEmpty(htmlFileName) || !File.Exists(htmlFileName))
                return images;

            string dir = Path.GetDirectoryName(Path.GetFullPath(htmlFileName));
            HtmlDocument doc = HtmlDocument.Create(File.ReadAllText(htmlFileName), false);
            List<HtmlElement> imgs = new List<HtmlElement>();
            FindImages(doc.Nodes, imgs);
            foreach (HtmlElement img in imgs)
            {
                HtmlAttribute src = img.Attributes["src"];
                if (src == null || string.IsNullOrEmpty(src.Value) || images.ContainsKey(src.Value))
                    continue;
                if (NamesNoFile(src.Value))
                    continue;
                FileInfo fi = new FileInfo(Path.Combine(dir, src.Value));
                if (fi.Exists)
                    images.Add(src.Value, fi);
            }
            return images;
        }

        /// <summary>
        /// A web address, data URI or content id names no file next to the HTML.
        /// </summary>
        public static bool NamesNoFile(string src)
        {
            return src.Contains("://") || src.StartsWith("data:", StringComparison.OrdinalIgnoreCase)
                || src.StartsWith("cid:", StringComparison.OrdinalIgnoreCase);
        }

        private static void FindImages(HtmlNodeCollection nodes, List<HtmlElement> imgs)
        {
            foreach (HtmlNode node in nodes)
            {
                HtmlElement element = node as HtmlElement;
                if (element == null)
                    continue;
                if (string.Compare(element.Name, "img", true) == 0)
                    imgs.Add(element);
                if (element.Nodes.Count > 0)
                    FindImages(element.Nodes, imgs);
            }
        }
    }
}
