/*
 * Lists disk space results as one row per disk for a summary report group. The constructor
 * installs a section factory that draws the img column with monitor state cells, and it builds a
 * disk column that shows each row's key. Initialize picks the columns for the report's grouping
 * and wraps each result in a MyListItem. Each MyListItem works out its icon, state and message in
 * its constructor, preferring the latest result stored on the report item over the one it was
 * given. Rows sort by the base order first and then by disk key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using ServerManager.Lib.Monitors.DiskMonitors.DiskSpace;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Monitors;
using BinaryComponents.Utility;
using ServerManager.Lib.Dat;
using ServerManager.Lib.IO;
namespace ServerManager.Lib.Reports.Summary {
    public class DiskSpaceErrorListCtrl : BaseListCtrl {
        public DiskSpaceErrorListCtrl() {
            this.InitializeComponent();
            this.SectionFactory = new MySectionFactory();
            // The column has name "disk", header "Disk" and width 60. The delegate casts each row
            // to MyListItem, so only MyListItem rows can be shown in this column.
            this.diskColumn = new BinaryComponents.SuperList.Column("disk", "Disk", 60, delegate(Object item) {
                MyListItem lItem = (MyListItem)item;
                return lItem.ItemResult.Key;
            });
        }

        public void Initialize(SummaryReportCfg cfg, List<DiskSpaceSortContainer> errorResults) {
            this.Columns.Add(this.imgColumn);
            this.Columns.Add(this.stateColumn);
            // Host grouping adds no host column. Template and TemplateType groupings insert it
            // between the state and disk columns, and any other GroupBy value also leaves it out.
            switch (cfg.GroupBy) {
                case GroupBys.Host:
                    break;
                case GroupBys.Template:
                    this.Columns.Add(this.hostColumn);
                    break;
                case GroupBys.TemplateType:
                    this.Columns.Add(this.hostColumn);
                    break;
            }
            this.Columns.Add(this.diskColumn);
            this.Columns.Add(this.messageColumn);
            this.Columns.Add(this.timeColumn);

            List<MyListItem> items = new List<MyListItem>();
            foreach (DiskSpaceSortContainer sortedResult in errorResults) {
                items.Add(new MyListItem(sortedResult.SummaryReportItem, sortedResult.DiskSpaceItemResult));
            }
            this.AddItems(items, false);
        }

        /// <summary>
        /// Returns the row only for the Disabled, Error, OK or Warning states; any other state,
        /// such as Initialized, yields null. The cast throws InvalidCastException when item is not
        /// a MyListItem.
        /// </summary>
        public static MyListItem GetValidListItem(Object item) {
            MyListItem lItem = (MyListItem)item;
            MonitorStates monitorState = lItem.ItemResult.MonitorState;
            switch (monitorState) {
            case MonitorStates.Disabled:
            case MonitorStates.Error:
            case MonitorStates.OK:
            case MonitorStates.Warning:
                return lItem;
            }
            return null;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private class MySectionFactory : SectionFactory {
            public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, Object item) {
                // The match is by column name, so the image column must keep the name "img" for
                // state icons to be drawn.
                if (hcs.Column.Name == "img") {
                    return new MonitorStateCellSection(host, hcs, item);
                }
                return new CellSection(host, hcs, item);
            }
        }
        
        public class MyListItem : BaseListItem {
            private DiskSpaceResultItem itemResult;

            public MyListItem(SummaryReportItem srItem, DiskSpaceResultItem itemResult)
                : base(srItem) {
                // itemResult must be assigned before SetCells runs, because SetCells reads it and
                // may replace it.
                this.itemResult = itemResult;
                this.SetCells();
            }

            public DiskSpaceResultItem ItemResult {
                get { return this.itemResult; }
            }

            protected override void SetCells() {
                // A template that is not enabled, or is marked disabled, short-circuits here. The
                // row shows the disabled disk icon and the template's enabled-state text, and the
                // result lookup below is skipped.
                if (!srItem.TemplateCfg.EnableDisableCfg.Enabled || srItem.TemplateCfg.EnableDisableCfg.Disabled) {
                    imageIndex = (int)TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISK_DISABLED;
                    monitorState = MonitorStates.Disabled;
                    message = srItem.TemplateCfg.EnableDisableCfg.EnabledStateString;
                    return;
                }

                // A null or empty key counts as a disk share. Otherwise a Share built from the
                // host config and the key is asked.
                bool isDiskShare = string.IsNullOrEmpty(itemResult.Key) ? true : new Share(srItem.HostCfg, itemResult.Key).IsDiskShare;

                // Looks up the key in the report item's current DiskSpaceResult. When the key is
                // found, that entry replaces the one passed in; otherwise the passed one is kept.
                // The cast throws if Result is not a DiskSpaceResult.
                DiskSpaceResultItem itemR = ((DiskSpaceResult)srItem.Result).GetResult(itemResult.Key) as DiskSpaceResultItem;
                if (itemR != null) {
                    itemResult = itemR;
                }
                imageIndex = ImageIndexHelper.GetDiskImageIndex(itemResult.MonitorState, isDiskShare);
                monitorState = itemResult.MonitorState;
                message = itemResult.TriggerMessage;
            }

            public override int CompareTo(object obj) {
                int compare = base.CompareTo(obj);
                if (compare != 0) {
                    return compare;
                }

                MyListItem item = obj as MyListItem;
                // When the base comparison ties, rows compare by key with string.Compare. For
                // example, two rows tied in base order with keys "C:" and "D:" put "C:" first.
                if (object.ReferenceEquals(this, item)) {
                    return 0;
                }

                compare = string.Compare(this.itemResult.Key, item.ItemResult.Key);
                if (compare != 0) {
                    return compare;
                }

                return 0;
            }
        }            
        #region Windows Form Designer generated code
        private Column diskColumn;

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // DiskSpaceErrorListCtrl
            // 
            this.Name = "DiskSpaceErrorListCtrl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
