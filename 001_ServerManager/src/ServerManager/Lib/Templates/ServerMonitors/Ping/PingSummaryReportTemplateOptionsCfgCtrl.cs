/*
 * Edits the ping options of summary report templates, one or several at a time. Setting Value or
 * Values keeps the PingSummaryReportTemplateOptionsCfg entries in typeCfgs and fills the controls
 * from them while initialized is false. The show-chart box writes ShowChart to every such entry
 * and enables the date range panel. The date range control receives each entry's DateCriteriaCfg,
 * and its changes are passed on through OnValueChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Reports.Summary;
using System.ComponentModel;
using ServerManager.Lib.History;
using System.Windows.Forms;

namespace ServerManager.Lib.Templates.ServerMonitors.Ping
{
	public class PingSummaryReportTemplateOptionsCfgCtrl : BaseSummaryReportTemplateOptionsCfgCtrl
	{
		/// <summary>
		/// False while the controls are being filled, so the check handler does not write values
		/// back into the templates.
		/// </summary>
		private bool initialized = false;
		private List<PingSummaryReportTemplateOptionsCfg> typeCfgs = new List<PingSummaryReportTemplateOptionsCfg>();
		private System.ComponentModel.IContainer components;
		private CheckBox chkShowChart;
		private Panel pnlDT;
		private Label lblDateTimeRange;
		private DateCriteriaCfgCtrl dtRangeCtrl;

		#region Constructor's

		public PingSummaryReportTemplateOptionsCfgCtrl()
		{
			InitializeComponent();
		}

		#endregion

		#region this[]

		/// <summary>
		/// Multi-select
		/// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<BaseSummaryReportTemplateOptionsCfg> Values
		{
			set
			{
				base.Values = value;

                // Entries of other option types are left out and are never changed here.
                typeCfgs = cfgs.Where(i => i is PingSummaryReportTemplateOptionsCfg).Select(i => i as PingSummaryReportTemplateOptionsCfg).ToList();

				initialized = false;
				PopulateControls();
				initialized = true;
			}
		}

		/// <summary>
		/// Single-select
		/// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseSummaryReportTemplateOptionsCfg Value
		{
			set
			{
				base.Value = value;

                typeCfgs = cfgs.Where(i => i is PingSummaryReportTemplateOptionsCfg).Select(i => i as PingSummaryReportTemplateOptionsCfg).ToList();

				initialized = false;
				PopulateControls();
				initialized = true;
			}
		}
		#endregion

		#region Event Handler's

		private void chkShowChart_CheckStateChanged(object sender, EventArgs e)
		{
			// Set before the initialized check, so the panel follows the box during populating as
			// well; a mixed state keeps it enabled.
			pnlDT.Enabled = (chkShowChart.CheckState != CheckState.Unchecked);

			if (!initialized)
				return;

			try
			{
				foreach (PingSummaryReportTemplateOptionsCfg cfg in typeCfgs)
				{
					// An Indeterminate state matches neither case, so each template keeps its own
					// ShowChart value.
					switch (chkShowChart.CheckState)
					{
						case CheckState.Unchecked:
							cfg.ShowChart = false;
							break;

						case CheckState.Checked:
							cfg.ShowChart = true;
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

		private void dtRangeCtrl_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				OnValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		#endregion

		#region Private Method's

		private void PopulateControls()
		{
            // The box is set from the ShowChart values of all edited templates.
            CBControl.SetCheckBox( typeCfgs.Select(i => i.ShowChart).ToList(), chkShowChart );

            IEnumerable<DateCriteriaCfg> dateCfgs = typeCfgs.Select(i => i.DateCriteriaCfg);

            // The date control gets each template's DateCriteriaCfg, in typeCfgs order.
            dtRangeCtrl.Values = dateCfgs.ToList();
		}
		#endregion

		#region Dispose

		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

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
			// PingSummaryReportTemplateOptionsCfgCtrl
			// 
			this.Controls.Add(this.pnlDT);
			this.Controls.Add(this.chkShowChart);
			this.Name = "PingSummaryReportTemplateOptionsCfgCtrl";
			this.Size = new System.Drawing.Size(372, 256);
			this.pnlDT.ResumeLayout(false);
			this.pnlDT.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
