/*
 * Document view for a backup monitor, with a General tab for monitor details and an Explorer tab
 * that browses the folders backups are written to. The Explorer tab is built lazily the first time
 * it is selected, by handing this control to the explorer as its controller. GetRootTreeNodes
 * supplies one root per distinct folder, derived from the configured backup file names. Sync and
 * state-update calls are forwarded to both child controls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Monitors.LogMonitors.EventLog.Backup
{
    public partial class EventLogBackupDocumentViewCtrl : BaseMonitorDocumentViewCtrl, IExplorerController
    {
        /// <summary>
        /// Holds the last root node built by GetRootTreeNodes; it stays null until that runs, which
        /// is why SynchronizePointerObject checks it.
        /// </summary>
        private DirectoryTreeNode rootNode;
        /// <summary>
        /// Set only after the explorer initializes without throwing, so a failed load is retried on
        /// the next tab change.
        /// </summary>
        private bool explorerLoaded = false;

        public EventLogBackupDocumentViewCtrl()
        {
            InitializeComponent();
        }

        #region Initialize Overload
        public override void Initialize(HostTemplateContainer container)
        {
            base.Initialize(container);
            generalCtrl.Initialize(container, state);
        }
        #endregion

        #region SynchronizePointerObject Overload
        public override void SynchronizePointerObject()
        {
            base.SynchronizePointerObject();
            generalCtrl.SynchronizePointerObject(container);
            if (rootNode != null)
            {
                rootNode.SynchronizePointerObject();
            }
            explorerCtrl.SynchronizePointerObject(container);
        }
        #endregion

        #region OnMonitorStateUpdated Overload
        public override void OnMonitorStateUpdated(MonitorStateUpdateData data)
        {
            base.OnMonitorStateUpdated(data);
            generalCtrl.OnMonitorStateUpdated(data);
        }
        #endregion

        #region MainBarManager_CommandClick Overload
        public override bool MainBarManager_CommandClick(object sender, ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
        {
            // Toolbar commands go to the explorer only when its tab is selected and it has focus;
            // false tells the caller the command was not handled here.
            return (tabCtrl.SelectedTab == this.tpExplorer ?
                    (CBControl.IsFocused(explorerCtrl) ? explorerCtrl.ToolBarCommandClick(sender, e) : false)
                : false);
        }
        #endregion

        private void tabCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if ((tabCtrl.SelectedTab == tpExplorer) && (!explorerLoaded))
                {
                    SetWaitCursor();
                    explorerCtrl.Initialize(container, this);
                    explorerLoaded = true;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            // Runs after the catch as well, so the wait cursor is reset even when loading fails.
            SetDefaultCursor();
        }

        public List<BaseTreeNode> GetRootTreeNodes()
        {
            List<BaseTreeNode> rootNodes = new List<BaseTreeNode>();
            Templates.LogMonitors.EventLog.Backup.EventLogBackupTemplateCfg typeCfg = (Templates.LogMonitors.EventLog.Backup.EventLogBackupTemplateCfg)container.TemplateCfg.BaseCfg;
            List<string> paths = new List<string>();

            //First we need to arrange all paths located inside Files. Save directories are defined when backing up to an actual file
            foreach (Templates.LogMonitors.EventLog.Backup.LogCfg logCfg in typeCfg.LogCfgs)
            {
                string fileName = logCfg.FileName;
                // File names may contain tags starting with '{', so the path is cut at the first
                // tag. For D:\Backups\app_{Date}.evt the text D:\Backups\app_ remains, and its
                // directory is D:\Backups.
                int tagIndex = fileName.IndexOf('{');
                if (tagIndex >= 0)
                {
                    fileName = fileName.Substring(0, tagIndex);
                }

                FileInfo fi = new FileInfo(fileName);
                DirectoryInfo dir = fi.Directory;
                // Several logs may share a folder; this case-sensitive string check keeps one root
                // per distinct full path.
                if (!paths.Contains(dir.FullName))
                {
                    paths.Add(dir.FullName);
                }

            }

            foreach (string p in paths)
            {
                DirectoryInfo di = new DirectoryInfo(p);
                // Each distinct folder becomes a DirectoryTreeNode built over a share for that
                // path, and rootNode ends up holding the last one.
                rootNode = new DirectoryTreeNode(dats, new IO.MyDriveInfo(new IO.Share(di.FullName)), di);
                rootNodes.Add(rootNode);
            }

            return rootNodes;
        }
    }
}
