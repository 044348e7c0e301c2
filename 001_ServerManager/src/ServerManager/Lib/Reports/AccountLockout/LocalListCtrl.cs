/*
 * Per-computer list of account lockout items with icon, state and user name columns, grouped by
 * each host's short display name. Column state persists in its own XML file in the user
 * application-data folder, separate from the domain list's. Initialize loads it before items are
 * added, and SaveSettings writes it. A custom section factory paints the image column with a fixed
 * critical icon.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors;

namespace ServerManager.Lib.Reports.AccountLockout
{
  public class LocalListCtrl : ListControl, ICommandClick
  {
    private Column imgColumn;
    private Column stateColumn;
    private Column hostColumn;
    protected Column userColumn;
    private IContainer components;

    public LocalListCtrl ()
    {
      InitializeComponent ();

      // Set before the columns are created, so every cell comes from this factory, which keys on
      // the "img" column name.
      SectionFactory = new MySectionFactory ();

      // The icon and state columns yield the constant critical state for every row.
      imgColumn = new Column ("img", string.Empty, 20, item => MonitorStates.Critical);
      imgColumn.IsFixedWidth = true;
      imgColumn.ShowHeaderSortArrow = false;

      stateColumn = new Column ("state", "State", 80, item => MonitorStates.Critical);

      // Casts to AccountLockoutReportItem and reads its HostCfg, so each item needs a HostCfg set.
      hostColumn = new Column ("host", "Computer", 150, item => ((AccountLockoutReportItem)item).HostCfg.ShortDisplay);

      userColumn = new Column ("user", "Username", 150, item => ((AccountLockoutReportItem)item).UserName);

      // The host column goes into GroupedItems, not the visible column list, so rows are grouped
      // under each computer.
      Columns.GroupedItems.Add (hostColumn);
      Columns.Add (imgColumn);
      Columns.Add (stateColumn);
      Columns.Add (userColumn);
    }

    public void SaveSettings ()
    {
      this.SerializeState (CtrlStateFileName);
    }

    private string CtrlStateFileName
    {
      get {return string.Format ("{0}\\AccountLockoutLocalListCtrl.xml", FileSystemHelper.UserApplicationDataPath); }
    }

    public void Initialize (AccountLockoutReportCfg cfg, List<AccountLockoutReportItem> items)
    {
      // Restoring state before AddItems lets the saved layout and grouping apply to the incoming
      // rows.
      this.DeSerializeState (CtrlStateFileName);

      AddItems (items, false);
    }

    public void SetColumnWidths ()
    {
      SizeColumnsToFit ();
    }

    #region ICommandClick Members

    /// <summary>
    /// Answers false to every command link.
    /// </summary>
    public bool CommandClick (BarCommandLinkEventArgs e)
    {
      return false;
    }

    #endregion

    #region Component Designer generated code

    protected override void Dispose (bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose ();
      }
      base.Dispose (disposing);
    }

    private void InitializeComponent ()
    {
      SuspendLayout ();
      Name = "LocalListCtrl";
      ResumeLayout (false);
      PerformLayout ();
    }

    #endregion

    #region Nested Type: MonitorStateCellSection

    private class MonitorStateCellSection : CellSection
    {
      public MonitorStateCellSection (ISectionHost host, HeaderColumnSection hcs, object item)
        : base (host, hcs, item) {}

      /// <summary>
      /// Draws the tree view's critical-monitor image 2 pixels in from the cell's left edge, the
      /// same for every row.
      /// </summary>
      public override void Paint (GraphicsSettings gs, Rectangle clipRect)
      {
        var img = MainFormHelper.IMainForm.TreeViewImageList.Images[(int)TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_CRITICAL];
        gs.Graphics.DrawImage (img, HostBasedRectangle.X + 2, HostBasedRectangle.Y);
      }
    }

    #endregion

    #region Nested Type: MySectionFactory

    private class MySectionFactory : SectionFactory
    {
      public override CellSection CreateCellSection (ISectionHost host, HeaderColumnSection hcs, object item)
      {
        // Only the image column gets the icon cell; every other column gets a plain CellSection.
        if (hcs.Column.Name == "img")
        {
          return new MonitorStateCellSection (host, hcs, item);
        }

        return new CellSection (host, hcs, item);
      }
    }

    #endregion
  }
}
