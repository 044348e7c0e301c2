using System;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using ServerManager.Lib.Logs.EventLogs.Entries;

namespace ServerManager.Lib.Reports.LogMonitors.EventLogs
{
    /// <summary>
    /// Security report view with the entries in one list below the report header. The derived
    /// views add the columns; the list layout (widths, order, grouping) is kept in CtrlFileName.
    /// </summary>
    public class BaseSecurityListReportDocumentViewCtrl : BaseSecurityReportDocumentViewCtrl
    {
        private readonly ListControl lst;
        private bool stateLoaded;

        public BaseSecurityListReportDocumentViewCtrl()
        {
            this.lst = new ListControl();
            this.lst.Dock = DockStyle.Fill;
            this.lst.Name = "lst";
            this.Controls.Add(this.lst);
            // Docked last so it takes the space below the header and the toolbar.
            this.lst.BringToFront();
        }

        protected ListControl Lst
        {
            get { return this.lst; }
        }

        /// <summary>File that keeps the list layout; null keeps none.</summary>
        protected virtual string CtrlFileName
        {
            get { return null; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The derived constructor has added its columns by now; the saved state names them.
            if (!this.stateLoaded && this.CtrlFileName != null)
            {
                this.stateLoaded = true;
                this.lst.DeSerializeState(this.CtrlFileName);
            }
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            if (this.stateLoaded && this.CtrlFileName != null)
            {
                this.lst.SerializeState(this.CtrlFileName);
            }
            base.OnHandleDestroyed(e);
        }

        /// <summary>Group caption of an event log row's time, for a column's GroupItemAccessor.</summary>
        protected object GroupByTime(object item)
        {
            IEventLogEntry entry = item as IEventLogEntry;
            return GroupByTime(entry != null && entry.Entry != null ? entry.Entry.DateTime : default(DateTime));
        }

        /// <summary>Group caption of a time: Today, Yesterday, This Week ... Older, or Never.</summary>
        protected string GroupByTime(DateTime dt)
        {
            long ticks = dt.Ticks;
            if (ticks == 0L)
            {
                return "Never";
            }
            DateTime today = DateTime.Today;
            if (today.Ticks < ticks)
            {
                return "Today";
            }
            if (today.AddDays(-1d).Ticks < ticks)
            {
                return "Yesterday";
            }
            DateTime weekStart = today.AddDays(-(int)today.DayOfWeek);
            if (weekStart.Ticks < ticks)
            {
                return "This Week";
            }
            if (weekStart.AddDays(-7d).Ticks < ticks)
            {
                return "Last Week";
            }
            DateTime monthStart = today.AddDays(-today.Day);
            if (monthStart.Ticks < ticks)
            {
                return "This Month";
            }
            if (monthStart.AddMonths(-1).Ticks < ticks)
            {
                return "Last Month";
            }
            return "Older";
        }
    }
}
