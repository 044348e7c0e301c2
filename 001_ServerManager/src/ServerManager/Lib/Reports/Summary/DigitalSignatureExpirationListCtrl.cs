/*
 * Shows digital signature expiration results as a sortable list, one row per pair of summary
 * report item and signature result produced by the report config's sort. A custom section factory
 * gives the image column a state icon cell and the gauge column a drawn expiration bar, while
 * other columns use plain text cells. Each row refreshes its result from the latest monitor result
 * by key and falls back to its stored copy, and rows compare by the base ordering, then key, then
 * file name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DigitalSignatureExpiration;
using ServerManager.Lib.Templates.DigitalSignatureExpiration;

namespace ServerManager.Lib.Reports.Summary
{
	public class DigitalSignatureExpirationListCtrl : BaseListCtrl
  {
    private BinaryComponents.SuperList.Column imgClm;
    private BinaryComponents.SuperList.Column nameClm;
    private BinaryComponents.SuperList.Column extDateClm;
    private BinaryComponents.SuperList.Column gaugeClm;
    private BinaryComponents.SuperList.Column messageClm;

    private System.ComponentModel.IContainer components = null;


    /// <summary>
    /// Chooses the cell renderer by the column name given in the constructor, so renaming "img" or
    /// "gauge" there drops those columns back to plain text cells.
    /// </summary>
    private class MySectionFactory : SectionFactory
    {
      public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
      {
        switch (hcs.Column.Name)
        {
          case "img":
            return new MonitorStateCellSection(host, hcs, item);
          case "gauge":
            return new GaugeCellSection(host, hcs, item);
          default:
            return new CellSection(host, hcs, item);
        }
      }
    }

    private class GaugeCellSection : CellSection
    {
      public GaugeCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
      : base(host, hcs, item)
      {
      }

      /// <summary>
      /// Draws nothing for rows whose state is outside OK through Error; otherwise renders a bitmap
      /// sized to the cell and draws it at the cell's position, disposing it afterwards. The
      /// template config must be a DigitalSignatureExpirationTemplateCfg or the cast throws.
      /// </summary>
      public override void Paint(Section.GraphicsSettings gs, Rectangle clipRect)
      {
        MyListItem myListItem = GetValidListItem(Item);
        if (myListItem != null)
        {
          DigitalSignatureExpirationTemplateCfg dsExpirationTemplateCfg = (DigitalSignatureExpirationTemplateCfg)myListItem.TemplateCfg.BaseCfg;
          Point p = new Point();
          Size s = HostBasedRectangle.Size;
          Rectangle r = new Rectangle(p, s);
          using (Bitmap bmp = BarGaugeHelper.GenerateExpirationBitmap(gs.Graphics, r, dsExpirationTemplateCfg.Days, myListItem.ResultItem.Cert))
          {
            if (bmp != null)
              gs.Graphics.DrawImage(bmp, HostBasedRectangle.X, HostBasedRectangle.Y);
          }
        }
      }
    }

    public DigitalSignatureExpirationListCtrl()
    {
      InitializeComponent();

      SectionFactory = new MySectionFactory();

      // Column values are read by casting each row to MyListItem, so only MyListItem rows may be
      // added.
      imgClm = new BinaryComponents.SuperList.Column("img", "Image", 20, delegate(Object item) { return ((DigitalSignatureExpirationListCtrl.MyListItem)item).MonitorState; });
      imgClm.IsFixedWidth = true;
      imgClm.ShowHeaderSortArrow = false;
      imgClm.ShowHeaderText = false;
      imgClm.IsFixedWidth = true;
      imgClm.HeaderIcon = ServerManager.Lib.Properties.Resources.priority;

      nameClm = new BinaryComponents.SuperList.Column("name", "Filename", 150, delegate(Object item) { return ((DigitalSignatureExpirationListCtrl.MyListItem)item).ResultItem.FileName; });
      extDateClm = new BinaryComponents.SuperList.Column("expDate", "Expiration Date", 150, delegate(Object item) { return ((DigitalSignatureExpirationListCtrl.MyListItem)item).ResultItem.ExpirationDate; });
      // Sorting uses the DateTime value while the cell shows the preformatted string.
      extDateClm.ColumnItemFormattedAccessor = delegate(Object item) { return ((DigitalSignatureExpirationListCtrl.MyListItem)item).ResultItem.ExpirationDateString; };

      // The gauge sorts by expiration ticks, giving the same order as the date column.
      gaugeClm = new BinaryComponents.SuperList.Column("gauge", "Gauge", 200, delegate(Object item) { return ((DigitalSignatureExpirationListCtrl.MyListItem)item).ResultItem.ExpirationDate.Ticks; });
      messageClm = new BinaryComponents.SuperList.Column("message", "Message", 150, delegate(Object item) { return ((DigitalSignatureExpirationListCtrl.MyListItem)item).ResultItem.Message; });
    }

    public void Initialize(SummaryReportCfg cfg, List<SummaryReportItem> items)
    {
      // Only grouping by host or template adds the host column; the inherited state and time
      // columns are present in both layouts.
      switch (cfg.GroupBy)
      {
        case GroupBys.Host:
        case GroupBys.Template:
          Columns.AddRange(new Column[] { imgClm, stateColumn, hostColumn, nameClm, extDateClm, gaugeClm, messageClm, timeColumn });
          break;
        default:
          Columns.AddRange(new Column[] { imgClm, stateColumn, nameClm, extDateClm, gaugeClm, messageClm, timeColumn });
          break;
      }

      List<DigitalSignatureExpirationSortContainer> containers = cfg.SortDigitalSignatureExpirationSummaryReportItems(items);
      List<MyListItem> listItems = new List<MyListItem>();
      foreach (DigitalSignatureExpirationSortContainer container in containers)
      {
        MyListItem myListItem = new MyListItem(container.SummaryReportItem, container.DigitalSignatureExpirationItemResult);
        listItems.Add(myListItem);
      }
      AddItems(listItems, false);
    }

    /// <summary>
    /// Fits every column except the gauge, which keeps its constructed 200-pixel width.
    /// </summary>
    public void SetColumnWidths()
    {
      List<Column> list = new List<Column>();
      foreach (Column col in Columns)
      {
        if (col != gaugeClm)
          list.Add(col);
      }
      SizeColumnsToFit(list.ToArray());
    }

    /// <summary>
    /// Returns the row only when its state lies between OK and Error inclusive, null otherwise; a
    /// non-MyListItem argument throws on the cast.
    /// </summary>
    public static MyListItem GetValidListItem(object item)
    {
      MyListItem myListItem = (MyListItem)item;
      MonitorStates state = myListItem.ResultItem.MonitorState;
      if ((state >= MonitorStates.OK) && (state <= MonitorStates.Error))
        return myListItem;
      return null;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // DigitalSignatureExpirationListCtrl
      // 
      this.Name = "DigitalSignatureExpirationListCtrl";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    public class MyListItem : BaseListItem
    {
      DigitalSignatureExpirationResultItem resultItem;


      /// <summary>
      /// SetCells runs after resultItem is assigned because it reads resultItem.Key.
      /// </summary>
      public MyListItem(SummaryReportItem srItem, DigitalSignatureExpirationResultItem resultItem)
      : base(srItem)
      {
        this.resultItem = resultItem;
        SetCells();
      }

      public DigitalSignatureExpirationResultItem ResultItem { get { return resultItem; } }

      protected override void SetCells()
      {
        // A template that is not enabled, or is flagged disabled, shows as Disabled with the
        // enable-state text and skips the result lookup.
        if (!srItem.TemplateCfg.EnableDisableCfg.Enabled || srItem.TemplateCfg.EnableDisableCfg.Disabled)
        {
          imageIndex = (int)TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISABLED;
          monitorState = MonitorStates.Disabled;
          message = srItem.TemplateCfg.EnableDisableCfg.EnabledStateString;
          return;
        }
        // Looks up the current result by key; if none is found or it is another type, the row
        // keeps the item it was built with.
        DigitalSignatureExpirationResultItem newResultItem = ((DigitalSignatureExpirationResult)srItem.Result).GetResult(resultItem.Key) as DigitalSignatureExpirationResultItem;
        if (newResultItem != null)
          resultItem = newResultItem;
        imageIndex = ServerManager.Lib.TreeNodes.ImageIndexHelper.GetImageIndex(resultItem.MonitorState);
        monitorState = resultItem.MonitorState;
        // States at or below OK show no message.
        message = resultItem.MonitorState <= MonitorStates.OK ? null : resultItem.Message;
      }

      /// <summary>
      /// Ties in the base comparison are broken by key and then file name; a non-MyListItem
      /// argument makes this item sort first.
      /// </summary>
      public override int CompareTo(object obj)
      {
        int compare = base.CompareTo(obj);
        if (compare != 0)
          return compare;

        MyListItem otherMyItem = obj as MyListItem;
        if (otherMyItem == null)
          return -1;

        compare = String.Compare(resultItem.Key, otherMyItem.ResultItem.Key);
        if (compare != 0)
          return compare;

        compare = String.Compare(resultItem.FileName, otherMyItem.ResultItem.FileName);
        if (compare != 0)
          return compare;

        return 0;
      }
    }
  }
}
