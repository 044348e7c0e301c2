/*
 * Lets the user edit the file-size options of one or more summary report template configurations
 * at once. It offers a check box for the history chart and a date/time range panel that is enabled
 * only while the box is not cleared. Setting Values or Value first hands the input to the base
 * class, then keeps the FileSizeSummaryReportTemplateOptionsCfg entries of its cfgs list and fills
 * the controls from them. While the controls are being filled, initialized is false, so the change
 * handlers neither write back nor raise OnValueChanged. After that, each user edit is reported
 * through OnValueChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.History;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize
{
    public class FileSizeSummaryReportTemplateOptionsCfgCtrl : BaseSummaryReportTemplateOptionsCfgCtrl
    {
        #region Private Member Variables

        /// <summary>
        /// False from construction until the first Value or Values assignment, and again while
        /// PopulateControls runs, so events fired by loading values are not treated as user edits.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Only the entries of the base cfgs list that are of this type; check box edits are
        /// applied to each of them, and an input with none leaves this empty.
        /// </summary>
        private List<FileSizeSummaryReportTemplateOptionsCfg> typeCfgs =
                new List<FileSizeSummaryReportTemplateOptionsCfg>();

        #endregion

        #region Public Constructors

        public FileSizeSummaryReportTemplateOptionsCfgCtrl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public override List<BaseSummaryReportTemplateOptionsCfg> Values
        {
            set
            {
                // Runs before the query below, which reads cfgs, the list held by the base class.
                base.Values = value;

                // read values into member variables
                var filtered = from i in cfgs
                               where i is FileSizeSummaryReportTemplateOptionsCfg
                               select i as FileSizeSummaryReportTemplateOptionsCfg;

                typeCfgs = filtered.ToList();

                // Reset around PopulateControls so the CheckStateChanged and ValueChanged events
                // raised by loading are ignored.
                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public override BaseSummaryReportTemplateOptionsCfg Value
        {
            set
            {
                // Same steps as the Values setter, for a single configuration.
                base.Value = value;

                // read values into member variables
                var filtered = from i in cfgs
                               where i is FileSizeSummaryReportTemplateOptionsCfg
                               select i as FileSizeSummaryReportTemplateOptionsCfg;

                typeCfgs = filtered.ToList();

                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        #endregion

        #region Private Methods

        private void chkShowConsumptionRate_CheckStateChanged(object sender, EventArgs e)
        {
            // Runs before the initialized check so the panel follows the box during loading too;
            // an indeterminate box keeps the panel enabled.
            pnlConsumptionRate.Enabled = chkShowChart.CheckState != CheckState.Unchecked;

            if (!initialized)
                return;

            try
            {
                // write values from member variables
                foreach (FileSizeSummaryReportTemplateOptionsCfg cfg in typeCfgs)
                {
                    // Indeterminate matches neither case, so each configuration keeps its own
                    // ShowChart; e.g. with two configs holding true and false, an indeterminate
                    // box leaves both as they are.
                    switch (chkShowChart.CheckState)
                    {
                        case CheckState.Checked:

                            cfg.ShowChart = true;

                            break;

                        case CheckState.Unchecked:

                            cfg.ShowChart = false;

                            break;
                    }
                }

                OnValueChanged();
            }
            catch (Exception ex)
            {
                // Errors from writing values or from OnValueChanged are shown in a message box
                // rather than escaping the event handler.
                CBMessageBox.Show(ex);
            }
        }

        private void dtRangeCtrl_ValueChanged(object sender, EventArgs e)
        {
            // Unlike the check box handler, nothing is written to typeCfgs here; only the change
            // is reported.
            if (!initialized)
                return;

            try
            {
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void PopulateControls()
        {
            // Both controls receive one value per configuration, in typeCfgs order: a ShowChart
            // flag for the box and a DateCriteriaCfg for the range control.
            CBControl.SetCheckBox(typeCfgs.Select(i => i.ShowChart).ToList(), chkShowChart);
            IEnumerable<DateCriteriaCfg> dtRanges = typeCfgs.Select(i => i.DateCriteriaCfg);
            dtRangeCtrl.Values = dtRanges.ToList();
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        private IContainer components;
        private Panel pnlConsumptionRate;
        private Label lblDateTimeRange;
        private DateCriteriaCfgCtrl dtRangeCtrl;
        private CheckBox chkShowChart;

        private void InitializeComponent()
        {
            pnlConsumptionRate = new System.Windows.Forms.Panel();
            lblDateTimeRange = new System.Windows.Forms.Label();
            dtRangeCtrl = new ServerManager.Lib.History.DateCriteriaCfgCtrl();
            chkShowChart = new System.Windows.Forms.CheckBox();
            pnlConsumptionRate.SuspendLayout();
            this.SuspendLayout();

            // 
            // pnlConsumptionRate
            // 
            pnlConsumptionRate.Controls.Add(lblDateTimeRange);
            pnlConsumptionRate.Controls.Add(dtRangeCtrl);
            pnlConsumptionRate.Enabled = false;
            pnlConsumptionRate.Location = new System.Drawing.Point(18, 24);
            pnlConsumptionRate.Name = "pnlConsumptionRate";
            pnlConsumptionRate.Size = new System.Drawing.Size(232, 88);
            pnlConsumptionRate.TabIndex = 1;
            // 
            // lblDateTimeRange
            // 
            lblDateTimeRange.AutoSize = true;
            lblDateTimeRange.Location = new System.Drawing.Point(0, 0);
            lblDateTimeRange.Name = "lblDateTimeRange";
            lblDateTimeRange.Size = new System.Drawing.Size(96, 13);
            lblDateTimeRange.TabIndex = 0;
            lblDateTimeRange.Text = "&Date/Time Range:";
            // 
            // dtRangeCtrl
            // 
            dtRangeCtrl.Location = new System.Drawing.Point(0, 16);
            dtRangeCtrl.Name = "dtRangeCtrl";
            dtRangeCtrl.Size = new System.Drawing.Size(232, 72);
            dtRangeCtrl.TabIndex = 1;
            dtRangeCtrl.ValueChanged += new System.EventHandler(this.dtRangeCtrl_ValueChanged);
            // 
            // chkShowChart
            // 
            chkShowChart.AutoSize = true;
            chkShowChart.Location = new System.Drawing.Point(2, 0);
            chkShowChart.Name = "chkShowChart";
            chkShowChart.Size = new System.Drawing.Size(121, 17);
            chkShowChart.TabIndex = 0;
            chkShowChart.Text = "Include &history chart";
            chkShowChart.UseVisualStyleBackColor = true;
            chkShowChart.CheckStateChanged += new System.EventHandler(this.chkShowConsumptionRate_CheckStateChanged);
            // 
            // FileSizeSummaryReportTemplateOptionsCfgCtrl
            // 
            this.Controls.Add(pnlConsumptionRate);
            this.Controls.Add(chkShowChart);
            this.Name = "FileSizeSummaryReportTemplateOptionsCfgCtrl";
            this.Size = new System.Drawing.Size(370, 322);
            pnlConsumptionRate.ResumeLayout(false);
            pnlConsumptionRate.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
