using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;

using ServerManager.Lib;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;
using ServerManager.Lib.Templates.DiskMonitors.DirectorySize;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Reports.Summary
{
	public class DirectorySizeListCtrl : BaseListCtrl
	{
		#region ListControl Columns

		private Column directoryColumn;
		private Column sizeColumn;
		private Column filesColumn;
		private Column subDirectoriesColumn;
		private Column gaugeColumn;

		#endregion

		private IContainer components;

		#region Constructor

		public DirectorySizeListCtrl()
		{
			InitializeComponent();

			this.SectionFactory = new MySectionFactory();

			// Directory
			this.directoryColumn = new Column(
				"directory",
				"Directory",
				150,
				item => ((MyListItem)item).ItemResult.Key
			);
			
			// Size
			this.sizeColumn = new Column(
				"size",
				"Size",
				75,
				item => ((MyListItem)item).ItemResult.DirectorySize
			);
			this.sizeColumn.ColumnItemFormattedAccessor = item => DirectorySizeListCtrl.GetValidListItem(item)?.ItemResult.DirectorySizeString ?? String.Empty;
			this.sizeColumn.Alignment = Alignment.MiddleRight;
			
			// Files
			this.filesColumn = new Column(
				"files",
				"Files",
				60,
				item => ((MyListItem)item).ItemResult.FileCount
			);
			this.filesColumn.ColumnItemFormattedAccessor = item => DirectorySizeListCtrl.GetValidListItem(item)?.ItemResult.FileCount.ToString() ?? string.Empty;
			this.filesColumn.Alignment = Alignment.MiddleRight;
			
			// Sub-Directories
			this.subDirectoriesColumn = new Column(
				"subDirectories",
				"Sub-Directories",
				90,
				item => ((MyListItem)item).ItemResult.SubDirectoryCount
			);
			this.subDirectoriesColumn.ColumnItemFormattedAccessor = item => DirectorySizeListCtrl.GetValidListItem(item)?.ItemResult.SubDirectoryCount.ToString() ?? string.Empty;
			this.subDirectoriesColumn.Alignment = Alignment.MiddleRight;
			
			// Gauge
            this.gaugeColumn = new Column("gauge", "Gauge", 200,
				item => ((MyListItem)item).ItemResult.Size);
		}

		#endregion

		#region Public Methods

		public void Initialize(SummaryReportCfg cfg, List<SummaryReportItem> items)
		{
			// Add columns
			this.Columns.Add(this.imgColumn);
			this.Columns.Add(this.stateColumn);

			switch(cfg.GroupBy)
			{
				case GroupBys.Template:
					this.Columns.Add(this.hostColumn);
					break;
				case GroupBys.TemplateType:
					this.Columns.Add(this.hostColumn);
					break;
				case GroupBys.Host:
					break;
			}

			this.Columns.Add(this.directoryColumn);
			this.Columns.Add(this.sizeColumn);
			this.Columns.Add(this.gaugeColumn);
			this.Columns.Add(this.filesColumn);
			this.Columns.Add(this.subDirectoriesColumn);
			this.Columns.Add(this.messageColumn);
			this.Columns.Add(this.timeColumn);

			List<DirectorySizeSortContainer> lst = cfg.SortDirectorySizeSummaryReportItems(items);

			// Add items
			List<MyListItem> tmp = new List<MyListItem>();
			foreach(DirectorySizeSortContainer sortedResult in lst)
			{
				tmp.Add(new MyListItem(sortedResult.SummaryReportItem, sortedResult.DirectorySizeItemResult));
			}
			this.AddItems(tmp, false);
		}

		public void SetColumnWidths()
		{
			List<Column> columns = new List<Column>();
			foreach(Column column in this.Columns)
			{
				if(column == this.gaugeColumn) continue;

				columns.Add(column);
			}
			this.SizeColumnsToFit(columns.ToArray());
		}

		public static MyListItem GetValidListItem(object item)
		{
			MyListItem myItem = (MyListItem)item;
			switch(myItem.ItemResult.MonitorState)
			{
				case MonitorStates.OK:
				case MonitorStates.Information:
				case MonitorStates.Warning:
				case MonitorStates.Critical:
					return myItem;
				default:
					return null;
			}
		}

		#endregion

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Name = "DirectorySizeListCtrl";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region MySectionFactory

		/// <summary>
		/// The class responsible for generating the sections that are used when
		/// drawing individual items of data (rows). This class handles the logic
		/// regarding whether a new checkbox, radio button, or cell should be drawn.
		/// </summary>
		private class MySectionFactory : SectionFactory
		{
			/// <summary>
			/// Creates a cell or a control section that substitues itself when
			/// drawing a cell. The substitute is a normal control, thus allowing
			/// behaviour like TextBox (or even a complete UserControl) placed inline
			/// in a row.
			/// </summary>
			/// <param name="host">
			/// The host for which the section is created for.
			/// </param>
			/// <param name="hcs">
			/// The column to create it for.
			/// </param>
			/// <param name="item">
			/// The row/item data object.
			/// </param>
			/// <returns>Created ControlSection</returns>
			public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
			{
				if(hcs.Column.Name == "img")
				{
					return new MonitorStateCellSection(host, hcs, item);
				}
				else if(hcs.Column.Name == "gauge")
				{
					return new GaugeCellSection(host, hcs, item);
				}
				else
				{
					return new CellSection(host, hcs, item);
				}
			}
		}

		#endregion

		#region GaugeCellSection

		private class GaugeCellSection : CellSection
		{
			public GaugeCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
				: base(host, hcs, item)
			{
			}
			
			public override void Paint(GraphicsSettings gs, Rectangle clipRect)
			{
				MyListItem myItem = GetValidListItem(this.Item);

				if(myItem != null)
				{
					DirectorySizeTemplateCfg cfg = (DirectorySizeTemplateCfg)myItem.TemplateCfg.BaseCfg;
					Rectangle rect = new Rectangle(new Point(), HostBasedRectangle.Size);

					using(Bitmap bitmap = BarGaugeHelper.GenerateDirectorySizeBitmap(gs.Graphics, rect, cfg, myItem.ItemResult))
					{
						if(bitmap != null)
						{
							gs.Graphics.DrawImage(bitmap, HostBasedRectangle.X, HostBasedRectangle.Y);
						}
					}
				}
			}
		}

		#endregion

		#region MyListItem

		/// <summary>
		/// The individual list items and all business logic.
		/// </summary>
		public class MyListItem : BaseListItem
		{
			private DirectorySizeResultItem itemResult;

			public MyListItem(SummaryReportItem srItem, DirectorySizeResultItem itemResult)
				: base(srItem)
			{
				this.itemResult = itemResult;
				this.SetCells();
			}
			
			public DirectorySizeResultItem ItemResult
			{
				get { return this.itemResult; }
			}

			protected override void SetCells()
			{
				if(!this.srItem.TemplateCfg.EnableDisableCfg.Enabled || this.srItem.TemplateCfg.EnableDisableCfg.Disabled)
				{
					this.imageIndex = ImageIndexHelper.GetDirectoryImageIndex(MonitorStates.Disabled);
					this.monitorState = MonitorStates.Disabled;
					this.message = this.srItem.TemplateCfg.EnableDisableCfg.EnabledStateString;
					return;
				}

				this.imageIndex = ImageIndexHelper.GetDirectoryImageIndex(this.itemResult.MonitorState);
				this.monitorState = this.itemResult.MonitorState;
				this.message = (this.itemResult.MonitorState > MonitorStates.OK) ? this.itemResult.Message : null;
			}

			#region IComparable Members

			public override int CompareTo(object obj)
			{
				int n = base.CompareTo(obj);
				if(n != 0) return n;

				MyListItem that = obj as MyListItem;
				if(this == that)
				{
					return 0;
				}

				n = string.Compare(
					this.itemResult.Key,
					that.ItemResult.Key
					);
				if(n != 0) return n;

				return 0;
			}

			#endregion
		}

		#endregion
	}
}
