/*
 * Disk share node for disk space templates. It picks its icon and tooltip from the template's
 * enabled state and from free-space thresholds. When the drive data is valid, it tests live free
 * space, critical before warning. Otherwise it falls back to the saved monitor result.
 */
using ServerManager.Lib.IO;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Templates.DiskMonitors.DiskSpace;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Templates.DiskMonitors;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes
{
    public class DiskSpaceTreeNode : BaseDiskMonitorDiskItemTreeNode
    {
        #region Constructors (1) 

        public DiskSpaceTreeNode(
            MyDriveInfo driveInfo,
            HostTemplateContainer container,
            string netName,
            BaseCollectionMonitorStateDat state)
            : base(driveInfo, container, netName, state)
        {

        }

        #endregion Constructors 

        #region Properties (1) 

        public DiskSpaceTemplateCfg DiskSpaceTemplateCfg
        {
            get { return (DiskSpaceTemplateCfg)container.TemplateCfg.BaseCfg; }
        }

        #endregion Properties 

        #region Methods (2) 

        // Public Methods (1) 

        public override void SetImage()
        {
            // Without a container there is no configuration to test, so the plain disk icon is
            // used and the tooltip is left as it was.
            if (container == null)
            {
                ImageIndex = SelectedImageIndex = (int)ImageIndexHelper.TreeViewIcons.MONITOR_DISK;
                return;
            }

            int i = ImageIndex;
            string s = null;

            // A template that is not enabled, or that is disabled, shows the disabled icon with
            // the configuration's state text as tooltip.
            if (!container.TemplateCfg.EnableDisableCfg.Enabled ||
                container.TemplateCfg.EnableDisableCfg.Disabled)
            {
                i = (int)ImageIndexHelper.TreeViewIcons.MONITOR_DISK_DISABLED;
                s = container.TemplateCfg.EnableDisableCfg.EnabledStateString;
            }
            else
            {
                // Live thresholds are used only when the drive data is valid; otherwise the last
                // saved result decides. IsDiskShare selects the icon variant.
                i = ImageIndexHelper.GetDiskImageIndex(
                    (di.IsDataValid ? GetLocalMonitorState(ref s) : GetSavedMonitorState(ref s)), di.Share.IsDiskShare);
            }

            SetImageAndToolTip(i, s);
        }

        // Protected Methods (1) 

        protected override MonitorStates GetLocalMonitorState(ref string tooltip)
        {
            // If no configuration exists for this net name, a new NetNameCfg built from dats
            // supplies the thresholds.
            NetNameCfg n = DiskSpaceTemplateCfg.GetNetName(netName);
            if (n == null)
            {
                n = new NetNameCfg(dats, netName);
            }

			if (n.CriticalSizeCfg.MaxEnabled)
			{
				if (n.CriticalSizeCfg.MaxUnits == SizeThresholdUnits.Percent)
				{
					// A breach means free space is strictly below the threshold. With a threshold
					// of 10, 9% free is Critical and 10% free is not.
					if (di.PercentFree < (int)n.CriticalSizeCfg.MaxThreshold)
					{
						tooltip = string.Format(
							"{0} is running low on disk space.  {1}% free.",
							di.Share.ToString(),
							di.PercentFree);

						return MonitorStates.Critical;
					}
				}
				else
				{
					// Absolute thresholds are converted to bytes. A breach means the threshold in
					// bytes is larger than the free bytes.
					if (BinarySize.ConvertToBytes(n.CriticalSizeCfg.MaxThreshold, n.CriticalSizeCfg.MaxUnits.ToString()) >
						di.Free)
					{
						tooltip = string.Format(
							"{0} is running low on disk space.  {1} free.",
							di.Share.ToString(),
							BinarySize.Format(di.Free));

						return MonitorStates.Critical;
					}
				}
			}

			// Warning is reached only when the critical test did not return, and it uses the same
			// two forms.
			if (n.WarningSizeCfg.MaxEnabled)
			{
				if (n.WarningSizeCfg.MaxUnits == SizeThresholdUnits.Percent)
				{
					if (di.PercentFree < (int)n.WarningSizeCfg.MaxThreshold)
					{
						tooltip = string.Format(
							"{0} is running low on disk space.  {1}% free.",
							di.Share.ToString(),
							di.PercentFree);

						return MonitorStates.Warning;
					}
				}
				else
				{
					if (BinarySize.ConvertToBytes(n.WarningSizeCfg.MaxThreshold, n.WarningSizeCfg.MaxUnits.ToString()) >
						di.Free)
					{
						tooltip = string.Format(
							"{0} is running low on disk space.  {1} free.",
							di.Share.ToString(),
							BinarySize.Format(di.Free));

						return MonitorStates.Warning;
					}
				}
			}

            // OK when neither threshold is enabled or breached; the tooltip is left unchanged.
            return MonitorStates.OK;
        }

        #endregion Methods 
    }
}
