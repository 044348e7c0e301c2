/*
 * Displays account management report entries in a grouped list with a user filter, and emails or
 * exports them. Initialize shows the security event log options dialog, then a status form for a
 * new AccountManagementBackgroundWorker, and fills the user combo box and list only when both
 * dialogs return OK. The worker and typeCfg are shared state: OnSelectedUserChanged filters the
 * worker's entries, and Email and Export package them with typeCfg into
 * AccountManagementReportActionData. Until a report has been loaded, worker is null, so filtering
 * does nothing and Email and Export throw.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Export;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Ipc.Protocols;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logs;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement;
using ServerManager.Lib.Reports.LogMonitors.EventLogs;

namespace ServerManager.Lib.Reports.LogMonitors.AccountManagement
{
    public class AccountManagementReportDocumentViewCtrl : BaseSecurityListReportDocumentViewCtrl
    {
        private AccountManagementReportCfg typeCfg;
        private AccountManagementBackgroundWorker worker;

        //
        //
        // CONSTRUCTORS *****************************************************************************
        //
        //

        #region Constructors

        public AccountManagementReportDocumentViewCtrl()
        {
            //
            // Help Topic
            //
            HelpTopic = HelpTopics.ACCOUNT_MANAGEMENT_REPORTS;

            //
            // Initialize Users
            //
            ShowUsers();

            //
            // Configure List
            //
            BinaryComponents.SuperList.Column c1 = new BinaryComponents.SuperList.Column("computer", "Computer", 100,
        item => { return ((AccountManagementEntry)item).Entry.DisplayHost; });
            BinaryComponents.SuperList.Column c2 = new BinaryComponents.SuperList.Column("dateTime", "Date and Time", 150,
                item => { return ((AccountManagementEntry)item).Entry.DateTime; });
            // When the list is grouped by date, rows are grouped through the base class's
            // GroupByTime accessor instead of the raw DateTime value.
            c2.GroupItemAccessor = GroupByTime;
            c2.MoveBehaviour = BinaryComponents.SuperList.Column.MoveToGroupBehaviour.Always;
            BinaryComponents.SuperList.Column c3 = new BinaryComponents.SuperList.Column("event", "Event", 80,
                item => { return ((AccountManagementEntry)item).Entry.EventId; });
            c3.Alignment = BinaryComponents.SuperList.Alignment.Center;
            BinaryComponents.SuperList.Column c4 = new BinaryComponents.SuperList.Column("description", "Description", 200,
                item => { return ((AccountManagementEntry)item).Description; });
            BinaryComponents.SuperList.Column c5 = new BinaryComponents.SuperList.Column("user", "User", 150,
                item => { return ((AccountManagementEntry)item).UserName; });
            c5.MoveBehaviour = BinaryComponents.SuperList.Column.MoveToGroupBehaviour.Always;
            BinaryComponents.SuperList.Column c6 = new BinaryComponents.SuperList.Column("domain", "Domain", 150,
                item => { return ((AccountManagementEntry)item).Domain; });
            BinaryComponents.SuperList.Column c7 = new BinaryComponents.SuperList.Column("callerAccountName", "Caller Account Name", 150,
                item => { return ((AccountManagementEntry)item).CallerUserName; });
            BinaryComponents.SuperList.Column c8 = new BinaryComponents.SuperList.Column("callerAccountDomain", "Caller Account Domain", 150,
                item => { return ((AccountManagementEntry)item).CallerDomain; });

            // The order of these Add calls sets the left-to-right column order.
            Lst.Columns.Add(c1);
            Lst.Columns.Add(c2);
            Lst.Columns.Add(c3);
            Lst.Columns.Add(c4);
            Lst.Columns.Add(c5);
            Lst.Columns.Add(c6);
            Lst.Columns.Add(c7);
            Lst.Columns.Add(c8);
            // The list opens grouped by the User column, c5.
            Lst.Columns.GroupedItems.Add(c5);
        }

        #endregion Constructors

        //
        //
        // INITIALIZE *********************************************************************************
        //
        //

        #region Initialize

        override public void Initialize(Dats dats, BaseCfg baseCfg)
        {
            // The flag stays false if base.Initialize or anything in the try block throws, because
            // the line that sets it true comes after the finally block. It is set true even when
            // either dialog is cancelled.
            initialized = false;
            base.Initialize(dats, baseCfg);
            try
            {
                // Throws InvalidCastException if the configuration is not an
                // AccountManagementReportCfg.
                typeCfg = (AccountManagementReportCfg)cfg.BaseCfg;
                SecurityEventLogOptionsForm eventlogOptionsForm = new SecurityEventLogOptionsForm(cfg);
                // If the options dialog is cancelled, no new worker is created, and any worker
                // from an earlier Initialize call is kept along with its entries.
                if (DialogResult.OK == eventlogOptionsForm.ShowDialog(this))
                {
                        worker = new AccountManagementBackgroundWorker(cfg);
                    ReportBackgroundStatusForm statusForm = new ReportBackgroundStatusForm(worker);
                    // The controls are filled only when the status form returns OK, so a cancelled
                    // or failed run leaves the list as it was.
                    if (DialogResult.OK == statusForm.ShowDialog())
                    {
                        SetWaitCursor();
                        PopulateControls();
                    }
                }
            }
            finally
            {
                // The finally block restores the default cursor on every path, including cancelled
                // dialogs and exceptions.
                SetDefaultCursor();
            }
            initialized = true;
        }

        protected override string CtrlFileName
        {
            // The control's saved settings file is stored under the user's application data
            // folder.
            get { return String.Format("{0}\\AccountManagementReportCtrl.xml", IO.FileSystemHelper.UserApplicationDataPath); }
        }

        #endregion Initialize

        //
        //
        // OVERRIDES **********************************************************************************
        //
        //

        #region Overrides

        public override void SynchronizePointerObject(ReportCfg cfg)
        {
            base.SynchronizePointerObject(cfg);
            // typeCfg is cast again so that Email and Export build their action data from the
            // synchronized configuration.
            typeCfg = (AccountManagementReportCfg)cfg.BaseCfg;
        }

        #endregion Overrides

        //
        //
        // HELPER FUNCTIONS                *****************************************************************
        //
        //
        #region HELPER FUNCTIONS

        //############################################################################################
        // METHOD: PopulateControls ()
        //############################################################################################
        private void PopulateControls()
        {
            //
            //  Show Users
            var u = from i in worker.Entries
                    select i.UserName;
            // Example: entries for users A, A and B give the distinct names A and B.
            u = u.Distinct();

            CbxUsers.Items.Clear();
            // With two or more distinct users, ALL is inserted first, so A, A, B gives ALL, A, B
            // and index 0 selects ALL. A single user gets no ALL entry and is selected directly.
            // With no entries, nothing is selected.
            if (u.Count() > 1) CbxUsers.Items.Add(ALL);
            CbxUsers.Items.AddRange(u.ToArray());
            if (CbxUsers.Items.Count > 0) CbxUsers.SelectedIndex = 0;

            //  Show Entries
            Lst.AddItems(worker.Entries, true);
        }

        /// <summary>
        /// Refills the list from the worker's full entry array each time, so changing the filter
        /// never depends on what the list showed before.
        /// </summary>
        protected override void OnSelectedUserChanged(string userName)
        {
            // Before any report has loaded, worker is null and the selection change is ignored.
            if (worker != null)
            {
                // String.Compare is case-sensitive here and returns 0 only when the names match
                // ALL exactly.
                if (String.Compare(userName, ALL) == 0)
                {
                    Lst.AddItems(worker.Entries, true);
                }
                else
                {
                    // The == operator on strings is an ordinal, case-sensitive match against each
                    // entry's UserName.
                    var q = from i in worker.Entries
                            where i.UserName == userName
                            select i;
                    Lst.AddItems(q.ToArray(), true);
                }
            }
        }
        #endregion HELPER FUNCTIONS

        //
        //
        // EXPORD ********************************************************************************************
        //
        //
        #region Export

        protected override void Email()
        {
            // Without a loaded report there is nothing to send, so the resource message is thrown
            // as an exception.
            if (worker == null) throw new Exception(Properties.Resources.STR_NO_ENTRIES_TO_EXPORT);
            AccountManagementReportActionData d = new AccountManagementReportActionData(typeCfg);
            // All of the worker's entries are sent, whatever user filter the list currently shows.
            d.Entries = worker.Entries;

            // The email form uses the same HTML template that Export uses for HTML and PDF files.
            EmailForm frm = new EmailForm(dats, d, dats.CommonHtmlTemplatesDat.AccountManagementReport.FullPath);
            frm.ShowDialog(this);
        }

        protected override void Export(FileTypes fileType, SaveOptions saveOption, bool unicode, string fileName)
        {
            if (worker == null) throw new Exception(Properties.Resources.STR_NO_ENTRIES_TO_EXPORT);
            AccountManagementReportActionData d = new AccountManagementReportActionData(typeCfg);
            // Like Email, every file type exports the full entry array, not the user-filtered
            // view.
            d.Entries = worker.Entries;

            switch (fileType)
            {
                case FileTypes.TXT:
                    Txt txt = new Txt(fileName, this);
                    // TXT export passes null as its last argument, where HTML and PDF pass the
                    // template path.
                    txt.Export(unicode, saveOption, d, null);
                    break;
                case FileTypes.CSV:
                    Csv csv = new Csv(fileName, this);
                    // For CSV the call direction is reversed: the action data writes itself into
                    // the Csv writer.
                    d.Export(unicode, saveOption, csv);
                    break;
                case FileTypes.HTML:
                    Html html = new Html(dats, fileName, this);
                    html.Export(unicode, saveOption, d, dats.CommonHtmlTemplatesDat.AccountManagementReport.FullPath);
                    break;
                case FileTypes.PDF:
                    Pdf pdf = new Pdf(dats, fileName, this);
                    pdf.Export(unicode, saveOption, d, dats.CommonHtmlTemplatesDat.AccountManagementReport.FullPath);
                    break;
                default:
                    // Any other file type throws with a resource message, after the action data
                    // has already been built.
                    throw new Exception(Properties.Resources.STR_FILE_TYPE_NOT_SUPPORTED);
            }
        }

        #endregion Export
    }
}
