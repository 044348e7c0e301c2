/*
 * Shows an account lockout report in a list view and can export or email it. The constructor
 * builds the columns and a section factory that draws a lock icon for locked accounts. Initialize
 * asks for options, runs AccountLockoutBackgroundWorker behind a status dialog and, when both
 * dialogs end with OK, loads the worker's entries into the list. Email and Export wrap those same
 * entries, together with typeCfg, in an AccountLockoutReportActionData and refuse to run while
 * worker is null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Export;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountLockout;
using ServerManager.Lib.Reports.LogMonitors.EventLogs;

namespace ServerManager.Lib.Reports.LogMonitors.AccountLockout
{
    public class AccountLockoutReportDocumentViewCtrl : BaseSecurityListReportDocumentViewCtrl
    {
        /// <summary>
        /// Set in Initialize and refreshed by SynchronizePointerObject; it is passed to the action
        /// data built for email and export.
        /// </summary>
        private AccountLockoutReportCfg typeCfg = null;
        /// <summary>
        /// Stays null until the options dialog is accepted; Email and Export test it before reading
        /// entries.
        /// </summary>
        private AccountLockoutBackgroundWorker worker = null;

        public AccountLockoutReportDocumentViewCtrl()
        {
            HelpTopic = HelpTopics.ACCOUNT_LOCKOUT_EVENT_LOG_REPORTS;
            Image = Properties.Resources.audit_failure;

            // Needed so the "locked" column is drawn by LockedCellSection rather than as plain
            // text.
            Lst.SectionFactory = new AccountLockoutSectionFactory();

            // Narrow fixed-width column with no header. Its name "locked" is the key the section
            // factory switches on, so renaming one means renaming the other.
            Column lockedCol = new Column("locked", string.Empty, 23, delegate(object item)
            {
                return ((AccountLockoutEntry)item).LockedOut;
            });
            lockedCol.IsFixedWidth = true;

            Column computerCol = new Column("computer", "Computer", 100, delegate(object item)
            {
                return ((AccountLockoutEntry)item).Entry.DisplayHost;
            });

            Column accountCol = new Column("account", "Account", 100, delegate(object item)
            {
                return ((AccountLockoutEntry)item).Account;
            });
            // Rows start sorted by account name, ascending.
            accountCol.SortOrder = System.Windows.Forms.SortOrder.Ascending;

            Column timeLockedCol = new Column("timeLocked", "Time Locked", 140, delegate(object item)
            {
                return ((AccountLockoutEntry)item).TimeLockedDT;
            });
            // Grouping by this column uses GroupByTimeLocked, which keys on TimeLocked rather than
            // the TimeLockedDT value shown in the cell.
            timeLockedCol.GroupItemAccessor = new ColumnItemValueAccessor(GroupByTimeLocked);
            timeLockedCol.MoveBehaviour = Column.MoveToGroupBehaviour.Remove;

            Column callerComputerCol = new Column("callerComputerName", "Caller Computer Name", 140, delegate(object item)
            {
                return ((AccountLockoutEntry)item).CallerComputerName;
            });

            Column lastTimeUnlockedCol = new Column("lastTimeUnlocked", "Last Time Unlocked", 140, delegate(object item)
            {
                return ((AccountLockoutEntry)item).LastTimeUnlockedDT;
            });
            lastTimeUnlockedCol.GroupItemAccessor = new ColumnItemValueAccessor(GroupByLastTimeUnlocked);
            lastTimeUnlockedCol.MoveBehaviour = Column.MoveToGroupBehaviour.Remove;

            Column lastUnlockedByCol = new Column("lastUnlockedBy", "Last Unlocked By", 140, delegate(object item)
            {
                return ((AccountLockoutEntry)item).LastUnlockedBy;
            });

            Column timesLockedCol = new Column("timesLocked", "Times Locked", 100, delegate(object item)
            {
                return ((AccountLockoutEntry)item).TimesLocked;
            });

            Column timesUnlockedCol = new Column("timesUnlocked", "Times Unlocked", 100, delegate(object item)
            {
                return ((AccountLockoutEntry)item).TimesUnlocked;
            });

            Lst.Columns.Add(lockedCol);
            // The computer column goes into GroupedItems rather than Columns, so rows start
            // grouped by host.
            Lst.Columns.GroupedItems.Add(computerCol);
            Lst.Columns.Add(accountCol);
            Lst.Columns.Add(timeLockedCol);
            Lst.Columns.Add(callerComputerCol);
            Lst.Columns.Add(lastTimeUnlockedCol);
            Lst.Columns.Add(lastUnlockedByCol);
            Lst.Columns.Add(timesLockedCol);
            Lst.Columns.Add(timesUnlockedCol);
        }

        /// <summary>
        /// Picks a cell type per column: only the "locked" column gets a LockedCellSection, and
        /// every other column gets the default CellSection.
        /// </summary>
        private class AccountLockoutSectionFactory : SectionFactory
        {
            public override CellSection CreateCellSection(BinaryComponents.SuperList.Sections.ISectionHost host,
                BinaryComponents.SuperList.Sections.HeaderColumnSection hcs, object item)
            {
                switch (hcs.Column.Name)
                {
                    case "locked":
                        {
                            return new LockedCellSection(host, hcs, item);
                        }
                }

                return new CellSection(host, hcs, item);
            }
        }

        private class LockedCellSection : CellSection
        {
            public LockedCellSection(BinaryComponents.SuperList.Sections.ISectionHost host,
                BinaryComponents.SuperList.Sections.HeaderColumnSection hcs, object item)
                : base(host, hcs, item)
            {
            }

            /// <summary>
            /// Draws the failure audit icon two pixels right of the cell's left edge when LockedOut
            /// is true. Otherwise the cell stays blank, because base painting is not called.
            /// </summary>
            public override void Paint(GraphicsSettings gs, Rectangle clipRect)
            {
                AccountLockoutEntry accountLockout = (AccountLockoutEntry)Item;

                Icon icon = null;

                if (accountLockout.LockedOut == true)
                {
                    icon = Properties.Resources.failure_audit_ico;
                }

                if (icon != null)
                {
                    gs.Graphics.DrawIcon(icon, HostBasedRectangle.X + 2, HostBasedRectangle.Y);
                }
            }
        }

        /// <summary>
        /// After base setup, casts the config and runs two modal dialogs in turn. Cancelling either
        /// one skips loading, and cancelling the options dialog leaves worker null. The finally
        /// restores the default cursor on every path, including after an exception.
        /// </summary>
        public override void Initialize(Dats dats, BaseCfg baseCfg)
        {
            base.Initialize(dats, baseCfg);

            try
            {
                // Throws InvalidCastException if the report config holds another type.
                typeCfg = (AccountLockoutReportCfg)cfg.BaseCfg;

                SecurityEventLogOptionsForm form = new SecurityEventLogOptionsForm(cfg);
                if (DialogResult.OK == form.ShowDialog(this))
                {
                    worker = new AccountLockoutBackgroundWorker(cfg);

                    ReportBackgroundStatusForm bkgdWndw = new ReportBackgroundStatusForm(worker);
                    // Only an OK result from the status dialog loads the entries; the wait cursor
                    // covers filling the list.
                    if (DialogResult.OK == bkgdWndw.ShowDialog())
                    {
                        SetWaitCursor();
                        PopulateControls(worker.Entries);
                    }
                }
            }
            finally
            {
                SetDefaultCursor();
            }
        }

        /// <summary>
        /// Per-user file path under the application data folder, named for this report type.
        /// </summary>
        protected override string CtrlFileName
        {
            get
            {
                return string.Format(@"{0}\AccountLockoutReportCtrl.xml", IO.FileSystemHelper.UserApplicationDataPath);
            }
        }

        /// <summary>
        /// Re-reads typeCfg so email and export use the config now held in cfg.
        /// </summary>
        public override void SynchronizePointerObject(ReportCfg cfg)
        {
            base.SynchronizePointerObject(cfg);
            typeCfg = (AccountLockoutReportCfg)cfg.BaseCfg;
        }

        private void PopulateControls(AccountLockoutEntry[] entries)
        {
            Lst.AddItems(entries, true);
        }

        /// <summary>
        /// Builds the action data from the worker's entries and opens the email form with the
        /// account lockout HTML template.
        /// </summary>
        protected override void Email()
        {
            if (worker == null)
            {
                throw new Exception(Properties.Resources.STR_NO_ENTRIES_TO_EXPORT);
            }

            AccountLockoutReportActionData data = new AccountLockoutReportActionData(typeCfg);
            data.Entries = worker.Entries;

            EmailForm form = new EmailForm(dats, data, dats.CommonHtmlTemplatesDat.AccountLockoutReport.FullPath);
            form.ShowDialog(this);
        }

        /// <summary>
        /// CSV export is driven by the action data's own Export method. The TXT, HTML and PDF
        /// exporters take the data instead, and HTML and PDF also use the account lockout HTML
        /// template.
        /// </summary>
        protected override void Export(FileTypes fileType, SaveOptions saveOption, bool unicode, string fileName)
        {
            if (worker == null)
            {
                throw new Exception(Properties.Resources.STR_NO_ENTRIES_TO_EXPORT);
            }

            AccountLockoutReportActionData data = new AccountLockoutReportActionData(typeCfg);
            data.Entries = worker.Entries;

            switch (fileType)
            {
                case FileTypes.TXT:
                    {
                        Txt txt = new Txt(fileName, this);
                        txt.Export(unicode, saveOption, data, null);
                    }
                    break;

                case FileTypes.CSV:
                    {
                        Csv csv = new Csv(fileName, this);
                        data.Export(unicode, saveOption, csv);
                    }
                    break;

                case FileTypes.HTML:
                    {
                        Html html = new Html(dats, fileName, this);
                        html.Export(unicode, saveOption, data, dats.CommonHtmlTemplatesDat.AccountLockoutReport.FullPath);
                    }
                    break;

                case FileTypes.PDF:
                    {
                        Pdf pdf = new Pdf(dats, fileName, this);
                        pdf.Export(unicode, saveOption, data, dats.CommonHtmlTemplatesDat.AccountLockoutReport.FullPath);
                    }
                    break;

                // Any other file type throws with a not-supported message.
                default:
                    {
                        throw new Exception(Properties.Resources.STR_FILE_TYPE_NOT_SUPPORTED);
                    }
            }
        }

        /// <summary>
        /// Group key for the Time Locked column, computed by the base GroupByTime from the entry's
        /// TimeLocked.
        /// </summary>
        private string GroupByTimeLocked(object o)
        {
            AccountLockoutEntry entry = (AccountLockoutEntry)o;
            return GroupByTime(entry.TimeLocked);
        }

        /// <summary>
        /// Group key for the Last Time Unlocked column, keyed on LastTimeUnlocked in the same way.
        /// </summary>
        private string GroupByLastTimeUnlocked(object o)
        {
            AccountLockoutEntry entry = (AccountLockoutEntry)o;
            return GroupByTime(entry.LastTimeUnlocked);
        }
    }
}
