using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using ServerManager.Lib.Reports.LogMonitors.EventLogs.Standard;
using ServerManager.Lib.Reports.LogMonitors;
using ServerManager.Lib.Monitors.LogMonitors;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates.LogMonitors;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Views.EventLogs;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Monitors.ServerMonitors.PerformanceCounter;
using System.Reflection;
using ZedGraph;
using System.Windows.Forms;
using System.Drawing;
using ServerManager.Lib.History;
using ServerManager.Lib.Monitors.ServerMonitors.Cpu;
using ServerManager.Lib.Templates.ServerMonitors.Cpu;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Monitors.ServerMonitors.Memory;
using ServerManager.Lib.Templates.ServerMonitors.Memory;
using ServerManager.Lib.Monitors.WindowsSslCertExpiration;
using ServerManager.Lib.Templates.WindowsSslCertExpiration;
using ServerManager.Lib.Monitors.DigitalSignatureExpiration;
using ServerManager.Lib.Templates.DigitalSignatureExpiration;
using ServerManager.Lib.Reports.Summary;

namespace ServerManager.Lib.Export {
	/// <summary>
	/// Generates HTML based on a specified template file.
	/// </summary>
	public partial class Html : BaseExport {

		/// <summary>
		/// Saves the history.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="item">The item.</param>
		/// <param name="dateCriteriaCfg">The date criteria CFG.</param>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="observer">The observer.</param>
		private void SaveHistory(HostTemplateContainer container, PerformanceCounterResult item, DateCriteriaCfg dateCriteriaCfg, string fileName, IStatus observer) {
			// A 400x300 control sets the pixel size of the saved JPEG.
			using (ZedGraphControl chart = new ZedGraphControl()) {
				chart.Width = 400;
				chart.Height = 300;

				ZedGraphHelper.PopulatePerformanceCounterChart(container, dateCriteriaCfg, chart, observer);
				chart.SaveAsJpeg(fileName);
			}
		}

		/// <summary>
		/// Generates the images.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="item">The item.</param>
		/// <param name="dateCriteriaCfg">The date criteria CFG.</param>
		/// <param name="buf">The buf.</param>
		/// <returns></returns>
		private string GenerateImages(HostTemplateContainer container, CpuResult item, DateCriteriaCfg dateCriteriaCfg, string buf) {
			CpuTemplateCfg templateCfg = (CpuTemplateCfg)container.TemplateCfg.BaseCfg;
			FileInfo outputFileInfo = new FileInfo(fileName);
			DirectoryInfo dir = outputFileInfo.Directory;

			string subDir = container.HtmlOutputSubDirectoryName;
			string saveDirName = string.Format("{0}\\{1}", dir.FullName, subDir);
			CreateDirectory(saveDirName);

			//if the template contains the bar image placeholder			
			if (buf.Contains("{BAR_IMG}")) {
				// The file name is fixed, so each output subdirectory holds one CPU bar. The disk
				// path uses backslashes, while the link written into the HTML uses a forward slash
				// relative to the page.
				SaveBar(templateCfg, item, string.Format("{0}\\bar.jpg", saveDirName));				
				buf = buf.Replace("{BAR_IMG}", string.Format("{0}/bar.jpg", subDir));
			}

			//if the template contains the history image placeholder
			if (buf.Contains("{HISTORY_IMG}")) {
				SaveHistory(container, item, dateCriteriaCfg, string.Format("{0}\\history.jpg", saveDirName), observer);
				buf = buf.Replace("{HISTORY_IMG}", string.Format("{0}/history.jpg", subDir));
			}
			return buf;
		}

		/// <summary>
		/// Saves the bar.
		/// </summary>
		/// <param name="cfg">The CFG.</param>
		/// <param name="result">The result.</param>
		/// <param name="fileName">Name of the file.</param>
		private void SaveBar(CpuTemplateCfg cfg, CpuResult result, string fileName) {
			using (Panel panel = new Panel()) {
				panel.Width = 200;
				panel.Height = 20;
				panel.BackColor = Color.White;

				using (Bitmap b = UtilizationBar.GetBitmap(panel.CreateGraphics(), panel.ClientRectangle, result.AverageLoad, 0, cfg.MaximumLoadPercentage)) {
					// When no bitmap is produced, no file is written.
					if (b != null) {
						b.SaveJPG100(fileName);
					}
				}
			}
		}


