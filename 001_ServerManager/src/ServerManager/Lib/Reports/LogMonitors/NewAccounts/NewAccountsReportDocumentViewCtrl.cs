/*
 * Shows the new accounts report in a grouped list and offers email and export of the same entries.
 * Initialize first asks for report options, then runs a NewAccountsBackgroundWorker behind a modal
 * status form, and fills the list from its Entries only when both dialogs return OK. The worker is
 * kept afterwards, and Email and Export build report action data from its entries together with
 * typeCfg, which SynchronizePointerObject keeps in step with the configuration in use.
 */
using System;
using System.Windows.Forms;

using BinaryComponents.Utility.Collections;
using BinaryComponents.SuperList;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Export;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.EventLogs.Entries.Security;
using ServerManager.Lib.Logs.EventLogs.Entries.NewAccount;
using ServerManager.Lib.Reports.LogMonitors.EventLogs;

namespace ServerManager.Lib.Reports.LogMonitors.NewAccounts
{
    /// <summary>
    /// Document pad view control for the new accounts report.
    /// </summary>
    public class NewAccountsReportDocumentViewCtrl : BaseSecurityListReportDocumentViewCtrl
    {
        /// <summary>
        /// Typed view of cfg.BaseCfg; set in Initialize and replaced by SynchronizePointerObject.
        /// </summary>
        private NewAccountsReportCfg typeCfg;
        /// <summary>
        /// Stays null until the options dialog is accepted; Email and Export throw while it is
        /// null.
        /// </summary>
        private NewAccountsBackgroundWorker worker;

        /// <summary>
        /// Constructor for NewAccountsReportDocumentViewCtrl.
        /// </summary>
        public NewAccountsReportDocumentViewCtrl()
        {
            HelpTopic = HelpTopics.NEW_ACCOUNTS_REPORTS;

            // Create the fixed columns.
            Column computer = new Column("computer", "Computer", 100, new ColumnItemValueAccessor(item => ((NewAccountEntry)item).Entry.DisplayHost));
            Column time = new Column("time", "Date and Time", 125, new ColumnItemValueAccessor(item => ((NewAccountEntry)item).Entry.DateTime));
            // Grouping by time goes through GroupByTime instead of the raw date value; moving the
            // column into the grouping area removes it from the list columns, and it sorts newest
            // first.
            time.GroupItemAccessor = new ColumnItemValueAccessor(GroupByTime);
            time.MoveBehaviour = Column.MoveToGroupBehaviour.Remove;
            time.SortOrder = System.Windows.Forms.SortOrder.Descending;
            Column newAccountName = new Column("newAccountName", "New Account Name", 150, new ColumnItemValueAccessor(item => ((NewAccountEntry)item).NewAccountName));
            Column newAccountDomain = new Column("newAccountDomain", "New Account Domain", 150, new ColumnItemValueAccessor(item => ((NewAccountEntry)item).NewAccountDomain));
            Column callerAccountName = new Column("callerAccountName", "Caller Account Name", 150, new ColumnItemValueAccessor(item => ((NewAccountEntry)item).CallerAccountName));
            Column callerAccountDomain = new Column("callerAccountDomain", "Caller Account Domain", 150, new ColumnItemValueAccessor(item => ((NewAccountEntry)item).CallerAccountDomain));
            // Added to GroupedItems instead of Columns, so rows start grouped by computer rather
            // than showing it as a column.
            Lst.Columns.GroupedItems.Add(computer);
            Lst.Columns.Add(time);
            Lst.Columns.Add(newAccountName);
            Lst.Columns.Add(newAccountDomain);
            Lst.Columns.Add(callerAccountName);
            Lst.Columns.Add(callerAccountDomain);
        }

