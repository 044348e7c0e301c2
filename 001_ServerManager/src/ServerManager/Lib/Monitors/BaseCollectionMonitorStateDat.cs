using System;
using System.Collections.Generic;
using System.IO;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors
{
    /// <summary>
    /// State of a monitor whose result holds one item per key (a drive, a path, a log, a user).
    /// An alert can be cleared for one key without clearing the others.
    /// </summary>
    public abstract class BaseCollectionMonitorStateDat : BaseMonitorStateDat
    {
        protected BaseCollectionMonitorStateDat(HostCfg hostCfg, TemplateCfg templateCfg)
            : base(hostCfg, templateCfg)
        {
        }

        protected BaseCollectionMonitorStateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br)
            : base(hostCfg, templateCfg, version, br)
        {
        }

        /// <summary>
        /// Clears the alert of the item named by key and returns the result as it is afterwards.
        /// </summary>
        public abstract MonitorResult ClearMonitorState(DateTime now, string key, string message, IStatus observer);

        /// <summary>
        /// The items of the last result stored under key; null when the result holds no items.
        /// </summary>
        public virtual List<BaseCollectionMonitorResultItem> GetLastItemResults(string key)
        {
            BaseCollectionMonitorResult lastResult = result as BaseCollectionMonitorResult;
            return lastResult == null ? null : lastResult.GetResults(key);
        }

        /// <summary>
        /// The first item of the last result stored under key; null when there is none.
        /// </summary>
        public virtual MonitorResult GetLastItemResult(string key)
        {
            List<BaseCollectionMonitorResultItem> items = GetLastItemResults(key);
            return items == null || items.Count == 0 ? null : items[0];
        }

        /// <summary>
        /// The most severe of the last results stored under key (a mask stands for several files);
        /// null when there is none.
        /// </summary>
        public MonitorResult GetLastItemResultSummary(string key)
        {
            List<BaseCollectionMonitorResultItem> items = GetLastItemResults(key);
            if (items == null || items.Count == 0)
            {
                return null;
            }
            BaseCollectionMonitorResultItem worst = items[0];
            foreach (BaseCollectionMonitorResultItem item in items)
            {
                if (item.MonitorState > worst.MonitorState)
                {
                    worst = item;
                }
            }
            return worst;
        }
    }
}
