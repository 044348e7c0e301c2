/*
 * List of account lockout items with icon, state, user name and lockout time columns. Column
 * layout is kept in an XML file under the user application-data folder: Initialize loads it before
 * adding items, and SaveSettings writes it back. A custom section factory draws a fixed critical
 * icon in the image column, while the other columns use plain cells.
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
  public class DomainListCtrl : ListControl, ICommandClick
  {
    private Column imgColumn;
    private Column stateColumn;
    protected Column userColumn;
    protected Column timeColumn;
    private IContainer components;

    public DomainListCtrl ()
    {
      InitializeComponent ();

      // The factory is set before the columns exist and picks cells by column name, so the "img"
      // name below must match the check in MySectionFactory.
      SectionFactory = new MySectionFactory ();

      // The icon and state columns yield MonitorStates.Critical for every row, whatever the item.
      imgColumn = new Column ("img", string.Empty, 20, item => MonitorStates.Critical);
      imgColumn.IsFixedWidth = true;
      imgColumn.ShowHeaderSortArrow = false;

      stateColumn = new Column ("state", "State", 80, item => MonitorStates.Critical);

      // These getters cast to AccountLockoutReportItem, so only items of that type can be added.
      userColumn = new Column ("user", "Username", 150, item => ((AccountLockoutReportItem)item).UserName);

      timeColumn = new Column ("time", "Lockout Time", 150, item => ((AccountLockoutReportItem) item).LockoutTime);

      Columns.Add (imgColumn);
      Columns.Add (stateColumn);
      Columns.Add (userColumn);
      Columns.Add (timeColumn);
    }

    public void SaveSettings ()
    {
      this.SerializeState (CtrlStateFileName);
    }

    private string CtrlStateFileName
    {
      get {return string.Format ("{0}\\AccountLockoutDomainListCtrl.xml", FileSystemHelper.UserApplicationDataPath); }
    }

    public void Initialize (AccountLockoutReportCfg cfg, List<AccountLockoutReportItem> items)
    {
      // Restoring state before AddItems lets the saved column layout apply to the rows as they are
      // added.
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
      Name = "DomainListCtrl";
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
