/*
 * Lists file-consolidation results as rows of a SuperList grid, one row per directory result. A
 * custom section factory draws the "img" column as a state icon from the main form's image list,
 * and every other column as a default cell. Each row pairs a summary report item with one result
 * item. SetCells refreshes a row from the latest result with the same key and marks disabled
 * templates. Initialize chooses columns from the grouping and adds rows in the order given by
 * cfg.SortFileConsolidationSummaryReportItems, which works on FileConsolidationSortContainer
 * pairs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using BinaryComponents.Utility.Collections;
using System.Drawing;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.FileConsolidation;


namespace ServerManager.Lib.Reports.Summary {
	public class FileConsolidationListCtrl : BaseListCtrl {

		/// <summary>
		/// Picks the cell section by column name, so only the "img" column gets icon painting.
		/// </summary>
		private class MySectionFactory : SectionFactory {
			public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item) {
				if (hcs.Column.Name == "img")
					return new MonitorStateCellSection(host, hcs, item);
				else
					return new CellSection(host, hcs, item);
			}
		}

		private class MonitorStateCellSection : CellSection {
			public MonitorStateCellSection(ISectionHost host, HeaderColumnSection hcs, object item) : base(host, hcs, item) {

			}

			/// <summary>
			/// Draws only the icon, 2 pixels in from the cell's left edge, with no text. The cast
			/// requires every list item to be a MyListItem.
			/// </summary>
			public override void Paint(GraphicsSettings gs, Rectangle clipRect) {
				Image img = MainFormHelper.IMainForm.TreeViewImageList.Images[((MyListItem)Item).ImageIndex];
				gs.Graphics.DrawImage(img, this.HostBasedRectangle.X+2, this.HostBasedRectangle.Y);
			}
		}

		/// <summary>
		/// The constructor stores itemResult before SetCells, because SetCells reads its key and
		/// state.
		/// </summary>
		private class MyListItem : BaseListItem {
			private FileConsolidationResultItem itemResult;

			public MyListItem(SummaryReportItem srItem, FileConsolidationResultItem itemResult)
				: base(srItem) {
				this.itemResult = itemResult;
				SetCells();
			}

            public FileConsolidationResultItem ItemResult {
                get { return itemResult; }
            }

			#region Implementation

			protected override void SetCells() {
				// A template that is not Enabled, or is flagged Disabled, shows the disabled icon
				// and its enabled-state text. The early return leaves itemResult unchanged.
				if (!this.srItem.TemplateCfg.EnableDisableCfg.Enabled || this.srItem.TemplateCfg.EnableDisableCfg.Disabled) {
					this.imageIndex = (int)TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISABLED;
					this.monitorState = MonitorStates.Disabled;
                    this.message = this.srItem.TemplateCfg.EnableDisableCfg.EnabledStateString;
					return;
				}
                // The latest result with the same key replaces the stored one, unless it is
                // missing or still Initialized. In those cases the earlier result keeps showing.
                FileConsolidationResultItem resultItem = ((FileConsolidationResult)this.srItem.Result).GetResult(this.itemResult.Key) as FileConsolidationResultItem;
				if (resultItem != null && resultItem.MonitorState != MonitorStates.Initialized) {
					this.itemResult = resultItem;
				}
				this.imageIndex = TreeNodes.ImageIndexHelper.GetImageIndex(this.itemResult.MonitorState);
				this.monitorState = this.itemResult.MonitorState;
				// Only states above OK show a message. A Warning row shows itemResult.Message,
				// while an OK row gets null.
				this.message = (this.itemResult.MonitorState > MonitorStates.OK) ? this.itemResult.Message : null;
			}

			/// <summary>
			/// Ordering from the base class comes first. Ties are then broken by result key using
			/// culture-sensitive String.Compare, so two directories of the same monitor sort by
			/// path.
			/// </summary>
			public override int CompareTo(object obj) {
				int iCompare = base.CompareTo(obj);
				if (iCompare != 0) {
					return iCompare;
				}
				// now check the key
				MyListItem myItem = obj as MyListItem;
				// The same instance is equal to itself, so no key comparison is needed.
				if (this == myItem) {
					return 0;
				}
				iCompare = String.Compare(this.itemResult.Key, myItem.ItemResult.Key);
				if (iCompare != 0) {
					return iCompare;
				}
				return 0;
			}

			#endregion

		}

        #region Fields

        /// <summary>
        /// Built once in the constructor and added to Columns in Initialize.
        /// </summary>
        Column directoryColumn;
        Column filesCountCopiedColumn;
        Column filesSizeCopiedColumn;
        Column filesCountDeletedColumn;
        Column filesSizeDeletedColumn;
        Column sizeColumn;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Control

        /// <summary>
        /// Each numeric column has a value accessor for the raw number and a formatted accessor for
        /// the display string. These columns are right-aligned through Alignment.FarCenter.
        /// </summary>
        public FileConsolidationListCtrl() {
            InitializeComponent();
            SectionFactory = new MySectionFactory();
            this.directoryColumn = new Column("directory",
                                              "Directory",
                                              150,
                                              item => ((MyListItem)item).ItemResult.Key);
            this.filesCountCopiedColumn = new Column("filesCopied",
                                                     "# of Files Copied",
                                                     100,
                                                     item => ((MyListItem)item).ItemResult.NumberOfFilesCopied);
            this.filesCountCopiedColumn.ColumnItemFormattedAccessor = item => ((MyListItem)item).ItemResult.NumberOfFilesCopiedString;
            this.filesCountCopiedColumn.Alignment = Alignment.FarCenter;
            this.filesSizeCopiedColumn = new Column("filesCopiedSize",
                                                        "Size of Files Copied",
                                                        100,
                                                        item => ((MyListItem)item).ItemResult.SizeOfFilesCopied);
            this.filesSizeCopiedColumn.ColumnItemFormattedAccessor = item => ((MyListItem)item).ItemResult.SizeOfFilesCopiedString;
            this.filesSizeCopiedColumn.Alignment = Alignment.FarCenter;
            this.filesCountDeletedColumn = new Column("filesDeleted",
                                                        "# of Files Deleted",
                                                        100,
                                                        item => ((MyListItem)item).ItemResult.NumberOfFilesDeleted);
            this.filesCountDeletedColumn.ColumnItemFormattedAccessor = item => ((MyListItem)item).ItemResult.NumberOfFilesDeletedString;
            this.filesCountDeletedColumn.Alignment = Alignment.FarCenter;
            this.filesSizeDeletedColumn = new Column("filesDeletedSize",
                                                        "Size of Files Deleted",
                                                        100,
                                                        item => ((MyListItem)item).ItemResult.SizeOfFilesDeleted);
            this.filesSizeDeletedColumn.ColumnItemFormattedAccessor = item => ((MyListItem)item).ItemResult.SizeOfFilesDeletedString;
            this.filesSizeDeletedColumn.Alignment = Alignment.FarCenter;
            this.sizeColumn = new Column("size",
                                         "Directory Size",
                                         100,
                                         item => ((MyListItem)item).ItemResult.Size);
            this.sizeColumn.ColumnItemFormattedAccessor = item => ((MyListItem)item).ItemResult.SizeString;
            this.sizeColumn.Alignment = Alignment.FarCenter;
        }

		/// <summary>
		/// The host column is added when grouping by Template or TemplateType and left out when
		/// grouping by Host. The column order set here is the order on screen.
		/// </summary>
		public void Initialize(SummaryReportCfg cfg, List<SummaryReportItem> items) {
			Columns.Add(this.imgColumn);
			Columns.Add(this.stateColumn);
			switch (cfg.GroupBy) {
				case GroupBys.Template:
					Columns.Add(this.hostColumn);
					break;
				case GroupBys.TemplateType:
					Columns.Add(this.hostColumn);
					break;
				case GroupBys.Host:
					break;
			}
			Columns.Add(this.directoryColumn);
			Columns.Add(this.filesCountCopiedColumn);
            Columns.Add(this.filesSizeCopiedColumn);
			Columns.Add(this.filesCountDeletedColumn);
            Columns.Add(this.filesSizeDeletedColumn);
			Columns.Add(this.sizeColumn);
			Columns.Add(this.messageColumn);
			Columns.Add(this.timeColumn);

			List<MyListItem> lst;
            // The config decides the row order, and rows are added in exactly the order of the
            // returned list.
            List<FileConsolidationSortContainer> lstContainer = cfg.SortFileConsolidationSummaryReportItems(items);
            lst = new List<MyListItem>();
            foreach (FileConsolidationSortContainer container in lstContainer){
                lst.Add(new MyListItem(container.SummaryReportItem, container.FileConsolidationResultItem));
            }
            this.AddItems(lst, false);
		}

        /// <summary>
        /// Fits the columns to their content; the group control calls this after Initialize.
        /// </summary>
        public void SetColumnWidths() {
            this.SizeColumnsToFit();
		}
        #endregion

        #region Designer

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            this.Name = "FileConsolidationListCtrl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
    /// <summary>
    /// Pairs one summary report item with one of its result items, so file-consolidation rows can
    /// be sorted across items before the list is built.
    /// </summary>
    public class FileConsolidationSortContainer {
        public SummaryReportItem SummaryReportItem;
        public FileConsolidationResultItem FileConsolidationResultItem;

        public FileConsolidationSortContainer (SummaryReportItem srItem, FileConsolidationResultItem resultItem){
            this.SummaryReportItem = srItem;
            this.FileConsolidationResultItem = resultItem;
        }
    }
}
