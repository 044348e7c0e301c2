/*
 * Holds the main window's menu actions and its focus handling, all driven through the dock
 * manager, the current server tree node and the shared find window. When a docked window gains
 * focus, the find and entry tool forms are bound to the log control hosted in the selected
 * document, and any that no longer match are hidden. The Action menu imports event log files,
 * merges logs, and exports or emails them; each of these asks the user for a log type and then for
 * logs before handing repository objects to a dialog. View commands go through
 * GetCurrentIpcServerTreeNode, which throws unless a connected server node is current. Window,
 * Find and Dispose members handle detaching the focused control, searching the tree view and
 * releasing designer components.
 */
using System;
using System.ServiceProcess;
using System.Windows.Forms;

using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logs;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.Evt;
using ServerManager.Lib.ObjectExplorer;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Views;
using ServerManager.Lib.Views.EventLogs;
using ServerManager.Lib.Views.Syslogs;
using ServerManager.Lib.Views.TextLogs;
using EmailLogsForm = ServerManager.Lib.LogRepository.EmailLogsForm;

using ServerManager.Forms.Properties;

namespace ServerManager.Forms
{
    public partial class MainForm :
        IMainForm
    {
        #region Event Handlers
        /// <summary>
        /// Runs on every focus change between docked windows. Each of the five tool forms is first
        /// pointed at the matching control in the selected document, which may be null. A visible
        /// form left with no control is then hidden. Errors are shown in a message box, so none
        /// escapes the event handler.
        /// </summary>
        private void dockManager_WindowFocused(object sender, ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventArgs e)
        {
            try
            {
                // event log message windows
                this.FindEventLogEntryForm.EventLogCtrl = this.GetSelectedIEventLogCtrl();
                // For example, if the selected document hosts a syslog control,
                // GetSelectedIEventLogCtrl returns null, so a visible event log find window is
                // hidden here while the syslog find window stays bound.
                if(this.FindEventLogEntryForm.Visible &&
                    this.FindEventLogEntryForm.EventLogCtrl == null)
                {
                    this.FindEventLogEntryForm.Hide();
                }

                // syslog message windows
                this.FindSyslogEntryForm.SyslogCtrl = this.GetSelectedISyslogCtrl();
                if(this.FindSyslogEntryForm.Visible &&
                    this.FindSyslogEntryForm.SyslogCtrl == null)
                {
                    this.FindSyslogEntryForm.Hide();
                }

                // text log message windows
                this.FindTextLogEntryForm.TextLogCtrl = this.GetSelectedITextLogCtrl();
                if(this.FindTextLogEntryForm.Visible &&
                    this.FindTextLogEntryForm.TextLogCtrl == null)
                {
                    this.FindTextLogEntryForm.Hide();
                }

                // event log message windows
                this.EventLogEntryForm.EventLogCtrl = this.GetSelectedIEventLogCtrl();
                if(this.EventLogEntryForm.Visible &&
                    this.EventLogEntryForm.EventLogCtrl == null)
                {
                    this.EventLogEntryForm.Hide();
                }

                // syslog message windows
                this.SyslogEntryForm.SyslogCtrl = this.GetSelectedISyslogCtrl();
                if(this.SyslogEntryForm.Visible &&
                    this.SyslogEntryForm.SyslogCtrl == null)
                {
                    this.SyslogEntryForm.Hide();
                }

                // find object window
                if(e.TabbedMdiWindow != this.twObjectExplorer)
                {
                    // findObjectForm is reached through the type, so it is static and shared. It
                    // stays open only while the object explorer window has focus.
                    MainForm.findObjectForm.Hide();
                }
            }
            catch(Exception ex)
            {
                // Catching here keeps a failure in one of the rebinding steps from reaching the
                // dock manager's event dispatch, though the steps after the failing one are
                // skipped.
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Only the first control of the selected document is checked. The result is null when no
        /// document is selected, when the document has no controls, or when that first control does
        /// not implement IEventLogCtrl.
        /// </summary>
        private IEventLogCtrl GetSelectedIEventLogCtrl()
        {
            if(this.dockManager.SelectedDocument == null)
            {
                return null;
            }

            // Without this guard, reading Controls[0] on an empty collection would throw instead
            // of returning null.
            if(this.dockManager.SelectedDocument.Controls.Count == 0)
            {
                return null;
            }

            return this.dockManager.SelectedDocument.Controls[0] as IEventLogCtrl;
        }

        /// <summary>
        /// Follows the same steps as GetSelectedIEventLogCtrl, but casts to ISyslogCtrl, so a
        /// document hosting another kind of control gives null.
        /// </summary>
        private ISyslogCtrl GetSelectedISyslogCtrl()
        {
            if(this.dockManager.SelectedDocument == null)
            {
                return null;
            }

            if(this.dockManager.SelectedDocument.Controls.Count == 0)
            {
                return null;
            }

            return this.dockManager.SelectedDocument.Controls[0] as ISyslogCtrl;
        }

        /// <summary>
        /// Follows the same steps as GetSelectedIEventLogCtrl, but casts to ITextLogCtrl.
        /// </summary>
        private ITextLogCtrl GetSelectedITextLogCtrl()
        {
            if(this.dockManager.SelectedDocument == null)
            {
                return null;
            }

            if(this.dockManager.SelectedDocument.Controls.Count == 0)
            {
                return null;
            }

            return this.dockManager.SelectedDocument.Controls[0] as ITextLogCtrl;
        }
        #endregion

        #region Action Menu

        // import .evtx file
        public void ImportEvtxFile()
        {
            // The same Dats instance is passed to both the options form and the importer, so both
            // refer to the same data set.
            Dats dats                                       = this.GetCurrentDats();
            string[] selectedFileNames                      = null;
            bool overrideHost                               = false;
            string host                                     = null;
            string logType                                  = null;
            bool clear                                      = false;
            FilterCfg filterCfg                             = null;
            // The file dialog is shown again until the selection does not mix the two formats.
            // Cancelling at any point returns without importing anything.
            while(true)
            {
                // get file to parse from file dialog
                OpenFileDialog dlg                          = new OpenFileDialog();
                dlg.CheckFileExists                         = true;
                dlg.CheckPathExists                         = true;
                dlg.Filter                                  = "Event Log files |*.evtx;*.evt";
                dlg.FilterIndex                             = 0;
                dlg.Multiselect                             = true;
                dlg.Title                                   = "Select the Event Log File to Import";
                // The dialog starts in the folder stored in user preferences.
                dlg.InitialDirectory                        = UserPreferencesDat.EvtPath;
                if(DialogResult.OK != dlg.ShowDialog(this))
                {
                    return;
                }
                // validate that user didnt select EVT and EVTX files
                bool foundEvt                               = false;
                bool foundEvtx                              = false;
                // The third argument of string.Compare makes the extension match case-insensitive,
                // so "LOG.EVTX" counts as EVTX. A file with any other extension sets neither flag.
                foreach(string name in dlg.FileNames)
                {
                    System.IO.FileInfo fileInfo             = new System.IO.FileInfo(name);
                    if(string.Compare(fileInfo.Extension, ".evt", true) == 0)
                    {
                        foundEvt                            = true;
                    }
                    else if(string.Compare(fileInfo.Extension, ".evtx", true) == 0)
                    {
                        foundEvtx                           = true;
                    }
                }
                // For example, choosing a.evt and b.evtx sets both flags, so the warning is shown
                // and continue reopens the dialog. Choosing a.evt and c.evt passes this check.
                if(foundEvt && foundEvtx)
                {
                    CBMessageBox.ShowWarning("Please limit your file selection to either EVTX or EVT files.");
                    continue;
                }
                selectedFileNames                           = dlg.FileNames;
                break;
            }
            // get options from user
            foreach(string fileName in selectedFileNames)
            {
                // Only the first selected file gets an options dialog, because the loop breaks
                // after one pass. Its settings are then used for every file. For example, with
                // three files selected, the options chosen for the first one apply to all three.
                // Cancelling stops the import.
                ImportEvtLogOptionsForm form                = new ImportEvtLogOptionsForm(dats, fileName);
                if(DialogResult.OK != form.ShowDialog(this))
                {
                    return;
                }
                overrideHost                                = form.OverrideHost;
                host                                        = form.Host;
                logType                                     = form.LogType;
                clear                                       = form.Clear;
                filterCfg                                   = form.FilterCfg;
                break;
            }
            // import .evtx file
            BackgroundStatusForm importForm                 = new BackgroundStatusForm(
                                                                    new EventLogImporter(dats,
                                                                    selectedFileNames,
                                                                    overrideHost,
                                                                    host,
                                                                    logType,
                                                                    clear,
                                                                    filterCfg));
            // BackgroundStatusForm runs the importer, and the method waits for that dialog to
            // close before moving on.
            importForm.SetStatusMessageTitle("Results");
            importForm.ShowDialog();
            // reload data from database
            this.SetWaitCursor();
            try
            {
                this.CurrentIpcServerTreeNode.RefreshPrimaryLogRepositoryItems();
            }
            finally
            {
                this.SetDefaultCursor();
            }
        }

        /// <summary>
        /// Asks for a log type and passes the current Dats, with this form as owner, to the
        /// matching consolidation control's static Merge. Cancelling, or a value outside the three
        /// cases, does nothing.
        /// </summary>
        private void Merge()
        {
            SelectMergeTypeForm form                        = new SelectMergeTypeForm();
            if(DialogResult.OK == form.ShowDialog(this))
            {
                switch(form.Value)
                {
                    #region EventLogs
                    case LogType.EventLog:
                        EventLogConsolidationCtrl.Merge(this.GetCurrentDats(), this);
                        break;
                    #endregion

                    #region Syslog Devices
                    case LogType.Syslog:
                        SyslogConsolidationCtrl.Merge(this.GetCurrentDats(), this);
                        break;
                    #endregion

                    #region Text Log Files
                    case LogType.TextLog:
                        TextLogConsolidationCtrl.Merge(this.GetCurrentDats(), this);
                        break;
                    #endregion
                }
            }
        }

        /// <summary>
        /// Export takes two selection steps: first a log type, then the logs of that type. Each
        /// chosen id is turned into a repository object by its type's factory, and the resulting
        /// list goes to SaveLogsAsForm, which carries out the export.
        /// </summary>
        private void SaveLogsAs()
        {
            // get dats for reference os
            Dats dats                                       = this.GetCurrentDats();
            // select type of log to export
            SelectLogTypeForm form                          = new SelectLogTypeForm();
            if(DialogResult.OK == form.ShowDialog(this))
            {
                switch(form.Value)
                {
                    #region EventLogs
                    case LogType.EventLog:
                        // get event logs to export
                        SelectEventLogsForm eventLogForm    = new SelectEventLogsForm(dats, false);
                        if(DialogResult.OK != eventLogForm.ShowDialog(this))
                        {
                            // Cancelling the log selection leaves the switch, and the method ends
                            // with nothing exported.
                            break;
                        }
                        // get event log from log ids
                        System.Collections.Generic.List<IRepositoryEventLog> eventLogs
                                                            = new System.Collections.Generic.List<IRepositoryEventLog>();
                        // One repository object is created for each selected id, in the order the
                        // selection form returns them.
                        foreach(RepositoryEventLogId id in eventLogForm.Values)
                        {
                            eventLogs.Add(EventLogRepositoryFactory.Create(id));
                        }
                        // export event logs
                        SaveLogsAsForm eventLogExportForm   = new SaveLogsAsForm(dats, eventLogs);
                        eventLogExportForm.ShowDialog(this);
                        break;
                    #endregion

                    #region Syslog Messages
                    case LogType.Syslog:
                        // get syslogs to export
                        SelectSyslogsForm syslogForm        = new SelectSyslogsForm(dats, false);
                        if(DialogResult.OK != syslogForm.ShowDialog(this))
                        {
                            break;
                        }
                        // get syslogs from log ids
                        System.Collections.Generic.List<IRepositorySyslog> syslogs
                                                            = new System.Collections.Generic.List<IRepositorySyslog>();
                        foreach(RepositorySyslogId id in syslogForm.Values)
                        {
                            // Syslog ids are converted by SyslogRepositoryFactory, in the same way
                            // as the event log branch.
                            syslogs.Add(SyslogRepositoryFactory.Create(id));
                        }
                        // export syslog
                        SaveLogsAsForm syslogExportForm     = new SaveLogsAsForm(dats, syslogs);
                        syslogExportForm.ShowDialog(this);
                        break;
                    #endregion

                    #region Text Log Files
                    case LogType.TextLog:
                        // get text logs to export
                        SelectTextLogsForm textLogForm      = new SelectTextLogsForm(dats);
                        // This branch uses a nested if rather than an early break, but the result
                        // is the same: nothing happens on cancel.
                        if(DialogResult.OK == textLogForm.ShowDialog(this))
                        {
                            // get text log from log ids
                            System.Collections.Generic.List<IRepositoryTextLog> textLogs
                                                            = new System.Collections.Generic.List<IRepositoryTextLog>();
                            foreach(RepositoryTextLogId id in textLogForm.Values)
                            {
                                textLogs.Add(TextLogRepositoryFactory.Create(id));
                            }
                            // export text logs
                            SaveLogsAsForm textLogExportForm= new SaveLogsAsForm(dats, textLogs);
                            // The same SaveLogsAsForm type takes the text log list, as it did the
                            // event log and syslog lists.
                            textLogExportForm.ShowDialog(this);
                        }
                        break;
                    #endregion
                }
            }
        }

        /// <summary>
        /// Uses the same selection flow as SaveLogsAs, but the chosen logs go to EmailLogsForm.
        /// Through the using alias, that name resolves to the type in
        /// ServerManager.Lib.LogRepository.
        /// </summary>
        private void EmailLogs()
        {
            // get dats for reference os
            Dats dats                                       = this.GetCurrentDats();
            // select type of log to email
            SelectLogTypeForm form                          = new SelectLogTypeForm();
            if(DialogResult.OK == form.ShowDialog(this))
            {
                switch(form.Value)
                {
                    #region EventLogs
                    case LogType.EventLog:
                        // get event logs to email
                        SelectEventLogsForm eventLogForm    = new SelectEventLogsForm(dats, false);
                        if(DialogResult.OK != eventLogForm.ShowDialog(this))
                        {
                            // Cancelling the event log selection ends the method without opening
                            // the email form.
                            break;
                        }
                        // get event log from log ids
                        System.Collections.Generic.List<IRepositoryEventLog> eventLogs
                                                            = new System.Collections.Generic.List<IRepositoryEventLog>();
                        foreach(RepositoryEventLogId id in eventLogForm.Values)
                        {
                            eventLogs.Add(EventLogRepositoryFactory.Create(id));
                        }
                        // email event logs
                        EmailLogsForm eventLogExportForm    = new EmailLogsForm(dats, eventLogs);
                        eventLogExportForm.ShowDialog(this);
                        break;
                    #endregion

                    #region Syslog Messages
                    case LogType.Syslog:
                        // get syslogs to email
                        SelectSyslogsForm syslogForm        = new SelectSyslogsForm(dats, false);
                        if(DialogResult.OK != syslogForm.ShowDialog(this))
                        {
                            break;
                        }
                        // get syslogs from log ids
                        System.Collections.Generic.List<IRepositorySyslog> syslogs
                                                            = new System.Collections.Generic.List<IRepositorySyslog>();
                        foreach(RepositorySyslogId id in syslogForm.Values)
                        {
                            // Each syslog id becomes a repository object before the list is handed
                            // to the email form.
                            syslogs.Add(SyslogRepositoryFactory.Create(id));
                        }
                        // email syslogs
                        EmailLogsForm syslogExportForm      = new EmailLogsForm(dats, syslogs);
                        syslogExportForm.ShowDialog(this);
                        break;
                    #endregion

                    #region Text Log Files
                    case LogType.TextLog:
                        // get text logs to email
                        SelectTextLogsForm textLogForm      = new SelectTextLogsForm(dats);
                        if(DialogResult.OK == textLogForm.ShowDialog(this))
                        {
                            // get text log from log ids
                            System.Collections.Generic.List<IRepositoryTextLog> textLogs
                                                            = new System.Collections.Generic.List<IRepositoryTextLog>();
                            foreach(RepositoryTextLogId id in textLogForm.Values)
                            {
                                // Text log ids are converted by TextLogRepositoryFactory, one
                                // repository object per id.
                                textLogs.Add(TextLogRepositoryFactory.Create(id));
                            }
                            // email text logs
                            EmailLogsForm textLogExportForm = new EmailLogsForm(dats, textLogs);
                            textLogExportForm.ShowDialog(this);
                        }
                        break;
                    #endregion
                }
            }
        }
        #endregion

        #region View Menu
        /// <summary>
        /// Like the other View commands below, this goes through GetCurrentIpcServerTreeNode, so it
        /// throws when no connected server is current. Nothing in this file catches that exception.
        /// </summary>
        private void ViewDashboard()
        {
            this.GetCurrentIpcServerTreeNode().ViewDashboard();
        }

        private void ViewErrorReport()
        {
            this.GetCurrentIpcServerTreeNode().ViewErrorReport();
        }

        private void ViewServerManagerProperties()
        {
            this.GetCurrentIpcServerTreeNode().ViewServerManagerProperties();
        }

        private void ViewServiceOutput()
        {
            // The menu name differs from the node method here: viewing service output calls
            // WatchServiceLog.
            this.GetCurrentIpcServerTreeNode().WatchServiceLog();
        }

        private void ViewSyslogServer()
        {
            this.GetCurrentIpcServerTreeNode().WatchSyslog();
        }

        private void ViewSnmpTraps()
        {
            this.GetCurrentIpcServerTreeNode().WatchSnmpTraps();
        }

        /// <summary>
        /// Returns the current server node only when it exists and IsConnected is true. Otherwise
        /// it throws an Exception whose message is the STR_NOT_CONNECTED resource.
        /// </summary>
        private IpcServerTreeNode GetCurrentIpcServerTreeNode()
        {
            IpcServerTreeNode node                          = this.CurrentIpcServerTreeNode;
            if(node == null ||
                !node.IsConnected)
            {
                throw new Exception(Resources.STR_NOT_CONNECTED);
            }
            return node;
        }
        #endregion

        #region View Menu - Debug
        /// <summary>
        /// Creates default objects in five stores in a fixed order: actions, filters, schedules,
        /// templates and reports. A failure in one store skips the stores after it.
        /// </summary>
        private void CreateDefaultObjects()
        {
            Dats dats                                       = this.GetCurrentDats();
            dats.ActionsDat.CreateDefaultObjects();
            dats.FiltersDat.CreateDefaultObjects();
            dats.SchedulesDat.CreateDefaultObjects();
            dats.TemplatesDat.CreateDefaultObjects();
            dats.ReportsDat.CreateDefaultObjects();
        }
        #endregion

        #region Window Menu
        /// <summary>
        /// The focused tool window is checked before the selected document. The first control found
        /// that derives from BaseDetachableCtrl is detached, and the DetachedForm it returns is
        /// kept in detachedForms. If neither place has such a control, an Exception with the
        /// STR_SELECT_WINDOW_TO_DETACH message is thrown.
        /// </summary>
        private void DetachWindow()
        {
            // check any tool windows are focused
            if(this.dockManager.FocusedToolWindow != null &&
                this.dockManager.FocusedToolWindow.Controls.Count > 0)
            {
                // A focused tool window whose first control is not detachable does not stop the
                // search; the code falls through to the document check.
                BaseDetachableCtrl detachableCtrl           = this.dockManager.FocusedToolWindow.Controls[0] as BaseDetachableCtrl;
                if(detachableCtrl != null)
                {
                    DetachedForm form                       = detachableCtrl.Detach();
                    this.detachedForms.Add(form);
                    return;
                }
            }
            // check if any event logs are in focus
            if(this.dockManager.SelectedDocument != null &&
                this.dockManager.SelectedDocument.Controls.Count > 0)
            {
                BaseDetachableCtrl detachableCtrl           = this.dockManager.SelectedDocument.Controls[0] as BaseDetachableCtrl;
                if(detachableCtrl != null)
                {
                    DetachedForm form                       = detachableCtrl.Detach();
                    this.detachedForms.Add(form);
                    return;
                }
            }
            // Reached only when neither the focused tool window nor the selected document gave a
            // detachable control.
            throw new Exception(Resources.STR_SELECT_WINDOW_TO_DETACH);
        }
        #endregion

        #region Find
        private void Find()
        {
            // The returned Dats is discarded. If the call throws, the find window is not shown.
            this.GetCurrentDats();
            MainForm.findObjectForm.Show();
            // Focus follows Show, so an already open find window is also brought to the user.
            MainForm.findObjectForm.Focus();
        }

        /// <summary>
        /// When the find window is hidden, this opens it instead of searching. Otherwise the next
        /// search is left to the find window itself.
        /// </summary>
        public void FindNext()
        {
            this.GetCurrentDats();
            if(!MainForm.findObjectForm.Visible)
            {
                this.Find();
                return;
            }
            MainForm.findObjectForm.FindNext();
        }

        /// <summary>
        /// Runs the tree view search under a wait cursor. The finally block restores the cursor
        /// even when the search throws.
        /// </summary>
        public void Find(FindObjectFilter filter)
        {
            this.SetWaitCursor();
            try
            {
                this.tvw.Find(filter);
            }
            finally
            {
                this.SetDefaultCursor();
            }
        }

        /// <summary>
        /// Collects every tree node that matches the filter, hides the find window and shows the
        /// results in the tool window named "FindAll". If that window does not exist, it is
        /// created; if it does, it is reused.
        /// </summary>
        public void FindAll(FindObjectFilter filter)
        {
            this.SetWaitCursor();
            try
            {
                System.Collections.Generic.List<TreeNode>
                                nodes                   = this.tvw.FindAll(filter);
                MainForm.findObjectForm.Hide();
                string name                             =
                                "FindAll";
                FindAllCtrl win                         =
                                MainFormHelper.IMainForm.GetToolWindow(name, true) as FindAllCtrl;
                if(win == null)
                {
                    win                                 = new FindAllCtrl();
                    win.Initialize(nodes);
                    // The new control is initialized before it is added, so it already holds the
                    // results when it appears under the title "Find Results".
                    MainFormHelper.IMainForm.AddToolWindow(name, "Find Results", null, win);
                }
                else
                {
                    // The existing results window is reused, and Initialize is called with the new
                    // node list.
                    win.Initialize(nodes);
                }
            }
            finally
            {
                this.SetDefaultCursor();
            }
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed components are released only when disposing is true, meaning the call came
            // from Dispose and not from a finalizer. base.Dispose runs in both cases.
            if( disposing )
            {
                // components can be null, so it is checked before Dispose is called.
                if(this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion
    }
}
