/*
 * Lists event sources ranked by entry count: one row per host, log, source and event id, with a
 * count and a painted gauge bar. EventLogTopEventsListCtrl sets up the columns and uses
 * DetailViewSectionFactory, which gives the column named gauge a GaugeCellSection so that cell is
 * drawn as a bar instead of text. Each row is a SourceIdentifierItem. It carries the identifier, a
 * reference count for the gauge and a color fixed when it is created, and it also defines the
 * rows' sort order and text form.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using BinaryComponents.Utility.Collections;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;

using ServerManager.Lib.Drawing;

namespace ServerManager.Lib.Logs.EventLogs
{
  #region EventLogTopEventsListCtrl
  public class EventLogTopEventsListCtrl : ListControl
  {
    public EventLogTopEventsListCtrl()
    {
      this.BorderStyle        = BorderStyle.Fixed3D;
      this.ShowCustomizeSection = false;
      this.SectionFactory     = new DetailViewSectionFactory();

      // Every column reads through a cast to SourceIdentifierItem, so the list must hold only that
      // type. The gauge column's value is the count, but its cell is painted by GaugeCellSection,
      // chosen by the name gauge.
      clmHost   = new Column("host",   "Computer", 100, delegate(object item) {return ((SourceIdentifierItem)item).SourceIdentifier.Host;});
      clmLog    = new Column("log",    "Log",      100, delegate(object item) {return ((SourceIdentifierItem)item).SourceIdentifier.Log;});
      clmSource = new Column("source", "Source",   100, delegate(object item) {return ((SourceIdentifierItem)item).SourceIdentifier.Source;});
      clmEvent  = new Column("eventId","Event",    100, delegate(object item) {return ((SourceIdentifierItem)item).SourceIdentifier.DisplayEventId;});
      clmCount  = new Column("count",  "Count",    75,  delegate(object item) {return ((SourceIdentifierItem)item).SourceIdentifier.Count;});
      clmGauge  = new Column("gauge",  "Gauge",    200, delegate(object item) {return ((SourceIdentifierItem)item).SourceIdentifier.Count;});

      this.Columns.Add(clmHost);
      this.Columns.Add(clmLog);
      this.Columns.Add(clmSource);
      this.Columns.Add(clmEvent);
      this.Columns.Add(clmCount);
      this.Columns.Add(clmGauge);
    }

    public void AddItems(List<SourceIdentifierItem> items)
    {
      base.AddItems(items, true);
      // The gauge column is left out of fitting, so it keeps its set width of 200.
      base.SizeColumnsToFit(new Column[]{clmHost, clmLog, clmSource, clmEvent, clmCount});
    }

    public bool CommandClick(ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
    {
      switch(e.Command.FullName)
      {
        // Copy is the only command handled here, and the only one for which true is returned.
        case "Edit.Copy":
          base.Copy(true);
          return true;
      }

      return false;
    }

    private Column clmHost;
    private Column clmLog;
    private Column clmCount;
    private Column clmSource;
    private Column clmEvent;
    private Column clmGauge;
  }
  #endregion

  #region SourceIdentifierItem
  public class SourceIdentifierItem : IComparable
  {
    public SourceIdentifier       SourceIdentifier;
    public int                    TotalCount;
    public int                    ReferenceCount;
    /// <summary>
    /// Assigned from ColorHelper.Random each time an item is created, and used as that row's gauge
    /// color.
    /// </summary>
    public Color                  Color = ColorHelper.Random;

    public SourceIdentifierItem(SourceIdentifier si, int totalCount, int referenceCount)
    {
      this.SourceIdentifier   = si;
      this.TotalCount         = totalCount;
      this.ReferenceCount     = referenceCount;
    }

    #region IComparable Members
    /// <summary>
    /// Sorts by Count first, smallest first, then by host, log and source text, then by event id.
    /// Anything that is not a SourceIdentifierItem, null included, compares as less than this item.
    /// </summary>
    public int CompareTo(object obj)
    {
      SourceIdentifierItem si = obj as SourceIdentifierItem;
      if(si == null)
      {
        return 1;
      }

      int x;

      x = this.SourceIdentifier.Count - si.SourceIdentifier.Count;
      if(x != 0)
      {
        return x;
      }

      x = string.Compare(this.SourceIdentifier.Host, si.SourceIdentifier.Host);
      if(x != 0)
      {
        return x;
      }

      x = string.Compare(this.SourceIdentifier.Log, si.SourceIdentifier.Log);
      if(x != 0)
      {
        return x;
      }

      x = string.Compare(this.SourceIdentifier.Source, si.SourceIdentifier.Source);
      if(x != 0)
      {
        return x;
      }

      // The event id difference is reduced to -1, 0 or 1 rather than returned directly.
      long y = this.SourceIdentifier.EventId - si.SourceIdentifier.EventId;
      if(y > 0)
      {
        return 1;
      }
      else if(y < 0)
      {
        return -1;
      }

      return 0;
    }
    #endregion

    public override string ToString()
    {
      // The text comes from a resource format string filled with host, log, source, display event
      // id and count, in that order.
      return string.Format(Properties.Resources.TOSTRING_SOURCE_IDENTIFIER_ITEM, 
                                                      this.SourceIdentifier.Host,
                                                      this.SourceIdentifier.Log,
                                                      this.SourceIdentifier.Source,
                                                      this.SourceIdentifier.DisplayEventId,
                                                      this.SourceIdentifier.Count);
    }
  }
  #endregion

  #region DetailViewSectionFactory
  public class DetailViewSectionFactory : SectionFactory
  {
    public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
    {
      // This name must match the column name set in the list control's constructor. If either is
      // renamed, the gauge falls back to a plain cell.
      if(hcs.Column.Name == "gauge")
        return new GaugeCellSection(host, hcs, item);

      return new CellSection(host, hcs, item);
    }
  }
  #endregion

  #region GaugeCellSection
  public class GaugeCellSection : CellSection
  {
    public GaugeCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
      : base(host, hcs, item)
    {
    }

    public override void Paint(GraphicsSettings gs, Rectangle clipRect)
    {
      // The bitmap is built at the cell's size with origin zero, then drawn at the cell's host
      // position. ReferenceCount and Count are passed with the item's color, and a null bitmap
      // draws nothing.
      SourceIdentifierItem sii = (SourceIdentifierItem)this.Item;
      Rectangle rect = new Rectangle(new Point(0, 0), this.HostBasedRectangle.Size);
      using(Bitmap b = ServerManager.Lib.Forms.UtilizationBar.GetBitmap(gs.Graphics, rect, (ulong) sii.ReferenceCount, (ulong) sii.SourceIdentifier.Count, sii.Color))
      {
        if(b != null)
        {
          gs.Graphics.DrawImage(b, this.HostBasedRectangle.X, this.HostBasedRectangle.Y);
        }
      }
    }
  }
  #endregion
}
