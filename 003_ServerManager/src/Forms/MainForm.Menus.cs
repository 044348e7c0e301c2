/*
 * Handlers for the main window's menu and toolbar commands. Most take the current Dats from
 * GetCurrentDats, show a selection dialog and, only on OK, pass the chosen items to an editing or
 * action form. License, registration and import commands go through the current IPC server tree
 * node and need a live connection. The service commands start, stop or restart the local service
 * named after Application.ProductName, then call UpdateServiceToolbarButtons so the commands match
 * the service state. Open sends a file to a viewer by its extension, first unwrapping encrypted,
 * signed or zipped files and then calling itself on the result.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.ServiceProcess;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;

using ServerManager.Forms.Properties;
using ServerManager.Lib;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Licensing;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.Evt;
using ServerManager.Lib.Net;
using ServerManager.Lib.Reports;
using ServerManager.Lib.ServiceProcess;
using ServerManager.Lib.StartupWizard;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors;
using ServerManager.Lib.Templates.ServerMonitors.Http;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Views.EventLogs;
using ServerManager.Lib.Views.TextLogs;

#endregion

namespace ServerManager.Forms
{
    public partial class MainForm
        : CBForm,
          IMainForm
    {
        #region Designer Methods

        #region MAIN MENU

        #region FILE

        /// <summary>
        /// Builds a new template and opens it in a document view for editing. If the selected tree
        /// node is a template group or a host group, the new template is placed in that group or
        /// gets that host group assigned. HTTP templates come whole from SelectUrlForm. Other types
        /// start from TemplateFactory's base config for the chosen type.
        /// </summary>
        private void NewTemplate()
        {
            var dats = GetCurrentDats();
            TemplateGroupCfg templateGroup = null;
            HostGroupCfg hostGroup = null;

            //see if we have a group selected
            var tgtn = tvw.SelectedNode as TemplateGroupTreeNode;
            if (tgtn != null)
            {
                templateGroup = tgtn.TemplateGroupCfg;
            }

            //see if we have a group selected
            var htn = tvw.SelectedNode as HostGroupTreeNode;
            if (htn != null)
            {
                hostGroup = htn.HostGroupCfg;
            }

            //select type of template
            var tfrm = new SelectTemplateTypeForm(dats);
            // Cancelling the type dialog ends the command with nothing created.
            if (DialogResult.OK == tfrm.ShowDialog(this))
            {
                TemplateCfg template = null;
                var dv = new TemplateCfgDocumentViewCtrl();

                if (tfrm.Def.Type == TemplateFactory.HTTP)
                {
                    //Get Url Replacement Configuration
                    var uf = new SelectUrlForm(dats);
                    // Cancelling the URL dialog returns before any document view is opened.
                    if (DialogResult.OK != uf.ShowDialog())
                    {
                        return;
                    }
                    template = uf.Value;
                }
                else
                {
                    template = new TemplateCfg(dats);
                    TemplateFactory.CreateBaseCfg(tfrm.Def.Type, template);
                    // The name follows "New {type name} Template", and GetNextAvailableName is
                    // given that name so a second template of one type does not take a name
                    // already in TemplatesDat.
                    template.Name = dats.TemplatesDat.GetNextAvailableName(string.Format("New {0} Template", tfrm.Def.Name));
                }

                if (templateGroup != null)
                {
                    template.GroupAssignmentsCfg.MoveGroup(templateGroup.Id);
                }

                if (hostGroup != null)
                {
                    template.AssignHostGroup(hostGroup);
                }

                // The view is added under the template's PropertiesDocumentViewKey first, and only
                // then given the template to edit.
                AddDocumentView(template.PropertiesDocumentViewKey, template.Name, Resources.template, dv);
                dv.Initialize(template.Dats, template);
            }
        }

        /// <summary>
        /// Asks for a group name and adds a template group to TemplateGroupsDat. If a template
        /// group node is selected, the new group becomes its child, and that node is expanded
        /// afterwards so the new child shows. If nothing is selected, the group has no ParentId
        /// set.
        /// </summary>
        private void NewTemplateGroup(Dats dats)
        {
            var tgtn = tvw.SelectedNode as TemplateGroupTreeNode;

            //get group name
            var gf = new AddGroupForm();
            if (DialogResult.OK == gf.ShowDialog(this))
            {
                //create a Template Group
                var cfg = new TemplateGroupCfg(dats, gf.GroupName);

                //is there a node is selected
                if (tgtn != null)
                {
                    cfg.ParentId = tgtn.GroupId;
                }

                //add group
                dats.TemplateGroupsDat.AddItem(cfg, true);

                if (tgtn != null)
                {
                    tgtn.Expand();
                }
            }
        }

        #endregion

        #region TOOLS

        /// <summary>
        /// Two steps: pick hosts, then assign them to a group in AssignHostsToGroupForm. Cancelling
        /// the first dialog skips the second.
        /// </summary>
        private void BatchAssignHoststoGroup()
        {
            var dats = GetCurrentDats();

            var f = new SelectHostsForm(dats);
            if (DialogResult.OK == f.ShowDialog(this))
            {
                new AssignHostsToGroupForm(dats, f.Values).ShowDialog(this);
            }
        }

        /// <summary>
        /// Same two-step flow as the host version, but for templates and
        /// AssignTemplatesToGroupForm.
        /// </summary>
        private void BatchAssignTemplatestoGroup()
        {
            var dats = GetCurrentDats();

            var f = new SelectTemplatesForm(dats);
            if (DialogResult.OK == f.ShowDialog(this))
            {
                new AssignTemplatesToGroupForm(dats, f.Values).ShowDialog(this);
            }
        }

        /// <summary>
        /// Has no flow of its own; it runs the same select-hosts-then-edit path as UpdateHosts.
        /// </summary>
        private void BatchAssignLogonAsCredentials()
        {
            UpdateHosts();
        }

        /// <summary>
        /// Lets the user pick templates, then edits them all together in one TemplateCfgForm.
        /// </summary>
        private void UpdateTemplates()
        {
            var dats = GetCurrentDats();

            var f = new SelectTemplatesForm(dats, true);
            if (DialogResult.OK == f.ShowDialog(this))
            {
                new TemplateCfgForm(dats, f.Values).ShowDialog(this);
            }
        }

        /// <summary>
        /// Lets the user pick hosts, then edits them all together in one HostsCfgForm.
        /// </summary>
        private void UpdateHosts()
        {
            var dats = GetCurrentDats();

            var f = new SelectHostsForm(dats);
            if (DialogResult.OK == f.ShowDialog(this))
            {
                new HostsCfgForm(dats, f.Values).ShowDialog(this);
            }
        }

        
        /// <summary>
        /// Lets the user pick reports, then edits them all together in one ReportCfgForm. The
        /// second argument to SelectReportsForm matches the one UpdateTemplates passes to its
        /// selection form.
        /// </summary>
        private void UpdateReports()
        {
            var dats = GetCurrentDats();

            //select reports
            var f = new SelectReportsForm(dats, true);
            if (DialogResult.OK == f.ShowDialog(this))
            {
                new ReportCfgForm(dats, f.Values).ShowDialog(this);
            }
        }

        /// <summary>
        /// Lets the user pick auto-configs, then edits them in AutoConfigCfgForm.
        /// </summary>
        private void UpdateAutoConfigs()
        {
            var dats = GetCurrentDats();

            var f = new SelectAutoConfigsForm(dats);
            if (DialogResult.OK == f.ShowDialog(this))
            {
                new AutoConfigCfgForm(dats, f.Values).ShowDialog(this);
            }
        }

        /// <summary>
        /// Deletes the chosen hosts through DeleteObjectHelper.
        /// </summary>
        private void DeleteHosts()
        {
            var dats = GetCurrentDats();

            var f = new SelectHostsForm(dats);
            if (DialogResult.OK == f.ShowDialog(this))
            {
                // The wait cursor is reset in the finally block, so a failed delete still leaves
                // the default cursor.
                SetWaitCursor();
                try
                {
                    new DeleteObjectHelper(dats).DeleteHosts(f.Values);
                }
                finally
                {
                    SetDefaultCursor();
                }
            }
        }

        #endregion

        #region HELP

        /// <summary>
        /// Opens help at a topic number given by the caller. HelpContents opens it with no topic,
        /// and HelpTutorials opens it at the tutorials topic.
        /// </summary>
        public void ShowHelp(int topic)
        {
            CBHelpNavigator.Show(topic);
        }

        private void HelpContents()
        {
            CBHelpNavigator.Show();
        }

        private void HelpTutorials()
        {
            CBHelpNavigator.Show(HelpTopics.TUTORIALS);
        }

        /// <summary>
        /// Shows the licenses of the current server node. With no current node, or a node that is
        /// not connected, it throws with the not-connected resource text instead.
        /// </summary>
        private void Register()
        {
            var htn = CurrentIpcServerTreeNode;
            if (htn == null || !htn.IsConnected)
            {
                throw new Exception(Resources.STR_NOT_CONNECTED);
            }

            htn.ViewLicenses();
        }

        #endregion
        #endregion

        #region TOOLBAR

        /// <summary>
        /// Same connection guard as Register, then opens the upgrade-license form on that node.
        /// </summary>
        private void UpgradeLicense()
        {
            var htn = CurrentIpcServerTreeNode;
            if (htn == null || !htn.IsConnected)
            {
                throw new Exception(Resources.STR_NOT_CONNECTED);
            }

            htn.ShowUpgradeLicenseForm();
        }

        /// <summary>
        /// Same connection guard again, then opens the maintenance renewal form on that node.
        /// </summary>
        private void RenewMaintenance()
        {
            var htn = CurrentIpcServerTreeNode;
            if (htn == null || !htn.IsConnected)
            {
                throw new Exception(Resources.STR_NOT_CONNECTED);
            }

            htn.ShowMaintenanceRenewalForm();
        }

        /// <summary>
        /// Made on first use by CheckforUpdate and kept, so each later check reuses the same
        /// UpdateService.
        /// </summary>
        private UpdateService updateService;

        private void CheckforUpdate()
        {
            // The versions list names each product by an element; the product name without
            // blanks is this program's.
            if (updateService == null)
            {
                // The spaces are removed from the product name; a name such as "A B" becomes "AB".
                updateService = new UpdateService(this, Application.ProductName.Replace(" ", ""));
            }
            updateService.Start(true, this);
        }

        /// <summary>
        /// Starts the mail client without waiting for it, through ProcessExtentions.StartAsych.
        /// </summary>
        private void EmailTechnicalSupport()
        {
            ProcessExtentions.StartAsych("mailto://support@vendor.example");
        }

        /// <summary>
        /// Opens the website the same way, without blocking the UI.
        /// </summary>
        private void ViewWebsite()
        {
            ProcessExtentions.StartAsych("https://www.vendor.example");
        }

        private void ViewAbout()
        {
            new AboutForm().ShowDialog(this);
        }
        #endregion

        #region MAIN MENU (CONT)

        #region TOOLS

        /// <summary>
        /// Starting the tray icon is left to TrayIconHelper; CloseTrayIcon below does the reverse
        /// by window lookup.
        /// </summary>
        private void StartTrayIcon()
        {
            TrayIconHelper.Start();
        }

        /// <summary>
        /// Tries each of three window class names with the title "&lt;product&gt; Tray Icon". A
        /// class with no matching window is skipped by CloseWindow, so any mix of them can be
        /// present.
        /// </summary>
        private void CloseTrayIcon()
        {
            CloseWindow(@"WindowsForms10.Window.8.app.0.2004eee", Application.ProductName + " Tray Icon");
            CloseWindow(@"WindowsForms10.Window.8.app.0.33c0d9d", Application.ProductName + " Tray Icon");
            CloseWindow(@"WindowsForms10.Window.8.app.0.378734a", Application.ProductName + " Tray Icon");
        }

        /// <summary>
        /// Looks up a top-level window by class name and title. FindWindow gives zero when nothing
        /// matches, so the message is sent only to a window that was found.
        /// </summary>
        public static void CloseWindow(string className, string windowName)
        {
            int hWnd = FindWindow(className, windowName);
            if (hWnd > 0)
            {
                SendMessage(hWnd, 0x112, SC_CLOSE, 0);
            }
        }

        /// <summary>
        /// Runs the startup wizard over the current Dats and the local connected servers. Any
        /// exception is shown in a message box and not passed up.
        /// </summary>
        private void ShowConfigurationWizard()
        {
            try
            {
                var dats = GetCurrentDats();
                var hosts = GetLocalConnectedIpcServerTreeNodes();

                var f = new StartupWizardForm(dats, hosts);
                f.ShowDialog();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Returns true only when the service wizard closes with OK. A cancel or an exception,
        /// which is shown to the user, returns false.
        /// </summary>
        public bool ChangeServiceLogon()
        {
            try
            {
                var hosts = GetLocalConnectedIpcServerTreeNodes();

                var f = new ServiceWizardForm(hosts);
                return (DialogResult.OK == f.ShowDialog());
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            return false;
        }

        /// <summary>
        /// Keeps only server nodes whose configured host DnsHelper judges to be this machine and
        /// that are connected. Gives an empty list, not null, when none match.
        /// </summary>
        private List<IpcServerTreeNode> GetLocalConnectedIpcServerTreeNodes()
        {
            var l = new List<IpcServerTreeNode>();
            foreach (var htn in ipcServerTreeNodes.Values)
            {
                if (DnsHelper.IsHostNameOrIpLocal(htn.Cfg.Host) && htn.IsConnected)
                {
                    l.Add(htn);
                }
            }
            return l;
        }

        /// <summary>
        /// Starts the service with no arguments; StartServiceVerbose passes the single argument
        /// "-v" instead.
        /// </summary>
        public void StartService()
        {
            StartService(null);
        }

        private void StartServiceVerbose()
        {
            var args = new[]
                          {
                              "-v"
                          };
            StartService(args);
        }

        /// <summary>
        /// The "started" message appears only when ServiceUtil reports success. The toolbar is
        /// refreshed in either case, so the buttons follow whatever state the service is now in.
        /// </summary>
        private void StartService(string[] args)
        {
            if (ServiceUtil.StartService(Application.ProductName, args))
            {
                CBMessageBox.ShowInformation(Application.ProductName + " started.");
            }

            UpdateServiceToolbarButtons();
        }

        /// <summary>
        /// Holds the worker while a stop is running and is reset to null when the stop finishes. It
        /// doubles as a guard, so a second StopService call during a stop does nothing.
        /// </summary>
        private BackgroundWorker stopServiceThread;

        /// <summary>
        /// Stops the service on a BackgroundWorker so the UI stays responsive. Completion is
        /// reported through ProgressChanged, which BackgroundWorker raises on the thread that
        /// started it, so ServiceStopComplete can touch the UI.
        /// </summary>
        public void StopService()
        {
            if (stopServiceThread != null)
            {
                return;
            }

            stopServiceThread = new BackgroundWorker();
            stopServiceThread.WorkerReportsProgress = true;
            stopServiceThread.DoWork += StopServiceAsync;
            stopServiceThread.ProgressChanged += ServiceStopComplete;
            stopServiceThread.RunWorkerAsync();
        }

        /// <summary>
        /// Always reports 100 exactly once. On failure the exception message goes as UserState; on
        /// success UserState is null, and ServiceStopComplete uses that to tell the two cases
        /// apart.
        /// </summary>
        private void StopServiceAsync(object sender, DoWorkEventArgs e)
        {
            try
            {
                ServiceUtil.StopService(Application.ProductName);
                stopServiceThread.ReportProgress(100);
            }
            catch (Exception ex)
            {
                stopServiceThread.ReportProgress(100, ex.Message);
            }
        }

        /// <summary>
        /// Clears the worker reference first so a later StopService can run again, then shows
        /// success or the failure message and refreshes the toolbar.
        /// </summary>
        private void ServiceStopComplete(object sender, ProgressChangedEventArgs e)
        {
            stopServiceThread = null;

            var msg = e.UserState as string;
            if (msg == null)
            {
                CBMessageBox.ShowInformation(string.Format("{0} stopped.", Application.ProductName));
            }
            else
            {
                CBMessageBox.ShowInformation(string.Format("Unable to stop {0}.  {1}", Application.ProductName, msg));
            }

            UpdateServiceToolbarButtons();
        }

        /// <summary>
        /// Sets the Start, Start Verbose and Stop commands from the local service's state.
        /// </summary>
        private void UpdateServiceToolbarButtons()
        {
            var psc = (BarButtonCommand)barManager.Commands["Service.Start"];
            var pscVerbose = (BarButtonCommand)barManager.Commands["Service.StartVerbose"];
            var cbc = (BarButtonCommand)barManager.Commands["Service.Stop"];

            // Without a service of that name registered on this machine there is nothing to start or stop, and the
            // Start command says so.
            bool installed = ServiceUtil.IsServiceInstalled(Application.ProductName);
            psc.Text = installed ? "&Start" : "&Start (no " + Application.ProductName + " service is installed)";
            if (!installed)
            {
                psc.Enabled = pscVerbose.Enabled = cbc.Enabled = false;
                return;
            }

            var sc = new ServiceController(Application.ProductName);
            // Stopped enables only the two Start commands, and Running enables only Stop. Any
            // other status, such as a pending start or stop or Paused, disables all three until
            // the next refresh.
            switch (sc.Status)
            {
                case ServiceControllerStatus.Stopped:
                    {
                        psc.Enabled = pscVerbose.Enabled = true;
                        cbc.Enabled = false;
                        break;
                    }
                    
                case ServiceControllerStatus.Running:
                    {
                        psc.Enabled = pscVerbose.Enabled = false;
                        cbc.Enabled = true;
                        break;
                    }
                    
                default:
                    {
                        psc.Enabled = false;
                        pscVerbose.Enabled = false;
                        cbc.Enabled = false;
                        break;
                    }
            }
        }

        /// <summary>
        /// Opens the service log viewer for the current Dats.
        /// </summary>
        private void ViewServiceLog()
        {
            new LogForm(GetCurrentDats()).ShowDialog(this);
        }

        /// <summary>
        /// Opens the form that emails the service log, for the current Dats.
        /// </summary>
        private void EmailServiceLog()
        {
            new EmailLogForm(GetCurrentDats()).ShowDialog(this);
        }

        /// <summary>
        /// Saving the Dat files, including any prompts, is left to FileSystemHelper.
        /// </summary>
        private void BackupConfiguration()
        {
            FileSystemHelper.BackupDatFiles(this);
        }

        /// <summary>
        /// When FileSystemHelper reports a restore, the service is stopped and then started again.
        /// The wait cursor is reset in finally even if either call throws.
        /// </summary>
        private void RestoreConfiguration()
        {
            if (FileSystemHelper.RestoreDatFiles(this))
            {            
                SetWaitCursor();
                try
                {
                    ServiceUtil.StopService(Application.ProductName);
                    ServiceUtil.StartService(Application.ProductName, null);
                }
                finally
                {
                    SetDefaultCursor();
                }
            }
        }

        /// <summary>
        /// The import commands pass straight to the current server node.
        /// GetCurrentIpcServerTreeNode's result is used without a null check.
        /// </summary>
        public void ImportfromDiskMonitor()
        {
            GetCurrentIpcServerTreeNode().ImportfromDiskMonitor();
        }

        public void ImportfromInternetServerMonitor()
        {
            GetCurrentIpcServerTreeNode().ImportfromInternetServerMonitor();
        }

        public void ImportfromLogManager()
        {
            GetCurrentIpcServerTreeNode().ImportfromLogManager();
        }

        /// <summary>
        /// The import item shows only when the caller says the connection is local and ServiceUtil
        /// finds the ISM service installed; otherwise it is hidden. The DM and LM versions below
        /// follow the same rule for their own service and item.
        /// </summary>
        public void RefreshIsmMenuItems(bool isLocal)
        {
            if (isLocal && ServiceUtil.IsServiceInstalled(ServiceHelper.ISM))
            {
                SetMenuBarToolsCommandVisibility("Tools.ImportfromInternetServerMonitor", true);
            }
            else
            {
                SetMenuBarToolsCommandVisibility("Tools.ImportfromInternetServerMonitor", false);
            }
        }

        public void RefreshDmMenuItems(bool isLocal)
        {
            if (isLocal && ServiceUtil.IsServiceInstalled(ServiceHelper.DM))
            {
                SetMenuBarToolsCommandVisibility("Tools.ImportfromDiskMonitor", true);
            }
            else
            {
                SetMenuBarToolsCommandVisibility("Tools.ImportfromDiskMonitor", false);
            }
        }

        public void RefreshLmMenuItems(bool isLocal)
        {
            if (isLocal && ServiceUtil.IsServiceInstalled(ServiceHelper.LM))
            {
                SetMenuBarToolsCommandVisibility("Tools.ImportfromLogManager", true);
            }
            else
            {
                SetMenuBarToolsCommandVisibility("Tools.ImportfromLogManager", false);
            }
        }

        /// <summary>
        /// Walks from the menu bar to the Tools popup link, then to the child link with the given
        /// key, and sets its Visible flag.
        /// </summary>
        private void SetMenuBarToolsCommandVisibility(string key, bool visible)
        {
            ((BarPopupButtonLink)(((DockableToolBar)barManager.MenuBar).CommandLinks["Tools.Tools"])).CommandLinks[key].Visible = visible;
        }

        /// <summary>
        /// Same walk as the Tools version, under the Help popup link.
        /// </summary>
        private void SetMenuBarHelpCommandVisibility(string key, bool visible)
        {
            ((BarPopupButtonLink)(((DockableToolBar)barManager.MenuBar).CommandLinks["Help.Help"])).CommandLinks[key].Visible = visible;
        }
        #endregion
        #region HELP

        #region TOOLS

        /// <summary>
        /// Shows the signed-file form on its own, not called from Open with a file.
        /// </summary>
        private void ExtractSignedFileContents()
        {
            var f = new OpenSignedFileForm(false);
            f.ShowDialog(this);
        }

        /// <summary>
        /// Shows the encrypted-file form on its own, the same way.
        /// </summary>
        private void ExtractEncryptedFileContents()
        {
            var f = new OpenEncryptedFileForm(false);
            f.ShowDialog(this);
        }

        #endregion
        #endregion
        #region FILE

        /// <summary>
        /// Asks for one existing file, then opens it through Open with unsupported extensions
        /// treated as errors. The last folder used is read from and saved to UserPreferencesDat.
        /// </summary>
        private void Open()
        {
            var dialog = new OpenFileDialog();
            dialog.CheckFileExists = true;
            dialog.CheckPathExists = true;
            dialog.Filter = "All files (*.*)|*.*|Event Log files (*.evtx, *.evt)|*.evtx;*.evt|Text log files (*.log, *.txt)|*.log;*.txt|Log Repository files (*.elf, *.slf)|*.elf;*.slf|Encrypted files (*.cbx)|*.cbx|Signed files (*.signed)|*.signed|Zipped files (*.zip)|*.zip";
            dialog.FilterIndex = 0;
            dialog.Multiselect = false;
            // An OpenPath that cannot be set as the start folder is ignored, and the dialog opens
            // at its default.
            try
            {
                dialog.InitialDirectory = UserPreferencesDat.OpenPath;
            }
            catch (Exception)
            {
            }

            if (DialogResult.OK != dialog.ShowDialog(this))
                return;

            FileInfo fi = new FileInfo(dialog.FileName);

            // The folder is saved before opening, so it is kept even if opening the file then
            // throws.
            UserPreferencesDat.OpenPath = fi.DirectoryName;

            Open(fi.FullName, true);            

        }

        public bool Open(string fileName, bool throwOnUnsupportedExtension)
        {
            var dats = GetCurrentDats();

            return Open(dats, fileName, throwOnUnsupportedExtension);
        }

        /// <summary>
        /// Picks a handler by file extension, matched case-insensitively, so ".EVTX" goes to the
        /// same place as ".evtx". Returns true when something was opened. Returns false when a
        /// decrypt or verify dialog is cancelled, because control then skips the later branches, or
        /// when an extension is unsupported and throwOnUnsupportedExtension is false.
        /// </summary>
        private bool Open(Dats dats, string fileName, bool throwOnUnsupportedExtension)
        {
            FileInfo fi = new FileInfo(fileName);

            if (string.Compare(fi.Extension, ".cbx", true) == 0)
            {
                OpenEncryptedFileForm oef = new OpenEncryptedFileForm(fi);
                if (DialogResult.OK == oef.ShowDialog(this))
                {                    
                    // The decrypted file is opened again by this method with throwing on, so its
                    // own extension picks the viewer; the signed branch does the same.
                    return Open(dats, oef.FileName, true);
                }
            }
            else if (string.Compare(fi.Extension, ".signed", true) == 0)
            {
                OpenSignedFileForm osf = new OpenSignedFileForm(fi);
                if (DialogResult.OK == osf.ShowDialog(this))
                {                    
                    return Open(dats, osf.FileName, true);
                }
            }
            
            else if (string.Compare(fi.Extension, ".zip", true) == 0)
            {
                // A zip with one entry is extracted into the zip's own folder and then opened by
                // extension. A zip with several entries is opened in Explorer instead and counts
                // as handled. An empty zip throws.
                var zip = new Ionic.Zip.ZipFile(fi.FullName);
                if (zip.Count > 0)
                {                    
                    var di = new DirectoryInfo(fi.DirectoryName);
                    if (!di.Exists)
                    {
                        di.Create();
                    }

                    if (zip.Entries.Count == 1)
                    {
                        // The base path always ends in a separator. Without it, a folder "C:\logs"
                        // would also accept "C:\logs2\x.log" as a prefix match.
                        var basePath = di.FullName.EndsWith(Path.DirectorySeparatorChar.ToString())
                            ? di.FullName
                            : di.FullName + Path.DirectorySeparatorChar;
                        // Path.GetFullPath resolves ".." parts. For example, an entry named
                        // "..\a.log" in "C:\logs" becomes "C:\a.log", fails the prefix check and
                        // throws before anything is extracted.
                        var targetPath = Path.GetFullPath(Path.Combine(di.FullName, zip[0].FileName));
                        if (!targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                        {
                            throw new Exception(string.Format("Zip entry '{0}' is outside the target folder.", zip[0].FileName));
                        }

                        // OverwriteSilently replaces a file of the same name already in that
                        // folder without asking.
                        zip[0].Extract(di.FullName, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                        fileName = string.Format("{0}\\{1}", di.FullName, zip[0].FileName);
                        return Open(dats, fileName, true);
                    }
                    else
                    {
                        Process.Start("explorer.exe", string.Format("\"{0}\"", fi.FullName));
                        return true;
                    }
                }
                else
                {
                    throw new Exception("Zip file does not contain any files.");
                }
            }
            else if (string.Compare(fi.Extension, ".evtx", true) == 0)
            {
                DisplayEvtXLog(dats, fi);
                return true;
            }
            else if (string.Compare(fi.Extension, ".evt", true) == 0)
            {
                DisplayEvtLog(dats, fi);
                return true;
            }
            else if (string.Compare(fi.Extension, ".slf", true) == 0)
            {
                Lib.Views.Syslogs.SlfMaxRowsCtrl.Open(dats, fi, this);
                return true;
            }
            else if (string.Compare(fi.Extension, ".elf", true) == 0)
            {
                ElfMaxRowsCtrl.Open(dats, fi, this);
                return true;
            }
            else if (
                string.Compare(fi.Extension, ".csv", true) == 0
                || string.Compare(fi.Extension, ".log", true) == 0
                || string.Compare(fi.Extension, ".txt", true) == 0)
            {
                // CSV, LOG and TXT files all go to the text log viewer.
                TextLogCtrl.Open(dats, fi, this);
                return true;
            }
            else if (throwOnUnsupportedExtension)
            {
                throw new Exception(string.Format("'{0}' files are not supported.", fi.Extension));
            }
            return false;
        }

        /// <summary>
        /// Asks for level filters and a filter config, then shows the .evtx file. The view is keyed
        /// by the file's full path, so opening the same file again reuses its control: the new
        /// filters are applied and a fresh parser is set, rather than a second tab opening.
        /// </summary>
        private void DisplayEvtXLog(Dats dats, FileInfo fi)
        {
            ServerManager.Lib.Views.EventLogs.SelectFiltersForm sff = new ServerManager.Lib.Views.EventLogs.SelectFiltersForm(GetCurrentDats(), true);
            if (DialogResult.OK != sff.ShowDialog(this))
            {
                return;
            }

            var parser = new EvtXParser(fi.FullName);
            string documentViewKey = fi.FullName;

            EvtXCtrl ctrl = GetDocumentView(documentViewKey, true) as EvtXCtrl;
            if (ctrl != null)
            {                
                ctrl.ReApplyFilters(sff.ShowInfo, sff.ShowWarning, sff.ShowError, sff.ShowAuditSuccess, sff.ShowAuditFailure, sff.FilterCfg);
                ctrl.SetCfg(parser);
            }
            else
            {
                // A new control is initialized with the filters before it is added as a document
                // view, and gets its parser only after that.
                ctrl = new EvtXCtrl();
                ctrl.Initialize(dats, sff.ShowInfo, sff.ShowWarning, sff.ShowError, sff.ShowAuditSuccess, sff.ShowAuditFailure, sff.FilterCfg, sff.InitialDate);
                AddDocumentView(documentViewKey, fi.Name, Resources.log, ctrl);
                ctrl.SetCfg(parser);
            }
        }

        /// <summary>
        /// Works like DisplayEvtXLog, but for .evt files. The form here also asks for the log type,
        /// which EvtParser takes along with the path.
        /// </summary>
        private void DisplayEvtLog(Dats dats, FileInfo fi)
        {            
            var alf = new AskEvtLogTypeForm(dats, fi.FullName, true);
            if (DialogResult.OK != alf.ShowDialog(this))
            {
                return;
            }

            var parser = new EvtParser(alf.LogType, fi.FullName);
            string documentViewKey = fi.FullName;

            // Reuse follows the same full-path key as the .evtx case.
            EvtCtrl ctrl = GetDocumentView(documentViewKey, true) as EvtCtrl;
            if (ctrl != null)
            {
                ctrl.ReApplyFilters(alf.ShowInfo, alf.ShowWarning, alf.ShowError, alf.ShowAuditSuccess, alf.ShowAuditFailure, alf.FilterCfg);
                ctrl.SetCfg(parser);
            }
            else
            {
                ctrl = new EvtCtrl();
                ctrl.Initialize(dats, alf.ShowInfo, alf.ShowWarning, alf.ShowError, alf.ShowAuditSuccess, alf.ShowAuditFailure, alf.FilterCfg, alf.InitialDate);
                AddDocumentView(documentViewKey, fi.Name, Resources.log, ctrl);
                ctrl.SetCfg(parser);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Tells every open document window about a filters change. Only the first control of each
        /// window is checked, and only if it implements IOnFiltersUpdated.
        /// </summary>
        public void OnFiltersDatUpdated()
        {
            foreach (DocumentWindow dw in dockManager.DocumentWindows)
            {
                if (dw.Controls.Count > 0)
                {
                    var myd = dw.Controls[0] as IOnFiltersUpdated;
                    if (myd != null)
                    {
                        myd.OnFiltersDatUpdated();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Tells every open document window, and then every detached form, about a reports change.
        /// For each one, only the first control is checked, and only if it implements
        /// IOnReportsUpdated.
        /// </summary>
        public void OnReportsDatUpdated()
        {
            foreach (DocumentWindow dw in dockManager.DocumentWindows)
            {
                if (dw.Controls.Count > 0)
                {
                    var myd = dw.Controls[0] as IOnReportsUpdated;
                    if (myd != null)
                    {
                        myd.OnReportsDatUpdated();
                    }
                }
            }

            foreach (DetachedForm df in detachedForms)
            {
                if (df.Controls.Count > 0)
                {
                    var myd = df.Controls[0] as IOnReportsUpdated;
                    if (myd != null)
                    {
                        myd.OnReportsDatUpdated();
                    }
                }
            }
        }
    }
}