        /// <summary>
        /// Initializes the control.
        /// </summary>
        /// <param name="dats">Reference to dats.</param>
        /// <param name="baseCfg">Reference to configuration.</param>
        public override void Initialize(Dats dats, BaseCfg baseCfg)
        {
            // Stays false while the dialogs run; it becomes true again only if no exception
            // escapes, because the final assignment comes after the try/finally.
            initialized = false;
            base.Initialize(dats, baseCfg);
            try
            {
                // The cast throws if the configuration is not a NewAccountsReportCfg, before any
                // dialog appears; the finally still restores the cursor.
                typeCfg = (NewAccountsReportCfg)cfg.BaseCfg;
                SecurityEventLogOptionsForm form = new SecurityEventLogOptionsForm(cfg);
                if (DialogResult.OK == form.ShowDialog(this))
                {
                    worker = new NewAccountsBackgroundWorker(cfg);
                    ReportBackgroundStatusForm status = new ReportBackgroundStatusForm(worker);
                    // The status form runs the worker, and the list is filled only when that form
                    // closes with OK.
                    if (DialogResult.OK == status.ShowDialog())
                    {
                        SetWaitCursor();
                        // Entries from the finished worker's command fill the list under a wait
                        // cursor.
                        Lst.AddItems(worker.Entries, true);
                    }
                }
            }
            finally
            {
                // Runs on every path, so the wait cursor does not remain after an exception or a
                // cancelled dialog.
                SetDefaultCursor();
            }
            initialized = true;
        }

        /// <summary>
        /// Per-user XML file under the user application data folder, fixed for this control type.
        /// </summary>
        protected override string CtrlFileName { get { return string.Format("{0}\\NewAccountsReportCtrl.xml", ServerManager.Lib.IO.FileSystemHelper.UserApplicationDataPath); } }
        public override void SynchronizePointerObject(ReportCfg cfg)
        {
            base.SynchronizePointerObject(cfg);
            // Keeps typeCfg pointing at the configuration now in use, so later Email and Export
            // describe the current settings.
            typeCfg = (NewAccountsReportCfg)cfg.BaseCfg;
        }

        #region Email

        protected override void Email()
        {
            // No worker means Initialize never got past the options dialog, so there is nothing to
            // send.
            if (worker == null)
            {
                throw new Exception(ServerManager.Lib.Properties.Resources.STR_NO_ENTRIES_TO_EXPORT);
            }
            NewAccountsReportActionData data = new NewAccountsReportActionData(typeCfg);
            data.Entries = worker.Entries;
            // The email uses the shared new accounts HTML template, the same one Execute passes to
            // actions.
            EmailForm form = new EmailForm(dats, data, dats.CommonHtmlTemplatesDat.NewAccountsReport.FullPath);
            form.ShowDialog(this);
        }
        #endregion

        #region Print and Export

        protected override void Export(
            FileTypes fileType,
            SaveOptions saveOption,
            bool unicode,
            string fileName)
        {
            if (worker == null)
            {
                throw new Exception(ServerManager.Lib.Properties.Resources.STR_NO_ENTRIES_TO_EXPORT);
            }
            NewAccountsReportActionData data = new NewAccountsReportActionData(typeCfg);
            data.Entries = worker.Entries;
            // TXT goes through Txt with no template, CSV is written by the data object itself, and
            // HTML and PDF render the shared new accounts template; any other type throws.
            switch (fileType)
            {
                case FileTypes.TXT:
                    Txt txt = new Txt(fileName, this);
                    txt.Export(unicode, saveOption, data, null);
                    break;
                case FileTypes.CSV:
                    Csv csv = new Csv(fileName, this);
                    data.Export(unicode, saveOption, csv);
                    break;
                case FileTypes.HTML:
                    Html html = new Html(dats, fileName, this);
                    html.Export(unicode, saveOption, data, dats.CommonHtmlTemplatesDat.NewAccountsReport.FullPath);
                    break;
                case FileTypes.PDF:
                    Pdf pdf = new Pdf(dats, fileName, this);
                    pdf.Export(unicode, saveOption, data, dats.CommonHtmlTemplatesDat.NewAccountsReport.FullPath);
                    break;
                default:
                    throw new Exception(ServerManager.Lib.Properties.Resources.STR_FILE_TYPE_NOT_SUPPORTED);
            }
        }

        #endregion
    }
}
