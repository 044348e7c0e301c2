using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.Defrag;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Reports.Summary
{
	/// <summary>
	/// Summary of Defrag monitors.
	/// </summary>
	public class DefragListCtrl : BaseListCtrl
	{
        #region Private Variables

        /// <summary>
        /// <see cref="BinaryComponents.SuperList.Column"/> instances used in the <see cref="BinaryComponents.SuperList.ListControl"/>
        /// for displaying summary report items.
        /// </summary>
        private BinaryComponents.SuperList.Column diskColumn;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion Private Variables

        #region Constructors

        /// <summary>
        /// Initializes a new instance of a <see cref="ServerManager.Lib.Reports.Summary.DefragListCtrl"/>.
        /// </summary>
		public DefragListCtrl()
            : base()
        {
			// This call is required by the Windows.Forms Designer.
			this.InitializeComponent();
            // Assigning the custom factory lets the img column be painted with a monitor-state
            // icon.
            SectionFactory = new MySectionFactory();
            // The disk column shows the result item's Key.
            diskColumn = new Column("disk", "Disk", 60,
                item => ( ( MyListItem )item ).ItemResult.Key);
        }

        #endregion Constructors

        public void Initialize(SummaryReportCfg cfg, List<SummaryReportItem> items)
        {
            // The host column is added only for template and template-type grouping; when grouping
            // by host it is left out.
            Columns.Add(this.imgColumn);
            Columns.Add(this.stateColumn);
            switch (cfg.GroupBy)
            {
                case GroupBys.Template:
                    Columns.Add(this.hostColumn);
                    break;
                case GroupBys.TemplateType:
                    Columns.Add(this.hostColumn);
                    break;
            }
            Columns.Add(this.diskColumn);
            Columns.Add(this.messageColumn);
            Columns.Add(this.timeColumn);
            List<MyListItem> myItems;

            // The configuration determines the row order; rows are added in that order without
            // being re-sorted.
            List<DefragSortContainer> items2 = cfg.SortDefragSummaryReportItems(items);
            myItems = new List<MyListItem>();
            foreach (DefragSortContainer container in items2)
            {
                MyListItem item = new MyListItem(container.SummaryReportItem,
                    container.DefragResultItem);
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
		protected override void Dispose( bool disposing )
        {
            if (disposing && this.components != null)
            {
				this.components.Dispose();
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "DefragListCtrl";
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
                    // Only the img column gets the icon-painting section; every other column uses
                    // the default cell.
                    return new MonitorStateCellSection(host, hcs, item);
                }
                return new CellSection(host, hcs, item);
            }
        }

        #endregion MySectionFactory

        #region MonitorStateCellSection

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
                // The cached ImageIndex indexes the main form's tree view image list, so it must
                // be valid for that list.
                Image image = MainFormHelper.IMainForm.TreeViewImageList.Images[((MyListItem)Item).ImageIndex];

                // The icon is drawn 2 pixels in from the cell's left edge.
                gs.Graphics.DrawImage( image, HostBasedRectangle.X + 2, HostBasedRectangle.Y);
            }
        }

        #endregion MonitorStateCellSection

        #region MyListItem

        /// <summary>
        /// Summary report item for the <see cref="ServerManager.Lib.Reports.Summary.DefragListCtrl"/>
        /// </summary>
        class MyListItem : BaseListItem
        {
            private DefragResultItem itemResult;

            public MyListItem(SummaryReportItem srItem, DefragResultItem itemResult)
                : base(srItem)
            {
                this.itemResult = itemResult; 
                // SetCells runs after itemResult is assigned, because it reads itemResult.Key.
                SetCells();
            }

            public DefragResultItem ItemResult
            {
                get { return itemResult; }
            }

            /// <summary>
            /// Sets the cells in the list item
            /// </summary>
            protected override void SetCells()
            {
                if (!this.srItem.TemplateCfg.EnableDisableCfg.Enabled || this.srItem.TemplateCfg.EnableDisableCfg.Disabled)
                {
                    // Disabled defrag rows use a different icon index from the other summary
                    // lists.
                    this.imageIndex = (int)TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISK_DISABLED;
                    monitorState = MonitorStates.Disabled;
                    message = this.srItem.TemplateCfg.EnableDisableCfg.EnabledStateString;
                    return;
                }
                // An empty Key is treated as a disk share; otherwise the Share for this host and
                // key decides the icon type.
                bool isDiskShare =
                    !string.IsNullOrEmpty(this.itemResult.Key) ? 
                        new Share(this.srItem.HostCfg, this.itemResult.Key).IsDiskShare : 
                        true;

                // reacquire the result in case it has been updated
                DefragResultItem result = ((DefragResult)this.srItem.Result).GetResult(itemResult.Key) as DefragResultItem;
                // When the current result has no entry for this key, the item result already held
                // is kept.
                if ( result != null )
                {
                    itemResult = result;
                }
                this.imageIndex = TreeNodes.ImageIndexHelper.GetDiskImageIndex(
                    itemResult.MonitorState, isDiskShare);
                monitorState = itemResult.MonitorState;
                message = itemResult.Message;
            }

            /// <summary>
            /// Used as a secondary filter in sorting 
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public override int CompareTo(object obj)
            {
                MyListItem myItem = obj as MyListItem;
                // If compared with itself
                if (this == myItem)
                {
                    return 0;
                }

                // The host comparison runs first, and the disk key only breaks ties between rows
                // on the same host.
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
