/*
 * Wraps one CPU monitor result as a chart item. It passes the result's Key and null to the
 * ChartViewModel constructor and keeps references to the owning monitor and history tab. Its
 * read-only properties expose the result's name, its trigger message and a five-row metadata
 * table. Dispose drops all three references before base disposal.
 */
using ITALib;

namespace ServerManagerLibrary
{
    public class CpuMonitorHistoryItemViewModel : ChartViewModel
    {
        #region Properties

        public IMonitorViewModel MonitorVM { get; private set; }
        public CpuMonitorHistoryTabViewModel ParentVM { get; private set; }
        public CpuMonitorResultModel ItemVM { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// itemRM is dereferenced in the base call, so a null result throws before any property is
        /// set.
        /// </summary>
        public CpuMonitorHistoryItemViewModel(IMonitorViewModel monitorVM, CpuMonitorHistoryTabViewModel parentVM, CpuMonitorResultModel itemRM) : base(itemRM.Key, null)
        {
            this.ParentVM = parentVM;
            this.MonitorVM = monitorVM;
            this.ItemVM = itemRM;

            // Y values are shown as plain numbers, and the percent unit is carried by the axis
            // title instead.
            this.YFormatter = delegate (double value)
            {
                return value.ToString();
            };
            this.YAxixTitle = Resources.PERCENT;
        }

        ~CpuMonitorHistoryItemViewModel()
        {
        }

        public override void Dispose()
        {
            this.ParentVM = null;
            this.MonitorVM = null;
            this.ItemVM = null;
            base.Dispose();
        }

        #endregion

        #region Properties

        public string Name
        {
            get { return this.ItemVM.Key; }
        }

        public string TriggerMessage
        {
            get { return this.ItemVM.TriggerMessage; }
        }

        public bool DisplayTriggerMessage
        {
            // True only for a non-empty message, so both null and "" hide it.
            get { return !string.IsNullOrEmpty(this.ItemVM.TriggerMessage); }
        }

        /// <summary>
        /// Builds a new array on every read, so it reflects the result's current values. After
        /// Dispose clears ItemVM, it returns null.
        /// </summary>
        public MetaDataRow[] MetaData
        {
            get
            {
                if (this.ItemVM == null)
                {
                    return null;
                }
                else
                {
                    return new MetaDataRow[]
                    {
                        new MetaDataRow(Resources.INSTANCE, this.ItemVM.Key),
                        new MetaDataRow(Resources.CPU_MONITOR_LOAD, this.ItemVM.ValueString),
                        new MetaDataRow(Resources.ARCHITECTURE, this.ItemVM.Architecture),
                        new MetaDataRow(Resources.CLOCK_SPEED, this.ItemVM.MaxClockSpeedString),
                        new MetaDataRow(Resources.CORES, this.ItemVM.NumberOfCoresString)
                    };
                }
            }
        }

        #endregion
    }
}