		/// <summary>
		/// Saves the history.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="item">The item.</param>
		/// <param name="dateCriteriaCfg">The date criteria CFG.</param>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="observer">The observer.</param>
		private void SaveHistory(HostTemplateContainer container, CpuResult item, DateCriteriaCfg dateCriteriaCfg, string fileName, IStatus observer) {
			using (ZedGraphControl chart = new ZedGraphControl()) {
				chart.Width = 400;
				chart.Height = 300;

				ZedGraphHelper.PopulateCpuChart(container, dateCriteriaCfg, chart, observer);
				chart.SaveAsJpeg(fileName);
			}
		}

		/// <summary>
		/// Generates the images.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="item">The item.</param>
		/// <param name="dateCriteriaCfg">The date criteria CFG.</param>
		/// <param name="buf">The buf.</param>
		/// <returns></returns>
		private string GenerateImages(HostTemplateContainer container, MemoryResult item, DateCriteriaCfg dateCriteriaCfg, string buf) {
			MemoryTemplateCfg templateCfg = (MemoryTemplateCfg)container.TemplateCfg.BaseCfg;
			FileInfo outputFileInfo = new FileInfo(fileName);
			DirectoryInfo dir = outputFileInfo.Directory;

			string subDir = container.HtmlOutputSubDirectoryName;
			string saveDirName = string.Format("{0}\\{1}", dir.FullName, subDir);
			CreateDirectory(saveDirName);

			//if the template contains the bar image placeholder			
			if (buf.Contains("{BAR_IMG}")) {
				SaveBar(templateCfg, item, string.Format("{0}\\bar.jpg", saveDirName));
				buf = buf.Replace("{BAR_IMG}", string.Format("{0}/bar.jpg", subDir));
			}

			//if the template contains the history image placeholder
			if (buf.Contains("{HISTORY_IMG}")) {
				SaveHistory(container, item, dateCriteriaCfg, string.Format("{0}\\history.jpg", saveDirName), observer);
				buf = buf.Replace("{HISTORY_IMG}", string.Format("{0}/history.jpg", subDir));
			}
			return buf;
		}

		/// <summary>
		/// Saves the bar.
		/// </summary>
		/// <param name="cfg">The CFG.</param>
		/// <param name="result">The result.</param>
		/// <param name="fileName">Name of the file.</param>
		private void SaveBar(MemoryTemplateCfg cfg, MemoryResult result, string fileName) {
			using (Panel panel = new Panel()) {
				panel.Width = 200;
				panel.Height = 20;
				panel.BackColor = Color.White;

				using (Bitmap b = UtilizationBar.GetBitmap(panel.CreateGraphics(), panel.ClientRectangle, result.Load, 0, cfg.MaximumLoadPercentage)) {
					if (b != null) {
						b.SaveJPG100(fileName);
					}
				}
			}
		}

		/// <summary>
		/// Saves the history.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="item">The item.</param>
		/// <param name="dateCriteriaCfg">The date criteria CFG.</param>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="observer">The observer.</param>
		private void SaveHistory(HostTemplateContainer container, MemoryResult item, DateCriteriaCfg dateCriteriaCfg, string fileName, IStatus observer) {
			using (ZedGraphControl chart = new ZedGraphControl()) {
				chart.Width = 400;
				chart.Height = 300;

				ZedGraphHelper.PopulateMemoryChart(container, dateCriteriaCfg, chart, observer);
				chart.SaveAsJpeg(fileName);
			}
		}

		private string GenerateImages(HostTemplateContainer container, WindowsSslCertExpirationResultItem resultItem, string buf) {
			FileInfo outputFileInfo = new FileInfo(fileName);
			DirectoryInfo dir = outputFileInfo.Directory;

			string subDir = container.HtmlOutputSubDirectoryName;
			string saveDirName = string.Format("{0}\\{1}", dir.FullName, subDir);
			CreateDirectory(saveDirName);

			// Certificate keys are turned into file names, so several items can share one
			// subdirectory without overwriting each other's bar image.
			string diskName = CBFile.ReplaceReservedCharacters(resultItem.Key);
			WindowsSslCertExpirationTemplateCfg cfg = (WindowsSslCertExpirationTemplateCfg)container.TemplateCfg.BaseCfg;

			//if the template contains the bar image placeholder
			if (buf.Contains("{BAR_IMG}")) {
				// Produces names such as "<key>_bar.jpg" inside the container's subdirectory.
				string barName = string.Format("{0}_bar.jpg", diskName);

				SaveBar(cfg.Days, resultItem.Cert, string.Format("{0}\\{1}", saveDirName, barName));
				buf = buf.Replace("{BAR_IMG}", string.Format("{0}/{1}", subDir, barName));
			}

			return buf;
		}

