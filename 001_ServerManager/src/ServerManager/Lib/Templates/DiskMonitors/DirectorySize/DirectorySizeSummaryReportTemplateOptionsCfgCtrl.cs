/*
 * Edits directory-size summary report options for one or more configuration objects at once,
 * through a sub-directories check box, sort column and sort order lists, and a consumption-rate
 * check box that enables a date range panel. Assigning Values or Value hands the list to the base
 * class, keeps the entries of this options type in typeCfgs, and fills the controls from them
 * while initialized is false. After that, each handler writes the chosen setting to the
 * configurations and raises OnValueChanged. Each handler returns before writing while initialized
 * is false, so filling the controls never writes back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.History;

namespace ServerManager.Lib.Templates.DiskMonitors.DirectorySize
{
	/// <summary>
	/// Works through the cfgs list and the OnValueChanged method inherited from the base options
	/// control.
	/// </summary>
	public class DirectorySizeSummaryReportTemplateOptionsCfgCtrl : BaseSummaryReportTemplateOptionsCfgCtrl
	{
		/// <summary>
		/// False while the controls are being filled from the configs, so that changes made in code
		/// are not written back or reported as user edits.
		/// </summary>
		private bool initialized = false;

		private System.ComponentModel.IContainer components;
		private CheckBox chkShowSubDirectories;
		private ComboBox cbxSortOrder;
		private Label lblSortOrder;
		private ComboBox cbxSortBy;
		private Label lblSortBy;
		private Panel pnlConsumptionRate;
		private Label lblDateTimeRange;
		private DateCriteriaCfgCtrl dtRangeCtrl;
    private CheckBox chkShowConsumptionRate;

    /// <summary>
    /// Holds only the base entries that are this options type, for example two of three configs
    /// when the third is of another type.
    /// </summary>
    private List<DirectorySizeSummaryReportTemplateOptionsCfg> typeCfgs = new List<DirectorySizeSummaryReportTemplateOptionsCfg>();
    
		public DirectorySizeSummaryReportTemplateOptionsCfgCtrl()
		{
			InitializeComponent();

			// The lists hold the enum values themselves, so the handlers can cast SelectedItem
			// straight back to the enum. Any SelectedIndexChanged raised here is ignored because
			// initialized is still false.
			cbxSortBy.DataSource = Enum.GetValues(typeof(DirectorySummarySortableColumns));
			cbxSortOrder.DataSource = Enum.GetValues(typeof(SortOrders));
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override List<BaseSummaryReportTemplateOptionsCfg> Values
		{
			set
			{
				base.Values = value;

        typeCfgs = cfgs.Where(i => i is DirectorySizeSummaryReportTemplateOptionsCfg).Select(i => i as DirectorySizeSummaryReportTemplateOptionsCfg).ToList();

        // Cleared for the duration of PopulateControls so the change events it triggers return
        // early instead of writing to the configs.
        initialized = false;
        PopulateControls();
        initialized = true;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override BaseSummaryReportTemplateOptionsCfg Value
		{
			set
			{
				base.Value = value;

        typeCfgs = cfgs.Where(i => i is DirectorySizeSummaryReportTemplateOptionsCfg).Select(i => i as DirectorySizeSummaryReportTemplateOptionsCfg).ToList();

        initialized = false;
        PopulateControls();
        initialized = true;
			}
		}

		private void chkShowSubDirectories_CheckStateChanged(object sender, EventArgs e)
		{
			if (!initialized)
				return;

			try
			{
				// Indeterminate matches neither case, so each config keeps its own setting, though
				// ValueChanged is still raised.
				switch (chkShowSubDirectories.CheckState)
				{
					case CheckState.Unchecked:
            foreach (BaseSummaryReportTemplateOptionsCfg cfg in cfgs)
            {
              ((DirectorySizeSummaryReportTemplateOptionsCfg)cfg).ShowSubDirectories = false;
            }
						break;
					case CheckState.Checked:
            foreach (BaseSummaryReportTemplateOptionsCfg cfg in cfgs)
            {
              ((DirectorySizeSummaryReportTemplateOptionsCfg)cfg).ShowSubDirectories = true;
            }
						break;
				}

				OnValueChanged();
			}
			catch (Exception ex)
			{
				// Errors from a handler are shown in a message box instead of being thrown back
				// into the event loop.
				CBMessageBox.Show(ex);
			}
		}

		private void cbxSortBy_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!initialized)
				return;

			try
			{
				// SelectedItem is the boxed enum value supplied by the DataSource, so a direct
				// cast is enough.
				DirectorySummarySortableColumns sortBy = (DirectorySummarySortableColumns)cbxSortBy.SelectedItem;

        foreach (BaseSummaryReportTemplateOptionsCfg cfg in cfgs)
        {
          ((DirectorySizeSummaryReportTemplateOptionsCfg)cfg).SortBy = sortBy;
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
				return;

			try
			{
				SortOrders sortOrder = (SortOrders)cbxSortOrder.SelectedItem;

        foreach (BaseSummaryReportTemplateOptionsCfg cfg in cfgs)
        {
          ((DirectorySizeSummaryReportTemplateOptionsCfg)cfg).SortOrder = sortOrder;
        }

        OnValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
      }
		}

		private void chkShowConsumptionRate_CheckStateChanged(object sender, EventArgs e)
		{
      // Set before the initialized check so that filling the check box also enables or disables
      // the date range panel to match.
      pnlConsumptionRate.Enabled = (chkShowConsumptionRate.CheckState != CheckState.Unchecked);

      if (!initialized)
        return;

			try
			{
        // Iterates typeCfgs, the entries of this options type only.
        foreach (DirectorySizeSummaryReportTemplateOptionsCfg cfg in typeCfgs)
        {
          switch (chkShowConsumptionRate.CheckState)
          {
            case CheckState.Unchecked:
              cfg.ShowConsumptionRate = false;
              break;
            case CheckState.Checked:
              cfg.ShowConsumptionRate = true;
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
			if (!initialized)
				return;

			try
			{
				// The date range control's edits are only reported upward; nothing is copied into
				// the configs here.
				OnValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void PopulateControls()
		{
      // Each setter is given that one setting's value from every config in typeCfgs, in list
      // order; the sort settings go in as enum names.
      CBControl.SetCheckBox(typeCfgs.Select(i => i.ShowSubDirectories).ToList(), chkShowSubDirectories);
      CBControl.SetComboBox(typeCfgs.Select(i => i.SortBy.ToString()).ToList(), cbxSortBy);
			CBControl.SetComboBox(typeCfgs.Select(i => i.SortOrder.ToString()).ToList(), cbxSortOrder);
			CBControl.SetCheckBox(typeCfgs.Select(i => i.ShowConsumptionRate).ToList(), chkShowConsumptionRate);

      System.Collections.Generic.IEnumerable<DateCriteriaCfg> DateCriteriaCfgs = typeCfgs.Select(i => i.DateCriteriaCfg);
      dtRangeCtrl.Values = DateCriteriaCfgs.ToList();
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
		{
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
      this.chkShowSubDirectories = new System.Windows.Forms.CheckBox();
      this.cbxSortOrder = new System.Windows.Forms.ComboBox();
      this.lblSortOrder = new System.Windows.Forms.Label();
      this.cbxSortBy = new System.Windows.Forms.ComboBox();
      this.lblSortBy = new System.Windows.Forms.Label();
      this.pnlConsumptionRate = new System.Windows.Forms.Panel();
      this.lblDateTimeRange = new System.Windows.Forms.Label();
      this.dtRangeCtrl = new ServerManager.Lib.History.DateCriteriaCfgCtrl();
      this.chkShowConsumptionRate = new System.Windows.Forms.CheckBox();
      this.pnlConsumptionRate.SuspendLayout();
      this.SuspendLayout();
      // 
      // chkShowSubDirectories
      // 
      this.chkShowSubDirectories.AutoSize = true;
      this.chkShowSubDirectories.Location = new System.Drawing.Point(0, 0);
      this.chkShowSubDirectories.Name = "chkShowSubDirectories";
      this.chkShowSubDirectories.Size = new System.Drawing.Size(346, 17);
      this.chkShowSubDirectories.TabIndex = 0;
      this.chkShowSubDirectories.Text = "Show first level &sub-directory information (requires monitor execution)";
      this.chkShowSubDirectories.UseVisualStyleBackColor = true;
      this.chkShowSubDirectories.CheckStateChanged += new System.EventHandler(this.chkShowSubDirectories_CheckStateChanged);
      // 
      // cbxSortOrder
      // 
      this.cbxSortOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxSortOrder.FormattingEnabled = true;
      this.cbxSortOrder.Location = new System.Drawing.Point(64, 61);
      this.cbxSortOrder.Name = "cbxSortOrder";
      this.cbxSortOrder.Size = new System.Drawing.Size(152, 21);
      this.cbxSortOrder.TabIndex = 4;
      this.cbxSortOrder.SelectedIndexChanged += new System.EventHandler(this.cbxSortOrder_SelectedIndexChanged);
      // 
      // lblSortOrder
      // 
      this.lblSortOrder.AutoSize = true;
      this.lblSortOrder.Location = new System.Drawing.Point(0, 64);
      this.lblSortOrder.Name = "lblSortOrder";
      this.lblSortOrder.Size = new System.Drawing.Size(56, 13);
      this.lblSortOrder.TabIndex = 3;
      this.lblSortOrder.Text = "Sort &order:";
      // 
      // cbxSortBy
      // 
      this.cbxSortBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxSortBy.FormattingEnabled = true;
      this.cbxSortBy.Location = new System.Drawing.Point(64, 29);
      this.cbxSortBy.Name = "cbxSortBy";
      this.cbxSortBy.Size = new System.Drawing.Size(152, 21);
      this.cbxSortBy.TabIndex = 2;
      this.cbxSortBy.SelectedIndexChanged += new System.EventHandler(this.cbxSortBy_SelectedIndexChanged);
      // 
      // lblSortBy
      // 
      this.lblSortBy.AutoSize = true;
      this.lblSortBy.Location = new System.Drawing.Point(0, 32);
      this.lblSortBy.Name = "lblSortBy";
      this.lblSortBy.Size = new System.Drawing.Size(43, 13);
      this.lblSortBy.TabIndex = 1;
      this.lblSortBy.Text = "Sort &by:";
      // 
      // pnlConsumptionRate
      // 
      this.pnlConsumptionRate.Controls.Add(this.lblDateTimeRange);
      this.pnlConsumptionRate.Controls.Add(this.dtRangeCtrl);
      this.pnlConsumptionRate.Enabled = false;
      this.pnlConsumptionRate.Location = new System.Drawing.Point(18, 120);
      this.pnlConsumptionRate.Name = "pnlConsumptionRate";
      this.pnlConsumptionRate.Size = new System.Drawing.Size(232, 88);
      this.pnlConsumptionRate.TabIndex = 6;
      // 
      // lblDateTimeRange
      // 
      this.lblDateTimeRange.AutoSize = true;
      this.lblDateTimeRange.Location = new System.Drawing.Point(0, 0);
      this.lblDateTimeRange.Name = "lblDateTimeRange";
      this.lblDateTimeRange.Size = new System.Drawing.Size(96, 13);
      this.lblDateTimeRange.TabIndex = 0;
      this.lblDateTimeRange.Text = "&Date/Time Range:";
      // 
      // dtRangeCtrl
      // 
      this.dtRangeCtrl.Location = new System.Drawing.Point(0, 16);
      this.dtRangeCtrl.Name = "dtRangeCtrl";
      this.dtRangeCtrl.Size = new System.Drawing.Size(232, 72);
      this.dtRangeCtrl.TabIndex = 1;
      this.dtRangeCtrl.ValueChanged += new System.EventHandler(this.dtRangeCtrl_ValueChanged);
      // 
      // chkShowConsumptionRate
      // 
      this.chkShowConsumptionRate.AutoSize = true;
      this.chkShowConsumptionRate.Location = new System.Drawing.Point(2, 96);
      this.chkShowConsumptionRate.Name = "chkShowConsumptionRate";
      this.chkShowConsumptionRate.Size = new System.Drawing.Size(236, 17);
      this.chkShowConsumptionRate.TabIndex = 5;
      this.chkShowConsumptionRate.Text = "Include &consumption rate chart and statistics";
      this.chkShowConsumptionRate.UseVisualStyleBackColor = true;
      this.chkShowConsumptionRate.CheckStateChanged += new System.EventHandler(this.chkShowConsumptionRate_CheckStateChanged);
      // 
      // DirectorySizeSummaryReportTemplateOptionsCfgCtrl
      // 
      this.Controls.Add(this.pnlConsumptionRate);
      this.Controls.Add(this.chkShowConsumptionRate);
      this.Controls.Add(this.cbxSortOrder);
      this.Controls.Add(this.lblSortOrder);
      this.Controls.Add(this.cbxSortBy);
      this.Controls.Add(this.lblSortBy);
      this.Controls.Add(this.chkShowSubDirectories);
      this.Name = "DirectorySizeSummaryReportTemplateOptionsCfgCtrl";
      this.Size = new System.Drawing.Size(370, 322);
      this.pnlConsumptionRate.ResumeLayout(false);
      this.pnlConsumptionRate.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
