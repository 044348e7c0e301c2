/*
 * Shows Smart monitor results in a summary report, one row per result item keyed by disk. The
 * constructor adds the disk column and a cell factory that paints only the "img" column specially.
 * Initialize must be called next: it adds the base columns around the disk column and builds rows
 * from the config's sorted Smart containers. When a row is built it replaces its result with the
 * report item's current one. It also picks a disk image that depends on the state and on whether
 * the key names a disk share.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BinaryComponents.SuperList;

using ServerManager.Lib;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.Smart;
using ServerManager.Lib.Templates;
using ServerManager.Lib.TreeNodes;

#endregion

namespace ServerManager.Lib.Reports.Summary {
    public class SmartListCtrl : BaseListCtrl {
        private Column						diskColumn;
        private System.ComponentModel.IContainer components = null;

        public SmartListCtrl() {
            InitializeComponent();
            this.SectionFactory = new MySectionFactory();

            // The accessor casts each row to MyListItem, so only this file's MyListItem rows can
            // be added.
            this.diskColumn = new Column(	"disk",
												"Disk",
												60,
                                                delegate(object item) { return ((MyListItem)item).ItemResult.Key; }
												);						
        }

        /// <summary>
        /// Column and row setup matches the file-count list, except that only the disk column sits
        /// between host and message.
        /// </summary>
        public void Initialize(SummaryReportCfg cfg, List<SummaryReportItem> items) {
            base.Columns.Add(imgColumn);
            base.Columns.Add(stateColumn);

            // Template and TemplateType grouping add the host column; Host grouping does not.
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

            base.Columns.Add(diskColumn);
            base.Columns.Add(messageColumn);
            base.Columns.Add(timeColumn);

            // Each container becomes one row, in the order the config returns them.
            List<SmartSortContainer> containers = cfg.SortSmartSummaryReportItems(items);
            List<MyListItem> myItems = new List<MyListItem>();
            foreach (SmartSortContainer container in containers)
                myItems.Add(new MyListItem(container.SummaryReportItem, container.SmartItemResult));
            base.AddItems(myItems, false);
        }

        /// <summary>
        /// Unlike the file-count list, there is no gauge here, so every column is fitted.
        /// </summary>
        public void SetColumnWidths() {
            base.SizeColumnsToFit();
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
            // SmartListCtrl
            // 
            this.Name = "SmartListCtrl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Only the "img" column gets a custom cell; every other column uses the plain text cell.
        /// </summary>
        private class MySectionFactory : BinaryComponents.SuperList.Sections.SectionFactory {
            public override BinaryComponents.SuperList.Sections.CellSection 
                        CreateCellSection(BinaryComponents.SuperList.Sections.ISectionHost host, BinaryComponents.SuperList.Sections.HeaderColumnSection hcs, object item) {
                if (hcs.Column.Name == "img")
                    return new MonitorStateCellSection(host, hcs, item);
                return new BinaryComponents.SuperList.Sections.CellSection(host, hcs, item);
            }
        }

        private class MonitorStateCellSection : BinaryComponents.SuperList.Sections.CellSection {
            public MonitorStateCellSection(BinaryComponents.SuperList.Sections.ISectionHost host, 
                            BinaryComponents.SuperList.Sections.HeaderColumnSection hcs, object item) : base(host, hcs, item) { }
            /// <summary>
            /// Draws the image at the index SetCells chose, from the main form's tree view image
            /// list, 2 pixels in from the cell's left edge; MainFormHelper.IMainForm must be
            /// available when painting.
            /// </summary>
            public override void Paint(BinaryComponents.SuperList.Sections.Section.GraphicsSettings gs, Rectangle clipRect) {
                Image image = MainFormHelper.IMainForm.TreeViewImageList.Images[((MyListItem)this.Item).ImageIndex];
                gs.Graphics.DrawImage(image, this.HostBasedRectangle.X + 2, this.HostBasedRectangle.Y);
            }
        }

        /// <summary>
        /// Row for one Smart result item of one report item.
        /// </summary>
        private class MyListItem : BaseListItem {
            private SmartResultItem 					itemResult;

            public MyListItem(SummaryReportItem srItem, SmartResultItem itemResult) : base(srItem) {
                this.itemResult = itemResult;
                this.SetCells();
            }
            public SmartResultItem	ItemResult { get { return itemResult; } }
            
            protected override void SetCells() {
                if (!srItem.TemplateCfg.EnableDisableCfg.Enabled || srItem.TemplateCfg.EnableDisableCfg.Disabled) {
                    // A disabled template shows the disabled disk image with the share flag false,
                    // and the enable-state text as its message.
                    this.imageIndex = ImageIndexHelper.GetDiskImageIndex(MonitorStates.Disabled, false);
                    this.monitorState = MonitorStates.Disabled;
                    this.message = srItem.TemplateCfg.EnableDisableCfg.EnabledStateString;
                    return;
                }
                // A null or empty key counts as a disk share. Any other key is checked by building
                // a Share from the host config and that key.
                bool isDiskShare = (string.IsNullOrEmpty(itemResult.Key)) ? true : new Share(srItem.HostCfg, itemResult.Key).IsDiskShare;
                
                // Looks up the current result with the same key, and keeps the container's item if
                // none is found; the report item's Result must be a SmartResult.
                SmartResultItem r = ((SmartResult)srItem.Result).GetResult(itemResult.Key) as SmartResultItem;
                if (r != null)
                    itemResult = r;
                this.imageIndex			= ImageIndexHelper.GetDiskImageIndex(itemResult.MonitorState, isDiskShare);
                this.monitorState		= itemResult.MonitorState;
                // Any state not above OK in the MonitorStates ordering shows no message.
                this.message			= (itemResult.MonitorState <= MonitorStates.OK) ? null : itemResult.Message;

            }
            
            /// <summary>
            /// After the base comparison, the same instance compares equal at once; other rows are
            /// ordered by key using string.Compare.
            /// </summary>
            public override int CompareTo(object obj) {
                int retVal = base.CompareTo(obj);
                if (retVal != 0) return retVal;
                MyListItem item = obj as MyListItem;
                if (this == item) return 0;

                retVal = string.Compare(itemResult.Key, item.ItemResult.Key);
                if (retVal != 0) return retVal;

                return 0;
            }
        }
    }
}
