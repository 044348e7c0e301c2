/*
 * Lists Windows SSL certificate expiration results with one row per certificate rather than one
 * per summary item. Initialize asks the report config to sort the summary items into containers,
 * each pairing a summary item with one certificate result, and wraps each pair in a MyListItem.
 * Unless the template is disabled, each row's SetCells refreshes its certificate from the
 * monitor's current result by key and derives icon, state and message from it. A section factory
 * swaps in the state icon and the expiration gauge painter by column name. The gauge reads the
 * certificate's own state through GetValidListItem.
 */
using System.Collections.Generic;
using System.Drawing;

using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.WindowsSslCertExpiration;
using ServerManager.Lib.Templates.WindowsSslCertExpiration;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Reports.Summary
{
    public partial class WindowsSslCertExpirationListCtrl : BaseListCtrl
    {
        private Column issuedToClm;
        private Column issuedByClm;
        private Column extDateClm;
        private Column nameClm;
        private Column gaugeClm;
        private Column thumbprintClm;
        private Column messageClm;

        public WindowsSslCertExpirationListCtrl()
        {
            InitializeComponent();

            SectionFactory = new MySectionFactory();

            issuedToClm = new Column("issuedTo", "Issued To", 150, delegate(object item)
            {
                return ((MyListItem) item).ResultItem.IssuedTo;
            });

            issuedByClm = new Column("issuedBy", "Issued By", 150, delegate(object item)
            {
                return ((MyListItem) item).ResultItem.IssuedBy;
            });

            // Sorting uses the DateTime value while the cell shows ExpirationDateString.
            extDateClm = new Column("expDate", "Expiration Date", 150, delegate(object item)
            {
                return ((MyListItem) item).ResultItem.ExpirationDate;
            });
            extDateClm.ColumnItemFormattedAccessor = delegate(object item)
            {
                return ((MyListItem) item).ResultItem.ExpirationDateString;
            };

            nameClm = new Column("name", "Friendly Name", 150, delegate(object item)
            {
                return ((MyListItem) item).ResultItem.FriendlyName;
            });

            gaugeClm = new Column("gauge", "Gauge", 200, delegate(object item)
            {
                // The gauge's value is ExpirationDate.Ticks, so sorting by this column orders rows
                // by expiry date. Its cell is painted rather than shown as text.
                return ((MyListItem) item).ResultItem.ExpirationDate.Ticks;
            });

            thumbprintClm = new Column("thumbprint", "Thumbprint", 150, delegate(object item)
            {
                return ((MyListItem) item).ResultItem.Thumbprint;
            });

            messageClm = new Column("message", "Message", 150, delegate(object item)
            {
                return ((MyListItem) item).Message;
            });
        }

        private class MySectionFactory : SectionFactory
        {
            /// <summary>
            /// Dispatch is by column name: img goes to MonitorStateCellSection, gauge goes to
            /// GaugeCellSection, and everything else gets a plain CellSection.
            /// </summary>
            public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            {
                if (hcs.Column.Name == "img")
                {
                    return new MonitorStateCellSection(host, hcs, item);
                }
                else if (hcs.Column.Name == "gauge")
                {
                    return new GaugeCellSection(host, hcs, item);
                }
                return new CellSection(host, hcs, item);
            }
        }

        private class GaugeCellSection : CellSection
        {
            public GaugeCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
                : base(host, hcs, item)
            {
            }

            public override void Paint(GraphicsSettings gs, Rectangle clipRect)
            {
                MyListItem item = GetValidListItem(Item);
                if (item != null)
                {
                    // The template config must be a WindowsSslCertExpirationTemplateCfg, or the
                    // cast throws during painting. The bar is built from its Days value and the
                    // row's certificate.
                    WindowsSslCertExpirationTemplateCfg cfg = (WindowsSslCertExpirationTemplateCfg) item.TemplateCfg.BaseCfg;
                    // The bitmap is built at the origin with the cell's size and drawn at the
                    // cell's host position. It is disposed after each paint, and a null bitmap
                    // draws nothing.
                    Rectangle rect = new Rectangle(new Point(), HostBasedRectangle.Size);
                    using (
                        Bitmap bmp = BarGaugeHelper.GenerateExpirationBitmap(gs.Graphics, rect, cfg.Days, item.ResultItem.Cert))
                    {
                        if (bmp != null)
                        {
                            gs.Graphics.DrawImage(bmp, HostBasedRectangle.X, HostBasedRectangle.Y);
                        }
                    }
                }
            }
        }

        public class MyListItem : BaseListItem
        {
            private WindowsSslCertExpirationResultItem resultItem;

            public MyListItem(SummaryReportItem srItem, WindowsSslCertExpirationResultItem itemResult)
                : base(srItem)
            {
                // resultItem is assigned before SetCells, because SetCells reads its Key to look
                // up the current result.
                this.resultItem = itemResult;

                SetCells();
            }

            public WindowsSslCertExpirationResultItem ResultItem
            {
                get { return resultItem; }
            }

            protected override void SetCells()
            {
                // A template that is not enabled, or is marked disabled, shows the disabled icon
                // and state with its enabled-state text instead of any certificate data.
                if (!srItem.TemplateCfg.EnableDisableCfg.Enabled || srItem.TemplateCfg.EnableDisableCfg.Disabled)
                {
                    imageIndex = (int)TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISABLED;
                    monitorState = MonitorStates.Disabled;
                    message = srItem.TemplateCfg.EnableDisableCfg.EnabledStateString;
                }
                else
                {
                    // This looks up the current result for this certificate's key. If no match
                    // comes back, the item passed in stays in use. The cast throws if the summary
                    // item's result is not a WindowsSslCertExpirationResult.
                    WindowsSslCertExpirationResultItem result = ((WindowsSslCertExpirationResult) srItem.Result).GetResult(resultItem.Key) as WindowsSslCertExpirationResultItem;
                    if (result != null)
                    {
                        resultItem = result;
                    }

                    imageIndex = ImageIndexHelper.GetImageIndex(resultItem.MonitorState);
                    monitorState = resultItem.MonitorState;

                    // This relies on enum order: only states ordered after OK show the
                    // certificate's message, and OK or earlier states show none.
                    message = (resultItem.MonitorState > MonitorStates.OK ? resultItem.Message : null);
                }
            }

            #region IComparable Members

            public override int CompareTo(object obj)
            {
                // Rows are ordered by the base comparison first, and only ties fall through to the
                // certificate key.
                int result = base.CompareTo(obj);
                if (result != 0) return result;

                WindowsSslCertExpirationListCtrl.MyListItem rptObj = obj as WindowsSslCertExpirationListCtrl.MyListItem;
                // Any object that is not one of these rows makes this row sort before it.
                if (rptObj == null) return -1;

                // string.Compare with two strings compares culture-sensitively, and a null Key
                // sorts before any non-null key.
                result = string.Compare(resultItem.Key, rptObj.ResultItem.Key);
                if (result != 0) return result;

                return 0;
            }

            #endregion
        }

        public void Initialize(SummaryReportCfg cfg, List<SummaryReportItem> items)
        {
            Columns.Add(imgColumn);
            Columns.Add(stateColumn);
            // The host column is added for Template and TemplateType grouping only. Host grouping,
            // like any other value, leaves it out.
            switch (cfg.GroupBy)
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
            Columns.Add(issuedToClm);
            Columns.Add(issuedByClm);
            Columns.Add(extDateClm);
            Columns.Add(nameClm);
            Columns.Add(gaugeClm);
            Columns.Add(thumbprintClm);
            Columns.Add(messageColumn);
            Columns.Add(timeColumn);

            // Each container becomes one row, so the same summary item can appear in several rows,
            // each with its own certificate result.
            List<WindowsSslCertExpirationSortContainer> containers = cfg.SortWindowsSslCertExpirationSummaryReportItems(items);

            List<MyListItem> myItems = new List<MyListItem>();

            foreach (WindowsSslCertExpirationSortContainer sortContainer in containers)
            {
                myItems.Add(new MyListItem(sortContainer.SummaryReportItem, sortContainer.WindowsSslCertExpirationItemResult));
            }

            AddItems(myItems, false);
        }

        public void SetColumnWidths()
        {
            List<BinaryComponents.SuperList.Column> columns = new List<BinaryComponents.SuperList.Column>();
            foreach (BinaryComponents.SuperList.Column column in Columns)
            {
                // The gauge keeps its fixed width of 200, and all other columns are fitted.
                if (column != gaugeClm) columns.Add(column);
            }

            SizeColumnsToFit(columns.ToArray());
        }

        /// <summary>
        /// Only OK, Information, Critical and Warning return the item, and other states return
        /// null. A non-MyListItem argument throws on the cast.
        /// </summary>
        public static MyListItem GetValidListItem(object item)
        {
            MyListItem thisItem = (MyListItem) item;
            MonitorStates state = thisItem.ResultItem.MonitorState;
            switch (state)
            {
                case MonitorStates.OK:
                case MonitorStates.Information:
                case MonitorStates.Critical:
                case MonitorStates.Warning:
                    return thisItem;
            }
            return null;
        }
    }
}
