/*
 * Produces PDF exports by first running the Html exporter into a temporary .html file. It then
 * converts that file with the EvoPdf PdfConverter into the target fileName and deletes the
 * temporary path. Every Export overload follows the same order: CreateHtml, Html.Export, then
 * ConvertHtmlToPdf. The tempPath field is set by the first step and read by the last, so these
 * calls must stay paired on the same instance.
 */
using System.Collections.Generic;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.IO;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Views.EventLogs;
using ServerManager.Lib.Views.Syslogs;

namespace ServerManager.Lib.Export
{
    public class Pdf : BaseExport
    {
        /// <summary>
        /// Set by CreateHtml and deleted by ConvertHtmlToPdf; each export overwrites it.
        /// </summary>
        private string tempPath;
        /// <summary>
        /// Handed to each Html exporter this class creates.
        /// </summary>
        private Dats dats;

        private const string LICENSE_KEY = "YOUR_EVOPDF_LICENSE_KEY";

        public Pdf(Dats dats, string fileName, IStatus observer) :
            base(fileName, observer)
        {
            this.dats = dats;
        }

        public override void Export(
            bool unicode,
            SaveOptions saveOptions,
            ActionData actionData,
            object overrideData)
        {
            Html html = CreateHtml();
            html.Export(unicode, saveOptions, actionData, overrideData);
            ConvertHtmlToPdf(html);
        }

        public override void Export(IRepositoryEventLog repLog, object overrideData)
        {
            Html html = CreateHtml();
            html.Export(repLog, overrideData);
            ConvertHtmlToPdf(html);
        }

        public override void Export(IRepositorySyslog repLog, object overrideData)
        {
            Html html = CreateHtml();
            html.Export(repLog, overrideData);
            ConvertHtmlToPdf(html);
        }

        public override void Export(IRepositoryTextLog repLog, object overrideData)
        {
            Html html = CreateHtml();
            html.Export(repLog, overrideData);
            ConvertHtmlToPdf(html);
        }

        /// <summary>
        /// A separate overload for directory listings that follows the same HTML-then-PDF sequence.
        /// </summary>
        public void Export(
            SaveOptions saveOptions,
            bool unicode,
            string name,
            string host,
            List<MyDirectoryInfo> items)
        {
            Html html = CreateHtml();
            html.Export(saveOptions, unicode, name, host, items);
            ConvertHtmlToPdf(html);
        }

        private Html CreateHtml()
        {
            tempPath = CBFile.GetTempPath();
            // The HTML file lives inside the temporary path, so deleting that path after
            // conversion also removes the file.
            string htmlName = CBFile.GetTempFileName(tempPath, ".html");
            return new Html(dats, htmlName, observer);
        }
        private void ConvertHtmlToPdf(Html html)
        {
            EvoPdf.HtmlToPdf.PdfConverter pdfConverter =
                new EvoPdf.HtmlToPdf.PdfConverter();
            pdfConverter.LicenseKey = LICENSE_KEY;
            // Reads the HTML that Html.Export just wrote, and writes the PDF to this exporter's
            // own target file.
            pdfConverter.SavePdfFromHtmlFileToFile(
                html.FileName,
                fileName);
            // Runs only after a successful conversion; an exception from the converter skips it.
            FileSystemHelper.Delete(tempPath);
        }
    }
}
