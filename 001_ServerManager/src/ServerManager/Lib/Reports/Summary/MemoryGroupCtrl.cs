/*
 * Wraps a single memory list in a report group: Initialize fills the list and sizes its columns,
 * then sets the group's height to the base height plus the list's. Saving settings goes to the
 * list, and pointer synchronization also repaints it.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace ServerManager.Lib.Reports.Summary
{
  public class MemoryGroupCtrl : BaseGroupCtrl
  {
    private System.ComponentModel.IContainer components = null;
    private MemoryListCtrl lst;

    public MemoryGroupCtrl()
    {
      InitializeComponent();
    }

    public override void Initialize(SummaryReportCtrl owner, SummaryReportCfg cfg, List<SummaryReportItem> items)
    {
      base.Initialize(owner, cfg, items);

      lst.Initialize(cfg, items);
      lst.SetColumnWidths();

      this.Height = IdealHeight;
    }

    public override int IdealHeight { get { return base.IdealHeight + lst.IdealHeight; } }

    public override void SaveSettings()
    {
      lst.SaveSettings();
    }

    public override void SynchronizePointerObject()
    {
      base.SynchronizePointerObject();

      lst.Invalidate();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.lst = new MemoryListCtrl();
      this.SuspendLayout();
      // 
      // lst
      // 
      this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.lst.Location = new System.Drawing.Point(0, 20);
      this.lst.Name = "lst";
      this.lst.Size = new System.Drawing.Size(640, 460);
      this.lst.TabIndex = 0;
      // 
      // MemoryGroupCtrl
      // 
      this.Controls.Add(this.lst);
      this.Size = new System.Drawing.Size(640, 480);
      this.ResumeLayout(false);
    }
  }
}
