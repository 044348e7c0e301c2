/*
 * Hosts the main window, where a tree of server connection nodes sits beside docked tool windows
 * and document windows under one menu bar. Each bar command goes through barManager_CommandClick,
 * which offers it in turn to the focused tree node, the focused tool window's view, the find form
 * and the selected document before its own switch handles it. Tree events for expanding, label
 * editing, mouse clicks and drag-drop are handed to the node objects. A drag-drop stores its
 * source and target in fields, and a later Edit.Move, Edit.Link or Edit.Cancel command uses them
 * and then clears them. Changes to the server list file rebuild the root nodes on the UI thread.
 * Closing the window disconnects the servers, saves the bar and dock layouts, and then exits the
 * application.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;



using ActiproSoftware.Drawing;
using ActiproSoftware.UIStudio;
using ActiproSoftware.UIStudio.Dock;
using ActiproSoftware.UIStudio.Bar;

using Ionic.Zip;

using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.ObjectExplorer;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors.LogMonitors;
using ServerManager.Lib.Monitors.DiskMonitors;
using ServerManager.Lib.Reports;
using ServerManager.Lib.ServiceProcess;
using ServerManager.Lib.Templates;
using ServerManager.Lib.TreeNodes;
using ServerManager.Forms.Properties;

using TreeNode = System.Windows.Forms.TreeNode;

#endregion

namespace ServerManager.Forms
{
    public partial class MainForm : CBForm, IMainForm
    {
        #region Definitions

        /// <summary>
        /// Posted with BeginInvoke by tvwNav_AfterLabelEdit, so SortTree runs from the message
        /// queue after the label-edit event has returned.
        /// </summary>
        public delegate void SortTreeDelegate(TreeNode tn);

        #endregion

        #region Methods


        /// <summary>
        /// This is used to upgrade to Server Manager 11.6.0.66.
        /// Version 11.5 and prior data files were stored in the legacy common application data folder.
        /// </summary>
        private void EvriVioToSMUpgrade()
        {
            // Migration runs only when the legacy folder exists and holds at least one .dat file;
            // in every other case this method does nothing.
            DirectoryInfo defDirInfo = new DirectoryInfo(FileSystemHelper.LegacyCommonApplicationDataPath);

            if (defDirInfo.Exists)
            {
                FileInfo[] datFileInfos = defDirInfo.GetFiles("*.dat");

                if (datFileInfos.Length > 0)
                {
                    try
                    {
                        // If stopping the service fails, the error is logged and rethrown, so no
                        // file is deleted or moved.
                        ServiceUtil.StopService(Application.ProductName);
                    }
                    catch (Exception e)
                    {
                        Logger.Log(Priority.Critical, string.Format("Unable to stop the {0}  service.  {1}", Application.ProductName, e.Message));
                        throw;
                    }

                    // Any .dat files already in the new folder are deleted first, because
                    // File.Move throws IOException when the destination name already exists.
                    DirectoryInfo cadDirInfo = new DirectoryInfo(FileSystemHelper.CommonApplicationDataPath);

                    if (cadDirInfo.Exists)
                    {
                        foreach (FileInfo FileInfo in cadDirInfo.GetFiles("*.dat"))
                        {
                            FileInfo.Delete();
                        }
                    }

                    // The state and license folders are emptied of all their files, not only .dat
                    // files, before the legacy copies are moved in. spDirInfo and sLdirInfo are
                    // reused below as the move destinations.
                    DirectoryInfo spDirInfo = new DirectoryInfo(FileSystemHelper.StatePath);

                    if (spDirInfo.Exists)
                    {
                        foreach (FileInfo stateFileInfo in spDirInfo.GetFiles())
                        {
                            stateFileInfo.Delete();
                        }
                    }

                    DirectoryInfo sLdirInfo = new DirectoryInfo(FileSystemHelper.LicensePath);

                    if (sLdirInfo.Exists)
                    {
                        foreach (FileInfo stateFileInfo in sLdirInfo.GetFiles())
                        {
                            stateFileInfo.Delete();
                        }
                    }

                    // The destination folder is created only when it is missing, because the moves
                    // below need it to exist.
                    if (!(cadDirInfo.Exists))
                    {
                        cadDirInfo.Create();
                    }

                    // datFileInfos was read before the service stopped, and each file keeps its
                    // name. For example, a legacy Hosts.dat ends up as
                    // CommonApplicationDataPath\Hosts.dat and no longer exists in the legacy
                    // folder.
                    foreach (FileInfo FileInfo in datFileInfos)
                    {
                        File.Move(FileInfo.FullName, string.Concat(cadDirInfo.FullName, "\\", FileInfo.Name));
                    }

                    // If there are existing Common Application Data files for State, move those files into the new location:
                    DirectoryInfo sPDirInfo = new DirectoryInfo(FileSystemHelper.LegacyStatePath);

                    // The legacy state folder is handled only when it exists. Its top-level files
                    // are moved into the state folder, and then the legacy folder itself is
                    // removed.
                    if (sPDirInfo.Exists)
                    {
                        if (!(spDirInfo.Exists))
                        {
                            spDirInfo.Create();
                        }

                        foreach (FileInfo stateFileInfo in sPDirInfo.GetFiles())
                        {
                            File.Move(stateFileInfo.FullName, string.Concat(spDirInfo.FullName, "\\", stateFileInfo.Name));
                        }

                        // Delete with no argument is not recursive, so it succeeds only when the
                        // folder is empty once the top-level files have moved.
                        sPDirInfo.Delete();
                    }

                    // If there are existing Common Application Data files for License, move those files into the new location:
                    DirectoryInfo l4DirInfo = new DirectoryInfo(FileSystemHelper.LegacyLicensePath);

                    // Same steps as for the state folder: move the legacy license files into the
                    // current license folder, creating it if needed, and remove the legacy folder.
                    if (l4DirInfo.Exists)
                    {
                        if (!(sLdirInfo.Exists))
                        {
                            sLdirInfo.Create();
                        }

                        foreach (FileInfo stateFileInfo in l4DirInfo.GetFiles())
                        {
                            File.Move(stateFileInfo.FullName, string.Concat(sLdirInfo.FullName, "\\", stateFileInfo.Name));
                        }

                        l4DirInfo.Delete();
                    }

                    // The service is started here only when ChangeServiceLogon returns false; when
                    // it returns true, this method does not start the service.
                    if (!(ChangeServiceLogon()))
                    {
                        StartService();
                    }
                }
            }
        }




        /// <summary>
        /// Shows the wait cursor and closes and disposes every tool window except the object
        /// explorer. It then disconnects each server node and saves the layouts. Any error is shown
        /// in a message box, and the cursor is restored afterwards in either case.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                SetWaitCursor();

                // Loops over an array copy of the tool window collection instead of the live
                // collection while windows are closed and disposed.
                foreach (ToolWindow WindowToDispose in dockManager.ToolWindows.ToArray(typeof(ToolWindow)))
                {
                    if (twObjectExplorer != WindowToDispose)
                    {
                        WindowToDispose.Close();
                        WindowToDispose.Dispose();
                    }
                }

                // The foreach casts every root node to IpcServerTreeNode. A root of any other type
                // would throw InvalidCastException, which the catch reports, and the layout save
                // below would be skipped.
                foreach (IpcServerTreeNode ipcServerTN in tvw.Nodes)
                {
                    ipcServerTN.Disconnect();
                }

                // The layouts are saved to the per-user application data folder and are skipped
                // while the form is already disposing.
                if (!(Disposing))
                {
                    barManager.SaveBarLayoutToFile(FileSystemHelper.UserApplicationDataPath + "\\Toolbar4.xml", false);
                    dockManager.SaveToolWindowLayoutToFile(FileSystemHelper.UserApplicationDataPath + "\\DockManager2.xml");
                }
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }

            SetDefaultCursor();
        }


        /// <summary>
        /// Application.Exit ends the message loop of every open form, not only this one.
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Application.Exit();
        }



        /// <summary>
        /// Merges the menu bar with the bar of the document now selected. Earlier merges are
        /// reverted first, so items from a document that was active before do not remain.
        /// </summary>
        private void dockManager_SelectedDocumentChanged(object sender, TabbedMdiWindowEventArgs e)
        {
            try
            {
                BarManager.RevertAllMerges(barManager.MenuBar);

                // With no document selected, or a document whose first control has no bar, the
                // menu bar is left unmerged.
                if (e.TabbedMdiWindow != null && e.TabbedMdiWindow.Controls.Count > 0)
                {
                    IBarControlContainer barControlContainer = e.TabbedMdiWindow.Controls[0] as IBarControlContainer;

                    if (barControlContainer != null)
                    {
                        ActiproSoftware.UIStudio.Bar.BarManager.Merge(barControlContainer.BarControl, barManager.MenuBar, true);
                    }
                }
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }


        /// <summary>
        /// Hands the closing event to the document's first control when that control is a
        /// BaseDetachableCtrl, passing the event args through unchanged.
        /// </summary>
        private void dockManager_WindowClosing(object sender, TabbedMdiWindowClosingEventArgs e)
        {
            try
            {
                if (e.TabbedMdiWindow != null && e.TabbedMdiWindow.Controls.Count > 0)
                {
                    BaseDetachableCtrl detachableCtrl = e.TabbedMdiWindow.Controls[0] as BaseDetachableCtrl;

                    if (detachableCtrl != null)
                    {
                        detachableCtrl.Close(e);
                    }
                }
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        /// <summary>
        /// If nothing is selected yet, the expanded node becomes the selection so commands have a
        /// target. The children are loaded before the node opens: Mono's tree counts the rows it
        /// moves down before AfterExpand, so rows loaded there were drawn twice.
        /// </summary>
        private void tvwNav_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            try
            {
                SetWaitCursor();

                BaseTreeNode tn = e.Node as BaseTreeNode;

                if (tn != null)
                {
                    if (tvw.SelectedNode == null)
                    {
                        tvw.SelectedNode = tn;
                    }

                    tn.CBExpand();
                }
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }

            SetDefaultCursor();
        }

        /// <summary>
        /// Each selection change updates the state of the Disconnect command for the node that is
        /// now selected.
        /// </summary>
        private void tvwNav_AfterSelect(object sender, TreeViewEventArgs e)
        {
            SetDisconnectServiceButton();
        }



        /// <summary>
        /// Ends a rename started by Rename: it turns label editing off and turns the Copy and
        /// Delete shortcuts back on. These steps come before the empty-label check, so they also
        /// run when the edit is abandoned.
        /// </summary>
        private void tvwNav_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            try
            {
                tvw.LabelEdit = false;
                EnableCopyKeyboardShortCut(true);
                EnableDeleteKeyboardShortCut(true);

                // A null label means the edit ended with no change, and an empty label is not
                // applied either, so the node keeps its text.
                if (string.IsNullOrEmpty(e.Label))
                {
                    return;
                }

                INameTreeNode tn = e.Node as INameTreeNode;

                if (tn != null)
                {
                    SetWaitCursor();
                    tn.AfterLabelEdit(e);
                    // During AfterLabelEdit the node still holds its old text, because the tree
                    // applies the new label after this handler returns. BeginInvoke delays the
                    // sort until then.
                    BeginInvoke(new SortTreeDelegate(SortTree), new object[] { tn });
                }
            }
            catch (Exception exc)
            {
                // On failure CancelEdit makes the tree keep the node's old text, and then the
                // error is shown.
                e.CancelEdit = true;
                CBMessageBox.Show(exc);
            }
            finally
            {
                SetDefaultCursor();
            }
        }


        /// <summary>
        /// Sorting can move the node, so it is selected again afterwards. The sort runs before
        /// BeginUpdate: inside an update Mono's tree keeps each row's old place, so rows were drawn
        /// in the old order while clicks went by the new one.
        /// </summary>
        public void SortTree(TreeNode tn)
        {
            // BeginUpdate and EndUpdate surround only the reselection, not the sort.
            tvw.Sort();
            tvw.BeginUpdate();
            tvw.SelectedNode = tn;
            tvw.EndUpdate();
        }


        private void tvw_Enter(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// A right-click opens the popup menu of the selected node, not of the node under the
        /// pointer. When no BaseTreeNode is selected, the general navigation popup opens at the
        /// mouse position instead.
        /// </summary>
        private void tvwNav_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    BaseTreeNode baseTreeNode = tvw.SelectedNode as BaseTreeNode;

                    if (baseTreeNode != null)
                    {
                        baseTreeNode.ShowPopupMenu();                        
                    }
                    else
                    {
                        BarManager.PopupMenus["Navigation Popup"].Show(this, Control.MousePosition, false);
                    }
                }
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        /// <summary>
        /// A double-click is ignored while the tree is collapsing. Otherwise it reloads the
        /// selected node's children and expands that node, and only then runs the node's own
        /// double-click action.
        /// </summary>
        private void tvw_OnMouseDoubleClicked(object sender, EventArgs e)
        {
            try
            {
                if (tvw.Collapsing)
                {
                    return;
                }

                BaseTreeNode tn = tvw.SelectedNode as BaseTreeNode;

                if (tn != null)
                {
                    SetWaitCursor();
                    tn.RefreshChildren();
                    tvw.SelectedNode.Expand();

                    tn.OnDoubleClicked();
                }
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }

            SetDefaultCursor();
        }


        /// <summary>
        /// Runs one bar command. Each consumer returns true when it has handled the command, which
        /// ends the method, and the finally block restores the cursor on every path. For example,
        /// Edit.Copy with the tree focused goes to the selected node; if that node returns false,
        /// the command falls through to the switch below.
        /// </summary>
        private void barManager_CommandClick(object sender, BarCommandLinkEventArgs e)
        {
            SetWaitCursor();
            try
            {
                // The first consumer is the selected tree node, and only while the tree has focus.
                if (tvw.Focused)
                {
                    BaseTreeNode BaseTreeNode = tvw.SelectedNode as BaseTreeNode;

                    if (BaseTreeNode != null)
                    {
                        if (BaseTreeNode.CommandClick(e))
                        {
                            return;
                        }
                    }
                }

                // The second consumer is the focused tool window. Its first control is tried as a
                // document view and then as a find-all view, and each is asked only when it
                // reports focus itself.
                if (dockManager.FocusedToolWindow != null)
                {
                    if (dockManager.FocusedToolWindow.Controls.Count > 0)
                    {
                        BaseDocumentViewCtrl DocumentView = dockManager.FocusedToolWindow.Controls[0] as BaseDocumentViewCtrl;

                        if (DocumentView != null)
                        {
                            if (DocumentView.IsFocused())
                            {
                                if (DocumentView.MainBarManager_CommandClick(sender, e))
                                {
                                    return;
                                }
                            }
                        }

                        FindAllCtrl findAllView = dockManager.FocusedToolWindow.Controls[0] as FindAllCtrl;

                        if (findAllView != null)
                        {
                            if (findAllView.IsFocused())
                            {
                                if (findAllView.CommandClick(e))
                                {
                                    return;
                                }
                            }
                        }
                    }
                }

                // While the find form has focus, the command goes to the node selected in the
                // tree, as in the tree-focused case.
                if (findObjectForm.IsFocused())
                {
                    BaseTreeNode BaseTreeNode = tvw.SelectedNode as BaseTreeNode;

                    if (BaseTreeNode != null)
                    {
                        if (BaseTreeNode.CommandClick(e))
                        {
                            return;
                        }
                    }
                }

                // Last comes the selected document's view, and again only when it reports focus.
                // Commands none of these consume reach the switch.
                if (dockManager.SelectedDocument != null)
                {
                    if (dockManager.SelectedDocument.Controls.Count > 0)
                    {
                        BaseDocumentViewCtrl DocumentView = dockManager.SelectedDocument.Controls[0] as BaseDocumentViewCtrl;

                        if (DocumentView != null)
                        {
                            if (DocumentView.IsFocused())
                            {
                                if (DocumentView.MainBarManager_CommandClick(sender, e))
                                {
                                    return;
                                }
                            }
                        }
                    }
                }

                // Commands are matched by their full names. The New and NewNew names of each
                // object type run the same method.
                switch (e.Command.FullName)
                {
                    case "File.Open":
                        Open();
                        break;
                    case "File.NewNewServerManagerConnection":
                        NewServerManagerConnection();
                        break;
                    case "File.ConnectObjectExplorer":
                        ConnectToService();
                        break;
                    case "File.DisconnectObjectExplorer":
                        DisconnectFromService();
                        break;
                    case "File.NewAction":
                    case "File.NewNewAction":
                        NewAction();
                        break;
                    case "File.NewAutoConfigurator":
                    case "File.NewNewAutoConfigurator":
                        NewAutoConfig();
                        break;
                    case "File.NewFilter":
                    case "File.NewNewFilter":
                        NewFilter();
                        break;
                    case "File.NewGroup":
                    case "File.NewNewGroup":
                        NewGroup();
                        break;
                    case "File.NewHost":
                    case "File.NewNewHost":
                        NewHost();
                        break;
                    case "File.NewReport":
                    case "File.NewNewReport":
                        NewReport();
                        break;
                    case "File.NewSchedule":
                    case "File.NewNewSchedule":
                        NewSchedule();
                        break;
                    case "File.NewTemplate":
                    case "File.NewNewTemplate":
                        NewTemplate();
                        break;
                    case "File.ImportFilters":
                        ImportFilters();
                        break;
                    case "File.ImportHostList":
                        ImportHostList();
                        break;
                    case "File.ImportDiskList":
                        ImportDiskList();
                        break;
                    case "File.ImportEvtxFile":
                        ImportEvtxFile();
                        break;
                    case "File.ExtractEncryptedFileContents":
                        ExtractEncryptedFileContents();
                        break;
                    case "File.ExtractSignedFileContents":
                        ExtractSignedFileContents();
                        break;
                    case "File.Exit":
                        Close();
                        break;
                    case "Edit.Copy":
                    case "Edit.Paste":
                        // From the Edit menu or a shortcut while the tree is not focused: the
                        // selected node copies or takes the paste.
                        BaseTreeNode selectedTN = tvw.SelectedNode as BaseTreeNode;
                        if (selectedTN != null)
                        {
                            selectedTN.CommandClick(e);
                        }
                        break;
                    case "Edit.Rename":
                        Rename();
                        break;
                    case "Edit.Properties":
                        // An exception thrown from a case goes to the catch below, which shows the
                        // resource text in a message box; nothing else runs for that command.
                        throw new Exception(Resources.NOTIFY_TOOLBAR_EDIT_PROPERTIES);
                    case "Edit.ServerManagerProperties":
                        ViewServerManagerProperties();
                        break;
                    case "Edit.ClearAlert":
                        throw new Exception(Resources.NOTIFY_TOOLBAR_EDIT_CLEAR_ALERT);
                    case "Edit.UpdateTemplates":
                        UpdateTemplates();
                        break;
                    case "Edit.UpdateHosts":
                        UpdateHosts();
                        break;
                    case "Edit.DeleteHosts":
                        DeleteHosts();
                        break;
                    case "Edit.UpdateReports":
                        UpdateReports();
                        break;
                    case "Edit.UpdateAutoConfigurators":
                        UpdateAutoConfigs();
                        break;
                    case "Edit.Move":
                        DragDropMove();
                        break;
                    case "Edit.Link":
                        DragDropLink();
                        break;
                    case "Edit.Cancel":
                        DragDropCancel();
                        break;
                    case "Edit.Find":
                        throw new Exception(Resources.NOTIFY_TOOLBAR_EDIT_FIND);
                    case "Tools.AssignHoststoGroup":
                        BatchAssignHoststoGroup();
                        break;
                    case "Tools.AssignTemplatestoGroup":
                        BatchAssignTemplatestoGroup();
                        break;
                    case "Tools.AssignLogonAsCredentials":
                        BatchAssignLogonAsCredentials();
                        break;
                    case "Tools.Options":
                        ViewOptions();
                        break;
                    case "Tools.StartTrayIcon":
                        StartTrayIcon();
                        break;
                    case "Tools.CloseTrayIcon":
                        CloseTrayIcon();
                        break;
                    case "Tools.BackupConfiguration":
                        BackupConfiguration();
                        break;
                    case "Tools.RestoreConfiguration":
                        RestoreConfiguration();
                        break;
                    case "Tools.CreateDefaultObjects":
                        CreateDefaultObjects();
                        break;
                    case "Tools.ImportfromDiskMonitor":
                        ImportfromDiskMonitor();
                        break;
                    case "Tools.ImportfromInternetServerMonitor":
                        ImportfromInternetServerMonitor();
                        break;
                    case "Tools.ImportfromLogManager":
                        ImportfromLogManager();
                        break;
                    case "View.Dashboard":
                        ViewDashboard();
                        break;
                    case "View.ErrorReport":
                        ViewErrorReport();
                        break;
                    case "View.MonitorDetail":
                        throw new Exception(Resources.NOTIFY_TOOLBAR_MONITOR_DETAIL);
                    case "View.Report":
                        throw new Exception(Resources.NOTIFY_TOOLBAR_REPORT);
                    case "View.ObjectExplorer":
                        twObjectExplorer.Activate();
                        break;
                    case "View.ServiceOutput":
                        ViewServiceOutput();
                        break;
                    case "View.SyslogServer":
                        ViewSyslogServer();
                        break;
                    case "View.SNMPTraps":
                        ViewSnmpTraps();
                        break;
                    case "View.ExpandAll":
                        ViewExpandAll();
                        break;
                    case "View.CollapseAll":
                        ViewCollapseAll();
                        break;
                    case "View.Refresh":
                        RefreshView();
                        break;
                    case "Logs.Merge":
                        Merge();
                        break;
                    case "Tools.RegistryExplorer":
                    // Commands in these groups do nothing themselves when they reach this point.
                    // They only show the matching resource message through the catch.
                    case "Explorer.TemporaryFilesReport":
                    {
                        throw new Exception(Resources.NOTIFY_TOOLBAR_HOST_REQUIRED);
                    }
                    case "Explorer.CalculateSize":
                    case "Explorer.LargestFilesReport":
                    case "Explorer.DuplicateFilesReport":
                    case "Explorer.AccessPermissionsReport":
                    case "Explorer.FileExtensionReport":
                    case "Explorer.FileAccessReport":
                    case "Explorer.RecentlyAccessedFilesReport":
                    case "Explorer.LeastAccessedFilesReport":
                    {
                        throw new Exception(Resources.NOTIFY_TOOLBAR_DISK_MONITOR_REQUIRED);
                    }
                    case "Logs.View":
                    case "Logs.ViewTop":
                    {
                        throw new Exception(Resources.NOTIFY_TOOLBAR_LOG_REPOSITORY_MONITOR_REQUIRED);
                    }
                    case "Logs.Watch":
                    {
                        throw new Exception(Resources.NOTIFY_TOOLBAR_WATCH_LOG);
                    }
                    case "Logs.SaveLogsAs":
                        SaveLogsAs();
                        break;
                    case "Logs.EmailLogs":
                        EmailLogs();
                        break;
                    case "Window.Detach":
                        DetachWindow();
                        break;
                    case "Help.Contents":
                        HelpContents();
                        break;
                    case "Help.Tutorials":
                        HelpTutorials();
                        break;
                    case "Help.Register":
                        Register();
                        break;
                    case "Help.UpgradeLicense":
                        UpgradeLicense();
                        break;
                    case "Help.RenewMaintenance":
                        RenewMaintenance();
                        break;
                    case "Help.CheckforUpdate":
                        CheckforUpdate();
                        break;
                    case "Help.TechnicalSupport":
                        EmailTechnicalSupport();
                        break;
                    case "Help.SMSoftwareWebsite":
                        ViewWebsite();
                        break;
                    case "Help.About":
                        ViewAbout();
                        break;
                    case "Tools.ConfigurationWizard":
                        ShowConfigurationWizard();
                        break;
                    case "Service.ChangeServiceLogon":
                        ChangeServiceLogon();
                        break;
                    case "Service.Start":
                        StartService();
                        break;
                    case "Service.StartVerbose":
                        StartServiceVerbose();
                        break;
                    case "Service.Stop":
                        StopService();
                        break;
                    case "Service.ViewServiceLog":
                        ViewServiceLog();
                        break;
                    case "Service.EmailServiceLogFile":
                        EmailServiceLog();
                        break;
                    case "Tools.Execute":
                    case "Tools.ExecuteV":
                        GetCurrentIpcServerTreeNode();
                        break;
                    // Command names not listed here are ignored.
                    default:
                        break;
                }
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
            finally
            {
                SetDefaultCursor();
            }
        }


        /// <summary>
        /// Only opening the Service menu updates its buttons, so their state is read fresh each
        /// time the menu drops down.
        /// </summary>
        private void barManager_CommandPopup(object sender, BarCommandLinkEventArgs e)
        {
            if (e.Command.FullName == "Service.Service")
            {
                SetWaitCursor();

                try
                {
                    UpdateServiceToolbarButtons();

                }
                catch (Exception exc)
                {
                    CBMessageBox.Show(exc);
                }

                SetDefaultCursor();
            }
        }



        /// <summary>
        /// Only the first keyboard shortcut of the command is switched. The command stays enabled,
        /// so its menu item still works.
        /// </summary>
        public void EnableCopyKeyboardShortCut(bool enable)
        {
            barManager.Commands["Edit.Copy"].KeyboardShortcuts[0].Enabled = enable;
        }

        public void EnablePasteKeyboardShortCut(bool enable)
        {
            barManager.Commands["Edit.Paste"].KeyboardShortcuts[0].Enabled = enable;
        }

        public void EnableDeleteKeyboardShortCut(bool enable)
        {
            barManager.Commands["Edit.Delete"].KeyboardShortcuts[0].Enabled = enable;
        }

        /// <summary>
        /// Enabled is assigned only when the value differs from the current one.
        /// </summary>
        public void EnableDisconnectServiceButton(bool enable)
        {
            BarCommand disconnect = barManager.Commands["File.DisconnectObjectExplorer"];
            if (disconnect.Enabled != enable)
            {
                disconnect.Enabled = enable;
            }
        }

        /// <summary>
        /// When exactly one server is configured, it is selected and connected at once. With
        /// several servers, the user chooses one. The Refresh call paints the form before the
        /// connection starts. From then on each save of the server list refreshes the server nodes.
        /// </summary>
        private void PopulateTreeView()
        {
            // The handler is attached before the first load, so any later save of the server list
            // reloads the root nodes through OnDatFileChanged.
            IpcServersDat.Instance.FileChanged += OnDatFileChanged;
            RefreshIpcServers();

            // With zero servers, or with more than one, nothing is selected or connected here.
            if (tvw.Nodes.Count == 1)
            {
                tvw.SelectedNode = tvw.Nodes[0];
                this.Refresh();
                ((IpcServerTreeNode)tvw.Nodes[0]).Connect(true);
            }
        }

        /// <summary>
        /// Root nodes are kept in a dictionary keyed by configuration Id. A node whose Id is
        /// already present is not added again, so the tree holds at most one node per Id.
        /// </summary>
        private void AddRootNode(IpcServerTreeNode tn)
        {
            if (!(ipcServerTreeNodes.ContainsKey(tn.Cfg.Id)))
            {
                ipcServerTreeNodes.Add(tn.Cfg.Id, tn);
                tvw.Nodes.Add(tn);
            }
        }


        private void ViewOptions()
        {
            OptionsForm optionsForm = new OptionsForm();
            // Shown modally, with this form as owner; the call returns when the dialog closes.
            optionsForm.ShowDialog(this);
        }


        private void ViewExpandAll()
        {
            // Acts only on the selected node. With nothing selected, or a node that is not a
            // BaseTreeNode, it does nothing.
            BaseTreeNode BaseTreeNode = tvw.SelectedNode as BaseTreeNode;

            if (BaseTreeNode != null)
            {
                BaseTreeNode.ExpandAll();
            }
        }

        private void ViewCollapseAll()
        {
            BaseTreeNode BaseTreeNode = tvw.SelectedNode as BaseTreeNode;

            if (BaseTreeNode != null)
            {
                BaseTreeNode.Collapse(false);
            }
        }

        private void RefreshView()
        {
            // Calls RefreshState on each root node. The foreach cast requires every root to be a
            // BaseTreeNode.
            foreach (BaseTreeNode node in tvw.Nodes)
            {
                node.RefreshState();
            }
        }

        /// <summary>
        /// Starts an in-place rename of the selected node. A node that is not an INameTreeNode is
        /// skipped silently. A node that does not support label editing raises an exception, which
        /// barManager_CommandClick shows.
        /// </summary>
        private void Rename()
        {
            INameTreeNode tn = tvw.SelectedNode as INameTreeNode;

            if (tn != null)
            {
                if (!(tn.SupportsLabelEdit()))
                {
                    throw new Exception(string.Format("Sorry the '{0}' cannot be renamed.", tn));
                }
                // The Copy and Delete shortcuts are switched off so those keys reach the edit box
                // instead of running tree commands. tvwNav_AfterLabelEdit switches them back on.
                EnableCopyKeyboardShortCut(false);
                EnableDeleteKeyboardShortCut(false);
                tvw.LabelEdit = true;
                tvw.SelectedNode.BeginEdit();
            }
        }

        private void SetRenderer()
        {
            // HostCfg.IsServer picks between the two sets of bar and dock renderers. Setting the
            // step counts to 0 makes auto-hide windows appear and vanish without animation, while
            // 10 animates them.
            if (ServerManager.Lib.Hosts.HostCfg.IsServer)
            {
                barManager.Renderer = new ActiproSoftware.UIStudio.Bar.VisualStudio2002BarRenderer();
                dockManager.DockRenderer = new ActiproSoftware.UIStudio.Dock.VisualStudio2002DockRenderer();
                dockManager.TabbedMdiContainerTabStripRenderer = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2002DocumentWindowTabStripRenderer();
                dockManager.ToolWindowContainerTabStripRenderer = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2002ToolWindowTabStripRenderer();

                dockManager.AutoHideShowSteps = 0;
                dockManager.AutoHideHideSteps = 0;
            }
            else
            {
                barManager.Renderer = new ActiproSoftware.UIStudio.Bar.Office2003BarRenderer();
                dockManager.DockRenderer = new ActiproSoftware.UIStudio.Dock.VisualStudio2005DockRenderer();
                dockManager.TabbedMdiContainerTabStripRenderer = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer();
                dockManager.ToolWindowContainerTabStripRenderer = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer();

                dockManager.AutoHideShowSteps = 10;
                dockManager.AutoHideHideSteps = 10;
            }
        }

        /// <summary>
        /// Records the drag source and target for the popup commands Edit.Move, Edit.Link and
        /// Edit.Cancel. A template group dropped under a host group branch, or a host group dropped
        /// under a template group branch, opens the popup so the user can choose. Any other group
        /// drop is moved at once.
        /// </summary>
        private void tvwNav_OnItemDragDropped(TreeNode source, TreeNode target, DragDropEffects effect)
        {
            try
            {
                dragDropSource = source as BaseTreeNode;
                dragDropTarget = target as BaseTreeNode;

                if (this.dragDropSource != null && this.dragDropTarget != null)
                {
                    if (dragDropSource is BaseGroupTreeNode)
                    {
                        BaseTreeNode t = (BaseTreeNode)target;

                        if (dragDropSource is TemplateGroupTreeNode)
                        {
                            if (t.Branch is HostGroupTreeNode)
                            {
                                BarManager.PopupMenus["Drag Drop Popup"].Show(this, Control.MousePosition, false);
                                return;
                            }
                        }
                        else if(dragDropSource is HostGroupTreeNode)
                        {
                            if (t.Branch is TemplateGroupTreeNode)
                            {
                                BarManager.PopupMenus["Drag Drop Popup"].Show(this, Control.MousePosition, false);
                                return;
                            }
                        }
                        
                        DragDropMove();
                    }
                    else if (effect == DragDropEffects.Move || effect == DragDropEffects.Link)
                    {
                        BarManager.PopupMenus["Drag Drop Popup"].Show(this, Control.MousePosition, false);
                    }
                }
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }


        private void DragDropLink()
        {
            try
            {
                // The finally block clears both fields even when Link throws, so a later popup
                // command cannot act on this pair again. If no drop is pending, the null target
                // throws and barManager_CommandClick reports the error.
                this.dragDropTarget.Link(this.dragDropSource);
            }
            finally
            {
                this.dragDropSource = null;
                this.dragDropTarget = null;
            }
        }

        private void DragDropMove()
        {
            try
            {
                // Works like DragDropLink but calls Move on the target. It is also called directly
                // from tvwNav_OnItemDragDropped for group drops that need no popup.
                this.dragDropTarget.Move(this.dragDropSource);
            }
            finally
            {
                this.dragDropSource = null;
                this.dragDropTarget = null;
            }
        }

        private void DragDropCancel()
        {
            dragDropSource = null;
            dragDropTarget = null;
        }


        public delegate void FileChangedDelegate(BaseDat sender);



        /// <summary>
        /// FileChanged can be raised off the UI thread. In that case Invoke runs the update on the
        /// UI thread and blocks the caller until it finishes. The sender must be a BaseDat, or the
        /// cast throws.
        /// </summary>
        private void OnDatFileChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new FileChangedDelegate(this.DatFileChangedDelegateImpl), new object[]{(BaseDat)sender});
            }
            else
            {
                this.DatFileChangedDelegateImpl((BaseDat)sender);
            }
        }

        private void DatFileChangedDelegateImpl(BaseDat sender)
        {
            try
            {
                SetWaitCursor();

                // The sender is compared by reference, and only the server list triggers a
                // rebuild; changes to any other data file are ignored here.
                if (sender == IpcServersDat.Instance)
                {
                    RefreshIpcServers();
                }
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }

            SetDefaultCursor();
        }



        /// <summary>
        /// Calls SynchronizePointerObject on every open document whose first control is a
        /// BaseDocumentViewCtrl. Windows with no controls, or with a different first control, are
        /// skipped.
        /// </summary>
        public void SynchronizeMonitorViews()
        {
            foreach (DocumentWindow documentWindow in dockManager.DocumentWindows)
            {
                if (documentWindow.Controls.Count > 0)
                {
                    BaseDocumentViewCtrl monitorDocumentView = documentWindow.Controls[0] as BaseDocumentViewCtrl;
                    if (monitorDocumentView != null)
                    {
                        monitorDocumentView.SynchronizePointerObject();
                    }
                }
            }
        }

        #endregion
    }
}
