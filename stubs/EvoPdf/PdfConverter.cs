// Stand-in for EvoPdf's HTML to PDF converter: the page's text (block elements and table rows on
// lines of their own, cells separated by tabs) set in Helvetica on A4 pages. No layout, images or
// styles.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using HtmlAgilityPack;

namespace EvoPdf.HtmlToPdf
{
    public class PdfConverter
    {
        private const int PAGE_WIDTH = 595, PAGE_HEIGHT = 842, MARGIN = 40, FONT_SIZE = 9, LEADING = 12;
        private const int CHARS_PER_LINE = 100;

        private static readonly HashSet<string> BlockTags = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "p", "div", "br", "tr", "h1", "h2", "h3", "h4", "h5", "h6", "li", "table", "hr", "pre" };

        /// <summary>Kept for the callers; this stand-in has no licensing.</summary>
        public string LicenseKey { get; set; }

        public void SavePdfFromHtmlFileToFile(string htmlFile, string pdfFile)
        {
            HtmlDocument doc = new HtmlDocument();
            doc.Load(htmlFile, true);
            List<string> lines = new List<string>();
            StringBuilder current = new StringBuilder();
            Collect(doc.DocumentNode, lines, current);
            Flush(lines, current);
            File.WriteAllBytes(pdfFile, Write(lines));
        }

        private static void Collect(HtmlNode node, List<string> lines, StringBuilder current)
        {
            if (node.NodeType == HtmlNodeType.Text)
            {
                string text = WebUtility.HtmlDecode(node.InnerText);
                text = System.Text.RegularExpressions.Regex.Replace(text, @"\s+", " ");
                if (text.Trim().Length > 0)
                    current.Append(text);
                return;
            }
            if (node.NodeType == HtmlNodeType.Comment)
                return;
            string name = node.Name;
            if (name == "script" || name == "style" || name == "head")
                return;

            bool block = BlockTags.Contains(name);
            if (block)
                Flush(lines, current);
            foreach (HtmlNode child in node.ChildNodes)
            {
                Collect(child, lines, current);
                if (child.Name == "td" || child.Name == "th")
                    current.Append('\t');
            }
            if (block)
                Flush(lines, current);
        }

        private static void Flush(List<string> lines, StringBuilder current)
        {
            string s = current.ToString().Replace('\t', ' ').Trim();
            current.Length = 0;
            while (s.Length > CHARS_PER_LINE)
            {
                int cut = s.LastIndexOf(' ', CHARS_PER_LINE);
                if (cut <= 0) cut = CHARS_PER_LINE;
                lines.Add(s.Substring(0, cut));
                s = s.Substring(cut).TrimStart();
            }
            if (s.Length > 0)
                lines.Add(s);
        }

        /// <summary>
        /// A PDF 1.4 file: catalog, page tree, one font, and a page with a text stream for every
        /// page-full of lines.
        /// </summary>
        private static byte[] Write(List<string> lines)
        {
            int perPage = (PAGE_HEIGHT - 2 * MARGIN) / LEADING;
            int pages = Math.Max(1, (lines.Count + perPage - 1) / perPage);
            List<string> objects = new List<string>();
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            StringBuilder kids = new StringBuilder();
            for (int p = 0; p < pages; p++)
                kids.AppendFormat("{0} 0 R ", 4 + 2 * p);
            objects.Add(string.Format("<< /Type /Pages /Kids [{0}] /Count {1} >>", kids.ToString().Trim(), pages));
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            for (int p = 0; p < pages; p++)
            {
                StringBuilder content = new StringBuilder();
                content.AppendFormat(CultureInfo.InvariantCulture, "BT /F1 {0} Tf {1} TL {2} {3} Td\n", FONT_SIZE, LEADING, MARGIN, PAGE_HEIGHT - MARGIN);
                for (int i = p * perPage; i < Math.Min(lines.Count, (p + 1) * perPage); i++)
                    content.Append("(").Append(Escape(lines[i])).Append(") Tj T*\n");
                content.Append("ET");
                objects.Add(string.Format("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0} {1}] /Resources << /Font << /F1 3 0 R >> >> /Contents {2} 0 R >>", PAGE_WIDTH, PAGE_HEIGHT, 5 + 2 * p));
                string stream = content.ToString();
                objects.Add(string.Format("<< /Length {0} >>\nstream\n{1}\nendstream", Latin1.GetByteCount(stream), stream));
            }

            MemoryStream ms = new MemoryStream();
            List<long> offsets = new List<long>();
            WriteText(ms, "%PDF-1.4\n");
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(ms.Position);
                WriteText(ms, string.Format("{0} 0 obj\n{1}\nendobj\n", i + 1, objects[i]));
            }
            long xref = ms.Position;
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("xref\n0 {0}\n0000000000 65535 f \n", objects.Count + 1);
            foreach (long o in offsets)
                sb.AppendFormat("{0:D10} 00000 n \n", o);
            sb.AppendFormat("trailer\n<< /Size {0} /Root 1 0 R >>\nstartxref\n{1}\n%%EOF\n", objects.Count + 1, xref);
            WriteText(ms, sb.ToString());
            return ms.ToArray();
        }

        private static readonly Encoding Latin1 = Encoding.GetEncoding(1252);

        private static void WriteText(Stream s, string text)
        {
            byte[] b = Latin1.GetBytes(text);
            s.Write(b, 0, b.Length);
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        }
    }
}
