using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;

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

        #region Standard tabs

        private TabControl tabCtrl;
        private GeneralCtrl generalCtrl;
        private CompleteActionIdsCtrl completeActionIdsCtrl;
        private ActionsCfgCtrl errorActionsCtrl;
        private CheckBox chkDropEmptyReports;
        private ReportDetailCtrl reportDetailCtrl;
        private TabPage tpHistory;

        /// <summary>The tabs of the type controls built from the standard pages below.</summary>
        protected TabControl TabCtrl
        {
            get
            {
                if (this.tabCtrl == null)
                {
                    this.tabCtrl = new TabControl();
                    this.tabCtrl.Dock = DockStyle.Fill;
                    this.tabCtrl.SelectedIndexChanged += new EventHandler(this.tabCtrl_SelectedIndexChanged);
                    this.Controls.Add(this.tabCtrl);
                    this.Size = new Size(640, 480);
                }
                return this.tabCtrl;
            }
        }

        /// <summary>Adds a page holding ctrl at the usual margin; a change in ctrl is passed on.</summary>
        protected TabPage AddTab(string text, Control ctrl)
        {
            TabPage page = new TabPage(text);
            page.UseVisualStyleBackColor = true;
            ctrl.Location = new Point(16, 16);
            page.Controls.Add(ctrl);
            this.TabCtrl.TabPages.Add(page);
            return page;
        }

        /// <summary>Name, description, enabled state and schedule of the reports.</summary>
        protected void AddGeneralTab()
        {
            this.generalCtrl = new GeneralCtrl();
            this.generalCtrl.Size = new Size(600, 312);
            this.generalCtrl.ValueChanged += new EventHandler(this.OnStandardValueChanged);
            AddTab("General", this.generalCtrl);
        }

        /// <summary>Actions fired when a report completes, dropping empty reports, and error actions.</summary>
        protected void AddActionsTab()
        {
            Panel panel = new Panel();
            panel.Size = new Size(600, 400);
            this.completeActionIdsCtrl = new CompleteActionIdsCtrl();
            this.completeActionIdsCtrl.Location = new Point(0, 0);
            this.completeActionIdsCtrl.Size = new Size(400, 120);
            this.completeActionIdsCtrl.ValueChanged += new EventHandler(this.OnStandardValueChanged);
            this.chkDropEmptyReports = new CheckBox();
            this.chkDropEmptyReports.AutoSize = true;
            this.chkDropEmptyReports.Location = new Point(0, 128);
            this.chkDropEmptyReports.Text = "&Drop empty reports";
            this.chkDropEmptyReports.CheckStateChanged += new EventHandler(this.chkDropEmptyReports_CheckStateChanged);
            Label label = new Label();
            label.Location = new Point(0, 160);
            label.Size = new Size(400, 32);
            label.Text = "Fire an error alert when the service is unable to execute this report or save the results:";
            this.errorActionsCtrl = new ActionsCfgCtrl();
            this.errorActionsCtrl.Location = new Point(0, 192);
            this.errorActionsCtrl.Size = new Size(400, 152);
            this.errorActionsCtrl.ValueChanged += new EventHandler(this.OnStandardValueChanged);
            panel.Controls.Add(this.completeActionIdsCtrl);
            panel.Controls.Add(this.chkDropEmptyReports);
            panel.Controls.Add(label);
            panel.Controls.Add(this.errorActionsCtrl);
            AddTab("Actions", panel);
        }

        /// <summary>The run history of the first report, read when the page is shown.</summary>
        protected void AddHistoryTab()
        {
            this.reportDetailCtrl = new ReportDetailCtrl();
            this.reportDetailCtrl.Size = new Size(600, 424);
            this.tpHistory = AddTab("History", this.reportDetailCtrl);
        }

        public override void Initialize(Dats dats)
        {
            base.Initialize(dats);
            if (this.generalCtrl != null)
            {
                this.generalCtrl.Initialize(dats);
            }
            if (this.completeActionIdsCtrl != null)
            {
                this.completeActionIdsCtrl.Initialize(dats);
                this.errorActionsCtrl.Initialize(dats);
            }
        }

        /// <summary>Fills the standard pages from cfgs; type controls call it when Values is set.</summary>
        protected void PopulateStandardTabs()
        {
            bool wasInitialized = initialized;
            initialized = false;
            try
            {
                if (this.generalCtrl != null)
                {
                    this.generalCtrl.Values = cfgs;
                }
                if (this.completeActionIdsCtrl != null)
                {
                    this.completeActionIdsCtrl.Values = cfgs.Select(i => i.CompleteActionIdsCfg).ToList();
                    SetCheckBox(this.chkDropEmptyReports, cfgs.Select(i => i.DropEmptyReports));
                    this.errorActionsCtrl.Values = cfgs.Select(i => i.ErrorActionsCfg).ToList();
                }
                if (this.tpHistory != null && this.tabCtrl.SelectedTab == this.tpHistory && cfgs.Count > 0)
                {
                    this.reportDetailCtrl.Initialize(cfgs[0]);
                }
            }
            finally
            {
                initialized = wasInitialized;
            }
        }

        /// <summary>Checks the actions of every report after the general and schedule checks.</summary>
        protected void ValidateActions()
        {
            foreach (ReportCfg cfg in cfgs)
            {
                cfg.ValidateActions();
            }
        }

        /// <summary>
        /// Checked when every value is true, unchecked when every value is false, indeterminate
        /// when they differ (several reports edited together).
        /// </summary>
        protected static void SetCheckBox(CheckBox chk, IEnumerable<bool> values)
        {
            List<bool> list = values.ToList();
            bool mixed = list.Count > 0 && list.Any(i => i) && list.Any(i => !i);
            chk.ThreeState = mixed;
            chk.CheckState = mixed ? CheckState.Indeterminate : (list.Count > 0 && list[0] ? CheckState.Checked : CheckState.Unchecked);
        }

        private void OnStandardValueChanged(object sender, EventArgs e)
        {
            OnValueChanged(sender, e);
        }

        private void chkDropEmptyReports_CheckStateChanged(object sender, EventArgs e)
        {
            if (!initialized || this.chkDropEmptyReports.CheckState == CheckState.Indeterminate)
            {
                return;
            }
            foreach (ReportCfg cfg in cfgs)
            {
                cfg.DropEmptyReports = this.chkDropEmptyReports.Checked;
            }
            OnValueChanged();
        }

        private void tabCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.tpHistory != null && this.tabCtrl.SelectedTab == this.tpHistory && cfgs.Count > 0)
                {
                    SetWaitCursor();
                    this.reportDetailCtrl.Initialize(cfgs[0]);
                }
            }
            catch (Exception ex)
            {
                Forms.CBMessageBox.Show(ex);
            }
            finally
            {
                SetDefaultCursor();
            }
        }

        #endregion
    }
}
