/*
 * Shows one summary-report group of directory-cleaner results: the BaseGroupCtrl area with a
 * DirectoryCleanerListCtrl under it. Initialize passes the config and items to the base and then
 * to the list, and then sets the height to what both parts need. Settings and pointer-object
 * updates are handled by the list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Dock;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Reports.Summary {
  public class DirectoryCleanerGroupCtrl : BaseGroupCtrl {
    #region Protected attributes
    private System.ComponentModel.IContainer components = null;
    private DirectoryCleanerListCtrl lst;
    #endregion


    #region Constructor
    /// <summary>
    /// Initializes a new instance
    /// of the <see cref="DirectoryCleanerGroupCtrl"/> class.
    /// </summary>
    public DirectoryCleanerGroupCtrl() {
      InitializeComponent();
    }
    #endregion


    #region Public overrides
    /// <summary>
    /// Call this after construction, because lst is created by InitializeComponent. The base gets
    /// the data first, then the list gets the same config and items.
    /// </summary>
    public override void Initialize(SummaryReportCtrl owner, SummaryReportCfg cfg, List<SummaryReportItem> items) {
      base.Initialize(owner, cfg, items);
      lst.Initialize(cfg, items);
      lst.SetColumnWidths();
      
      // Assigned after the list is filled, because IdealHeight depends on how many rows it holds.
      Height = IdealHeight;
    }

    public override int IdealHeight {
      get {
        // The group height is the base height plus the list's ideal height.
        return base.IdealHeight + lst.IdealHeight; 
      }
    }

    /// <summary>
    /// Settings are saved only by the list; base.SaveSettings is not called.
    /// </summary>
    public override void SaveSettings() {
      lst.SaveSettings();
    }

    public override void SynchronizePointerObject() {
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
      this.lst = new DirectoryCleanerListCtrl();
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
      // DirectoryCleanerGroupCtrl
      // 
      this.Controls.Add(this.lst);
      this.Size = new System.Drawing.Size(640, 480);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
