/*
 * Builds tree nodes for disk and directory monitors on one host. Parent nodes rebuild their item
 * children in RefreshChildren: they fetch the monitor state once through IpcClient and take item
 * keys from the last result's items. If there are none, they read the configured list while
 * impersonating the host. Children whose key is missing are removed, and new keys get item nodes.
 * Item nodes pick their image from the template's enabled flags or from the saved monitor state.
 */
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Security;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors;
using System;
using System.Collections.Generic;
using System.Linq;
namespace ServerManager.Lib.TreeNodes
{
    /// <summary>
    /// Stands for one share; its userData is the MyDriveInfo that DiskMonitorTreeNode passes in.
    /// </summary>
    public class DiskMonitorItemTreeNode : BaseCollectionMonitorItemTreeNode
    {
        public DiskMonitorItemTreeNode(IMainForm mainForm, HostTemplateContainer container, BaseCollectionMonitorStateDat state, IKeyCaptionPair userData)
            : base(mainForm, container, state, userData)
        {
        }

        protected override void SetImage(BaseCollectionMonitorStateDat state)
        {
            int imageIndex = ImageIndex;
            string toolTip = null;
            BaseTemplateTypeCfg templateCfg = container.TemplateCfg.BaseCfg;
            // A disabled template shows a fixed image and the enabled-state string whatever the
            // share's last result was.
            if (!templateCfg.TemplateCfg.EnableDisableCfg.Enabled || templateCfg.TemplateCfg.EnableDisableCfg.Disabled)
            {
                imageIndex = 62;
                toolTip = templateCfg.TemplateCfg.EnableDisableCfg.EnabledStateString;
            }
            else
            {
                // The saved state is stored in the inherited monitorState field as well as used
                // for the image.
                monitorState = GetSavedMonitorState(state, ref toolTip);
                // The cast assumes this node's userData is always a MyDriveInfo, as
                // DiskMonitorTreeNode creates it.
                imageIndex = ImageIndexHelper.GetDiskImageIndex(monitorState, ((MyDriveInfo)userData).Share.IsDiskShare);
            }

            SetImageAndToolTip(imageIndex, toolTip);
        }
    }

    public class DirectoryMonitorItemTreeNode : BaseCollectionMonitorItemTreeNode
    {
        public DirectoryMonitorItemTreeNode(IMainForm mainForm, HostTemplateContainer container, BaseCollectionMonitorStateDat state, IKeyCaptionPair userData)
            : base(mainForm, container, state, userData)
        {
        }

        /// <summary>
        /// Looks up the last result for this node's Key, and returns Initialized when there is
        /// none.
        /// </summary>
        protected override MonitorStates GetSavedMonitorState(BaseCollectionMonitorStateDat state, ref string tooltip)
        {
            MonitorResult monitorResult = state.GetLastItemResult(Key);
            if (monitorResult == null)
                return MonitorStates.Initialized;

            // The tooltip shows the message unless the state is OK and the message is exactly
            // "Monitoring...". For example, OK with "Monitoring..." leaves it null, while OK with
            // any other text shows that text.
            if (monitorResult.MonitorState != MonitorStates.OK || monitorResult.Message != "Monitoring...")
                tooltip = monitorResult.Message;

            return monitorResult.MonitorState;
        }

        protected override void SetImage(BaseCollectionMonitorStateDat state)
        {
            int imageIndex = ImageIndex;
            string toolTip = null;
            BaseTemplateTypeCfg templateCfg = container.TemplateCfg.BaseCfg;
            if (!templateCfg.TemplateCfg.EnableDisableCfg.Enabled || templateCfg.TemplateCfg.EnableDisableCfg.Disabled)
            {
                // This is a different disabled image from the one the disk item uses.
                imageIndex = 78;
                toolTip = templateCfg.TemplateCfg.EnableDisableCfg.EnabledStateString;
            }
            else
            {
                monitorState = GetSavedMonitorState(state, ref toolTip);
                imageIndex = ImageIndexHelper.GetDirectoryImageIndex(monitorState);
            }

            SetImageAndToolTip(imageIndex, toolTip);
        }
    }

    public class DirectoryMonitorTreeNode : BaseCollectionMonitorTreeNode
    {
        public DirectoryMonitorTreeNode(IMainForm mainForm, HostTemplateContainer container)
            : base(mainForm, container)
        {
        }

