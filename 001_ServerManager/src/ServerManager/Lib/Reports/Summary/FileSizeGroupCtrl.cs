/*
 * Shows file-size monitor results in a summary report as a SuperList. FileSizeGroupCtrl hosts one
 * FileSizeListCtrl, initializes it with the report items, fits the column widths and sizes itself
 * to the list. The list wraps each sorted item and result pair in a MyListItem, whose SetCells
 * chooses the icon, state and message; a disabled template overrides the result. MySectionFactory
 * paints the image column as a state icon and the gauge column as a bar drawn from the template
 * settings. GetValidListItem hides the size text and gauge for results outside the OK-to-Error
 * range.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

using ActiproSoftware.UIStudio;
using ActiproSoftware.UIStudio.Bar;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using BinaryComponents.Utility.Collections;

using ServerManager.Lib;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Reports.Summary
{
	/// <summary>
	/// Summary description for FileSizeListCtrl.
	/// </summary>
	public class FileSizeListCtrl : BaseListCtrl
	{
		private Column fileColumn;
		private Column sizeColumn;
		/// <summary>
		/// Shares the raw size accessor with sizeColumn; its cells are drawn by GaugeCellSection
		/// rather than shown as text.
		/// </summary>
		private Column gaugeColumn;
		private System.ComponentModel.IContainer components = null;

		public FileSizeListCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// MySectionFactory picks cell types by column name, so the name "gauge" here must
			// match the name in the factory.
			this.SectionFactory = new MySectionFactory();
			this.fileColumn = new Column("file", "File", 150, new ColumnItemValueAccessor(fileAccessor));
			this.sizeColumn = new Column("size", "Size", 75, new ColumnItemValueAccessor(sizeAccessor));
			// The visible size text comes from this formatter; results that GetValidListItem
			// rejects show an empty string.
			this.sizeColumn.ColumnItemFormattedAccessor = new ColumnItemValueAccessor(sizeFormatterAccessor);
			this.sizeColumn.Alignment = Alignment.Right;
			this.gaugeColumn = new Column("gauge", "Gauge", 200, new ColumnItemValueAccessor(sizeAccessor));
		}

		#region Accessors
		/// <summary>
		/// The accessors cast directly, so every list item must be a MyListItem.
		/// </summary>
		private static object fileAccessor(object item)
		{
			return ((MyListItem)item).ItemResult.FileName;
		}

		private static object sizeAccessor(object item)
		{
			return ((MyListItem)item).ItemResult.Size;
		}

		private static object sizeFormatterAccessor(object item)
		{
			MyListItem listItem = GetValidListItem(item);
			if (listItem == null)
				return String.Empty;

			return listItem.ItemResult.SizeString;
		}
		#endregion //Accessors

		#region Initialize
		/// <summary>
		/// The host column is added only for Template and TemplateType grouping; Host grouping and
		/// any other GroupBys value leave it out. Items are sorted by cfg before they are wrapped.
		/// </summary>
		public void Initialize(SummaryReportCfg cfg, List<SummaryReportItem> items)
		{
			this.Columns.Add(this.imgColumn);
			this.Columns.Add(this.stateColumn);

			//if current grouping is by client, then we need to include the host column here.
			GroupBys groupBy = cfg.GroupBy;
			switch (groupBy)
			{
				case GroupBys.Template:
				case GroupBys.TemplateType:
					this.Columns.Add(this.hostColumn);
					break;
				case GroupBys.Host:
					break;
			}

			this.Columns.Add(this.fileColumn);
			this.Columns.Add(this.sizeColumn);
			this.Columns.Add(this.gaugeColumn);
			this.Columns.Add(this.messageColumn);
			this.Columns.Add(this.timeColumn);

			//we need to convert all SummaryReportItems/FileSizeItemResults into
			//MyListItems.
			List<FileSizeSortContainer> containers = cfg.SortFileSizeSummaryReportItems(items);
			List<MyListItem> converted = new List<MyListItem>();
			foreach (FileSizeSortContainer container in containers)
			{
				converted.Add(new MyListItem(container.SummaryReportItem,
					container.FileSizeItemResult));
			}

			this.AddItems(converted, false);
		}
		#endregion //Initialize

		#region SetColumnWidths
		/// <summary>
		/// Fits every column except the gauge, which keeps its set width of 200.
		/// </summary>
		public void SetColumnWidths()
		{
			List<Column> columns = new List<Column>();
			foreach (Column column in this.Columns)
			{
				if (column != this.gaugeColumn)
					columns.Add(column);
			}

			this.SizeColumnsToFit(columns.ToArray());
		}
		#endregion //SetColumnWidths

		private class MySectionFactory : SectionFactory
		{
			public override BinaryComponents.SuperList.Sections.CellSection CreateCellSection(
				BinaryComponents.SuperList.Sections.ISectionHost host,
				BinaryComponents.SuperList.Sections.HeaderColumnSection hcs, object item)
			{
				if (hcs.Column.Name == "img")
				{
					return new MonitorStateCellSection(host, hcs, item);
				}
				else if (hcs.Column.Name == "gauge")
				{
					return new GaugeCellSection(host, hcs, item);
				}
				else
				{
					return new BinaryComponents.SuperList.Sections.CellSection(host, hcs, item);
				}
			}
		}

		private class GaugeCellSection : BinaryComponents.SuperList.Sections.CellSection
		{
			public GaugeCellSection(BinaryComponents.SuperList.Sections.ISectionHost host,
				BinaryComponents.SuperList.Sections.HeaderColumnSection hcs, object item)
				: base(host, hcs, item)
			{
			}

			/// <summary>
			/// Draws nothing for rejected results. The bitmap is built at the cell's size from the
			/// origin, drawn at the cell's host position, then disposed. The cast fails if the
			/// template's BaseCfg is not a FileSizeTemplateCfg.
			/// </summary>
			public override void Paint(BinaryComponents.SuperList.Sections.Section.GraphicsSettings gs, Rectangle clipRect)
			{
				MyListItem listItem = FileSizeListCtrl.GetValidListItem(this.Item);
				if (listItem == null)
					return;

				FileSizeTemplateCfg templateCfg = (FileSizeTemplateCfg)listItem.TemplateCfg.BaseCfg;
				Rectangle rect = new Rectangle(new Point(), this.HostBasedRectangle.Size);
				using (Bitmap bmp = BarGaugeHelper.GenerateFileSizeBitmap(gs.Graphics, rect, templateCfg, listItem.ItemResult))
				{
					if (bmp != null)
						gs.Graphics.DrawImage(bmp, this.HostBasedRectangle.X, this.HostBasedRectangle.Y);
				}
			}
		}

		public class MyListItem : BaseListItem
		{
			#region Private Members
			private FileSizeResultItem itemResult;
			#endregion //Private Members

			#region Constructors
			public MyListItem(SummaryReportItem srItem, FileSizeResultItem itemResult)
				: base(srItem)
			{
				this.itemResult = itemResult;
				this.SetCells();
			}
			#endregion //Constructors

			#region Public Properties
			public FileSizeResultItem ItemResult
			{
				get { return this.itemResult; }
			}
			#endregion //Public Properties

			#region SetCells
			/// <summary>
			/// A template that is not Enabled or is Disabled shows as disabled with the template's
			/// state text. Otherwise the result is refreshed from srItem.Result by Key, keeping the
			/// constructor's result if the lookup fails; a message is shown only for states above
			/// OK.
			/// </summary>
			protected override void SetCells()
			{
				if (!srItem.TemplateCfg.EnableDisableCfg.Enabled || srItem.TemplateCfg.EnableDisableCfg.Disabled)
				{
					imageIndex = (int)TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISABLED;
					monitorState = MonitorStates.Disabled;
					message = srItem.TemplateCfg.EnableDisableCfg.EnabledStateString;
				}
				else
				{
					FileSizeResultItem result = ((FileSizeResult)srItem.Result).GetResult(itemResult.Key) as FileSizeResultItem;
					if (result != null)
						itemResult = result;
					
					imageIndex = ImageIndexHelper.GetImageIndex(itemResult.MonitorState);
					monitorState = itemResult.MonitorState;

					if (itemResult.MonitorState > MonitorStates.OK)
						message = itemResult.Message;
					else
						message = null;
				}
			}
			#endregion //SetCells

			/// <summary>
			/// Orders first by the base comparison of state, then by file name. A non-MyListItem
			/// returns -1.
			/// </summary>
			public override int CompareTo(object obj)
			{
				//compare by state
				int diff = base.CompareTo(obj);
				if (diff != 0)
					return diff;

				//compare by result
				MyListItem mlObj = obj as MyListItem;
				if (mlObj == null)
					return -1;

				diff = String.Compare(itemResult.FileName, mlObj.ItemResult.FileName);
				if (diff != 0)
					return diff;

				return 0;
			}

		}

		#region GetValidListItem
		/// <summary>
		/// Accepts only states from OK up to but not including Error; for example, a Disabled or
		/// Error result returns null, so it gets no size text and no gauge. A non-MyListItem
		/// argument throws on the cast.
		/// </summary>
		static public MyListItem GetValidListItem(object item)
		{
			MyListItem listItem = (MyListItem)item;

			//never take into account the file size if it was disabled during execution
			MonitorStates state = listItem.ItemResult.MonitorState;
			if (state >= MonitorStates.OK && state < MonitorStates.Error)
				return listItem;

			return null;
		}
		#endregion //GetValidListItem

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// FileSizeListCtrl
			// 
			this.Name = "FileSizeListCtrl";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}

	/// <summary>
	/// Summary description for FileSizeGroupCtrl.
	/// </summary>
	public class FileSizeGroupCtrl : BaseGroupCtrl
	{
		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		private FileSizeListCtrl lst;

		#region Constructors
		public FileSizeGroupCtrl() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#endregion //Constructors

		#region Initialize
		/// <summary>
		/// Columns must exist before SetColumnWidths, and the list must be filled before the height
		/// is taken from it.
		/// </summary>
		public override void Initialize(SummaryReportCtrl owner, SummaryReportCfg cfg, List<SummaryReportItem> items)
		{
			base.Initialize (owner, cfg, items);

			this.lst.Initialize(cfg, items);
			this.lst.SetColumnWidths();

			this.Height = this.IdealHeight;
		}
		#endregion //Initialize

		#region IdealHeight
		public override int IdealHeight
		{
			// The base height plus the list's own ideal height.
			get { return base.IdealHeight + lst.IdealHeight; }
		}
		#endregion //IdealHeight

		#region SaveSettings
		public override void SaveSettings()
		{
			this.lst.SaveSettings();
		}
		#endregion //SaveSettings

		#region SynchronizePointerObject
		/// <summary>
		/// Repaints the list so its cells are drawn again after the base update.
		/// </summary>
		public override void SynchronizePointerObject()
		{
			base.SynchronizePointerObject();

			//refresh the list with the items
			this.lst.Invalidate();
		}
		#endregion //SynchronizePointerObject

		#region InitializeComponent
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lst = new FileSizeListCtrl();
			this.SuspendLayout();
			// 
			// lst
			// 
			this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lst.Location = new System.Drawing.Point(0, 20);
			this.lst.Name = "lst";
			this.lst.Size = new System.Drawing.Size(640, 460);
			this.lst.TabIndex = 0;
			// 
			// FileSizeGroupCtrl
			// 
			this.Controls.Add(this.lst);
			this.Size = new System.Drawing.Size(640, 480);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
