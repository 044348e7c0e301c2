using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Reports.Summary
{
    /// <summary>
    /// Settings of the summary report: general, the templates summarised, which rows to hide,
    /// actions and history. The hosts are assigned beside it in ReportCfgCtrl.
    /// </summary>
    public class SummaryReportCfgCtrl : BaseReportCfgCtrl
    {
        private readonly TemplateAssignmentCtrl templateAssignmentCtrl = new TemplateAssignmentCtrl();
        private readonly CheckBox chkHideInformationItems = new CheckBox();
        private readonly CheckBox chkHideErrorItems = new CheckBox();
        private List<SummaryReportCfg> typeCfgs = new List<SummaryReportCfg>();

        public SummaryReportCfgCtrl()
        {
            AddGeneralTab();
            this.templateAssignmentCtrl.Size = new Size(600, 424);
            this.templateAssignmentCtrl.ValueChanged += new EventHandler(this.OnChildValueChanged);
            AddTab("Templates", this.templateAssignmentCtrl);
            Panel options = new Panel { Size = new Size(600, 120) };
            this.chkHideInformationItems.Text = "Hide &information items";
            this.chkHideInformationItems.AutoSize = true;
            this.chkHideInformationItems.Location = new Point(0, 0);
            this.chkHideInformationItems.CheckStateChanged += new EventHandler(this.chkHideInformationItems_CheckStateChanged);
            this.chkHideErrorItems.Text = "Hide &error items";
            this.chkHideErrorItems.AutoSize = true;
            this.chkHideErrorItems.Location = new Point(0, 24);
            this.chkHideErrorItems.CheckStateChanged += new EventHandler(this.chkHideErrorItems_CheckStateChanged);
            options.Controls.Add(this.chkHideInformationItems);
            options.Controls.Add(this.chkHideErrorItems);
            AddTab("Options", options);
            AddActionsTab();
            AddHistoryTab();
        }

        public override void Initialize(Dats dats)
        {
            base.Initialize(dats);
            this.templateAssignmentCtrl.Initialize(dats);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<ReportCfg> Values
        {
            set
            {
                base.Values = value;
                this.typeCfgs = cfgs.Where(i => i.BaseCfg is SummaryReportCfg).Select(i => (SummaryReportCfg)i.BaseCfg).ToList();
                initialized = false;
                PopulateStandardTabs();
                this.templateAssignmentCtrl.Values = this.typeCfgs;
                SetCheckBox(this.chkHideInformationItems, this.typeCfgs.Select(i => i.HideInformationItems));
                SetCheckBox(this.chkHideErrorItems, this.typeCfgs.Select(i => i.HideErrorItems));
                initialized = true;
            }
        }

        public override void ValidateConfiguration()
        {
            base.ValidateConfiguration();
            foreach (SummaryReportCfg cfg in this.typeCfgs)
            {
                cfg.ValidateConfiguration();
            }
            ValidateActions();
        }

        private void chkHideInformationItems_CheckStateChanged(object sender, EventArgs e)
        {
            if (!initialized || this.chkHideInformationItems.CheckState == CheckState.Indeterminate)
            {
                return;
            }
            foreach (SummaryReportCfg cfg in this.typeCfgs)
            {
                cfg.HideInformationItems = this.chkHideInformationItems.Checked;
            }
            OnValueChanged();
        }

        private void chkHideErrorItems_CheckStateChanged(object sender, EventArgs e)
        {
            if (!initialized || this.chkHideErrorItems.CheckState == CheckState.Indeterminate)
            {
                return;
            }
            foreach (SummaryReportCfg cfg in this.typeCfgs)
            {
                cfg.HideErrorItems = this.chkHideErrorItems.Checked;
            }
            OnValueChanged();
        }

        private void OnChildValueChanged(object sender, EventArgs e)
        {
            if (initialized)
            {
                OnValueChanged(sender, e);
            }
        }
    }
}
