/*
 * Shows one row per CPU result in a summary report. Initialize builds the columns and wraps each
 * report item in a MyListItem that holds its CpuResult. The columns are the shared base columns
 * plus the CPU detail and load columns, and the host column appears only when not grouping by
 * host. A custom section factory draws the "img" column as a state icon and the "gauge" column as
 * a bar image built from the template config and the result. Other columns are plain text cells.
 * SetColumnWidths fits every column to its content except the gauge.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Cpu;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates.ServerMonitors.Cpu;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;

namespace ServerManager.Lib.Reports.Summary
{
	public class CpuListCtrl : BaseListCtrl
	{
		/// <summary>
		/// Chooses the cell painter by column name, so these strings must match the names given
		/// when the columns are built ("gauge" is set in the constructor below).
		/// </summary>
		private class MySectionFactory : SectionFactory
		{
			public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
			{
				if (hcs.Column.Name == "img")
				{
					return new MonitorStateCellSection(host, hcs, item);
				}
				if (hcs.Column.Name == "gauge")
				{
					return new GaugeCellSection(host, hcs, item);
				}
				return new CellSection(host, hcs, item);
			}
		}

		/// <summary>
		/// Draws the load bar image for a row in place of text.
		/// </summary>
		private class GaugeCellSection : CellSection
		{
			public GaugeCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
				: base(host, hcs, item)
			{
			}
			public override void Paint(GraphicsSettings gs, Rectangle clipRect)
			{
				// The gauge is painted only for OK, Warning or Critical, whose load is valid. For
				// any other state this returns null and the cell stays blank.
				MyListItem myListItem = GetValidListItem(this.Item);
				if (myListItem != null)
				{
					// The cast throws if the row's template config is not a CpuTemplateCfg.
					CpuTemplateCfg cpuTemplateCfg = (CpuTemplateCfg)myListItem.TemplateCfg.BaseCfg;
					// The bitmap is built at the origin with the cell's size, then drawn at the
					// cell's position in the host.
					Rectangle rect = new Rectangle(default(Point), this.HostBasedRectangle.Size);
					// The bitmap is disposed after every paint. When the helper returns null, the
					// cell is left empty.
					using (Bitmap bitmap = BarGaugeHelper.GenerateCpuBitmap(gs.Graphics, rect, cpuTemplateCfg, myListItem.Result))
					{
						if (bitmap != null)
						{
							gs.Graphics.DrawImage(bitmap, this.HostBasedRectangle.X, this.HostBasedRectangle.Y);
						}
					}
				}
			}
		}

		private Column architectureColumn;
		private Column nameColumn;
		private Column maxClockSpeedColumn;
		private Column numberOfCoresColumn;
		private Column avgColumn;
		private Column maxColumn;
		private Column gaugeColumn;
		private IContainer components = null;

		public CpuListCtrl()
			: base()
		{
			this.InitializeComponent();

			this.SectionFactory = new MySectionFactory();

			// Each Column takes a name, a header, a width and a value accessor. Every accessor
			// casts to MyListItem, so only MyListItem rows may be added.
			this.nameColumn = new Column("name", "Name", 100,
				item => (((MyListItem)item).Result.Detail.Name));

			this.architectureColumn = new Column("architecture", "Architecture", 100,
				item => (((MyListItem)item).Result.Detail.Architecture));
			this.architectureColumn.Alignment = BinaryComponents.SuperList.Alignment.TopCenter;
			
			this.maxClockSpeedColumn = new Column("clockSpeed", "Clock Speed", 100,
				item => (((MyListItem)item).Result.Detail.MaxClockSpeed));
			this.maxClockSpeedColumn.Alignment = BinaryComponents.SuperList.Alignment.TopCenter;
			// The first accessor returns the raw value, and this formatted accessor supplies the
			// text shown from the result's preformatted string.
			this.maxClockSpeedColumn.ColumnItemFormattedAccessor = 
				item => (((MyListItem)item).Result.MaxClockSpeedString);
			
			this.numberOfCoresColumn = new Column("cores", "Cores", 100,
				item => (((MyListItem)item).Result.Detail.NumberOfCores));
			this.numberOfCoresColumn.Alignment = BinaryComponents.SuperList.Alignment.TopCenter;
			this.numberOfCoresColumn.ColumnItemFormattedAccessor = 
				item => (((MyListItem)item).Result.NumberOfCoresString);
			
			this.avgColumn = new Column("avg", "Average", 80,
				item => (((MyListItem)item).Result.AverageLoad));
			this.avgColumn.Alignment = BinaryComponents.SuperList.Alignment.TopCenter;
			this.avgColumn.ColumnItemFormattedAccessor =
				item => (((MyListItem)item).Result.AverageLoadString);
			
			this.maxColumn = new Column("max", "Maximum", 80,
				item => (((MyListItem)item).Result.MaxLoad));
			this.maxColumn.Alignment = BinaryComponents.SuperList.Alignment.TopCenter;
			this.maxColumn.ColumnItemFormattedAccessor =
				item => (((MyListItem)item).Result.MaxLoadString);
			
			// The value is the average load, but the cell is drawn by GaugeCellSection, not shown
			// as text.
			this.gaugeColumn = new Column("gauge", "Gauge", 200,
				item => (((MyListItem)item).Result.AverageLoad));
		}

		public void Initialize(SummaryReportCfg cfg, List<SummaryReportItem> items)
		{
			this.Columns.Add(this.imgColumn);
			this.Columns.Add(this.stateColumn);
			// Template and TemplateType groupings add the host column. Host grouping, or any other
			// GroupBy value, adds none.
			switch (cfg.GroupBy)
			{
				case GroupBys.Template:
					this.Columns.Add(this.hostColumn);
					break;
				case GroupBys.TemplateType:
					// need host column
					this.Columns.Add(this.hostColumn);
					break;
				case GroupBys.Host:
					// don't need host column
					break;
			}
			// The order of these Add calls is the left-to-right order of the columns.
			this.Columns.Add(this.nameColumn);
			this.Columns.Add(this.architectureColumn);
			this.Columns.Add(this.maxClockSpeedColumn);
			this.Columns.Add(this.numberOfCoresColumn);
			this.Columns.Add(this.avgColumn);
			this.Columns.Add(this.maxColumn);
			this.Columns.Add(this.gaugeColumn);
			this.Columns.Add(this.messageColumn);
			this.Columns.Add(this.timeColumn);

			List<MyListItem> itemList =
				new List<MyListItem>();
			foreach (SummaryReportItem srItem in items)
			{
				// The cast throws unless every item's Result is a CpuResult.
				itemList.Add(new MyListItem(srItem, ((CpuResult)srItem.Result)));
			}
			this.AddItems(itemList, false);
		}

		/// <summary>
		/// The gauge keeps the width of 200 given in the constructor; only the other columns are
		/// passed to SizeColumnsToFit.
		/// </summary>
		public void SetColumnWidths()
		{
			List<Column> columns = new List<Column>();
			foreach (Column column in this.Columns)
			{
				// special-case the gauge column
				if (column == this.gaugeColumn)
				{
					continue;
				}
				columns.Add(column);
			}
			base.SizeColumnsToFit(columns.ToArray());
		}
		
		/// <summary>
		/// Returns the item only for OK, Warning or Critical, the states whose load is valid, and
		/// null for any other state. The cast throws if item is not a MyListItem.
		/// </summary>
		public static MyListItem GetValidListItem(object item)
		{
			MyListItem myListItem = (MyListItem)item;
			MonitorStates state = myListItem.Result.MonitorState;
			switch (state)
			{
				case MonitorStates.OK:
				case MonitorStates.Warning:
				case MonitorStates.Critical:
					return myListItem;
				default:
					return null;
			}
		}

		/// <summary>
		/// A report item paired with its CpuResult. Result is assigned before SetCells runs.
		/// </summary>
		public class MyListItem : BaseListItem
		{
			public CpuResult Result;
			
			public MyListItem(SummaryReportItem srItem, CpuResult result)
				: base(srItem)
			{
				this.Result = result;
				this.SetCells();
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Name = "CpuListCtrl";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
