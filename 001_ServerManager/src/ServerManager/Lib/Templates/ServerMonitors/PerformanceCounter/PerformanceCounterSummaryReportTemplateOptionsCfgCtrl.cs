/*
 * Windows Forms editor for the chart options of one or more performance counter summary configs.
 * It shows a Show chart check box and a date range control inside a panel that is enabled only
 * while the box is not cleared. Setting Value or Values has the base class fill cfgs, keeps the
 * performance counter configs in typeCfgs, and refreshes the controls while initialized is false.
 * Check box changes are then copied into every config and reported through OnValueChanged, and any
 * exceptions are shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.History;
using ServerManager.Lib.Reports.Summary;

namespace ServerManager.Lib.Templates.ServerMonitors.PerformanceCounter
{
	public class PerformanceCounterSummaryReportTemplateOptionsCfgCtrl : BaseSummaryReportTemplateOptionsCfgCtrl
	{
		/// <summary>
		/// This flag stops the check box handler from writing to the configs while PopulateControls
		/// fills the controls.
		/// </summary>
		private bool initialized = false;
		private System.ComponentModel.IContainer components;
		private CheckBox chkShowChart;
		private Panel pnlDT;
		private Label lblDateTimeRange;
		private DateCriteriaCfgCtrl dtRangeCtrl;
		private List<PerformanceCounterSummaryReportTemplateOptionsCfg> typeCfgs = new List<PerformanceCounterSummaryReportTemplateOptionsCfg>();

		public PerformanceCounterSummaryReportTemplateOptionsCfgCtrl()
		{
			InitializeComponent();
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override List<BaseSummaryReportTemplateOptionsCfg> Values
		{
			set
			{
				base.Values = value;

				IEnumerable<PerformanceCounterSummaryReportTemplateOptionsCfg> tmpCfgs =
					from i in cfgs
                    where i is PerformanceCounterSummaryReportTemplateOptionsCfg
                    select i as PerformanceCounterSummaryReportTemplateOptionsCfg;
				// Only configs of the performance counter type are kept; the rest of cfgs is
				// ignored by this control.
				typeCfgs = tmpCfgs.ToList();
				
				initialized = false;
				PopulateControls();
				initialized = true;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override BaseSummaryReportTemplateOptionsCfg Value
		{
			set
			{
				base.Value = value;

				IEnumerable<PerformanceCounterSummaryReportTemplateOptionsCfg> tmpCfgs =
					from i in cfgs
                    where i is PerformanceCounterSummaryReportTemplateOptionsCfg
                    select i as PerformanceCounterSummaryReportTemplateOptionsCfg;
				typeCfgs = tmpCfgs.ToList();

				initialized = false;
				PopulateControls();
				initialized = true;
			}
		}

		private void chkShowChart_CheckStateChanged(object sender, EventArgs e)
		{
			// The panel is updated before the initialized check, so it also follows the check box
			// state set by PopulateControls.
			pnlDT.Enabled = (chkShowChart.CheckState != CheckState.Unchecked);

			if (!initialized)
			{
				return;
			}

			try
			{
				foreach (PerformanceCounterSummaryReportTemplateOptionsCfg cfg in typeCfgs)
				{
					// Indeterminate matches neither case, so each config keeps its own ShowChart
					// value.
					switch (chkShowChart.CheckState)
					{
						case CheckState.Unchecked: cfg.ShowChart = false; break;
						case CheckState.Checked: cfg.ShowChart = true; break;
					}
				}

				OnValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void dtRangeCtrl_ValueChanged(object sender, EventArgs e)
		{
			// Unlike the check box handler, this one has no initialized check, so it forwards
			// every ValueChanged from dtRangeCtrl, including any raised while PopulateControls
			// assigns its Values.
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
			// One ShowChart value per config is passed, so the helper is given the whole set of
			// configs rather than only the first one.
			CBControl.SetCheckBox(typeCfgs.Select(i =>
				{
					return i.ShowChart;
				}).ToList(),
				chkShowChart);

			IEnumerable<DateCriteriaCfg> dtCfgs =
				from i in typeCfgs
				select i.DateCriteriaCfg;
			// dtRangeCtrl receives the configs' own DateCriteriaCfg references, in the same order
			// as typeCfgs, not copies.
			dtRangeCtrl.Values = dtCfgs.ToList();
		}

		protected override void Dispose(bool disposing)
		{
			// components is disposed only if it was created; the base class is disposed in every
			// case.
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
			this.chkShowChart = new System.Windows.Forms.CheckBox();
			this.pnlDT = new System.Windows.Forms.Panel();
			this.lblDateTimeRange = new System.Windows.Forms.Label();
			this.dtRangeCtrl = new ServerManager.Lib.History.DateCriteriaCfgCtrl();
			this.pnlDT.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkShowChart
			// 
			this.chkShowChart.AutoSize = true;
			this.chkShowChart.Location = new System.Drawing.Point(0, 0);
			this.chkShowChart.Name = "chkShowChart";
			this.chkShowChart.Size = new System.Drawing.Size(80, 17);
			this.chkShowChart.TabIndex = 0;
			this.chkShowChart.Text = "Show &chart";
			this.chkShowChart.UseVisualStyleBackColor = true;
			this.chkShowChart.CheckStateChanged += new System.EventHandler(this.chkShowChart_CheckStateChanged);
			// 
			// pnlDT
			// 
			this.pnlDT.Controls.Add(this.lblDateTimeRange);
			this.pnlDT.Controls.Add(this.dtRangeCtrl);
			this.pnlDT.Enabled = false;
			this.pnlDT.Location = new System.Drawing.Point(16, 24);
			this.pnlDT.Name = "pnlDT";
			this.pnlDT.Size = new System.Drawing.Size(232, 96);
			this.pnlDT.TabIndex = 1;
			// 
			// lblDateTimeRange
			// 
			this.lblDateTimeRange.AutoSize = true;
			this.lblDateTimeRange.Location = new System.Drawing.Point(0, 0);
			this.lblDateTimeRange.Name = "lblDateTimeRange";
			this.lblDateTimeRange.Size = new System.Drawing.Size(230, 13);
			this.lblDateTimeRange.TabIndex = 0;
			this.lblDateTimeRange.Text = "&Date and time range to include within the chart:";
			// 
			// dtRangeCtrl
			// 
			this.dtRangeCtrl.Location = new System.Drawing.Point(0, 24);
			this.dtRangeCtrl.Name = "dtRangeCtrl";
			this.dtRangeCtrl.Size = new System.Drawing.Size(232, 72);
			this.dtRangeCtrl.TabIndex = 1;
			this.dtRangeCtrl.ValueChanged += new System.EventHandler(this.dtRangeCtrl_ValueChanged);
			// 
			// PerformanceCounterSummaryReportTemplateOptionsCfgCtrl
			// 
			this.Controls.Add(this.pnlDT);
			this.Controls.Add(this.chkShowChart);
			this.Name = "PerformanceCounterSummaryReportTemplateOptionsCfgCtrl";
			this.Size = new System.Drawing.Size(372, 256);
			this.pnlDT.ResumeLayout(false);
			this.pnlDT.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
