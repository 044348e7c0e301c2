/*
 * Windows Forms editor that shows and edits the memory summary options of one or more configs at
 * once. Assigning Value or Values lets the base class fill cfgs, keeps the memory configs in
 * typeCfgs, and refreshes the controls while initialized is false. Because of that flag, change
 * events raised by the refresh do not write back into the configs. After that, each control event
 * copies the chosen setting into every config and calls OnValueChanged. Exceptions are shown in a
 * message box instead of being thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.History;
using ServerManager.Lib.Reports.Summary;

namespace ServerManager.Lib.Templates.ServerMonitors.Memory
{
	public class MemorySummaryReportTemplateOptionsCfgCtrl : BaseSummaryReportTemplateOptionsCfgCtrl
	{

        /// <summary>
        /// This is false while the controls are being filled from configs; every handler except the
        /// panel toggle returns early until it is true.
        /// </summary>
        private bool initialized = false;
		private System.ComponentModel.IContainer components;
		private ComboBox cbxSortOrder;
		private Label lblSortOrder;
		private ComboBox cbxSortBy;
		private Label lblSortBy;
		private CheckBox chkShowConsumptionRate;
		private Panel pnlHistory;
		private Label lblDateTimeRange;
		private DateCriteriaCfgCtrl dtRangeCtrl;
        /// <summary>
        /// Holds the items of cfgs that are MemorySummaryReportTemplateOptionsCfg; configs of any
        /// other type are left out.
        /// </summary>
        private List<MemorySummaryReportTemplateOptionsCfg> typeCfgs = new List<MemorySummaryReportTemplateOptionsCfg>();

		public MemorySummaryReportTemplateOptionsCfgCtrl()
		{
			InitializeComponent();
			// The combo boxes hold enum values rather than strings, so the handlers can cast
			// SelectedItem straight back to the enum. This binding runs while initialized is still
			// false, so any selection events it raises are ignored.
			cbxSortBy.DataSource = Enum.GetValues(typeof(MemorySummarySortableColumns));
			cbxSortOrder.DataSource = Enum.GetValues(typeof(SortOrders));
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override List<BaseSummaryReportTemplateOptionsCfg> Values
		{
			set
			{
				base.Values = value;

				IEnumerable<MemorySummaryReportTemplateOptionsCfg> tmpCfgs =
					from i in cfgs
                    where i is MemorySummaryReportTemplateOptionsCfg
                    select i as MemorySummaryReportTemplateOptionsCfg;
				typeCfgs = tmpCfgs.ToList();
				
				// The flag is cleared around PopulateControls so the events that refresh triggers
				// are ignored, then set again so later user edits are applied.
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

				IEnumerable<MemorySummaryReportTemplateOptionsCfg> tmpCfgs =
					from i in cfgs
                    where i is MemorySummaryReportTemplateOptionsCfg
                    select i as MemorySummaryReportTemplateOptionsCfg;
				typeCfgs = tmpCfgs.ToList();

				initialized = false;
				PopulateControls();
				initialized = true;
			}
		}
        
        private void cbxSortBy_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!initialized)
			{
				return;
			}

			try
			{
				// The sort column is applied to every item in cfgs, each cast to the memory type;
				// any exception here is caught below and shown.
				MemorySummarySortableColumns sortBy = (MemorySummarySortableColumns)cbxSortBy.SelectedItem;
				foreach (BaseSummaryReportTemplateOptionsCfg cfg in cfgs)
				{
					((MemorySummaryReportTemplateOptionsCfg)cfg).SortBy = sortBy;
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
				SortOrders sortOrder = (SortOrders)cbxSortOrder.SelectedItem;
				foreach (var cfg in cfgs)
				{
                    ((MemorySummaryReportTemplateOptionsCfg)cfg).SortOrder = sortOrder;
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
			// The panel is toggled before the initialized check, so it also follows the check box
			// state set during PopulateControls.
			pnlHistory.Enabled = (chkShowConsumptionRate.CheckState != CheckState.Unchecked);

			if (!initialized)
			{
				return;
			}

			try
			{
				foreach (MemorySummaryReportTemplateOptionsCfg cfg in typeCfgs)
				{
					// An Indeterminate state matches neither case and leaves each config's
					// ShowHistory unchanged; setting it to true also creates date criteria for
					// configs that lack them.
					switch (chkShowConsumptionRate.CheckState)
					{
						case CheckState.Unchecked: cfg.ShowHistory = false; break;
						case CheckState.Checked: cfg.ShowHistory = true; break;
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
			if (!initialized)
			{
				return;
			}

			try
			{
				// dtRangeCtrl was handed the configs' own DateCriteriaCfg objects in
				// PopulateControls; this handler writes nothing to the configs and only raises
				// OnValueChanged.
				OnValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void PopulateControls()
		{
            // Each helper receives one value per config in typeCfgs rather than a single value,
            // with the enum values converted to their names.
            CBControl.SetComboBox(typeCfgs.Select(i => i.SortBy.ToString()).ToList(), cbxSortBy);
            CBControl.SetComboBox(typeCfgs.Select(i => i.SortOrder.ToString()).ToList(), cbxSortOrder);
            CBControl.SetCheckBox(typeCfgs.Select(i => i.ShowHistory).ToList(), chkShowConsumptionRate);

			IEnumerable<DateCriteriaCfg> dtCfgs =
				from i in typeCfgs
				select i.DateCriteriaCfg;
			// The list holds the configs' own DateCriteriaCfg references, one per config and in
			// the same order, not copies.
			dtRangeCtrl.Values = dtCfgs.ToList();
		}

		protected override void Dispose(bool disposing)
		{
			// components is disposed only if it was created; the base call runs in every case.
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
            // MemorySummaryReportTemplateOptionsCfgCtrl
            // 
            this.Controls.Add(this.pnlHistory);
            this.Controls.Add(this.chkShowConsumptionRate);
            this.Controls.Add(this.cbxSortOrder);
            this.Controls.Add(this.lblSortOrder);
            this.Controls.Add(this.cbxSortBy);
            this.Controls.Add(this.lblSortBy);
            this.Name = "MemorySummaryReportTemplateOptionsCfgCtrl";
            this.Size = new System.Drawing.Size(372, 256);
            this.pnlHistory.ResumeLayout(false);
            this.pnlHistory.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
