/*
 * Shows security group management event entries in a list, where each column reads one field of a
 * SecurityGroupManagementEntry. Initialize asks for options, then builds a worker from the
 * configuration and shows its status window. Only when both dialogs return OK are the user combo
 * box and the list filled from the worker's entries. Picking a member name refilters the list.
 * Email and Export wrap the entries with the typed configuration in action data before passing
 * them on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;
using BinaryComponents.SuperList;
using ServerManager.Lib.Reports.LogMonitors.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement.SecurityGroupManagement;
using ServerManager.Lib.Actions;
using System.ComponentModel;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Reports.LogMonitors.AccountManagement.SecurityGroupManagement
{
    public class SecurityGroupManagementReportDocumentViewCtrl : BaseSecurityListReportDocumentViewCtrl
    {
        /// <summary>
        /// Typed view of cfg.BaseCfg, set in Initialize and SynchronizePointerObject and passed
        /// into the action data built by Email and Export.
        /// </summary>
        private SecurityGroupManagementReportCfg typeCfg;
        /// <summary>
        /// Stays null until the options and status dialogs both return OK; OnSelectedUserChanged,
        /// Email and Export check it before reading Entries.
        /// </summary>
        private BackgroundWorker worker = null;

        #region Constructors and Overrides

        public SecurityGroupManagementReportDocumentViewCtrl()
            : base()
        {
            HelpTopic = HelpTopics.SECURITY_GROUP_MANAGEMENT_REPORTS;

            ShowUsers();

            // Every column accessor casts the list item to SecurityGroupManagementEntry, so the
            // list must hold only those entries or the cast throws.
            Column Computer = new Column("computer", "Computer", 100, delegate(object item)
            {
                SecurityGroupManagementEntry i = (SecurityGroupManagementEntry)item;
                return i.Entry.DisplayHost;
            });

            Column DateAndTime = new Column("dateTime", "Date and Time", 150, delegate(object item)
            {
                SecurityGroupManagementEntry i = (SecurityGroupManagementEntry)item;
                return i.Entry.DateTime;
            });
            DateAndTime.GroupItemAccessor = GroupByTime;
            DateAndTime.MoveBehaviour = Column.MoveToGroupBehaviour.MoveToFormerGroupByIndex;

            Column Action = new Column("event", "Event", 80,
                delegate(object item)
                {
                    SecurityGroupManagementEntry i = (SecurityGroupManagementEntry)item; 
                    return i.Entry.EventId;
                });
            Action.Alignment = Alignment.Right;

            Column Description = new Column("description", "Description", 200, delegate(object item)
            {
                SecurityGroupManagementEntry i = (SecurityGroupManagementEntry)item;
                return i.Description;
            });

            Column GroupDomain = new Column("groupDomain", "Group Domain", 150, delegate(object item)
            {
                SecurityGroupManagementEntry i = (SecurityGroupManagementEntry)item;
                return i.GroupDomain;
            });

            Column GroupName = new Column("groupName", "Group Name", 150, delegate(object item)
            {
                SecurityGroupManagementEntry i = (SecurityGroupManagementEntry)item;
                return i.GroupName;
            });

            Column MemberName = new Column("memberName", "Member Name", 150, delegate(object item)
            {
                SecurityGroupManagementEntry i = (SecurityGroupManagementEntry)item;
                return i.MemberUserName;
            });

            Column CallerAccountName = new Column("callerAccountName", "Caller Account Name", 150, delegate(object item)
            {
                SecurityGroupManagementEntry i = (SecurityGroupManagementEntry)item;
                return i.CallerUserName;
            });

            Column CallerAccountDomain = new Column("callerAccountDomain", "Caller Account Domain", 150, delegate(object item)
            {
                SecurityGroupManagementEntry i = (SecurityGroupManagementEntry)item;
                return i.CallerDomain;
            });

            this.Lst.Columns.Add(Computer);
            this.Lst.Columns.Add(DateAndTime);
            this.Lst.Columns.Add(Action);
            this.Lst.Columns.Add(Description);
            this.Lst.Columns.Add(GroupDomain);
            this.Lst.Columns.Add(GroupName);
            this.Lst.Columns.Add(MemberName);
            this.Lst.Columns.Add(CallerAccountName);
            this.Lst.Columns.Add(CallerAccountDomain);
        }

        public override void Initialize(Dats dats, BaseCfg baseCfg)
        {
            // The flag is cleared during setup and set again at the end, even when a dialog is
            // cancelled and no entries are loaded.
            initialized = false;
            base.Initialize(dats, baseCfg);

            try
            {
                // The cast throws InvalidCastException if the base configuration is of another
                // type; the finally block still restores the cursor.
                this.typeCfg = (SecurityGroupManagementReportCfg)cfg.BaseCfg;

                // Options.
                SecurityEventLogOptionsForm optionsForm = new SecurityEventLogOptionsForm(this.cfg);
                // Cancelling the options dialog leaves worker as it was, so on first use it stays
                // null and Email and Export throw.
                if (DialogResult.OK == optionsForm.ShowDialog(this))
                {
                    this.worker = new BackgroundWorker(cfg);

                    // Report Window
                    ReportBackgroundStatusForm reportWindow = new ReportBackgroundStatusForm(this.worker);
                    // The status form receives the worker; only an OK result fills the controls,
                    // so a cancelled run leaves the list and combo box unchanged.
                    if (DialogResult.OK == reportWindow.ShowDialog())
                    {
                        SetWaitCursor();
                        PopulateControls();
                    }
                }
            }
            finally
            {
                // Runs on every path, including a failed cast or a dialog error, so the wait
                // cursor set before PopulateControls is reset.
                SetDefaultCursor();
            }

            this.initialized = true;
        }
        #endregion

        #region Properties

        protected override string CtrlFileName
        {
            // Builds a per-user XML file name in the user application data folder, for example
            // <folder>\SecurityGroupManagementReportCtrl.xml.
            get { return string.Format(@"{0}\SecurityGroupManagementReportCtrl.xml", FileSystemHelper.UserApplicationDataPath); }
        }
        #endregion

        /// <summary>
        /// Synchronize the typed report configuration with the given ReportCfg.
        /// </summary>
        public override void SynchronizePointerObject(ReportCfg cfg)
        {
            base.SynchronizePointerObject(cfg);
            // Email and Export read typeCfg, so re-casting here keeps their action data on the new
            // configuration; the cast throws if BaseCfg is another type.
            typeCfg = (SecurityGroupManagementReportCfg)cfg.BaseCfg;
        }

        #region Actions

        private void PopulateControls()
        {
            // Distinct uses default string equality, so member names that differ only in case are
            // listed separately.
            var names = (from i in worker.Entries
                    select i.MemberUserName).Distinct();

            CbxUsers.Items.Clear();

            // ALL is offered only when there are at least two names: entries for u1 and u2 give
            // ALL, u1, u2 with ALL selected, while entries only for u1 give just u1 selected.
            if (names.Count() > 1)
            {
                CbxUsers.Items.Add(ALL);
            }

            CbxUsers.Items.AddRange(names.ToArray());
            if (CbxUsers.Items.Count > 0)
            {
                CbxUsers.SelectedIndex = 0;
            }

            // Loading every entry matches the selection made above: either ALL, or the only name,
            // which every entry carries; with no entries the list is empty.
            this.Lst.AddItems(worker.Entries, true);
        }

        #endregion

        #region Overrides

        protected override void OnSelectedUserChanged(string memberName)
        {
            if(worker != null)
            {
                // A name equal to ALL reloads every entry; any other name keeps only entries whose
                // MemberUserName matches exactly, by case-sensitive ordinal comparison.
                if (string.Compare(memberName, ALL) == 0)
                {
                    this.Lst.AddItems(worker.Entries, true);
                }
                else
                {
                    var entries = from i in worker.Entries
                                  where i.MemberUserName == memberName
                                  select i;
                    this.Lst.AddItems(entries.ToArray(), true);
                }
            }
        }

        protected override void Email()
        {
            // Without a worker there are no entries, so an exception carrying the no-entries
            // message is thrown instead of opening the form.
            if (worker == null)
            {
                throw new Exception(Resources.STR_NO_ENTRIES_TO_EXPORT);
            }

            SecurityGroupManagementReportActionData data = new SecurityGroupManagementReportActionData(typeCfg);
            data.Entries = worker.Entries;

            new EmailForm(dats, data, dats.CommonHtmlTemplatesDat.SecurityGroupManagementReport.FullPath).ShowDialog(this);
        }

        protected override void Export(FileTypes fileType, SaveOptions saveOption, bool unicode, string fileName)
        {
            if (worker == null)
            {
                throw new Exception(Resources.STR_NO_ENTRIES_TO_EXPORT);
            }

            // The action data pairs the typed configuration with every worker entry, not only the
            // entries currently filtered by member name.
            SecurityGroupManagementReportActionData data = new SecurityGroupManagementReportActionData(typeCfg);
            data.Entries = worker.Entries;

            switch (fileType)
            {
                // TXT export passes null where the HTML and PDF exports pass the shared template
                // path.
                case FileTypes.TXT:
                    Export.Txt txt = new ServerManager.Lib.Export.Txt(fileName, this);
                    txt.Export(unicode, saveOption, data, null);
                    break;
                case FileTypes.CSV:
                    // For CSV the action data writes itself through the Csv exporter, the reverse
                    // of the other cases.
                    Export.Csv csv = new Export.Csv(fileName, this);
                    data.Export(unicode, saveOption, csv);
                    break;
                case FileTypes.HTML:
                    Export.Html html = new ServerManager.Lib.Export.Html(dats, fileName, this);
                    html.Export(unicode, saveOption, data, dats.CommonHtmlTemplatesDat.SecurityGroupManagementReport.FullPath);
                    break;
                case FileTypes.PDF:
                    Export.Pdf pdf = new ServerManager.Lib.Export.Pdf(dats, fileName, this);
                    pdf.Export(unicode, saveOption, data, dats.CommonHtmlTemplatesDat.SecurityGroupManagementReport.FullPath);
                    break;
                default:
                    throw new Exception(Resources.STR_FILE_TYPE_NOT_SUPPORTED);
            }
        }
        #endregion
    }
}
