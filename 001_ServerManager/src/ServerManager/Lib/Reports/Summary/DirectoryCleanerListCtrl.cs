/*
 * Shows directory cleaner results as a list with one row for each pair of summary report item and
 * directory key. The control adds its own directory, files-deleted and size columns to the shared
 * columns from BaseListCtrl. The constructor installs a section factory that paints the img column
 * as a state icon and builds the extra columns. Initialize then picks the columns and wraps each
 * sort container from the report configuration in a MyListItem. Each MyListItem works out its
 * icon, state and message in SetCells, fetching its directory's result again by key, and sorts by
 * host display name and then by directory key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner;

namespace ServerManager.Lib.Reports.Summary
{
    public class DirectoryCleanerListCtrl : BaseListCtrl
    {
        #region Private Variables

        /// <summary>
        /// <see cref="BinaryComponents.SuperList.Column"/> instances used in the <see cref="BinaryComponents.SuperList.ListControl"/>
        /// for displaying summary report items.
        /// </summary>
        private BinaryComponents.SuperList.Column directoryColumn;
        private BinaryComponents.SuperList.Column filesColumn;
        private BinaryComponents.SuperList.Column sizeColumn;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion Private Variables

        public DirectoryCleanerListCtrl()
            : base()
        {
            // This call is required by the Windows.Forms Designer.
            this.InitializeComponent();
            // Replaces the section factory so that cells in the column named img are drawn by
            // MonitorStateCellSection, while all other cells stay plain.
            SectionFactory = new MySectionFactory();
            // The directory column shows the result item's Key, which is also the key SetCells
            // uses to fetch the result again.
            directoryColumn = new Column("directory", "Directory", 150,
                item => ( ( MyListItem )item ).ItemResult.Key);
            filesColumn = new Column("files", "Files Deleted", 60,
                item => ( ( MyListItem )item ).ItemResult.NumberOfFilesDeleted );
            // Besides the numeric NumberOfFilesDeleted accessor, the column gets a second,
            // formatted accessor that returns NumberOfFilesDeletedString, and it is right-aligned.
            filesColumn.ColumnItemFormattedAccessor = item => ( ( MyListItem )item ).ItemResult.NumberOfFilesDeletedString;
            filesColumn.Alignment = Alignment.Right;
            // The size column follows the same pattern: the raw SizeOfFilesDeleted value plus the
            // SizeOfFilesDeletedString text, right-aligned.
            sizeColumn = new Column("size", "Size of Files", 75,
                item => ( ( MyListItem )item ).ItemResult.SizeOfFilesDeleted );
            sizeColumn.ColumnItemFormattedAccessor = item => ( ( MyListItem )item ).ItemResult.SizeOfFilesDeletedString;
            sizeColumn.Alignment = Alignment.Right;
        }

        /// <summary>
        /// Adds the columns first and then the rows, keeping the order of the containers returned
        /// by cfg.SortDirectoryCleanerSummaryReportItems.
        /// </summary>
        public void Initialize(SummaryReportCfg cfg, List<SummaryReportItem> items)
        {
            Columns.Add(this.imgColumn);
            Columns.Add(this.stateColumn);
            // The host column is added only when grouping by Template or TemplateType; with
            // GroupBys.Host or any other value, no host column is shown.
            switch (cfg.GroupBy)
            {
                case GroupBys.Template:
                    Columns.Add(this.hostColumn);
                    break;
                case GroupBys.TemplateType:
                    Columns.Add(this.hostColumn);
                    break;
            }
            Columns.Add(this.directoryColumn);
            Columns.Add(this.filesColumn);
            Columns.Add(this.sizeColumn);
            Columns.Add(this.messageColumn);
            Columns.Add(this.timeColumn);
            List<MyListItem> myItems;

            // Each container holds one summary report item and one directory result, so a host
            // whose template cleaned three directories yields three rows.
            List<DirectoryCleanerSortContainer> items2 = cfg.SortDirectoryCleanerSummaryReportItems(items);
            myItems = new List<MyListItem>();
            foreach (DirectoryCleanerSortContainer container in items2)
            {
                MyListItem item = new MyListItem(container.SummaryReportItem,
                    container.DirectoryCleanerResultItem);
                myItems.Add(item);
            }
            this.AddItems(myItems, false);
        }

        /// <summary>
        /// Set the column widths
        /// </summary>
        public void SetColumnWidths()
        {
            SizeColumnsToFit();
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is null unless something assigns it, so it is checked before disposing;
            // base.Dispose runs in every case.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "DirectoryCleanerListCtrl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Component Designer generated code

        #region MySectionFactory

        /// <summary>
        /// Used to create the cell section for the image.
        /// </summary>
        class MySectionFactory : SectionFactory
        {
            /// <summary>
            ///  Creates a <see cref="BinaryComponents.SuperList.Sections.CellSection"/> for the image.
            /// </summary>
            /// <param name="host"></param>
            /// <param name="hcs"></param>
            /// <param name="item"></param>
            /// <returns></returns>
            override public CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            {
                //
                //  Create the custom cell section for the image icon
                //
                if ( hcs.Column.Name == "img" )
                {
                    // Only a column named img gets the icon section; every other column gets a
                    // plain CellSection.
                    return new MonitorStateCellSection(host, hcs, item);
                }
                return new CellSection(host, hcs, item);
            }
        }

        #endregion MySectionFactory

        #region MonitorStateCellSection

        /// <summary>
        /// Draws the row's state icon instead of text. The cast in Paint requires every row item to
        /// be this control's MyListItem, which is the only type Initialize adds.
        /// </summary>
        class MonitorStateCellSection : CellSection
        {
            /// <summary>
            /// Initializes a new instance of a <see cref="BinaryComponents.SuperList.Sections.CellSection"/>.
            /// </summary>
            /// <param name="host"></param>
            /// <param name="hcs"></param>
            /// <param name="item"></param>
            public MonitorStateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
                : base(host, hcs, item)
            { }

            /// <summary>
            /// Paints the section
            /// </summary>
            /// <param name="gs"></param>
            /// <param name="clipRect"></param>
            public override void Paint(GraphicsSettings gs, Rectangle clipRect)
            {
                // The icon comes from the main form's tree view image list at the index stored by
                // SetCells, so list icons use the same index scheme as the tree view.
                Image image = MainFormHelper.IMainForm.TreeViewImageList.Images[((MyListItem)Item).ImageIndex];

                // The image is drawn 2 pixels in from the cell's left edge, at its top.
                gs.Graphics.DrawImage(image, HostBasedRectangle.X + 2, HostBasedRectangle.Y);
            }
        }

        #endregion MonitorStateCellSection

        #region MyListItem

        /// <summary>
        /// Summary report item for the <see cref="ServerManager.Lib.Reports.Summary.DirectoryCleanerListCtrl"/>
        /// </summary>
        class MyListItem : BaseListItem
        {
            /// <summary>
            /// The directory result this row shows; SetCells may replace it with the instance
            /// currently held under the same Key.
            /// </summary>
            private DirectoryCleanerResultItem itemResult;

            public MyListItem(SummaryReportItem srItem, DirectoryCleanerResultItem itemResult)
                : base(srItem)
            {
                // itemResult has to be assigned before SetCells runs, because the override reads
                // itemResult.Key; the base constructor only stores srItem.
                this.itemResult = itemResult;
                SetCells();
            }

            public DirectoryCleanerResultItem ItemResult
            {
                get { return itemResult; }
            }

            /// <summary>
            /// Sets up the display cells for this list item.
            /// </summary>
            protected override void SetCells()
            {
                // If the template is not enabled or is disabled, the method stops early: it sets
                // the disabled icon, the Disabled state and the template's EnabledStateString as
                // the message, and never reads the result.
                if (!this.srItem.TemplateCfg.EnableDisableCfg.Enabled || this.srItem.TemplateCfg.EnableDisableCfg.Disabled)
                {
                    this.imageIndex = (int)TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISABLED;
                    monitorState = MonitorStates.Disabled;
                    message = this.srItem.TemplateCfg.EnableDisableCfg.EnabledStateString;
                    return;
                }
                // BaseListItem.LoadResult and SynchronizePointerObject call this override after
                // updating the summary item, so the row is refreshed from its current Result.
                // Result must be a DirectoryCleanerResult or the cast throws; if the lookup finds
                // nothing, the previous item is kept.
                DirectoryCleanerResultItem result = ((DirectoryCleanerResult)this.srItem.Result).GetResult(itemResult.Key) as DirectoryCleanerResultItem;
                if ( result != null )
                {
                    itemResult = result;
                }
                this.imageIndex = TreeNodes.ImageIndexHelper.GetImageIndex( itemResult.MonitorState);
                monitorState = itemResult.MonitorState;
                // The message is kept only for states ordered above Clear. For example, a Clear
                // result sets message to null, while any higher state copies itemResult.Message.
                message = (itemResult.MonitorState > MonitorStates.Clear) ? itemResult.Message : null;
            }

            /// <summary>
            /// Sorts by host display name through BaseListItem.CompareTo, then by directory Key.
            /// For example, two rows for the same host with keys C:\Logs and D:\Temp put C:\Logs
            /// first. The template is not compared, so an equal host and key give 0.
            /// </summary>
            public override int CompareTo(object obj)
            {
                MyListItem myItem = obj as MyListItem;
                // If compared with itself
                if (this == myItem)
                {
                    return 0;
                }

                // An argument that is not a BaseListItem makes the base return -1 before myItem is
                // used.
                int rc = base.CompareTo(obj);
                if (rc != 0)
                {
                    return rc;
                }

                rc = String.Compare(itemResult.Key, myItem.ItemResult.Key);
                if (rc != 0)
                {
                    return rc;
                }

                return 0;
            }
        }

        #endregion MyListItem
    }
}
