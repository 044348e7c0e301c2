/*
 * Presents one memory result as a chart item with a percent Y axis, plus a table of metadata rows
 * built from the result's preformatted strings. The owning history tab and the monitor are kept as
 * references. Dispose clears all three references before the base dispose runs.
 */
using System;
using XPlatformShared;
using XPlatformShared.Data;
using XPlatformShared.Models;

namespace ServerManagerLibrary
{
    public class MemoryMonitorHistoryItemViewModel : ChartViewModel
    {
        public IMonitorViewModel MonitorVM { get; private set; }
        public MemoryMonitorHistoryTabViewModel ParentVM { get; private set; }
        public MemoryMonitorResultModel ItemVM { get; private set; }

        /// <summary>
        /// Uses the result key as the chart title, with grid position 0 and no formatter or warning
        /// or critical criteria; a plain ToString Y formatter is set just after.
        /// </summary>
        public MemoryMonitorHistoryItemViewModel(IMonitorViewModel monitorVM, MemoryMonitorHistoryTabViewModel parentVM, MemoryMonitorResultModel itemRM) : base(itemRM.Key, 0, null, null, null)
        {
            ParentVM = parentVM;
            MonitorVM = monitorVM;
            ItemVM = itemRM;

            YFormatter = value => value.ToString();

            YAxixTitle = Resources.PERCENT;
        }

        /// <summary>
        /// Once ItemVM is cleared here, MetaData returns null.
        /// </summary>
        public override void Dispose()
        {
            ParentVM = null;
            MonitorVM = null;
            ItemVM = null;
            base.Dispose();
        }

        public string Name => ItemVM.Key;

        public string TriggerMessage => ItemVM.TriggerMessage;

        /// <summary>
        /// True only for a non-null, non-empty message, so empty text hides the trigger message.
        /// </summary>
        public bool DisplayTriggerMessage => !String.IsNullOrEmpty(ItemVM.TriggerMessage);

        public MetaDataRow[] MetaData
        {
            get
            {
                if (ItemVM == null)
                    return null;

                // Six rows in fixed order: instance, free, free percent, used, used percent,
                // total.
                return new MetaDataRow[]
                {
                    new MetaDataRow(Resources.INSTANCE, ItemVM.Key),
                    new MetaDataRow(Resources.FREE, ItemVM.FreeString),
                    new MetaDataRow(Resources.FREE_PERCENT, ItemVM.PercentFreeString),
                    new MetaDataRow(Resources.USED, ItemVM.UsedString),
                    new MetaDataRow(Resources.USED_PERCENT, ItemVM.PercentUsedString),
                    new MetaDataRow(Resources.TOTAL, ItemVM.TotalString),               
                };
            }
        }
    }
}
