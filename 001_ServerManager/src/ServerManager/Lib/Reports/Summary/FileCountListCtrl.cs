/*
 * Shows file-count monitor results in a summary report, one row per directory result. Each row has
 * a state image, a state, an optional host, the directory, its size, a drawn gauge, file and
 * sub-directory counts, a message and a time. The constructor builds the file-count columns and
 * installs a cell factory. Initialize must be called next: it adds the columns and builds rows
 * from the report config's sorted containers. Each row pairs a report item with one result item
 * and replaces that result with the report item's current one when the row is built. The small
 * container classes at the end each pair a report item with one result item from a disk monitor.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;

using ServerManager.Lib;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.FileCount;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors.FileCount;
using ServerManager.Lib.Templates.DiskMonitors.DirectorySize;
using ServerManager.Lib.Templates.DiskMonitors.DiskSpace;
using ServerManager.Lib.TreeNodes;

#endregion

namespace ServerManager.Lib.Reports.Summary {
    /// <summary>
    /// List control for file-count results; every row added to it must be a MyListItem, because
    /// each column accessor casts to that type.
    /// </summary>
    public class FileCountListCtrl : BaseListCtrl {
        private Column						directoryColumn;
        private Column						sizeColumn;
        private Column						filesColumn;
        private Column						subDirectoriesColumn;
        private Column						gaugeColumn;
        private System.ComponentModel.IContainer components = null;

        public FileCountListCtrl() {
            InitializeComponent();
            // Replaces the default cell factory so that columns named "img" and "gauge" get custom
            // painting; the names passed to Column below must match the strings tested in
            // MySectionFactory.
            this.SectionFactory = new MySectionFactory();

            // The raw value is the result item's key, which is also the key that SetCells and
            // CompareTo use.
            this.directoryColumn = new Column(	"directory",
                                                "Directory",
                                                150,
                                                delegate(object item) { return ((MyListItem)item).ItemResult.Key; }
                                                );						
            // The raw accessor returns the numeric DirectorySize; the formatted accessor below
            // supplies the text that is displayed.
            this.sizeColumn = new Column(		"size",
                                                "Size",
                                                75,
                                                delegate(object item) { return ((MyListItem)item).ItemResult.DirectorySize; }
                                                );
            // Rows whose state is not OK, Information, Warning or Critical show an empty cell rather
            // than a stale or meaningless size.
            this.sizeColumn.ColumnItemFormattedAccessor = delegate(object item) {
                                                            // GetValidListItem returns null for any result state
                                                            // other than OK, Information, Warning or Critical.
                                                            MyListItem myItem = GetValidListItem(item);
                                                            if (myItem == null) 
                                                                return string.Empty;
                                                            return myItem.ItemResult.DirectorySizeString; 
                                                        };
            this.sizeColumn.Alignment = Alignment.Right;
            
            this.filesColumn = new Column(	    "files",
                                                "Files",
                                                60,
                                                delegate(object item) { return ((MyListItem)item).ItemResult.FileCount; }
                                                );
            // Same rule as the size column: invalid rows show an empty string instead of a count.
            this.filesColumn.ColumnItemFormattedAccessor = delegate(object item) {
                                                            MyListItem myItem = GetValidListItem(item);
                                                            if (myItem == null) return string.Empty;
                                                            return myItem.ItemResult.FileCount.ToString(); 
                                                        };
            this.filesColumn.Alignment = Alignment.Right;

            this.subDirectoriesColumn = new Column(	    "subDirectories",
                                                "Sub-Directories",
                                                90,
                                                delegate(object item) { return ((MyListItem)item).ItemResult.SubDirectoryCount; }
                                                );
            // Uses the same blank-on-invalid rule as the size and files columns.
            this.subDirectoriesColumn.ColumnItemFormattedAccessor =
                                                delegate(object item) {
                                                            MyListItem myItem = GetValidListItem(item);
                                                            if (myItem == null) return string.Empty;
                                                            return myItem.ItemResult.SubDirectoryCount.ToString();
                                                        };
            this.subDirectoriesColumn.Alignment = Alignment.Right;
            
            // The value accessor returns FileCount, but the cell is painted by GaugeCellSection
            // because MySectionFactory matches the column name "gauge".
            this.gaugeColumn = new Column(		"gauge",
                                                "Gauge",
                                                200,
                                                delegate(object item) { return ((MyListItem)item).ItemResult.FileCount; }
                                                );
        }

        /// <summary>
        /// Adds columns in the order they are listed here, then builds one row per container
        /// returned by the config's sort.
        /// </summary>
        public void Initialize(SummaryReportCfg cfg, List<SummaryReportItem> items) {
            base.Columns.Add(imgColumn);
            base.Columns.Add(stateColumn);

            // The Template and TemplateType groupings both add the host column, while Host
            // grouping leaves it out; any other value also adds nothing.
            switch (cfg.GroupBy) {
                case GroupBys.Template:
                    base.Columns.Add(hostColumn);
                    break;
                case GroupBys.TemplateType:
                    base.Columns.Add(hostColumn);
                    break;
                case GroupBys.Host:
                break;
            }

            base.Columns.Add(directoryColumn);
            base.Columns.Add(sizeColumn);
            base.Columns.Add(gaugeColumn);
            base.Columns.Add(filesColumn);
            base.Columns.Add(subDirectoriesColumn);
            base.Columns.Add(messageColumn);
            base.Columns.Add(timeColumn);

            // Ordering is decided by the config, not here, and each container becomes one row. A
            // report item with three directory results can therefore appear as three rows.
            List<FileCountSortContainer> containers = cfg.SortFileCountSummaryReportItems(items);
            List<MyListItem> myItems = new List<MyListItem>();
            foreach (FileCountSortContainer container in containers)
                myItems.Add(new MyListItem(container.SummaryReportItem, container.FileCountItemResult));
            base.AddItems(myItems, false);
        }

        /// <summary>
        /// Fits every column except the gauge, which keeps the 200-pixel width set in the
        /// constructor; call this after Initialize has filled Columns.
        /// </summary>
        public void SetColumnWidths() {
            List<Column> columns = new List<Column>();
            foreach (Column column in base.Columns)
                if (column != gaugeColumn) columns.Add(column);
            base.SizeColumnsToFit(columns.ToArray());
        }

        /// <summary>
        /// Casts the item to MyListItem and tests the result item's own MonitorState, not the row
        /// state chosen in SetCells. A row whose template is disabled can therefore still pass here
        /// if its stored result is, for example, Warning.
        /// </summary>
        public static MyListItem GetValidListItem(object item) {
            MyListItem myItem = (MyListItem)item;
            switch (myItem.ItemResult.MonitorState) {
                case MonitorStates.OK:
                case MonitorStates.Warning:
                case MonitorStates.Information:
                case MonitorStates.Critical:
                    return myItem;
                default:
                    return null;
            }
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // FileCountListCtrl
            // 
            this.Name = "FileCountListCtrl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Chooses the cell section by column name: "img" and "gauge" get custom sections and every
        /// other column gets the plain text cell.
        /// </summary>
        private class MySectionFactory : SectionFactory {
            public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item) {
                if (hcs.Column.Name == "img")
                    return new MonitorStateCellSection(host, hcs, item);
                if (hcs.Column.Name == "gauge")
                    return new GaugeCellSection(host, hcs, item);
                return new CellSection(host, hcs, item);
            }
        }

        /// <summary>
        /// Paints the file-count bar for one row, and paints nothing for rows that GetValidListItem
        /// rejects.
        /// </summary>
        private class GaugeCellSection : CellSection {
            public GaugeCellSection(ISectionHost host, HeaderColumnSection hcs, object item) : base(host, hcs, item) { }
            public override void Paint(Section.GraphicsSettings gs, Rectangle clipRect) {
                MyListItem item = GetValidListItem(this.Item);
                if (item != null) {
                    // The cast requires the row's template to be a file-count template; any other
                    // template type throws here.
                    FileCountTemplateCfg cfg = (FileCountTemplateCfg)item.TemplateCfg.BaseCfg;

                    // NOTE: The HostBasedRectangle for gauges does not have a 0 for the X and Y
                    Rectangle rect = new Rectangle(new Point(), this.HostBasedRectangle.Size);
                    // The bitmap is built at the cell's size in its own coordinates, drawn at the
                    // cell's host position and then disposed, so a new bitmap is made on every
                    // paint. A null bitmap draws nothing.
                    Bitmap bm = BarGaugeHelper.GenerateFileCountBitmap(gs.Graphics, rect, cfg, item.ItemResult);
                    if (bm != null) {
                        gs.Graphics.DrawImage(bm, this.HostBasedRectangle.X, this.HostBasedRectangle.Y);
                        bm.Dispose();
                    }
                }
            }
        }
            
        /// <summary>
        /// Row for one directory result of one report item; public because GetValidListItem returns
        /// it.
        /// </summary>
        public class MyListItem : BaseListItem {
            private FileCountResultItem					itemResult;

            /// <summary>
            /// itemResult must be assigned before SetCells, since SetCells reads its Key to look up
            /// the current result.
            /// </summary>
            public MyListItem(SummaryReportItem srItem, FileCountResultItem itemResult) : base(srItem) {
                this.itemResult = itemResult;
                this.SetCells();
            }
            public FileCountResultItem	ItemResult { get { return itemResult; } }
            
            protected override void SetCells() {
                // A template counts as disabled when it is not Enabled or when it is Disabled; the
                // row then shows the disabled image and the enable-state text, and keeps its
                // original itemResult.
                if (!srItem.TemplateCfg.EnableDisableCfg.Enabled || srItem.TemplateCfg.EnableDisableCfg.Disabled) {
                    this.imageIndex = ImageIndexHelper.GetDirectoryImageIndex(MonitorStates.Disabled);
                    this.monitorState = MonitorStates.Disabled;
                    this.message = srItem.TemplateCfg.EnableDisableCfg.EnabledStateString;
                    return;
                }
                // Fetches the latest result item with the same key from the report item's result,
                // which must be a FileCountResult. If no such item is found, the container's item
                // is kept.
                FileCountResultItem r = ((FileCountResult)srItem.Result).GetResult(itemResult.Key) as FileCountResultItem;
                if (r != null)
                    itemResult = r;
                this.imageIndex			= ImageIndexHelper.GetDirectoryImageIndex(itemResult.MonitorState);
                this.monitorState		= itemResult.MonitorState;
                // Relies on the MonitorStates ordering: any state whose value is not above OK
                // shows no message.
                this.message			= (itemResult.MonitorState <= MonitorStates.OK) ? null : itemResult.Message;
            }

            /// <summary>
            /// Orders first by the base comparison; ties are broken by comparing keys with
            /// string.Compare. An object that is not a MyListItem sorts after this row.
            /// </summary>
            public override int CompareTo(object obj) {
                int retVal = base.CompareTo(obj);
                if (retVal != 0) return retVal;
                MyListItem item = obj as MyListItem;
                if (item == null) return -1;

                retVal = string.Compare(itemResult.Key, item.ItemResult.Key);
                if (retVal != 0) return retVal;

                return 0;
            }
        }
    }

    /// <summary>
    /// Pairs a report item with one of its file-count result items; Initialize turns each one into
    /// a row.
    /// </summary>
    public class FileCountSortContainer {
        public SummaryReportItem SummaryReportItem;
        public FileCountResultItem FileCountItemResult;

        public FileCountSortContainer(SummaryReportItem summaryReportItem, FileCountResultItem smartItemResult) {
            this.SummaryReportItem = summaryReportItem;
            this.FileCountItemResult = smartItemResult;
        }

    }
    /// <summary>
    /// Same pairing for Smart result items; SmartListCtrl builds its rows from these.
    /// </summary>
    public class SmartSortContainer {
        public SummaryReportItem SummaryReportItem;
        public ServerManager.Lib.Monitors.DiskMonitors.Smart.SmartResultItem SmartItemResult;

        public SmartSortContainer(SummaryReportItem summaryReportItem, ServerManager.Lib.Monitors.DiskMonitors.Smart.SmartResultItem smartItemResult) {
            this.SummaryReportItem = summaryReportItem;
            this.SmartItemResult = smartItemResult;
        }

    }
    /// <summary>
    /// Same pairing for directory-size result items.
    /// </summary>
    public class DirectorySizeSortContainer {
        public SummaryReportItem SummaryReportItem;
        public ServerManager.Lib.Monitors.DiskMonitors.DirectorySize.DirectorySizeResultItem DirectorySizeItemResult;

        public DirectorySizeSortContainer(
                    SummaryReportItem summaryReportItem, 
                    ServerManager.Lib.Monitors.DiskMonitors.DirectorySize.DirectorySizeResultItem directorySizeItemResult) {
            this.SummaryReportItem = summaryReportItem;
            this.DirectorySizeItemResult = directorySizeItemResult;
        }

    }
    /// <summary>
    /// Same pairing for disk-space result items.
    /// </summary>
    public class DiskSpaceSortContainer {
        public SummaryReportItem SummaryReportItem;
        public ServerManager.Lib.Monitors.DiskMonitors.DiskSpace.DiskSpaceResultItem DiskSpaceItemResult;

        public DiskSpaceSortContainer(SummaryReportItem summaryReportItem, 
                                    ServerManager.Lib.Monitors.DiskMonitors.DiskSpace.DiskSpaceResultItem diskSpaceItemResult) {
            this.SummaryReportItem = summaryReportItem;
            this.DiskSpaceItemResult = diskSpaceItemResult;
        }

    }
}