		private string GenerateImages(HostTemplateContainer container, DigitalSignatureExpirationResultItem resultItem, string buf) {
			FileInfo outputFileInfo = new FileInfo(fileName);
			DirectoryInfo dir = outputFileInfo.Directory;

			string subDir = container.HtmlOutputSubDirectoryName;
			string saveDirName = string.Format("{0}\\{1}", dir.FullName, subDir);
			CreateDirectory(saveDirName);

			string diskName = CBFile.ReplaceReservedCharacters(resultItem.Key);
			DigitalSignatureExpirationTemplateCfg cfg = (DigitalSignatureExpirationTemplateCfg)container.TemplateCfg.BaseCfg;

			//if the template contains the bar image placeholder
			if (buf.Contains("{BAR_IMG}")) {
				string barName = string.Format("{0}_bar.jpg", diskName);

				SaveBar(cfg.Days, resultItem.Cert, string.Format("{0}\\{1}", saveDirName, barName));
				buf = buf.Replace("{BAR_IMG}", string.Format("{0}/{1}", subDir, barName));
			}

			return buf;
		}

		private void SaveBar(ushort days, X509Certificate2 cert, string fileName) {
			using (Panel panel = new Panel()) {
				panel.Width = 200;
				panel.Height = 20;
				panel.BackColor = Color.White;

				using (Bitmap b = BarGaugeHelper.GenerateExpirationBitmap(panel.CreateGraphics(), panel.ClientRectangle, days, cert)) {
					if (b != null) {
						b.SaveJPG100(fileName);
					}
				}
			}
		}

		/// <summary>
		/// Loads the sections.
		/// </summary>
		/// <param name="template">The template.</param>
		private void LoadSections(string template) {
			// The root section spans the whole template. Its header and footer are then cut out by
			// GetEntrySections.
			pageSection = new HtmlSection(SectionTagType.ROOT);
			pageSection.EndTagPos = template.Length - 1;
			pageSection.EndPos = template.Length - 1;

			pageSection.Value = template;

			// An ITEM section takes precedence. Grouping tags are only looked for when the
			// template has no ITEM section.
			itemSection = GetSection(template, "ITEM", SectionTagType.ITEM);
			if (itemSection != null) {
				pageSection.Child = itemSection;
				GetEntrySections(itemSection);
			}
			else {
				HtmlSection groupByHostSection = GetSection(template, "GROUP_BY_HOST", SectionTagType.HOST);
				HtmlSection groupByLogSection = GetSection(template, "GROUP_BY_LOG", SectionTagType.LOG);

				if (groupByHostSection != null && groupByLogSection != null) {
					// Whichever grouping tag appears first in the template is the outer group. The
					// inner group is searched again inside the outer group's text, so its
					// positions are relative to that text rather than to the whole template.
					if (groupByHostSection.StartTagPos < groupByLogSection.StartTagPos) {
						groupByLogSection = GetSection(groupByHostSection.Value, "GROUP_BY_LOG", SectionTagType.LOG);

						pageSection.Child = groupByHostSection;
						groupByHostSection.Child = groupByLogSection;
						GetEntrySections(groupByLogSection);
					}
					else {
						groupByHostSection = GetSection(groupByLogSection.Value, "GROUP_BY_HOST", SectionTagType.HOST);

						pageSection.Child = groupByLogSection;
						groupByLogSection.Child = groupByHostSection;
						GetEntrySections(groupByHostSection);
					}
				}
				else if (groupByHostSection != null) {
					pageSection.Child = groupByHostSection;
					GetEntrySections(groupByHostSection);
				}
				else if (groupByLogSection != null) {
					pageSection.Child = groupByLogSection;
					GetEntrySections(groupByLogSection);
				}
				else {
					// GROUP_BY_USER is only considered when neither host nor log grouping is
					// present. Without any grouping, the entry sections come straight from the
					// page.
					HtmlSection groupByUserSection = GetSection(template, "GROUP_BY_USER", SectionTagType.USER);
					if (groupByUserSection != null) {
						pageSection.Child = groupByUserSection;
						GetEntrySections(groupByUserSection);
					}
					else {
						// Both entry sections are searched in the innermost section chosen above,
						// so only entries at that level are recognised.
						GetEntrySections(pageSection);
					}
				}
			}

			// The page's own header and footer are the text around its child section.
			if (pageSection.Child != null) {
				pageSection.HeaderValue = template.Substring(0, pageSection.Child.StartTagPos);
				pageSection.FooterValue = template.Substring(pageSection.Child.EndTagPos);
			}
		}

