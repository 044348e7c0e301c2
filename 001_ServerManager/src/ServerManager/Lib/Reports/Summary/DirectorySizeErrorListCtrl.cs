using System;
using System.Collections.Generic;
using System.Windows.Forms;

using BinaryComponents.SuperList.Sections;
using BinaryComponents.Utility;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;
using ServerManager.Lib.Monitors.ServerMonitors.Ping;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors.DirectorySize;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Reports.Summary {
  /// <summary>
  /// SummaryReport controls must:
  /// - Inherit from BaseListCtrl
  /// - Implement GetValidListItem
  /// </summary>
  public class DirectorySizeErrorListCtrl : BaseListCtrl {
    #region Private attributes/types
    /// <summary>
    /// The "img" column gets a MonitorStateCellSection so it draws the state icon; every other
    /// column gets a plain CellSection.
    /// </summary>
    private class MySectionFactory : BinaryComponents.SuperList.Sections.SectionFactory {
      public override BinaryComponents.SuperList.Sections.CellSection CreateCellSection(BinaryComponents.SuperList.Sections.ISectionHost host, BinaryComponents.SuperList.Sections.HeaderColumnSection hcs, object item) {
        if (hcs.Column.Name == "img") {
          return new MonitorStateCellSection(host, hcs, item);
        }
        return new BinaryComponents.SuperList.Sections.CellSection(host, hcs, item);
      }
    }
    #endregion


    private BinaryComponents.SuperList.Column keyColumn;
    private System.ComponentModel.IContainer components = null;

    #region Constructor
    /// <summary>
    /// Initializes a new instance
    /// of the <see cref="DirectorySizeErrorListCtrl"/> class.
    /// </summary>
    public DirectorySizeErrorListCtrl() {
      InitializeComponent();
      SectionFactory = new MySectionFactory();
      // The directory column is built here but only added to Columns in Initialize. Its value
      // getter casts to MyListItem, so every item in this list must be a MyListItem.
      keyColumn = new BinaryComponents.SuperList.Column("directory", "Directory", 60, delegate(object item) { return ((MyListItem)item).ItemResult.Key; });
    }
    #endregion


    #region Public methods
    /// <summary>
    /// Columns go in this order: image, state, host (only for the Template and TemplateType
    /// groupings), directory, message, time. Each error result becomes one row, with no filtering
    /// at this point.
    /// </summary>
    public void Initialize(SummaryReportCfg cfg, List<DirectorySizeSortContainer> errorResults) {
      Columns.Add(imgColumn);
      Columns.Add(stateColumn);

      // Any other grouping gets no host column.
      switch(cfg.GroupBy) {
        case GroupBys.Template: Columns.Add(hostColumn); break;
        case GroupBys.TemplateType: Columns.Add(hostColumn); break;
      }

      Columns.Add(keyColumn);
      Columns.Add(messageColumn);
      Columns.Add(timeColumn);

      List<MyListItem> myItems = new List<MyListItem>();
      foreach(DirectorySizeSortContainer errResult in errorResults) {
        myItems.Add(new MyListItem(errResult.SummaryReportItem, errResult.DirectorySizeItemResult));
      }

      AddItems(myItems, false);
    }

    //This method is called by the base control (BaseListCtrl) so that we can validate each item before making a DirectorySize specific wrapper for it
    public static MyListItem GetValidListItem(object item) {
      MyListItem myItem = (MyListItem)item;
      MonitorStates state = myItem.ItemResult.MonitorState;

      switch(state) {
        case MonitorStates.Error:
        case MonitorStates.Disabled:
        case MonitorStates.Initialized:
        case MonitorStates.Clear:
          return myItem;
      }

      return null; //The item is invalid, not wanted for the report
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
      this.SuspendLayout();
      // 
      // DirectorySizeErrorListCtrl
      // 
      this.Name = "DirectorySizeErrorListCtrl";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion


    #region MyListItem class // This wrapper identifies a DirectorySize specific object to be used for each item of this list control's array of data
    /// <summary>
    /// This class wraps for Template specific things so that they can be accessed at access sorting time
    /// </summary>
    public class MyListItem : BaseListItem {
      #region Private attributes
      private DirectorySizeResultItem itemResult;
      #endregion


      #region Constructor
      public MyListItem(SummaryReportItem srItem, DirectorySizeResultItem itemResult) : base(srItem) {
        // itemResult must be assigned before SetCells, because SetCells reads it.
        this.itemResult = itemResult;
        SetCells();
      }
      #endregion


      #region Public properties
      public DirectorySizeResultItem ItemResult {
        get { return itemResult; }
      }
      #endregion


      #region Protected overrides
      /// <summary>
      /// A disabled template stops here with the NotMonitored image, and the directory result is
      /// not consulted at all.
      /// </summary>
      protected override void SetCells() {
        // Disabled templates are shown as not monitored
        if(!srItem.TemplateCfg.EnableDisableCfg.Enabled || srItem.TemplateCfg.EnableDisableCfg.Disabled) {
          imageIndex = ImageIndexHelper.GetDiskImageIndex(MonitorStates.Disabled, false);
          monitorState = MonitorStates.Disabled;
          message = srItem.TemplateCfg.EnableDisableCfg.EnabledStateString;
          return;
        }

        // With a null or empty key no Share is built, and the item keeps the disk-share image.
        bool isDiskShare = true;
        if(!String.IsNullOrEmpty(itemResult.Key)) {
          Share share = new Share(srItem.HostCfg, itemResult.Key);
          isDiskShare = share.IsDiskShare;
        }

        // Use the current result for this directory when the summary result holds one
        DirectorySizeResultItem item = ((DirectorySizeResult)srItem.Result).GetResult(itemResult.Key) as DirectorySizeResultItem;
        // If the summary result has no DirectorySizeResultItem for this key, the result passed to
        // the constructor is kept.
        if(item != null) {
          this.itemResult = item;
        }

        // Set properties that may have just been populated
        imageIndex = ImageIndexHelper.GetDiskImageIndex(itemResult.MonitorState, isDiskShare);
        this.monitorState = itemResult.MonitorState;
        this.message = itemResult.TriggerMessage;
      }
      #endregion


      #region IComparable
      /// <summary>
      /// Allows the groups of the SummaryReport to be sorted
      /// </summary>
      public override int CompareTo(object obj) {
        // The base ordering decides first; the directory key only breaks ties. When the base
        // returns 0, obj must be a MyListItem, or item is null and the key access throws.
        int res = base.CompareTo(obj);
        if(res != 0) return res;

        MyListItem item = obj as MyListItem;
        if(this == item) return 0;

        // String.Compare is culture-sensitive, and a null key sorts before any non-null key.
        res = String.Compare(this.itemResult.Key, item.ItemResult.Key);
        if(res != 0) return res;

        return 0;
      }
      #endregion
    }
    #endregion
  }
}
