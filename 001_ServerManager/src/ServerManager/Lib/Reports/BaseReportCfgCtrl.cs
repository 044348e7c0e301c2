using System;

namespace ServerManager.Lib.Reports
{
    /// <summary>
    /// The settings control of one report type, shown inside ReportCfgCtrl. It holds the reports
    /// being edited and is told when their host assignments change.
    /// </summary>
    public class BaseReportCfgCtrl : BaseReportTypeCfgCtrl
    {
        public event EventHandler HostReportAssignmentsChanged;

        /// <summary>
        /// Checks the general and schedule settings of every report; type controls add their own
        /// checks.
        /// </summary>
        public virtual void ValidateConfiguration()
        {
            foreach (ReportCfg cfg in cfgs)
            {
                cfg.ValidateGeneral();
                cfg.ValidateSchedule();
            }
        }

        /// <summary>
        /// Called after the hosts assigned to the reports changed; type controls that show the
        /// hosts refresh them here.
        /// </summary>
        public virtual void OnHostAssignmentsChanged()
        {
        }

        protected void OnValueChanged()
        {
            OnValueChanged(this, EventArgs.Empty);
        }

        protected void OnHostReportAssignmentsChanged()
        {
            if (HostReportAssignmentsChanged != null)
            {
                HostReportAssignmentsChanged(this, EventArgs.Empty);
            }
        }
    }
}