		/// <summary>
		/// Gets a section from a parent section.
		/// </summary>
		/// <param name="parent">The parent section.</param>
		/// <param name="section">The section to find.</param>
		/// <param name="type">The section type.</param>
		/// <returns></returns>
		internal static HtmlSection GetSection(string parent, string section, SectionTagType type) {
			string beginSection = "<" + section + ">";
			string endSection = "</" + section + ">";

			// Only the first begin tag and the first end tag are used, so a section cannot be
			// nested inside another section with the same name.
			int pos = parent.IndexOf(beginSection);
			int end = parent.IndexOf(endSection);

			// An absent section is allowed and yields null. A lone begin or end tag, or an end tag
			// placed before its begin tag, throws.
			if (pos == -1 && end == -1) {
				return null;
			}
			else if (pos == -1 && end > -1) {
				throw new Exception("Invalid HTML template.  Missing begin section tag.  Section: " + section);
			}
			else if (end == -1 && pos > -1) {
				throw new Exception("Invalid HTML template.  Missing end section tag.  Section: " + section);
			}
			else if (end < pos) {
				throw new Exception("Invalid HTML template.  The end section tag is before the begin section tag.  Section: " + section);
			}
			else {
				HtmlSection hSection = new HtmlSection(type);
				hSection.StartTagPos = pos;
				// Positions are relative to the string passed in. For "<ITEM>ab</ITEM>":
				// StartTagPos 0, StartPos 6, EndPos 8, EndTagPos 15, Value "ab".
				hSection.StartPos = pos + beginSection.Length;

				hSection.EndPos = end;
				hSection.EndTagPos = end + endSection.Length;

				hSection.Value = parent.Substring(hSection.StartPos, end - hSection.StartPos);
				return hSection;
			}
		}

		/// <summary>
		/// Gets the entry sections.
		/// </summary>
		/// <param name="parent">The parent.</param>
		private void GetEntrySections(HtmlSection parent) {
			oddEntrySection = GetSection(parent.Value, "ENTRY_ODD", SectionTagType.ENTRY_ODD);
			evenEntrySection = GetSection(parent.Value, "ENTRY_EVEN", SectionTagType.ENTRY_EVEN);

			// Header and footer are only split out when both ODD and EVEN entries exist. The
			// header is the text before the earlier entry tag, and the footer is the text after
			// the later closing tag.
			if (oddEntrySection != null && evenEntrySection != null) {
				parent.HeaderValue = parent.Value.Substring(0, Math.Min(oddEntrySection.StartTagPos, evenEntrySection.StartTagPos));
				parent.FooterValue = parent.Value.Substring(Math.Max(oddEntrySection.EndTagPos, evenEntrySection.EndTagPos));

				// Value is cleared once its text has been moved into the header and footer, so
				// callers must read HeaderValue and FooterValue instead.
				parent.Value = null;
				parent.EntrySections = new HtmlSection[] { oddEntrySection, evenEntrySection };
			}
			else {
				// With one entry section or none, the whole section text becomes the header. Any
				// single ODD or EVEN section found here is still kept in its field for
				// GetNextSection.
				parent.HeaderValue = parent.Value;
				parent.Value = null;
			}
		}

		// we don't worry about calculating .HeaderValue & .FooterValue for pageSection, itemSection, 
		// oddEntrySection & evenEntrySection - we do it once in the LoadSections function

		/// <summary>
		/// Gets the next section.
		/// </summary>
		/// <returns></returns>
		private string GetNextSection() {
			string section = null;
			// Returns null when the template has no entry section for the current parity.
			if (isOdd && oddEntrySection != null) {
				section = oddEntrySection.Value;
			}
			else if (!isOdd && evenEntrySection != null) {
				section = evenEntrySection.Value;
			}
			return section;
		}

		/// <summary>
		/// Adds the file to copy.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		private void AddFileToCopy(string fileName) {
			// The set is created on first use, so a null set means no file was ever referenced.
			if (filesToCopy == null) {
				filesToCopy = new HashSet<string>();
			}
			if (!filesToCopy.Contains(fileName)) {
				filesToCopy.Add(fileName);
			}
		}

