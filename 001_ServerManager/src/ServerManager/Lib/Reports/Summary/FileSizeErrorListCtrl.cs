/*
 * Lists file-size results in non-chart states as rows showing the state icon, state, optional
 * host, file name, message and time. Each row wraps a report item and one file-size result item.
 * When a row's cells are set, a disabled template marks it Disabled with the template's
 * enabled-state text. Otherwise the row looks up the item with the same key in the report item's
 * result and, when found, uses it in place of the one passed in. Rows order by the base
 * comparison, then by file name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Reports.Summary
{
	public class FileSizeErrorListCtrl : BaseListCtrl
	{
		private class MySectionFactory : SectionFactory
		{
			public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
			{
				if (hcs.Column.Name == "img")
				{
					return new MonitorStateCellSection(host, hcs, item);
				}
				return new CellSection(host, hcs, item);
			}
		}

		public class MyListItem : BaseListItem
		{
			private FileSizeResultItem itemResult;
			public MyListItem(SummaryReportItem srItem, FileSizeResultItem itemResult)
				: base(srItem)
			{
				this.itemResult = itemResult;
				this.SetCells();
			}
			
			public FileSizeResultItem ItemResult
			{
				get
				{
					return this.itemResult;
				}
			}

			protected override void SetCells()
			{
				// Either flag marks the row disabled: Enabled being false, or Disabled being true.
				if ((!this.srItem.TemplateCfg.EnableDisableCfg.Enabled) || (this.srItem.TemplateCfg.EnableDisableCfg.Disabled))
				{
					this.imageIndex = TreeNodes.ImageIndexHelper.GetImageIndex(MonitorStates.Disabled);
					this.monitorState = MonitorStates.Disabled;
					this.message = this.srItem.TemplateCfg.EnableDisableCfg.EnabledStateString;
					return;
				}
				// The cast of Result throws unless it is a FileSizeResult. When the lookup yields
				// null or a different type, the item given to the constructor is kept.
				FileSizeResultItem ri = ((FileSizeResult)this.srItem.Result).GetResult(this.itemResult.Key) as FileSizeResultItem;
				if (ri != null)
				{
					this.itemResult = ri;
				}
				this.imageIndex = TreeNodes.ImageIndexHelper.GetImageIndex(this.itemResult.MonitorState);
				this.monitorState = this.itemResult.MonitorState;
				this.message = this.itemResult.TriggerMessage;
			}
			
			/// <summary>
			/// When the base comparison ties, a non-MyListItem argument makes this row sort first.
			/// Otherwise a culture-sensitive comparison of file names decides, and equal names
			/// return 0.
			/// </summary>
			public override int CompareTo(object obj)
			{
				int res = base.CompareTo(obj);
				if (res != 0) return res;
				MyListItem otherItem = obj as MyListItem;
				if (otherItem == null) return -1;
				
				res = String.Compare(this.itemResult.FileName, otherItem.ItemResult.FileName);
				if (res != 0) return res;
				
				// At this point, they are equal
				return 0;
			}
		}
		
		private Column keyColumn;
		private IContainer components = null;

		public FileSizeErrorListCtrl()
			: base()
		{
			this.InitializeComponent();

			this.SectionFactory = new MySectionFactory();

			// The name "file" does not match "img", so this column gets a plain text cell.
			this.keyColumn = new Column("file", "File", 100,
				item => (((MyListItem)item).ItemResult.FileName));
		}

		public void Initialize(SummaryReportCfg cfg, List<FileSizeSortContainer> errorResults)
		{
			this.Columns.Add(this.imgColumn);
			this.Columns.Add(this.stateColumn);
			// Template and TemplateType groupings add the host column. Host grouping, or any other
			// value, adds none.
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
			this.Columns.Add(this.keyColumn);
			this.Columns.Add(this.messageColumn);
			this.Columns.Add(this.timeColumn);

			List<MyListItem> itemList =
				new List<MyListItem>();
			foreach (FileSizeSortContainer result in errorResults)
			{
				itemList.Add(new MyListItem(result.SummaryReportItem, result.FileSizeItemResult));
			}
			this.AddItems(itemList, false);
			// Every column is fitted after the rows are added, since this list has no gauge column
			// to leave out.
			this.SizeColumnsToFit();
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
			this.Name = "FileSizeErrorListCtrl";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
