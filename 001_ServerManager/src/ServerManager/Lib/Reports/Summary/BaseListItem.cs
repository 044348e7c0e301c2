using ServerManager.Lib.Monitors;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using System;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Reports.Summary
{
    /// <summary>
    /// Implements the base logic for a summary report item.
    /// </summary>
    public class BaseListItem : IComparable
    {
        #region Private Variables

        /// <summary>
        /// contains a reference to the <see cref="ServerManager.Lib.Reports.Summary.SummaryReportItem"/> for this
        /// list item
        /// </summary>
        protected SummaryReportItem srItem;
        /// <summary>
        /// the image index associated with this summary report item.
        /// </summary>
        protected int imageIndex;
        /// <summary>
        /// the monitor state (color) associated with this summary report item.
        /// </summary>
        protected MonitorStates monitorState;
        /// <summary>
        /// a brief message associated with this summary report item.
        /// </summary>
        protected string message;

        #endregion Private Variables

        #region Constructors

        /// <summary>
        /// Initializes a new instance of a <see cref="ServerManager.Lib.Reports.Summary.BaseListItem"/>
        /// with the specified <see cref="ServerManager.Lib.Reports.Summary.SummaryReportItem"/>.
        /// </summary>
        /// <param name="srItem"></param>
        public BaseListItem(SummaryReportItem srItem)
        {
            this.srItem = srItem;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Returns the image index.
        /// </summary>
        public int ImageIndex
        {
            get { return this.imageIndex; }
        }

        /// <summary>
        /// Returns the <see cref="ServerManager.Lib.Monitors.MonitorStates"/>.
        /// </summary>
        public MonitorStates MonitorState
        {
            get { return this.monitorState; }
            set { this.monitorState = value; }
        }

        /// <summary>
        /// The hosts display name
        /// </summary>
        public string Host
        {
            get
            {
                return srItem.HostCfg.ToString();
            }
        }

        /// <summary>
        /// Returns the host <see cref="ServerManager.Lib.Hosts.HostCfg"/>
        /// </summary>
        public HostCfg HostCfg
        {
            get { return this.srItem.HostCfg; }
        }

        /// <summary>
        /// Returns the name of this templates configuration.
        /// </summary>
        public string Template
        {
            get
            {
                return this.srItem.TemplateCfg.Name;
            }
        }

        /// <summary>
        /// Returns the templates <see cref="ServerManager.Lib.Templates.TemplateCfg"/>.
        /// </summary>
        public TemplateCfg TemplateCfg
        {
            get { return this.srItem.TemplateCfg; }
        }

        /// <summary>
        /// Returns a Monitors the results message.
        /// </summary>
        public string Message
        {
            get { return message; }
        }

        /// <summary>
        /// Returns the time.
        /// </summary>
        public DateTime Time
        {
            get { return this.srItem.Result.StartTime; }
        }

        /// <summary>
        /// Returns the <see cref="ServerManager.Lib.Reports.Summary.SummaryReportItem"/>.
        /// </summary>
        public SummaryReportItem SummaryReportItem
        {
            get { return this.srItem; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Synchronizes the pointer object inside the <see cref="ServerManager.Lib.Reports.Summary.SummaryReportItem"/>.
        /// </summary>
        public void SynchronizePointerObject()
        {
            // The cached cells are recomputed after the pointer object changes, otherwise the row
            // would keep showing stale values.
            this.srItem.SynchronizePointerObject();
            this.SetCells();
        }

        /// <summary>
        /// Loads the result of the <see cref="ServerManager.Lib.Reports.Summary.SummaryReportItem"/>.
        /// </summary>
        public void LoadResult()
        {
            // The cells are refreshed after loading so the icon, state and message reflect the new
            // result.
            this.srItem.LoadResult();
            this.SetCells();
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Sets the result and appropriate values for the host to appear on the report.
        /// </summary>
        protected virtual void SetCells()
        {
            // A disabled template short-circuits to the disabled icon and state without reading
            // the result.
            if (!this.srItem.TemplateCfg.EnableDisableCfg.Enabled || this.srItem.TemplateCfg.EnableDisableCfg.Disabled)
            {
                this.imageIndex = (int)TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISABLED;
                monitorState = MonitorStates.Disabled;
                message = this.srItem.TemplateCfg.EnableDisableCfg.EnabledStateString;
                return;
            }
            MonitorStates state = this.srItem.Result.MonitorState;
            
            // The icon is derived from the monitor state so that it always matches the state
            // column.
            this.imageIndex = TreeNodes.ImageIndexHelper.GetImageIndex(state);
            monitorState = state;
            message = this.srItem.Result.TriggerMessage;
        }

        #endregion Protected Methods

        #region IComparable Members

        /// <summary>
        /// Compares the configuration object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public virtual int CompareTo(object obj)
        {
            BaseListItem hc = obj as BaseListItem;
            // If compared with itself
            if (this == hc)
            {
                return 0;
            }

            // If the object is not even the right type, rank this one first
            if (hc == null)
            {
                return -1;
            }

            // Items are ordered by host display text only, so items on the same host compare equal
            // here.
            return String.Compare(this.srItem.HostCfg.ToString(), hc.srItem.HostCfg.ToString());
        }

        #endregion IComparable Members

        #region ToString Overrides

        /// <summary>
        /// Returns a brief description about the summary report item.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format(Resources.TOSTRING_SUMMARY_REPORT_ITEM, Host, Template, monitorState, Message, Time);
        }

        #endregion ToString Overrides

    }
}