		/// <summary>
		/// Copies the referenced files.
		/// </summary>
		private void CopyReferencedFiles() {
			if (filesToCopy != null) {
				FileInfo outputFileInfo = new FileInfo(fileName);
				DirectoryInfo dir = outputFileInfo.Directory;
				foreach (string file in filesToCopy) {
					// Referenced files are copied into the output page's directory and are read
					// from FileSystemHelper.HtmlImagePath under the same relative name.
					string fullPath = string.Format("{0}\\{1}", dir.FullName, file);
					// Files that already exist in the output directory are left untouched and only
					// logged.
					if (!File.Exists(fullPath)) {
						File.Copy(string.Format("{0}\\{1}", FileSystemHelper.HtmlImagePath, file), fullPath, true);
					}
					else {
						Logger.Log(Priority.Notice, "CopyReferencedFiles - Already Exists");
					}
				}
			}
			else {
				Logger.Log(Priority.Notice, "CopyReferencedFiles - None");
			}
		}

		/// <summary>
		/// Exports the summary to web server.
		/// </summary>
		/// <param name="ad"></param>
		public void ExportSummaryToWebServer(SummaryReportActionData ad) {
			string templatePath = dats.CommonHtmlTemplatesDat.SummaryReport.FullPath;

			// The template is checked first, so a missing template throws before the output writer
			// is opened.
			if (!File.Exists(templatePath)) {
				throw new Exception(string.Format("HTML template not found.  File: {0}", templatePath));
			}

			using (sw = GetStreamWriter(false)) {
				LoadSections(CBFile.FileToString(templatePath));
				// The header gets the full tag replacement plus the status image. The footer
				// further down gets only the common tags.
				pageSection.HeaderValue = ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true);
				pageSection.HeaderValue = AddReportStatusImage(pageSection.HeaderValue);
				sw.WriteLine(pageSection.HeaderValue);

				sw.WriteLine("<div class=\"breadCrumb\"><a href=\"index.html\"><img src=\"back.gif\" border=\"0\" alt=\"Go Back to Index\" /></a></div>");

				WriteSummaryReportEntries(ad);

				if (ad.Items.Count > 0) {
					// The second back link is written only when there are entries, so an empty
					// report is not left with two adjacent links.
					sw.WriteLine("<div class=\"breadCrumb\"><a href=\"index.html\"><img src=\"back.gif\" border=\"0\" alt=\"Go Back to Index\" /></a></div>");
				}

				if (pageSection.FooterValue != null) {
					pageSection.FooterValue = ReplacementTag.ReplaceCommonTags(ad, pageSection.FooterValue, true);
					sw.Write(pageSection.FooterValue);
				}
			}
		}

		/// <summary>
		/// Returns 'group' with replaced host & log names, or null if group is null
		/// </summary>
		/// <param name="group"></param>
		/// <param name="host"></param>
		/// <param name="log"></param>
		/// <returns></returns>
		private string ReplaceGroupTags(string group, string host, string log) {
			// Null is passed through so that optional group text needs no check by the caller.
			if (group == null)
				return null;

			group = group.Replace(GROUP_BY_HOST_TAG, host);
			group = group.Replace(GROUP_BY_LOG_TAG, log);
			return group;
		}

		/// <summary>
		/// Exports the specified ad.
		/// </summary>
		/// <param name="ad">The ad.</param>
		public void Export(EventLogViewerActionData ad) {
			// Tags are replaced in the header before the entries are exported, because the entries
			// overload receives no action data.
			pageSection.HeaderValue = ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true);
			this.Export(ad.Entries);

			if (pageSection.FooterValue != null) {
				pageSection.FooterValue = ReplacementTag.ReplaceCommonTags(ad, pageSection.FooterValue, true);
				sw.Write(pageSection.FooterValue);
			}
		}

		/// <summary>
		/// Exports the specified ad.
		/// </summary>
		/// <param name="ad">The ad.</param>
		public void Export(EventLogReportActionData ad) {
			// The header must be filled in here, before Export(ad.Entries) runs, because that call
			// receives only the entries and not the action data.
			pageSection.HeaderValue = ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true); //header is generated here, in case replacement tags are used (from IExportToHtml)			
			pageSection.HeaderValue = AddReportStatusImage(pageSection.HeaderValue);

			this.Export(ad.Entries);

			if (pageSection.FooterValue != null) {
				pageSection.FooterValue = ReplacementTag.ReplaceCommonTags(ad, pageSection.FooterValue, true);
				sw.Write(pageSection.FooterValue);
			}
		}
	}
}
