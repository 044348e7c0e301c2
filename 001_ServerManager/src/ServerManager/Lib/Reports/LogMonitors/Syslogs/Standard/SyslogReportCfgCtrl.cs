/*
 * Edits one or more syslog report configurations at once in a tabbed control with General, Logs,
 * Options, Date and Time Range, Actions and History pages. Setting Values or Value passes the
 * configs to the base class and reads them back through its cfgs list. It then keeps the ones
 * whose BaseCfg is a SyslogReportCfg in typeCfgs and fills every child editor from both lists.
 * Edits in child editors raise ValueChanged, which is forwarded to the base OnValueChanged.
 * Initialize must run first so the child editors get the data store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.History;
using ServerManager.Lib.Actions;


namespace ServerManager.Lib.Reports.LogMonitors.Syslogs.Standard
{
    public class SyslogReportCfgCtrl : BaseReportCfgCtrl
    {
        /// <summary>
        /// Syslog-specific subset of cfgs, rebuilt on every Values or Value set; it feeds the date
        /// and time editors and the syslog validation pass.
        /// </summary>
        private List<SyslogReportCfg> typeCfgs = new List<SyslogReportCfg>();

        public SyslogReportCfgCtrl()
        {
            InitializeComponent();
        }


        #region Public Methods

        /// <summary>
        /// Hands the data store to the child editors that take one; dtRangeCtrl, dayTimeXCfgCtrl
        /// and reportDetailCtrl are not initialized here.
        /// </summary>
        public override void Initialize(Dats dats)
        {
            base.Initialize(dats);

            generalCtrl.Initialize(dats);
            optionsCtrl.Initialize(dats);
            logsCtrl.Initialize(dats);
            completeActionIdsCtrl.Initialize(dats);
            errorActionsCtrl.Initialize(dats);
        }

        #endregion


        #region Public Properties

        [System.ComponentModel.Browsable(false),
        System.ComponentModel.DesignerSerializationVisibility(
        System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public override List<ReportCfg> Values
        {
            set
            {
                base.Values = value;

                // The is test comes before as, so configs with another BaseCfg type are skipped
                // rather than added as nulls; three cfgs where one has a different BaseCfg give a
                // typeCfgs of two.
                IEnumerable<SyslogReportCfg> p =
                    from i in cfgs
                    where i.BaseCfg is SyslogReportCfg
                    select i.BaseCfg as SyslogReportCfg;

                typeCfgs = p.ToList<SyslogReportCfg>();

                // initialized stays false while the controls are filled, so the CheckStateChanged
                // raised by loading the checkbox returns early instead of writing the box's state
                // back into the configs.
                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        [System.ComponentModel.Browsable(false),
        System.ComponentModel.DesignerSerializationVisibility(
        System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public override ReportCfg Value
        {
            set
            {
                base.Value = value;

                // Same filtering as the Values setter, so typeCfgs always matches whatever the
                // base now holds in cfgs.
                IEnumerable<SyslogReportCfg> p =
                    from i in cfgs
                    where i.BaseCfg is SyslogReportCfg
                    select i.BaseCfg as SyslogReportCfg;

                typeCfgs = p.ToList<SyslogReportCfg>();

                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Validates in three passes: general and schedule settings on all configs, then syslog
        /// settings, then actions. On the first failure it selects the tab holding the bad setting
        /// and rethrows the original exception, so a general error is shown before any log or
        /// action error.
        /// </summary>
        public override void ValidateConfiguration()
        {
            foreach (ReportCfg cfg in cfgs)
            {
                try { cfg.ValidateGeneral(); cfg.ValidateSchedule(); }
                catch (Exception)
                {
                    tabCtrl.SelectedTab = tpGeneral;
                    throw;
                }
            }

            // The foreach casts each SyslogReportCfg to BaseSyslogReportCfg to call its
            // ValidateConfiguration.
            foreach (BaseSyslogReportCfg cfg in typeCfgs)
            {
                try { cfg.ValidateConfiguration(); }
                catch (Exception)
                {
                    tabCtrl.SelectedTab = tpComputers;
                    throw;
                }
            }

            foreach (ReportCfg cfg in cfgs)
            {
                try { cfg.ValidateActions(); }
                catch (Exception)
                {
                    tabCtrl.SelectedTab = tpActions;
                    throw;
                }
            }
        }

        #endregion


        #region Event Handlers

        private void OnValueChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }

        private void OnHostTemplateAssignmentsChanged(object sender, EventArgs e)
        {
            OnHostReportAssignmentsChanged();
        }

        /// <summary>
        /// History is loaded lazily with only the first config, and only when that tab is chosen;
        /// errors are shown in a message box, and the cursor is reset after the try so it is
        /// restored either way.
        /// </summary>
        private void tabCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (tabCtrl.SelectedTab == tpHistory)
                {
                    SetWaitCursor();
                    reportDetailCtrl.Initialize(cfgs[0]);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            SetDefaultCursor();
        }

        /// <summary>
        /// Only Checked and Unchecked write the flag to every config; Indeterminate leaves each
        /// config's own value but still raises OnValueChanged.
        /// </summary>
        private void chkDropEmptyReports_CheckStateChanged(object sender, EventArgs e)
        {
            if (!initialized) return;

            try
            {
                CheckState s = chkDropEmptyReports.CheckState;

                if (s == CheckState.Unchecked)
                {
                    foreach (ReportCfg cfg in cfgs) { cfg.DropEmptyReports = false; }
                }
                else if (s == CheckState.Checked)
                {
                    foreach (ReportCfg cfg in cfgs) { cfg.DropEmptyReports = true; }
                }

                OnValueChanged();
            }
            catch (Exception ex) { CBMessageBox.Show(ex); }
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Editors for shared settings get the whole cfgs list. The date criteria and day/time
        /// editors get parallel lists projected from typeCfgs, and the action and flag editors get
        /// one projected item per config.
        /// </summary>
        private void PopulateControls()
        {
            generalCtrl.Values = cfgs;

            IEnumerable<DateCriteriaCfg> p =
                from i in typeCfgs select i.DateCriteriaCfg;

            dtRangeCtrl.Values = p.ToList<DateCriteriaCfg>();

            IEnumerable<DayTimeXCfg> q =
                from i in typeCfgs select i.DayTimeXCfg;

            dayTimeXCfgCtrl.SetValues(q.ToList<DayTimeXCfg>());

            logsCtrl.Values = cfgs;
            optionsCtrl.Values = cfgs;

            IEnumerable<FkIdsCfg> a =
                from i in cfgs select i.CompleteActionIdsCfg;

            completeActionIdsCtrl.Values = a.ToList<FkIdsCfg>();

            IEnumerable<bool> b =
                from i in cfgs
                select i.DropEmptyReports;

            // One flag per config is passed in, so the checkbox can reflect the state across all
            // selected configs.
            CBControl.SetCheckBox(b.ToList<bool>(), chkDropEmptyReports);

            IEnumerable<ActionsCfg> c =
                from i in cfgs
                select i.ErrorActionsCfg;

            errorActionsCtrl.Values = c.ToList<ActionsCfg>();

            // Reloads history only if that tab is already showing; otherwise it loads when the tab
            // is selected.
            if (tabCtrl.SelectedTab == tpHistory)
            {
                reportDetailCtrl.Initialize(cfgs[0]);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is the designer container and may be null when the designer added no
            // components to it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            tabCtrl = new System.Windows.Forms.TabControl();
            tpGeneral = new System.Windows.Forms.TabPage();
            generalCtrl = new ServerManager.Lib.Reports.GeneralCtrl();
            tpComputers = new System.Windows.Forms.TabPage();
            logsCtrl = new ServerManager.Lib.Reports.LogsCtrl();
            tpOptions = new System.Windows.Forms.TabPage();
            optionsCtrl = new ServerManager.Lib.Reports.LogMonitors.Syslogs.Standard.SyslogReportFilterItemCfgCtrl();
            tpDateRange = new System.Windows.Forms.TabPage();
            dayTimeXCfgCtrl = new ServerManager.Lib.Schedules.DayTimeXCfgCtrl();
            lblDateTimeRange = new System.Windows.Forms.Label();
            dtRangeCtrl = new ServerManager.Lib.History.DateCriteriaCfgCtrl();
            tpActions = new System.Windows.Forms.TabPage();
            chkDropEmptyReports = new System.Windows.Forms.CheckBox();
            completeActionIdsCtrl = new ServerManager.Lib.Actions.CompleteActionIdsCtrl();
            picError = new System.Windows.Forms.PictureBox();
            label1 = new System.Windows.Forms.Label();
            errorActionsCtrl = new ServerManager.Lib.Actions.ActionsCfgCtrl();
            tpHistory = new System.Windows.Forms.TabPage();
            reportDetailCtrl = new ServerManager.Lib.Reports.ReportDetailCtrl();
            this.tabCtrl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpComputers.SuspendLayout();
            this.tpOptions.SuspendLayout();
            this.tpDateRange.SuspendLayout();
            this.tpActions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picError)).BeginInit();
            this.tpHistory.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabCtrl
            // 
            this.tabCtrl.Controls.Add(this.tpGeneral);
            this.tabCtrl.Controls.Add(this.tpComputers);
            this.tabCtrl.Controls.Add(this.tpOptions);
            this.tabCtrl.Controls.Add(this.tpDateRange);
            this.tabCtrl.Controls.Add(this.tpActions);
            this.tabCtrl.Controls.Add(this.tpHistory);
            this.tabCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCtrl.Location = new System.Drawing.Point(0, 0);
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.Size = new System.Drawing.Size(640, 480);
            this.tabCtrl.TabIndex = 0;
            this.tabCtrl.SelectedIndexChanged += new System.EventHandler(this.tabCtrl_SelectedIndexChanged);
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.generalCtrl);
            this.tpGeneral.Location = new System.Drawing.Point(4, 22);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneral.Size = new System.Drawing.Size(632, 454);
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = "General";
            this.tpGeneral.UseVisualStyleBackColor = true;
            // 
            // generalCtrl
            // 
            this.generalCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.generalCtrl.Location = new System.Drawing.Point(16, 16);
            this.generalCtrl.Name = "generalCtrl";
            this.generalCtrl.Size = new System.Drawing.Size(600, 312);
            this.generalCtrl.TabIndex = 0;
            this.generalCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // tpComputers
            // 
            this.tpComputers.Controls.Add(this.logsCtrl);
            this.tpComputers.Location = new System.Drawing.Point(4, 22);
            this.tpComputers.Name = "tpComputers";
            this.tpComputers.Padding = new System.Windows.Forms.Padding(3);
            this.tpComputers.Size = new System.Drawing.Size(632, 454);
            this.tpComputers.TabIndex = 12;
            this.tpComputers.Text = "Logs";
            this.tpComputers.UseVisualStyleBackColor = true;
            // 
            // logsCtrl
            // 
            this.logsCtrl.Location = new System.Drawing.Point(16, 16);
            this.logsCtrl.Name = "logsCtrl";
            this.logsCtrl.Size = new System.Drawing.Size(488, 424);
            this.logsCtrl.TabIndex = 4;
            this.logsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // tpOptions
            // 
            this.tpOptions.Controls.Add(this.optionsCtrl);
            this.tpOptions.Location = new System.Drawing.Point(4, 22);
            this.tpOptions.Name = "tpOptions";
            this.tpOptions.Size = new System.Drawing.Size(632, 454);
            this.tpOptions.TabIndex = 13;
            this.tpOptions.Text = "Options";
            this.tpOptions.UseVisualStyleBackColor = true;
            // 
            // optionsCtrl
            // 
            this.optionsCtrl.Location = new System.Drawing.Point(16, 15);
            this.optionsCtrl.Name = "optionsCtrl";
            this.optionsCtrl.Size = new System.Drawing.Size(600, 424);
            this.optionsCtrl.TabIndex = 2;
            this.optionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // tpDateRange
            // 
            this.tpDateRange.Controls.Add(this.dayTimeXCfgCtrl);
            this.tpDateRange.Controls.Add(this.lblDateTimeRange);
            this.tpDateRange.Controls.Add(this.dtRangeCtrl);
            this.tpDateRange.Location = new System.Drawing.Point(4, 22);
            this.tpDateRange.Name = "tpDateRange";
            this.tpDateRange.Size = new System.Drawing.Size(632, 454);
            this.tpDateRange.TabIndex = 15;
            this.tpDateRange.Text = "Date and Time Range";
            this.tpDateRange.UseVisualStyleBackColor = true;
            // 
            // dayTimeXCfgCtrl
            // 
            this.dayTimeXCfgCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.dayTimeXCfgCtrl.Location = new System.Drawing.Point(16, 120);
            this.dayTimeXCfgCtrl.Name = "dayTimeXCfgCtrl";
            this.dayTimeXCfgCtrl.Size = new System.Drawing.Size(400, 320);
            this.dayTimeXCfgCtrl.TabIndex = 2;
            // 
            // lblDateTimeRange
            // 
            this.lblDateTimeRange.AutoSize = true;
            this.lblDateTimeRange.Location = new System.Drawing.Point(16, 16);
            this.lblDateTimeRange.Name = "lblDateTimeRange";
            this.lblDateTimeRange.Size = new System.Drawing.Size(233, 13);
            this.lblDateTimeRange.TabIndex = 0;
            this.lblDateTimeRange.Text = "&Date and time range to include within the report:";
            // 
            // dtRangeCtrl
            // 
            this.dtRangeCtrl.Location = new System.Drawing.Point(16, 40);
            this.dtRangeCtrl.Name = "dtRangeCtrl";
            this.dtRangeCtrl.Size = new System.Drawing.Size(400, 72);
            this.dtRangeCtrl.TabIndex = 1;
            this.dtRangeCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // tpActions
            // 
            this.tpActions.Controls.Add(this.chkDropEmptyReports);
            this.tpActions.Controls.Add(this.completeActionIdsCtrl);
            this.tpActions.Controls.Add(this.picError);
            this.tpActions.Controls.Add(this.label1);
            this.tpActions.Controls.Add(this.errorActionsCtrl);
            this.tpActions.Location = new System.Drawing.Point(4, 22);
            this.tpActions.Name = "tpActions";
            this.tpActions.Padding = new System.Windows.Forms.Padding(3);
            this.tpActions.Size = new System.Drawing.Size(632, 454);
            this.tpActions.TabIndex = 7;
            this.tpActions.Text = "Actions";
            this.tpActions.UseVisualStyleBackColor = true;
            // 
            // chkDropEmptyReports
            // 
            this.chkDropEmptyReports.AutoSize = true;
            this.chkDropEmptyReports.Location = new System.Drawing.Point(16, 144);
            this.chkDropEmptyReports.Name = "chkDropEmptyReports";
            this.chkDropEmptyReports.Size = new System.Drawing.Size(115, 17);
            this.chkDropEmptyReports.TabIndex = 1;
            this.chkDropEmptyReports.Text = "&Drop empty reports";
            this.chkDropEmptyReports.UseVisualStyleBackColor = true;
            this.chkDropEmptyReports.CheckStateChanged += new System.EventHandler(this.chkDropEmptyReports_CheckStateChanged);
            // 
            // completeActionIdsCtrl
            // 
            this.completeActionIdsCtrl.Location = new System.Drawing.Point(16, 16);
            this.completeActionIdsCtrl.Name = "completeActionIdsCtrl";
            this.completeActionIdsCtrl.Size = new System.Drawing.Size(400, 120);
            this.completeActionIdsCtrl.TabIndex = 0;
            this.completeActionIdsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // picError
            // 
            this.picError.Image = global::ServerManager.Lib.Properties.Resources.error_alpha;
            this.picError.Location = new System.Drawing.Point(16, 184);
            this.picError.Name = "picError";
            this.picError.Size = new System.Drawing.Size(16, 16);
            this.picError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picError.TabIndex = 30;
            this.picError.TabStop = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(40, 184);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(240, 32);
            this.label1.TabIndex = 2;
            this.label1.Text = "Fire an error alert when the service is unable to execute this report or save the" +
                " results:";
            // 
            // errorActionsCtrl
            // 
            this.errorActionsCtrl.Location = new System.Drawing.Point(16, 216);
            this.errorActionsCtrl.Name = "errorActionsCtrl";
            this.errorActionsCtrl.Size = new System.Drawing.Size(400, 152);
            this.errorActionsCtrl.TabIndex = 3;
            this.errorActionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // tpHistory
            // 
            this.tpHistory.Controls.Add(this.reportDetailCtrl);
            this.tpHistory.Location = new System.Drawing.Point(4, 22);
            this.tpHistory.Name = "tpHistory";
            this.tpHistory.Padding = new System.Windows.Forms.Padding(3);
            this.tpHistory.Size = new System.Drawing.Size(632, 454);
            this.tpHistory.TabIndex = 10;
            this.tpHistory.Text = "History";
            this.tpHistory.UseVisualStyleBackColor = true;
            // 
            // reportDetailCtrl
            // 
            this.reportDetailCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.reportDetailCtrl.Location = new System.Drawing.Point(16, 15);
            this.reportDetailCtrl.Name = "reportDetailCtrl";
            this.reportDetailCtrl.Size = new System.Drawing.Size(600, 424);
            this.reportDetailCtrl.TabIndex = 0;
            // 
            // SyslogReportCfgCtrl
            // 
            this.Controls.Add(this.tabCtrl);
            this.Name = "SyslogReportCfgCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.tabCtrl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpComputers.ResumeLayout(false);
            this.tpOptions.ResumeLayout(false);
            this.tpDateRange.ResumeLayout(false);
            this.tpDateRange.PerformLayout();
            this.tpActions.ResumeLayout(false);
            this.tpActions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picError)).EndInit();
            this.tpHistory.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabCtrl;
        private System.Windows.Forms.TabPage tpGeneral;
        private GeneralCtrl generalCtrl;
        private System.Windows.Forms.TabPage tpActions;
        private System.Windows.Forms.PictureBox picError;
        private System.Windows.Forms.Label label1;
        private ActionsCfgCtrl errorActionsCtrl;
        private CompleteActionIdsCtrl completeActionIdsCtrl;
        private System.Windows.Forms.TabPage tpHistory;
        private ReportDetailCtrl reportDetailCtrl;
        private System.Windows.Forms.TabPage tpComputers;
        private System.Windows.Forms.TabPage tpOptions;
        private LogsCtrl logsCtrl;
        private System.Windows.Forms.Label lblDateTimeRange;
        private DateCriteriaCfgCtrl dtRangeCtrl;
        private System.Windows.Forms.TabPage tpDateRange;
        private DayTimeXCfgCtrl dayTimeXCfgCtrl;
        private System.Windows.Forms.CheckBox chkDropEmptyReports;
        private SyslogReportFilterItemCfgCtrl optionsCtrl;

        #endregion
    }
}
