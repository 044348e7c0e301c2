using System;
using System.IO;

using ServerManager.Lib.IO;

namespace ServerManager.Lib.Export
{
    /// <summary>
    /// One summary report table template: the text before the first entry row (Header), the odd
    /// and even row templates, and the text after the last row (Footer).
    /// </summary>
    public class SummaryReportItemHtml
    {
        public string Header;
        public string Footer;
        public HtmlSection OddEntrySection;
        public HtmlSection EvenEntrySection;

        public SummaryReportItemHtml(string templatePath)
        {
            if (!File.Exists(templatePath))
                throw new Exception(string.Format("HTML template not found.  File: {0}", templatePath));

            string template = CBFile.FileToString(templatePath);
            OddEntrySection = Html.GetSection(template, SectionTags.SECTION_ENTRY_ODD, SectionTagType.ENTRY_ODD);
            EvenEntrySection = Html.GetSection(template, SectionTags.SECTION_ENTRY_EVEN, SectionTagType.ENTRY_EVEN);
            if (OddEntrySection == null || EvenEntrySection == null)
                throw new Exception(string.Format("Invalid HTML template.  Missing ENTRY_ODD or ENTRY_EVEN section.  File: {0}", templatePath));

            Header = template.Substring(0, Math.Min(OddEntrySection.StartTagPos, EvenEntrySection.StartTagPos));
            Footer = template.Substring(Math.Max(OddEntrySection.EndTagPos, EvenEntrySection.EndTagPos));
        }
    }
}