        public override void RefreshChildren()
        {
            // The state is fetched only on the first refresh and reused afterwards, so later
            // refreshes see the same result object.
            if (state == null)
                state = dats.IpcClient.GetMonitorStateDat(container.HostCfg, container.TemplateCfg);

            List<BaseCollectionMonitorItemTreeNode> itemTNs = null;

            List<string> directories = new List<string>();
            BaseCollectionMonitorResult result = (BaseCollectionMonitorResult)state.Result;
            // Keys from the last result take priority; the configured directories are read only
            // when the result has no items.
            if (result.Items.Count > 0)
            {
                foreach (BaseCollectionMonitorResultItem item in result.Items)
                {
                    directories.Add(item.Key);
                }
            }
            else
            {
                try
                {
                    // Impersonation lasts only for the configured-directory lookup, because the
                    // using block disposes it.
                    using (new Impersonation(container.HostCfg))
                    {
                        directories = ((BaseDirectoryMonitorTemplateCfg)cfg.BaseCfg).DirectoriesCfg.GetConfiguredDirectories(container.HostCfg);
                    }
                }
                catch (UnauthorizedAccessException ex)
                {
                    // Access denied is handed to HandleAccessViolation and the refresh stops
                    // without changing any children.
                    HandleAccessViolation(ex);
                    return;
                }
                catch (Exception)
                {
                    // Other errors are swallowed only if the monitor is already in Error state;
                    // directories then stays empty, so every item child is removed below.
                    if (state.MonitorState != MonitorStates.Error)
                        throw;
                }
            }

            List<BaseTreeNode> remTNs = null;
            // Keys are compared with exact, case-sensitive string equality. Children to remove are
            // gathered first and removed in one call after the loop.
            foreach (BaseTreeNode tn in Nodes)
            {
                // Children that are not item nodes are never removed here.
                BaseCollectionMonitorItemTreeNode bcmTN = tn as BaseCollectionMonitorItemTreeNode;
                if (bcmTN != null)
                {
                    bool found = false;
                    foreach (string cfgDir in directories)
                    {
                        if (cfgDir == bcmTN.Key)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        if (remTNs == null)
                            remTNs = new List<BaseTreeNode>();
                        remTNs.Add(bcmTN);
                    }
                }
            }

            if (remTNs != null)
                RemoveNodes(remTNs);

            foreach (string dir in directories)
            {
                // A directory that already has a representing child keeps its existing node.
                if (!ContainsRepresentative(dir))
                {
                    if (itemTNs == null)
                        itemTNs = new List<BaseCollectionMonitorItemTreeNode>();

                    itemTNs.Add(new DirectoryMonitorItemTreeNode(mainForm, container, (BaseCollectionMonitorStateDat)state, new DirectoryMonitorKeyCaptionPair(dir)));
                }
            }

            if (itemTNs != null)
                AddNodeRange(itemTNs.Select(i => i).Cast<BaseTreeNode>().ToList());
        }
    }

    /// <summary>
    /// Uses the raw path as Key, and FileSystemHelper derives the Caption from it.
    /// </summary>
    public class DirectoryMonitorKeyCaptionPair : IKeyCaptionPair
    {
        private string path;

        public DirectoryMonitorKeyCaptionPair(string path)
        {
            this.path = path;
        }

        public string Key
        {
            get { return path; }
        }

        public string Caption
        {
            get { return ServerManager.Lib.IO.FileSystemHelper.GetCaptionPathFromGenericPath(path); }
        }
    }

    /// <summary>
    /// Also acts as the IStatus sink for net-name enumeration, so its messages go to the log.
    /// </summary>
    public class DiskMonitorTreeNode : BaseCollectionMonitorTreeNode, IStatus
    {
        public DiskMonitorTreeNode(IMainForm mainForm, HostTemplateContainer container)
            : base(mainForm, container)
        {
        }

        public override void RefreshChildren()
        {
            if (state == null)
                state = dats.IpcClient.GetMonitorStateDat(container.HostCfg, container.TemplateCfg);

            List<BaseCollectionMonitorItemTreeNode> itemTNs = null;

            List<MyDriveInfo> driveInfos = new List<MyDriveInfo>();
            BaseCollectionMonitorResult result = (BaseCollectionMonitorResult)state.Result;
            if (result.Items.Count > 0)
            {
                foreach (BaseCollectionMonitorResultItem item in result.Items)
                {
                    // Each result key is treated as a share net name, which the matching below
                    // compares against.
                    driveInfos.Add(new MyDriveInfo(new Share(item.Key)));
                }
            }
            else
            {
                try
                {
                    using (new Impersonation(container.HostCfg))
                    {
                        // If the template config is not an INetNamesCfg, driveInfos stays empty
                        // and every item child is removed.
                        INetNamesCfg iNetNamesCfg = cfg.BaseCfg as INetNamesCfg;
                        if (iNetNamesCfg != null)
                        {
                            foreach (INetNameCfg netNameCfg in iNetNamesCfg.INetNameCfgs)
                            {
                                // Passes this node as the status sink, along with the
                                // ignore-not-found flag and exclusions from the same config.
                                driveInfos.AddRange(netNameCfg.GetConfiguredNetNames(container.HostCfg, iNetNamesCfg.IgnoreNetNameNotFoundErrors, iNetNamesCfg.Exclusions, this));
                            }
                        }
                    }
                }
                catch (UnauthorizedAccessException ex)
                {
                    HandleAccessViolation(ex);
                    return;
                }
                catch (Exception)
                {
                    if (state.MonitorState != MonitorStates.Error)
                        throw;
                }
            }

            List<BaseTreeNode> remTNs = null;
            foreach (BaseTreeNode tn in Nodes)
            {
                BaseCollectionMonitorItemTreeNode bcmTN = tn as BaseCollectionMonitorItemTreeNode;
                if (bcmTN != null)
                {
                    bool found = false;
                    foreach (MyDriveInfo cfgDir in driveInfos)
                    {
                        // Children are matched by Share.NetName against their Key.
                        if (cfgDir.Share.NetName == bcmTN.Key)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        if (remTNs == null)
                            remTNs = new List<BaseTreeNode>();
                        remTNs.Add(bcmTN);
                    }
                }
            }

            if (remTNs != null)
                RemoveNodes(remTNs);

            foreach (MyDriveInfo share in driveInfos)
            {
                if (!ContainsRepresentative(share.Share.NetName))
                {
                    if (itemTNs == null)
                        itemTNs = new List<BaseCollectionMonitorItemTreeNode>();

                    // The MyDriveInfo becomes the item's userData, which
                    // DiskMonitorItemTreeNode.SetImage casts back.
                    itemTNs.Add(new DiskMonitorItemTreeNode(mainForm, container, (BaseCollectionMonitorStateDat)state, share));
                }
            }

            if (itemTNs != null)
                AddNodeRange(itemTNs.Select(i => i).Cast<BaseTreeNode>().ToList());
        }

        public void Status(Priority pri, string msg)
        {
            // Adds a fixed bracketed prefix before writing the message to the log.
            Logger.Log(pri, string.Format("[BaseDiskMonitorDisksTreeNode] {0}", msg));
        }
    }
}
