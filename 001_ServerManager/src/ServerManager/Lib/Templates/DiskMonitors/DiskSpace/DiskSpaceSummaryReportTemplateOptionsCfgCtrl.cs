/*
 * A WinForms editor for the disk-space summary options of one or many report templates at once.
 * Assigning Values or Value hands the configs to the base class, keeps those of this type in
 * typeCfgs, and refills the controls. The initialized flag is off during that refill so that the
 * control events it fires do not write back. Once initialized, each handler copies the chosen
 * setting onto every config in cfgs and raises OnValueChanged, showing any exception through
 * CBMessageBox.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.History;

namespace ServerManager.Lib.Templates.DiskMonitors.DiskSpace
{
  public class DiskSpaceSummaryReportTemplateOptionsCfgCtrl : BaseSummaryReportTemplateOptionsCfgCtrl
  {
    #region Fields

    /// <summary>
    /// While false, the change handlers return at once, so filling the controls from code neither
    /// alters the configs nor raises ValueChanged.
    /// </summary>
    private bool initialized = false;
    private IContainer components;
    private ComboBox cbxSortOrder;
    private Label lblSortOrder;
    private ComboBox cbxSortBy;
    private Label lblSortBy;
    private CheckBox chkShowConsumptionRate;
    private Panel pnlConsumptionRate;
    private Label lblDateTimeRange;
    private DateCriteriaCfgCtrl dtRangeCtrl;

    /// <summary>
    /// This is the subset of the base cfgs that are DiskSpaceSummaryReportTemplateOptionsCfg,
    /// rebuilt on each Values or Value assignment.
    /// </summary>
    private List<DiskSpaceSummaryReportTemplateOptionsCfg> typeCfgs = new List<DiskSpaceSummaryReportTemplateOptionsCfg>();

    #endregion

    #region Constructors

    public DiskSpaceSummaryReportTemplateOptionsCfgCtrl()
    {
      InitializeComponent();
      // The combo boxes are bound to the enum values, so SelectedItem can be cast straight back to
      // the enum in the handlers.
      this.cbxSortBy.DataSource = Enum.GetValues(typeof(DiskSummarySortableColumns));
      this.cbxSortOrder.DataSource = Enum.GetValues(typeof(SortOrders));
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override List<BaseSummaryReportTemplateOptionsCfg> Values
    {
      set
      {
        // The base setter runs first so that cfgs holds the new list before it is filtered. The
        // controls are then populated with initialized off.
        base.Values = value;
        var configs =
          (from i in cfgs where i is DiskSpaceSummaryReportTemplateOptionsCfg select i as DiskSpaceSummaryReportTemplateOptionsCfg);
        typeCfgs = configs.ToList();
        this.initialized = false;
        this.PopulateControls();
        this.initialized = true;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override BaseSummaryReportTemplateOptionsCfg Value
    {
      set
      {
        // This follows the same order as the Values setter, so a single config goes through the
        // same filter and refill path.
        base.Value = value;
        var configs =
          (from i in cfgs where i is DiskSpaceSummaryReportTemplateOptionsCfg select i as DiskSpaceSummaryReportTemplateOptionsCfg);
        typeCfgs = configs.ToList();
        this.initialized = false;
        this.PopulateControls();
        this.initialized = true;
      }
    }

    #endregion

    #region Methods

    #region Control Events

    private void cbxSortBy_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!this.initialized)
      {
        return;
      }

      try
      {
        DiskSummarySortableColumns sortBy = (DiskSummarySortableColumns)this.cbxSortBy.SelectedItem;
        // Every config gets the selection, but the SortBy setter marks as dirty only the configs
        // whose value actually differs.
        foreach (DiskSpaceSummaryReportTemplateOptionsCfg cfg in this.cfgs)
        {
          cfg.SortBy = sortBy;
        }
        this.OnValueChanged();
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    private void cbxSortOrder_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!this.initialized)
      {
        return;
      }

      try
      {
        SortOrders sortOrder = (SortOrders)this.cbxSortOrder.SelectedItem;
        foreach (DiskSpaceSummaryReportTemplateOptionsCfg cfg in this.cfgs)
        {
          cfg.SortOrder = sortOrder;
        }
        this.OnValueChanged();
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    private void chkShowConsumptionRate_CheckStateChanged(object sender, EventArgs e)
    {
      // The panel's Enabled state is updated before the initialized check, so it follows the
      // checkbox during population too. Indeterminate counts as enabled.
      this.pnlConsumptionRate.Enabled = (this.chkShowConsumptionRate.CheckState != CheckState.Unchecked);

      if (!this.initialized)
      {
        return;
      }

      try
      {
        foreach (DiskSpaceSummaryReportTemplateOptionsCfg cfg in this.cfgs)
        {
          // Indeterminate matches neither case, so a mixed state leaves each config's flag as it
          // was.
          switch (this.chkShowConsumptionRate.CheckState)
          {
            case CheckState.Unchecked:
              cfg.ShowConsumptionRate = false;
              break;
            case CheckState.Checked:
              cfg.ShowConsumptionRate = true;
              break;
          }
        }
        this.OnValueChanged();
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    /// <summary>
    /// Nothing is assigned to a config here. The change is only passed on as this control's
    /// ValueChanged.
    /// </summary>
    private void dtRangeCtrl_ValueChanged(object sender, EventArgs e)
    {
      if (!this.initialized)
      {
        return;
      }

      try
      {
        this.OnValueChanged();
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    #endregion

    #region Private Worker Methods

    private void PopulateControls()
    {
      // Each helper receives one entry per config in typeCfgs, in list order, with the sort enums
      // passed as their string names.
      CBControl.SetComboBox((from i in typeCfgs select i.SortBy.ToString()).ToList(), this.cbxSortBy);
      CBControl.SetComboBox((from i in typeCfgs select i.SortOrder.ToString()).ToList(), this.cbxSortOrder);

      CBControl.SetCheckBox((from i in typeCfgs select i.ShowConsumptionRate).ToList(), this.chkShowConsumptionRate);
      IEnumerable<DateCriteriaCfg> dcriteria = from i in typeCfgs select i.DateCriteriaCfg;
      // The list holds the configs' own DateCriteriaCfg references rather than new objects.
      this.dtRangeCtrl.Values = dcriteria.ToList();
    }

    #endregion

    #endregion

    #region Component Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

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
      this.pnlConsumptionRate = new System.Windows.Forms.Panel();
      this.dtRangeCtrl = new ServerManager.Lib.History.DateCriteriaCfgCtrl();
      this.lblDateTimeRange = new System.Windows.Forms.Label();
      this.pnlConsumptionRate.SuspendLayout();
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
      this.lblSortOrder.Text = "Sort &order:";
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
      this.lblSortBy.Text = "Sort &by:";
      // 
      // chkShowConsumptionRate
      // 
      this.chkShowConsumptionRate.AutoSize = true;
      this.chkShowConsumptionRate.Location = new System.Drawing.Point(0, 64);
      this.chkShowConsumptionRate.Name = "chkShowConsumptionRate";
      this.chkShowConsumptionRate.Size = new System.Drawing.Size(366, 17);
      this.chkShowConsumptionRate.TabIndex = 4;
      this.chkShowConsumptionRate.Text = "Include &consumption rate chart, statistics and estimate # of days until full";
      this.chkShowConsumptionRate.UseVisualStyleBackColor = true;
      this.chkShowConsumptionRate.CheckStateChanged += new System.EventHandler(this.chkShowConsumptionRate_CheckStateChanged);
      // 
      // pnlConsumptionRate
      // 
      this.pnlConsumptionRate.Controls.Add(this.lblDateTimeRange);
      this.pnlConsumptionRate.Controls.Add(this.dtRangeCtrl);
      this.pnlConsumptionRate.Enabled = false;
      this.pnlConsumptionRate.Location = new System.Drawing.Point(16, 88);
      this.pnlConsumptionRate.Name = "pnlConsumptionRate";
      this.pnlConsumptionRate.Size = new System.Drawing.Size(232, 88);
      this.pnlConsumptionRate.TabIndex = 9;
      // 
      // dtRangeCtrl
      // 
      this.dtRangeCtrl.Location = new System.Drawing.Point(0, 16);
      this.dtRangeCtrl.Name = "dtRangeCtrl";
      this.dtRangeCtrl.Size = new System.Drawing.Size(232, 72);
      this.dtRangeCtrl.TabIndex = 4;
      this.dtRangeCtrl.ValueChanged += this.dtRangeCtrl_ValueChanged;
      // 
      // lblDateTimeRange
      // 
      this.lblDateTimeRange.AutoSize = true;
      this.lblDateTimeRange.Location = new System.Drawing.Point(0, 0);
      this.lblDateTimeRange.Name = "lblDateTimeRange";
      this.lblDateTimeRange.Size = new System.Drawing.Size(96, 13);
      this.lblDateTimeRange.TabIndex = 3;
      this.lblDateTimeRange.Text = "&Date/Time Range:";
      // 
      // DiskSpaceSummaryReportTemplateOptionsCfgCtrl
      // 
      this.Controls.Add(this.pnlConsumptionRate);
      this.Controls.Add(this.chkShowConsumptionRate);
      this.Controls.Add(this.cbxSortOrder);
      this.Controls.Add(this.lblSortOrder);
      this.Controls.Add(this.cbxSortBy);
      this.Controls.Add(this.lblSortBy);
      this.Name = "DiskSpaceSummaryReportTemplateOptionsCfgCtrl";
      this.Size = new System.Drawing.Size(372, 256);
      this.pnlConsumptionRate.ResumeLayout(false);
      this.pnlConsumptionRate.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
