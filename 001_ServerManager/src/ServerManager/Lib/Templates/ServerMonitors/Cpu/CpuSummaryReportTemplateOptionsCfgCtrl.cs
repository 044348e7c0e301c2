/*
 * A Windows Forms control that edits CPU summary report options for one or more configurations at
 * once. When Values or Value is assigned, only the CpuSummaryReportTemplateOptionsCfg entries are
 * kept in typeCfgs, and the controls are filled from them while initialized is false. This
 * prevents the change events raised during filling from writing anything back. After that, each
 * user edit is copied into every cfg in typeCfgs and then OnValueChanged is raised. Any exception
 * is shown through CBMessageBox.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;


using ServerManager.Lib.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Actions.Email;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.History;
using ServerManager.Lib.Formatting;

namespace ServerManager.Lib.Templates.ServerMonitors.Cpu
{
    public class CpuSummaryReportTemplateOptionsCfgCtrl : BaseSummaryReportTemplateOptionsCfgCtrl
    {
        #region Constructors and Destructors
        public CpuSummaryReportTemplateOptionsCfgCtrl() : base()
        {
            InitializeComponent();

            // Both combo boxes list every value of their enum, so each handler casts SelectedItem
            // directly back to that enum.
            cbxSortBy.DataSource = Enum.GetValues(typeof(CpuSummarySortableColumns));
            cbxSortOrder.DataSource = Enum.GetValues(typeof(SortOrders));
        }

        #endregion Constructors and Destructors

        #region Event Handling Methods
        /// <summary>
        /// Copies the chosen sort column into every selected cfg. It does nothing while the
        /// controls are being populated.
        /// </summary>
        private void cbxSortBy_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                // Update all cfgs
                CpuSummarySortableColumns val = (CpuSummarySortableColumns)cbxSortBy.SelectedItem;
                foreach (CpuSummaryReportTemplateOptionsCfg typeCfg in typeCfgs)
                {
                    typeCfg.SortBy = val;
                }

                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        private void cbxSortOrder_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                // Update all cfgs
                SortOrders val = (SortOrders)cbxSortOrder.SelectedItem;
                foreach (CpuSummaryReportTemplateOptionsCfg typeCfg in typeCfgs)
                {
                    typeCfg.SortOrder = val;
                }

                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void chkShowHistory_CheckStateChanged(object sender, EventArgs e)
        {
            // The panel state is updated before the initialized check so that it follows the
            // checkbox during population as well. An Indeterminate state also leaves the panel
            // enabled.
            pnlHistory.Enabled = (chkShowConsumptionRate.CheckState != System.Windows.Forms.CheckState.Unchecked);

            if (!initialized)
            {
                return;
            }

            try
            {
                // Update all cfgs
                bool val;

                foreach (CpuSummaryReportTemplateOptionsCfg typeCfg in typeCfgs)
                {
                    // An Indeterminate check state matches neither case, so every cfg keeps its
                    // own ShowHistory value.
                    switch (chkShowConsumptionRate.CheckState)
                    {
                        case System.Windows.Forms.CheckState.Unchecked:
                            val = false;
                            typeCfg.ShowHistory = val;
                            break;
                        case System.Windows.Forms.CheckState.Checked:
                            val = true;
                            typeCfg.ShowHistory = val;
                            break;
                    }
                }

                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one copies no value into typeCfgs; it only raises
        /// OnValueChanged.
        /// </summary>
        private void dtRangeCtrl_ValueChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        #endregion Event Handling Methods

        #region Methods

        /// <summary>
        /// Each CBControl call receives one value per cfg, in typeCfgs order. dtRangeCtrl receives
        /// the cfgs' own DateCriteriaCfg references, because Select and ToList copy references, not
        /// objects.
        /// </summary>
        private void PopulateControls()
        {
            CBControl.SetComboBox(typeCfgs.Select(i => i.SortBy.ToString()).ToList(), cbxSortBy);
            CBControl.SetComboBox(typeCfgs.Select(i => i.SortOrder.ToString()).ToList(), cbxSortOrder);
            CBControl.SetCheckBox(typeCfgs.Select(i => i.ShowHistory).ToList(), chkShowConsumptionRate);

            var dates = typeCfgs.Select(i=>i.DateCriteriaCfg);
            dtRangeCtrl.Values = dates.ToList();
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// After the base setter runs, cfgs is filtered down to the CPU options. Any other option
        /// types are left out of typeCfgs and are never edited here.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<BaseSummaryReportTemplateOptionsCfg> Values
        {
            set
            {
                base.Values = value;
                var typecfgs = cfgs.Where(i=>(i is CpuSummaryReportTemplateOptionsCfg)).Select(i=>(i as CpuSummaryReportTemplateOptionsCfg));
                this.typeCfgs = typecfgs.ToList();

                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        /// <summary>
        /// Does the same as the Values setter, but for a single cfg. The filtering still goes
        /// through cfgs as it stands after the base setter.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseSummaryReportTemplateOptionsCfg Value
        {
            set
            {
                base.Value = value;
                var typecfgs = cfgs.Where(i => (i is CpuSummaryReportTemplateOptionsCfg)).Select(i => (i as CpuSummaryReportTemplateOptionsCfg));
                this.typeCfgs = typecfgs.ToList();

                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }
        /// <summary>
        /// Starts as an empty list, so a handler that runs before any assignment loops over
        /// nothing.
        /// </summary>
        private List<CpuSummaryReportTemplateOptionsCfg> typeCfgs = new List<CpuSummaryReportTemplateOptionsCfg>();

        #endregion Properties

        #region Fields

        /// <summary>
        /// Stays false until Values or Value is first set. This means the events fired by
        /// InitializeComponent and by the DataSource assignments are ignored.
        /// </summary>
        private bool initialized;

        #endregion Fields

        #region Code to make
        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer components container when one exists, then lets the base
            // control dispose itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbxSortOrder = new System.Windows.Forms.ComboBox();
            this.lblSortOrder = new System.Windows.Forms.Label();
            this.cbxSortBy = new System.Windows.Forms.ComboBox();
            this.lblSortBy = new System.Windows.Forms.Label();
            this.chkShowConsumptionRate = new System.Windows.Forms.CheckBox();
            this.pnlHistory = new System.Windows.Forms.Panel();
            this.lblDateTimeRange = new System.Windows.Forms.Label();
            this.dtRangeCtrl = new ServerManager.Lib.History.DateCriteriaCfgCtrl();
            this.pnlHistory.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbxSortOrder
            // 
            this.cbxSortOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSortOrder.FormattingEnabled = true;
            this.cbxSortOrder.Location = new System.Drawing.Point(64, 32);
            this.cbxSortOrder.Name = "cbxSortOrder";
            this.cbxSortOrder.Size = new System.Drawing.Size(152, 21);
            this.cbxSortOrder.TabIndex = 3;
            this.cbxSortOrder.SelectedIndexChanged += new System.EventHandler(this.cbxSortOrder_SelectedIndexChanged);
            // 
            // lblSortOrder
            // 
            this.lblSortOrder.AutoSize = true;
            this.lblSortOrder.Location = new System.Drawing.Point(0, 35);
            this.lblSortOrder.Name = "lblSortOrder";
            this.lblSortOrder.Size = new System.Drawing.Size(56, 13);
            this.lblSortOrder.TabIndex = 2;
            this.lblSortOrder.Text = "Sort order:";
            // 
            // cbxSortBy
            // 
            this.cbxSortBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSortBy.FormattingEnabled = true;
            this.cbxSortBy.Location = new System.Drawing.Point(64, 0);
            this.cbxSortBy.Name = "cbxSortBy";
            this.cbxSortBy.Size = new System.Drawing.Size(152, 21);
            this.cbxSortBy.TabIndex = 1;
            this.cbxSortBy.SelectedIndexChanged += new System.EventHandler(this.cbxSortBy_SelectedIndexChanged);
            // 
            // lblSortBy
            // 
            this.lblSortBy.AutoSize = true;
            this.lblSortBy.Location = new System.Drawing.Point(0, 3);
            this.lblSortBy.Name = "lblSortBy";
            this.lblSortBy.Size = new System.Drawing.Size(43, 13);
            this.lblSortBy.TabIndex = 0;
            this.lblSortBy.Text = "Sort by:";
            // 
            // chkShowConsumptionRate
            // 
            this.chkShowConsumptionRate.AutoSize = true;
            this.chkShowConsumptionRate.Location = new System.Drawing.Point(0, 64);
            this.chkShowConsumptionRate.Name = "chkShowConsumptionRate";
            this.chkShowConsumptionRate.Size = new System.Drawing.Size(121, 17);
            this.chkShowConsumptionRate.TabIndex = 4;
            this.chkShowConsumptionRate.Text = "Include history chart";
            this.chkShowConsumptionRate.UseVisualStyleBackColor = true;
            this.chkShowConsumptionRate.CheckStateChanged += new System.EventHandler(this.chkShowHistory_CheckStateChanged);
            // 
            // pnlHistory
            // 
            this.pnlHistory.Controls.Add(this.lblDateTimeRange);
            this.pnlHistory.Controls.Add(this.dtRangeCtrl);
            this.pnlHistory.Enabled = false;
            this.pnlHistory.Location = new System.Drawing.Point(16, 88);
            this.pnlHistory.Name = "pnlHistory";
            this.pnlHistory.Size = new System.Drawing.Size(232, 88);
            this.pnlHistory.TabIndex = 9;
            // 
            // lblDateTimeRange
            // 
            this.lblDateTimeRange.AutoSize = true;
            this.lblDateTimeRange.Location = new System.Drawing.Point(0, 0);
            this.lblDateTimeRange.Name = "lblDateTimeRange";
            this.lblDateTimeRange.Size = new System.Drawing.Size(91, 13);
            this.lblDateTimeRange.TabIndex = 3;
            this.lblDateTimeRange.Text = "Date/Time range:";
            // 
            // dtRangeCtrl
            // 
            this.dtRangeCtrl.Location = new System.Drawing.Point(0, 16);
            this.dtRangeCtrl.Name = "dtRangeCtrl";
            this.dtRangeCtrl.Size = new System.Drawing.Size(232, 72);
            this.dtRangeCtrl.TabIndex = 4;
            this.dtRangeCtrl.ValueChanged += new System.EventHandler(this.dtRangeCtrl_ValueChanged);
            // 
            // CpuSummaryReportTemplateOptionsCfgCtrl
            // 
            this.Controls.Add(this.pnlHistory);
            this.Controls.Add(this.chkShowConsumptionRate);
            this.Controls.Add(this.cbxSortOrder);
            this.Controls.Add(this.lblSortOrder);
            this.Controls.Add(this.cbxSortBy);
            this.Controls.Add(this.lblSortBy);
            this.Name = "CpuSummaryReportTemplateOptionsCfgCtrl";
            this.Size = new System.Drawing.Size(372, 256);
            this.pnlHistory.ResumeLayout(false);
            this.pnlHistory.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion Windows Form Designer generated code
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox cbxSortOrder;
        private System.Windows.Forms.Label lblSortOrder;
        private System.Windows.Forms.ComboBox cbxSortBy;
        private System.Windows.Forms.Label lblSortBy;
        private System.Windows.Forms.CheckBox chkShowConsumptionRate;
        private System.Windows.Forms.Panel pnlHistory;
        private System.Windows.Forms.Label lblDateTimeRange;
        /// <summary>
        /// Placed inside pnlHistory, so it is disabled together with that panel whenever the
        /// history checkbox is unchecked.
        /// </summary>
        private DateCriteriaCfgCtrl dtRangeCtrl;
        #endregion Code to make
    }
}
