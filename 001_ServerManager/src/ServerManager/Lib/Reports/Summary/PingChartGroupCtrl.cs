using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Dock;
using ZedGraph;

using ServerManager.Lib.Forms;
using ServerManager.Lib.History;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Ping;
using ServerManager.Lib.Templates.ServerMonitors.Ping;

namespace ServerManager.Lib.Reports.Summary {
  /// <summary>
  /// Failed ping items share one list at the top, and every other item gets its own chart below it,
  /// all stacked inside pnl.
  /// </summary>
  public class PingChartGroupCtrl : BaseGroupCtrl {
    #region Protected attributes
    private System.ComponentModel.IContainer components = null;
    private Panel pnl;
    #endregion


    #region Constructor
    /// <summary>
    /// Initializes a new instance
    /// of the <see cref="PingChartGroupCtrl"/> class.
    /// </summary>
    public PingChartGroupCtrl() {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }
    #endregion


    #region Public overrides
    public override void Initialize(SummaryReportCtrl owner, SummaryReportCfg cfg, List<SummaryReportItem> items) {
      base.Initialize(owner, cfg, items);
      // base.Initialize receives the unfiltered list; only the filtered items are laid out here.
      items = cfg.FilterItems(items);

      // The SummaryReportItems should be grouped by MonitorState
      List<SummaryReportItem> okItems = new List<SummaryReportItem>();
      List<SummaryReportItem> errItems = new List<SummaryReportItem>();
      foreach(SummaryReportItem item in items) {
        MonitorStates state = item.Result.MonitorState;
        // Initialized, Clear and Error go to the shared list; every other state gets a chart.
        if(state == MonitorStates.Initialized || state == MonitorStates.Clear || state == MonitorStates.Error)
          errItems.Add(item);
        else
          okItems.Add(item);
      }

      // y is measured inside pnl, which sits 24 pixels below the top of this control.
      int y = 0;
      // No error list is created when every item has a chart.
      if(errItems.Count > 0) {
        y = AddErrorCtrl(y, errItems);
      }
      
      foreach(SummaryReportItem item in okItems) {
        // Each chart is followed by an 8 pixel gap. With a 100 pixel error list, the charts start
        // at 100, 428 and 756 (320 + 8 apart).
        y = AddPingChartCtrl(y, item) + 8;
      }

      Height = IdealHeight;
    }

    /// <summary>
    /// Gets the ideal height required so that either:
    /// 1) no scrollbars are employed or
    /// 2) optimzal columns widths are reached with a minimal need for horizontal scrolling
    /// </summary>
    public override int IdealHeight {
      // The height is the lowest child Bottom plus pnl.Top. With the layout above and two charts,
      // that is 428 + 320 + 24 = 772. The trailing 8 pixel gap is not counted, and an empty panel
      // gives just pnl.Top.
      get {
        // Based upon the content, add the height of all controls and return the height
        int height = 0;
        foreach(Control ctrl in pnl.Controls) {
          height = Math.Max(height, ctrl.Bottom);
        }
        return pnl.Top + height;
      }
    }
    #endregion


    #region Protected/Private Methods
    /// <summary>
    /// Adds the sub control to this control
    /// </summary>
    private int AddErrorCtrl(int y, List<SummaryReportItem> srItems) {
      GenericListCtrl lst = new GenericListCtrl();
      lst.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
      lst.Location = new Point(0, y);
      pnl.Controls.Add(lst);

      // Width and height are set after Initialize so IdealHeight reflects the loaded items.
      lst.Initialize(cfg, srItems);
      lst.Width = ClientSize.Width;
      lst.Height = lst.IdealHeight;
      return y + lst.Height;
    }

    private int AddPingChartCtrl(int y, SummaryReportItem srItem) {
      PingChartCtrl ctrl = new PingChartCtrl();
      ctrl.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
      ctrl.Location = new Point(0, y);
      // Every chart is a fixed 320 pixels high and takes this control's Width rather than
      // ClientSize.Width.
      ctrl.Size = new System.Drawing.Size(this.Width, 320);
      pnl.Controls.Add(ctrl);
      // Initialize starts the chart's background history load, so this returns before the chart is
      // filled.
      ctrl.Initialize(cfg, srItem);

      return y + ctrl.Height;
    }
    #endregion


    #region Protected overrides
    protected override void Dispose(bool disposing) {
      if(disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion


    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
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
      // PingChartGroupCtrl
      // 
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.pnl);
      this.Size = new System.Drawing.Size(640, 480);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
