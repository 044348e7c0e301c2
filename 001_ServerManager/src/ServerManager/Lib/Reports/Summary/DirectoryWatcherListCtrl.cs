/*
 * Shows directory watcher results as a list with one row for each pair of summary report item and
 * watched directory. The constructor sets a section factory that paints the img column as a state
 * icon and builds a directory column keyed on the result item's Key. Initialize picks the columns
 * from the grouping and wraps each sort container from the report configuration in a MyListItem,
 * keeping the configuration's order. Each MyListItem fills its icon, state and message in SetCells
 * from the latest result for its directory, and rows sort by host display name, then by directory
 * key.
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
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryWatcher;

namespace ServerManager.Lib.Reports.Summary
{
    public class DirectoryWatcherListCtrl : BaseListCtrl
    {
        #region Private Variables

        /// <summary>
        /// <see cref="BinaryComponents.SuperList.Column"/> instances used in the <see cref="BinaryComponents.SuperList.ListControl"/>
        /// for displaying summary report items.
        /// </summary>
        private BinaryComponents.SuperList.Column directoryColumn;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion Private Variables

        #region Constructors

        public DirectoryWatcherListCtrl()
            : base()
        {
            // This call is required by the Windows.Forms Designer.
            this.InitializeComponent();
            // The custom factory is needed so that the column named img is drawn as an icon rather
            // than as text.
            SectionFactory = new MySectionFactory();
            // Shows the result item's Key, the same value SetCells uses to look up the current
            // result and CompareTo uses as its second sort key.
            directoryColumn = new Column("directory", "Directory", 150,
                item => ( ( MyListItem )item ).ItemResult.Key);
        }

        #endregion Constructors

        /// <summary>
        /// Column set: icon, state, an optional host column, directory, message and time. There are
        /// no count or size columns, unlike the cleaner list.
        /// </summary>
        public void Initialize(SummaryReportCfg cfg, List<SummaryReportItem> items)
        {
            Columns.Add(this.imgColumn);
            Columns.Add(this.stateColumn);
            // Only Template and TemplateType grouping add the host column; Host grouping and any
            // other value leave it out.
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
            Columns.Add(this.messageColumn);
            Columns.Add(this.timeColumn);
            List<MyListItem> myItems;

            // One container per watched directory result, so the number of rows can be larger than
            // the number of summary report items.
            List<DirectoryWatcherSortContainer> items2 = cfg.SortDirectoryWatcherSummaryReportItems(items);
            myItems = new List<MyListItem>();
            foreach (DirectoryWatcherSortContainer container in items2)
            {
                MyListItem item = new MyListItem(container.SummaryReportItem,
                    container.DirectoryWatcherResultItem);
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
            // Disposes the container only when called from Dispose() and only when it was
            // assigned; base.Dispose always runs.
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
            this.Name = "DirectoryWatcherListCtrl";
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
                    // Only the img column gets the icon-drawing section; every other column gets a
                    // plain CellSection.
                    return new MonitorStateCellSection(host, hcs, item);
                }
                return new CellSection(host, hcs, item);
            }
        }

        #endregion MySectionFactory

        #region MonitorStateCellSection

        /// <summary>
        /// Paints the icon for the row's stored ImageIndex; it casts Item to MyListItem, so it
        /// relies on Initialize adding only MyListItem rows.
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
                // The index was set by SetCells from ImageIndexHelper, so it points into the main
                // form's tree view image list.
                Image image = MainFormHelper.IMainForm.TreeViewImageList.Images[((MyListItem)Item).ImageIndex];

                // Offset 2 pixels from the cell's left edge and aligned to its top.
                gs.Graphics.DrawImage( image, HostBasedRectangle.X + 2, HostBasedRectangle.Y);
            }
        }

        #endregion MonitorStateCellSection

        #region MyListItem

        /// <summary>
        /// Summary report item for the <see cref="ServerManager.Lib.Reports.Summary.DirectoryWatcherListCtrl"/>
        /// </summary>
        class MyListItem : BaseListItem
        {
            #region Private Variables

            /// <summary>
            /// Contains a reference to the result for this specific directory.
            /// </summary>
            private DirectoryWatcherResultItem itemResult;

            #endregion Private Variables

            #region Constructors

            public MyListItem(SummaryReportItem srItem, DirectoryWatcherResultItem itemResult)
                : base(srItem)
            {
                // Stored before SetCells is called, since the override needs itemResult.Key;
                // BaseListItem's constructor does not call SetCells itself.
                this.itemResult = itemResult;
                SetCells();
            }

            #endregion Constructors
            /// <summary>
            /// Returns the directory watcher item result.
            /// </summary>
            public DirectoryWatcherResultItem ItemResult
            {
                get { return itemResult; }
            }

            /// <summary>
            /// Sets the cells in the list item
            /// </summary>
            protected override void SetCells()
            {
                // A template that is not enabled, or is disabled, takes the disabled icon, the
                // Disabled state and EnabledStateString as the message, and the result is not
                // consulted.
                if (!this.srItem.TemplateCfg.EnableDisableCfg.Enabled || this.srItem.TemplateCfg.EnableDisableCfg.Disabled)
                {
                    this.imageIndex = (int)TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISABLED;
                    monitorState = MonitorStates.Disabled;
                    message = this.srItem.TemplateCfg.EnableDisableCfg.EnabledStateString;
                    return;
                }
                // Fetches the result again by Key, because this override also runs from LoadResult
                // and SynchronizePointerObject in BaseListItem. Result must be a
                // DirectoryWatcherResult or the cast throws, and a null lookup keeps the earlier
                // item.
                DirectoryWatcherResultItem result = ((DirectoryWatcherResult)this.srItem.Result).GetResult(itemResult.Key) as DirectoryWatcherResultItem;
                if ( result != null )
                {
                    itemResult = result;
                }
                this.imageIndex = TreeNodes.ImageIndexHelper.GetImageIndex( itemResult.MonitorState);
                monitorState = itemResult.MonitorState;
                // The message depends on the order of MonitorStates: only states greater than
                // Clear show itemResult.Message, and Clear gives null.
                message = (itemResult.MonitorState > MonitorStates.Clear) ? itemResult.Message : null;
            }

            /// <summary>
            /// Host display name decides first through BaseListItem.CompareTo; only ties fall
            /// through to String.Compare on the directory keys, and equal keys return 0 even when
            /// the templates differ.
            /// </summary>
            public override int CompareTo(object obj)
            {
                MyListItem myItem = obj as MyListItem;
                // If compared with itself
                if (this == myItem)
                {
                    return 0;
                }

                // If obj is not a BaseListItem, the base returns -1 here, before myItem is
                // dereferenced.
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
