/*
 * Shows memory monitor results in a SuperList grid with a numeric percent-used column and a drawn
 * gauge column. The constructor builds both columns and installs a section factory that picks a
 * custom cell painter by column name. Initialize then adds the inherited and own columns in
 * display order and wraps each summary item in a MyListItem. GetValidListItem limits gauge
 * painting to rows in a valid monitor state. SetColumnWidths works on the columns Initialize has
 * added.
 */
using System.Collections.Generic;
using System.Drawing;

using BinaryComponents.SuperList.Sections;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Memory;
using ServerManager.Lib.Templates.ServerMonitors.Memory;

namespace ServerManager.Lib.Reports.Summary
{
    public partial class MemoryListCtrl : BaseListCtrl
    {
        private BinaryComponents.SuperList.Column percentColumn;
        private BinaryComponents.SuperList.Column gaugeColumn;

        public MemoryListCtrl()
        {
            InitializeComponent();

            SectionFactory = new MySectionFactory();

            // Sorting uses the numeric Load while the cell shows LoadString, so rows sort by value
            // rather than by text.
            percentColumn = new BinaryComponents.SuperList.Column("%used", "% Used", 80, delegate(object item)
            {
                return ((MyListItem)item).Result.Load;
            });
            percentColumn.Alignment = BinaryComponents.SuperList.Alignment.Center;
            percentColumn.ColumnItemFormattedAccessor = delegate(object item)
            {
                return ((MyListItem)item).Result.LoadString;
            };


            // The gauge column's value is also Load, which serves only for sorting. Its cell is
            // painted by GaugeCellSection rather than shown as text.
            gaugeColumn = new BinaryComponents.SuperList.Column("gauge", "Gauge", 200, delegate(object item)
            {
                return ((MyListItem)item).Result.Load;
            });
        }

        private class MySectionFactory : SectionFactory
        {
            /// <summary>
            /// The painter is chosen by column name: img gets the monitor state icon painter, gauge
            /// gets the bar painter, and every other column gets the default text cell.
            /// </summary>
            public override BinaryComponents.SuperList.Sections.CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            {
                if(hcs.Column.Name == "img")
                {
                    return new MonitorStateCellSection(host, hcs, item);
                }
                else if(hcs.Column.Name == "gauge")
                {
                    return new GaugeCellSection(host, hcs, item);
                }
                return new BinaryComponents.SuperList.Sections.CellSection(host, hcs, item);
            }
        }

        private class GaugeCellSection : BinaryComponents.SuperList.Sections.CellSection
        {
            public GaugeCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
                : base(host, hcs, item)
            {
            }

            public override void Paint(GraphicsSettings gs, Rectangle clipRect)
            {
                // Rows in any state other than OK, Information, Critical or Warning get a blank
                // gauge cell.
                MyListItem item = GetValidListItem(Item);
                if(item != null)
                {
                    // The template's config must be a MemoryTemplateCfg, or the cast throws while
                    // painting.
                    MemoryTemplateCfg cfg = (MemoryTemplateCfg)item.TemplateCfg.BaseCfg;
                    // The bitmap is built at the origin with the cell's size and then drawn at the
                    // cell's host position. The using block disposes it after each paint, and a
                    // null bitmap draws nothing.
                    Rectangle rect = new Rectangle(new Point(), HostBasedRectangle.Size);
                    using(Bitmap bmp = BarGaugeHelper.GenerateMemoryBitmap(gs.Graphics, rect, cfg, item.Result))
                    {
                        if(bmp != null)
                        {
                            gs.Graphics.DrawImage(bmp, HostBasedRectangle.X, HostBasedRectangle.Y);
                        }
                    }
                }
            }
        }

        public class MyListItem : BaseListItem
        {
            public MemoryResult Result;

            public MyListItem(SummaryReportItem srItem)
                : base(srItem)
            {
                // The cast throws if the summary item's result is not a MemoryResult.
                Result = (MemoryResult)srItem.Result;
                SetCells();
            }
        }

        public void Initialize(SummaryReportCfg cfg, List<SummaryReportItem> items)
        {
            Columns.Add(imgColumn);
            Columns.Add(stateColumn);
            // The host column is added for Template and TemplateType grouping only. Host grouping,
            // like any other value, leaves it out.
            switch(cfg.GroupBy)
            {
                case GroupBys.Template:
                    Columns.Add(hostColumn);
                    break;
                case GroupBys.TemplateType:
                    Columns.Add(hostColumn);
                    break;
                case GroupBys.Host:
                    break;
            }
            Columns.Add(percentColumn);
            Columns.Add(gaugeColumn);
            Columns.Add(messageColumn);
            Columns.Add(timeColumn);

            List<MyListItem> myItems = new List<MyListItem>();

            // Rows keep the order of the list passed in, since nothing is sorted here.
            foreach(SummaryReportItem sri in items)
            {
                myItems.Add(new MyListItem(sri));
            }

            AddItems(myItems, false);
        }

        public void SetColumnWidths()
        {
            List<BinaryComponents.SuperList.Column> columns = new List<BinaryComponents.SuperList.Column>();
            foreach(BinaryComponents.SuperList.Column column in Columns)
            {
                // The gauge is left out of fitting, so it keeps its fixed width of 200.
                if(column != gaugeColumn) columns.Add(column);
            }

            SizeColumnsToFit(columns.ToArray());
        }

        /// <summary>
        /// Only OK, Information, Critical and Warning count as valid, and every other state
        /// returns null. The item must be a MyListItem, or the cast throws.
        /// </summary>
        public static MyListItem GetValidListItem(object item)
        {
            MyListItem thisItem = (MyListItem)item;
            Monitors.MonitorStates state = thisItem.Result.MonitorState;
            switch (state)
            {
                case Monitors.MonitorStates.OK:
                case Monitors.MonitorStates.Information:
                case Monitors.MonitorStates.Critical:
                case Monitors.MonitorStates.Warning:
                    return thisItem;
            }
            return null;
        }
    }
}
