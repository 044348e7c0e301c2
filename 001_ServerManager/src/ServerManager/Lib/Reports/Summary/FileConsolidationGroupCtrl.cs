using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Dock;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Reports.Summary {
  /// <summary>
  /// Wraps one FileConsolidationListCtrl placed 20 pixels below the group header and anchored on
  /// all sides.
  /// </summary>
  public class FileConsolidationGroupCtrl : BaseGroupCtrl {
    #region Protected attributes
     private FileConsolidationListCtrl lst;
    private System.ComponentModel.IContainer components = null;
    #endregion


    #region Constructor
    /// <summary>
    /// Initializes a new instance
    /// of the <see cref="FileConsolidationGroupCtrl"/> class.
    /// </summary>
    public FileConsolidationGroupCtrl() {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }
    #endregion


    #region Public overrides
    public override void Initialize(SummaryReportCtrl owner, SummaryReportCfg cfg, List<SummaryReportItem> items) {
      // The base runs first. Column widths are set after the items load, and the height is set
      // last so it uses the filled list's IdealHeight.
      base.Initialize(owner, cfg, items);
      lst.Initialize(cfg, items);
      lst.SetColumnWidths();

      Height = IdealHeight;
    }

    public override int IdealHeight {
      get {
        // For example, 20 from the base plus a 300 pixel list gives 320.
        return base.IdealHeight + lst.IdealHeight;
      }
    }

    public override void SaveSettings() {
      // Only the list's settings are saved; the base is not called.
      lst.SaveSettings();
    }

    public override void SynchronizePointerObject() {
      // The base sync must come before the invalidate so the repaint sees the updated state.
      base.SynchronizePointerObject();
      lst.Invalidate();  // Causes the monitor state icons to render based upon new pointer object state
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
      this.lst  = new FileConsolidationListCtrl();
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
      // FileConsolidationGroupCtrl
      // 
      this.Controls.Add(this.lst);
      this.Size = new System.Drawing.Size(640, 480);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
