/*
 * Lays out a CPU report group: items in an error or below-OK state share one list at the top, and
 * every other item gets its own history chart stacked beneath it. The add helpers take a running y
 * offset and return the bottom edge of what they placed, and the group's height is then taken from
 * the lowest child.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Cpu;

namespace ServerManager.Lib.Reports.Summary
{
  public class CpuHistoryGroupCtrl : BaseGroupCtrl
  {
    /// <summary>
    /// Height in pixels of each history chart; consecutive charts sit this far apart plus an
    /// 8-pixel gap.
    /// </summary>
    private const int HISTORY_CTRL_HEIGHT = 320;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Panel pnl;

    public CpuHistoryGroupCtrl()
    {
      InitializeComponent();
    }

    public override void Initialize(SummaryReportCtrl owner, SummaryReportCfg cfg, List<SummaryReportItem> items)
    {
      base.Initialize(owner, cfg, items);

      List<SummaryReportItem> sortedItems = cfg.SortCpuSummaryReportItems(items);
      
      List<SummaryReportItem> validSortedItems = new List<SummaryReportItem>();
      List<SummaryReportItem> invalidSortedItems = new List<SummaryReportItem>();
      foreach (SummaryReportItem sortedItem in sortedItems)
      {
        // States ordered below OK, and Error itself, go to the shared error list; all other states
        // get a chart.
        MonitorStates state = sortedItem.Result.MonitorState;
        if ((state < MonitorStates.OK) || (state == MonitorStates.Error))
          invalidSortedItems.Add(sortedItem);
        else
          validSortedItems.Add(sortedItem);
      }

      int y = 0;

      if (invalidSortedItems.Count > 0)
        y = AddErrorCtrl(y, invalidSortedItems);

      // Each chart starts 8 pixels below the previous one's bottom.
      foreach (SummaryReportItem sortedItem in validSortedItems)
        y = AddHistoryCtrl(y, sortedItem) + 8;

      this.Height = IdealHeight;
   }

    private int AddErrorCtrl(int y, List<SummaryReportItem> errorResults)
    {
      GenericListCtrl ctrl = new GenericListCtrl();
      ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      ctrl.Location = new Point(0, y);
      pnl.Controls.Add(ctrl);

      ctrl.Initialize(cfg, errorResults);
      ctrl.Width = this.ClientSize.Width;
      ctrl.Height = ctrl.IdealHeight;
      return y + ctrl.Height;
    }

    private int AddHistoryCtrl(int y, SummaryReportItem sortedResult)
    {
      CpuHistoryCtrl ctrl = new CpuHistoryCtrl();
      ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      ctrl.Location = new Point(0, y);
      ctrl.Size = new Size(this.Width, HISTORY_CTRL_HEIGHT);
      pnl.Controls.Add(ctrl);

      ctrl.Initialize(cfg, sortedResult);
      return y + ctrl.Height;
    }

    /// <summary>
    /// Panel offset plus the lowest child bottom; with the panel at its designed top of 24, a
    /// 100-pixel error list and two charts, the charts end at 420 and 748, so this returns 24 + 748
    /// = 772.
    /// </summary>
    public override int IdealHeight
    {
      get
      {
        int height = 0;
        foreach (Control ctrl in pnl.Controls)
          height = Math.Max(height, ctrl.Bottom);
        return pnl.Top + height;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.pnl = new System.Windows.Forms.Panel();
      this.SuspendLayout();
      // 
      // pnl
      // 
      this.pnl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.pnl.Location = new System.Drawing.Point(0, 24);
      this.pnl.Name = "pnl";
      this.pnl.Size = new System.Drawing.Size(640, 456);
      this.pnl.TabIndex = 101;
      // 
      // CpuHistoryGroupCtrl
      // 
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.pnl);
      this.Size = new System.Drawing.Size(640, 480);
      this.ResumeLayout(false);
    }
  }
}
