/*
 * Shows logon session entries in a list that is grouped by user, and lets the user filter the list
 * by user name, email the entries or export them. Initialize first shows an options dialog. If
 * that is accepted, it runs a LogonSessionsBackgroundWorker behind a status dialog. If that is
 * also accepted, it fills the user combo box and the list from the worker's entries. The worker
 * field is the shared state: filtering, emailing and exporting all read its Entries, and they do
 * nothing or throw while it is null.
 */
#region usings

using System;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using BinaryComponents.SuperList;
using Delimon.Win32.IO;
using Renci.SshNet;
using ServerManager.Lib;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries.LogonSession;
using ServerManager.Lib.Reports.LogMonitors.EventLogs;
using ServerManager.Lib.Reports.LogMonitors.LogonSessions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;

#endregion

namespace ServerManager.Lib.Reports.LogMonitors.LogonSessions
{
	public class LogonSessionsReportDocumentViewCtrl : BaseSecurityListReportDocumentViewCtrl
	{
		/// <summary>
		/// Kept in step with the report config by Initialize and SynchronizePointerObject, and
		/// handed to the action data used by Email and Export.
		/// </summary>
		private LogonSessionsReportCfg typeCfg;
		/// <summary>
		/// Stays null until the user accepts the options dialog in Initialize; filtering, Email and
		/// Export check it before reading entries.
		/// </summary>
		private LogonSessionsBackgroundWorker worker;

		#region constructors

		public LogonSessionsReportDocumentViewCtrl()
		{
			this.HelpTopic = HelpTopics.LOGON_SESSIONS_REPORTS;
			this.Image = Properties.Resources.audit_success;
			this.ShowUsers();

			Column user = new Column(
				"user",
				"User",
				100,
				delegate(object item) { return ((LogonSessionEntry)item).UserName; });

			Column domain = new Column(
				"domain",
				"Domain",
				100,
				delegate(object item) { return ((LogonSessionEntry)item).Domain; });

			Column computer = new Column(
				"computer",
				"Computer",
				125,
				delegate(object item) { return ((LogonSessionEntry)item).Entry.DisplayHost; });

			Column logonType = new Column(
				"type",
				"Logon Type",
				100,
				delegate(object item) { return ServerManager.Lib.Logs.EventLogs.Entries.Logon.LogonTypeDescription.GetShortDescription(((LogonSessionEntry)item).LogonType); });

			Column clientWorkstation = new Column(
				"clientWorkstation",
				"Client Workstation",
				125,
				delegate(object item) { return ((LogonSessionEntry)item).ClientWorkstation; });

			Column clientIP = new Column(
				"clientIP",
				"Client IP",
				100,
				delegate(object item) { return ((LogonSessionEntry)item).ClientIP; });

			Column process = new Column(
				"process",
				"Process",
				100,
				delegate(object item) { return ((LogonSessionEntry)item).ProcessName; });

			// Each date and duration column pairs a raw-value delegate with a
			// ColumnItemFormattedAccessor that returns the matching string property for display.
			Column logonAt = new Column(
				"logonAt",
				"Logged On At",
				125, delegate(object item) { return ((LogonSessionEntry)item).LogonDT; });
			logonAt.ColumnItemFormattedAccessor = delegate(object item) { return ((LogonSessionEntry)item).LogonDTString; };
			logonAt.SortOrder = SortOrder.Descending;

			Column logoffAt = new Column(
				"logoffAt",
				"Logged Off At",
				125, delegate(object item) { return ((LogonSessionEntry)item).LogoffDT; });
			logoffAt.ColumnItemFormattedAccessor = delegate(object item) { return ((LogonSessionEntry)item).LogoffDTString; };

			Column duration = new Column(
				"duration",
				"Duration",
			 100, delegate(object item) { return ((LogonSessionEntry)item).Duration; });
			duration.ColumnItemFormattedAccessor = delegate(object item) { return ((LogonSessionEntry)item).DurationString; };
			// The user column goes into GroupedItems instead of the plain column list, so rows are
			// grouped by user name.
			this.Lst.Columns.GroupedItems.Add(user);
			this.Lst.Columns.Add(domain);
			this.Lst.Columns.Add(computer);
			this.Lst.Columns.Add(logonType);
			this.Lst.Columns.Add(clientWorkstation);
			this.Lst.Columns.Add(clientIP);
			this.Lst.Columns.Add(process);
			this.Lst.Columns.Add(logonAt);
			this.Lst.Columns.Add(logoffAt);
			this.Lst.Columns.Add(duration);
		}

		#endregion

