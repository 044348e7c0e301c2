/*
 * Directory item node for directory size templates. Its live state first checks whether the
 * directory is excluded. It then tests the critical size threshold, then the warning one, and
 * returns at the first breach with an explanatory tooltip. Each threshold is either a percentage
 * of the drive's capacity or an absolute size converted to bytes.
 */
using System.IO;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.IO;
using ServerManager.Lib.Templates.DiskMonitors;
using ServerManager.Lib.Templates.DiskMonitors.DirectorySize;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes
{
    public class DirectorySizeTreeNode : BaseDiskMonitorDirectoryItemTreeNode
    {
        #region Constructors (1) 

        public DirectorySizeTreeNode(
            MyDriveInfo driveInfo,
            DirectoryInfo dirInfo,
            HostTemplateContainer container,
            string uncPath,
            BaseCollectionMonitorStateDat state)
            : base(driveInfo, dirInfo, container, uncPath, state)
        {

        }

        #endregion Constructors 

        #region Properties (1) 

        public DirectorySizeTemplateCfg DirectorySizeTemplateCfg
        {
            get { return (DirectorySizeTemplateCfg)container.TemplateCfg.BaseCfg; }
        }

        #endregion Properties 

        #region Methods (1) 

        // Protected Methods (1) 

        protected override MonitorStates GetLocalMonitorState(ref string tooltip)
        {
            DirectorySizeTemplateCfg t = (DirectorySizeTemplateCfg)container.TemplateCfg.BaseCfg;

            MonitorStates r = MonitorStates.OK;

            // Excluded paths report Disabled before any size is compared.
            if (t.DirectoriesCfg.Exclude(myDirectoryInfo.AccessPath))
            {
                return MonitorStates.Disabled;
            }

            // The directory's share of the drive capacity is computed once and used by both
            // percentage checks.
            int percentOf = myDirectoryInfo.GetPercentOf(di.Capacity);

			// Critical is tested before warning, so a directory over both thresholds reports
			// Critical.
			SizeCfg cfg = t.CriticalSizeCfg;
            
            if (cfg.MaxEnabled)
            {
                if (cfg.MaxUnits == SizeThresholdUnits.Percent)
                {
					string s = string.Format("{0}%", cfg.MaxThreshold);
					// The threshold is cast to int, dropping any fraction, and the test is
					// strictly greater. With a threshold of 80, 80% does not breach and 81% does.
					if (percentOf > (int)cfg.MaxThreshold)
                    {
                        r = MonitorStates.Critical;
                        tooltip = string.Format(
                            "Consuming {0}%.  Critical maximum size threshold of {1} breached.",
                            percentOf,
                            s);
                        return r;
                    }
                }
                else
                {
                    string s = string.Format("{0} {1}", cfg.MaxThreshold, cfg.MaxUnits.ToString());

					// Absolute thresholds are converted to bytes using the unit's enum name, then
					// compared strictly with the directory size in bytes.
					ulong max = BinarySize.ConvertToBytes(cfg.MaxThreshold, cfg.MaxUnits.ToString());

                    if (myDirectoryInfo.Size > max)
                    {
                        r = MonitorStates.Critical;
                        tooltip = string.Format(
                            "Consuming {0}.  Critical maximum size threshold of {1} breached.",
                            BinarySize.Format(myDirectoryInfo.Size),
                            s);
                        return r;
                    }
                }
            }

			// The warning threshold uses the same two branches as the critical one, only with
			// WarningSizeCfg.
			cfg = t.WarningSizeCfg;

			if (cfg.MaxEnabled)
			{
				if (cfg.MaxUnits == SizeThresholdUnits.Percent)
				{
					string s = string.Format("{0}%", cfg.MaxThreshold);
					if (percentOf > (int)cfg.MaxThreshold)
					{
						r = MonitorStates.Warning;
						tooltip = string.Format(
							"Consuming {0}%.  Warning maximum size threshold of {1} breached.",
							percentOf,
							s);
						return r;
					}
				}
				else
				{
					string s = string.Format("{0} {1}", cfg.MaxThreshold, cfg.MaxUnits.ToString());

					ulong max = BinarySize.ConvertToBytes(cfg.MaxThreshold, cfg.MaxUnits.ToString());

					if (myDirectoryInfo.Size > max)
					{
						r = MonitorStates.Warning;
						tooltip = string.Format(
							"Consuming {0}.  Warning maximum size threshold of {1} breached.",
							BinarySize.Format(myDirectoryInfo.Size),
							s);
						return r;
					}
				}
			}

            // OK is returned when neither threshold is enabled or breached; the tooltip is left
            // unchanged.
            return r;
        }

        #endregion Methods 
    }
}