		public override void Initialize(Dats dats, BaseCfg baseCfg)
		{
			// Reset before the dialogs run. If anything below throws, the finally block restores
			// the cursor, but this flag is never set back to true.
			this.initialized = false;

			base.Initialize(dats, baseCfg);

			try
			{
				// Casts the config to the logon-sessions type, so a config of any other type
				// throws here.
				this.typeCfg = (LogonSessionsReportCfg)this.cfg.BaseCfg;

				SecurityEventLogOptionsForm form = new SecurityEventLogOptionsForm(this.cfg);

				if (DialogResult.OK == form.ShowDialog(this))
				{
					this.worker = new LogonSessionsBackgroundWorker(this.cfg);
					ReportBackgroundStatusForm statusForm = new ReportBackgroundStatusForm(this.worker);

					// The list is filled only if both dialogs return OK. On a cancel, worker can
					// be created yet nothing is shown, or worker stays null.
					if (DialogResult.OK == statusForm.ShowDialog())
					{
						this.SetWaitCursor();
						this.PopulateControls(this.worker.Entries);
					}
				}
			}
			finally
			{
				this.SetDefaultCursor();
			}

			this.initialized = true;
		}

		protected override string CtrlFileName
		{
			// Uses one fixed file name under the per-user application data folder, so every
			// instance of this control shares the same file.
			get { return String.Format("{0}\\LogonSessionsReportCtrl.xml", FileSystemHelper.UserApplicationDataPath); }
		}

		public override void SynchronizePointerObject(ReportCfg cfg)
		{
			base.SynchronizePointerObject(cfg);

			// Refreshes the typed config so a later Email or Export builds its data from the
			// current config.
			this.typeCfg = (LogonSessionsReportCfg)cfg.BaseCfg;
		}

		private void PopulateControls(LogonSessionEntry[] entries)
		{
			// Distinct names in entry order. For example, entries for a, b, a give a, b.
			IEnumerable<string> userNames = (from i in this.worker.Entries select i.UserName).Distinct();

			this.CbxUsers.Items.Clear();

			// The ALL item is added only when there are at least two users. Names a and b give the
			// items ALL, a, b. A single name a gives just a. With no entries the box stays empty
			// and nothing is selected.
			if (userNames.Count() > 1)
				this.CbxUsers.Items.Add(ALL);


			this.CbxUsers.Items.AddRange(userNames.ToArray());

			if (this.CbxUsers.Items.Count > 0)
				this.CbxUsers.SelectedIndex = 0;

			this.Lst.AddItems(entries, true);
		}

		protected override void OnSelectedUserChanged(string userName)
		{
			if (this.worker != null)
			{
				// An exact match on ALL shows every entry. Any other name shows only the entries
				// whose UserName equals it.
				if (String.Compare(userName, ALL) == 0)
				{
					this.Lst.AddItems(this.worker.Entries, true);
				}
				else
				{
               IEnumerable<LogonSessionEntry> temp = this.worker.Entries.Where(i => i.UserName == userName);
					this.Lst.AddItems(temp.ToArray(), true);
				}
			}
		}

		protected override void Email()
		{
			// The worker is null when the dialogs were cancelled, so there is nothing to send.
			if (this.worker == null)
				throw new Exception(Lib.Properties.Resources.STR_NO_ENTRIES_TO_EXPORT);

			var data = new LogonSessionsReportActionData(this.typeCfg);
			data.Entries = this.worker.Entries;
			EmailForm form = new EmailForm(this.dats, data, this.dats.CommonHtmlTemplatesDat.LogonSessionsReport.FullPath);
			form.ShowDialog(this);
		}

		protected override void Export(FileTypes fileType, SaveOptions saveOption, bool unicode, string fileName)
		{
			if (this.worker == null)
				throw new Exception(Properties.Resources.STR_NO_ENTRIES_TO_EXPORT);

			// The same action data feeds every format. TXT, HTML and PDF receive it as an
			// argument, while for CSV the data object writes itself through the exporter.
			var data = new LogonSessionsReportActionData(this.typeCfg);
			data.Entries = this.worker.Entries;

			switch (fileType)
			{
				case FileTypes.TXT:
					Lib.Export.Txt txt = new Lib.Export.Txt(fileName, this);
					txt.Export(unicode, saveOption, data, null);
					break;

				case FileTypes.CSV:
					Lib.Export.Csv csv = new Lib.Export.Csv(fileName, this);
					data.Export(unicode, saveOption, csv);
					break;

				case FileTypes.HTML:
					Lib.Export.Html html = new Lib.Export.Html(this.dats, fileName, this);
					// HTML and PDF both render through the shared logon sessions HTML template
					// that Email also uses.
					html.Export(unicode, saveOption, data, dats.CommonHtmlTemplatesDat.LogonSessionsReport.FullPath);
					break;

				case FileTypes.PDF:
					Lib.Export.Pdf pdf = new Lib.Export.Pdf(this.dats, fileName, this);
					pdf.Export(unicode, saveOption, data, dats.CommonHtmlTemplatesDat.LogonSessionsReport.FullPath);
					break;

				default:
					// Any file type other than TXT, CSV, HTML or PDF is rejected.
					throw new Exception(Properties.Resources.STR_FILE_TYPE_NOT_SUPPORTED);
			}
		}
	}
}
