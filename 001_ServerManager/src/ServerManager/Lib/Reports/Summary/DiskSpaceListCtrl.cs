/*
 * Shows a summary report's disk-space results as a list with one row per disk result, so a summary
 * item that reports three disks yields three rows. The constructor builds the disk-specific
 * columns, each with a raw-value accessor and, where text differs, a formatted accessor.
 * Initialize must then add the columns, apply the configured sort column and fill the rows. Each
 * MyListItem pairs a summary item with one DiskSpaceResultItem and works out its icon, state and
 * message in SetCells. GetValidListItem blanks every cell of rows whose state is not a reporting
 * state. A custom section factory draws the image and gauge cells.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;

using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DiskSpace;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors.DiskSpace;

namespace ServerManager.Lib.Reports.Summary
{
	/// <summary>
	/// Lists the disk space results of a summary report.
	/// </summary>
	public class DiskSpaceListCtrl : BaseListCtrl
	{
		/// <summary>
		/// Each column is created once, in the constructor; Initialize decides which ones are added
		/// and in what order.
		/// </summary>
		private Column diskColumn;
		private Column capacityColumn;
		private Column freeColumn;
		private Column freePercentColumn;
		private Column usedColumn;
		private Column usedPercentColumn;
		private Column gaugeColumn;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		public DiskSpaceListCtrl() : base()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
	
			// Swaps in the factory below so that cells of the columns named "img" and "gauge" get
			// custom drawing instead of plain text.
			SectionFactory = new MySectionFactory();

			// Each accessor goes through GetValidListItem, so a row in a non-reporting state, such
			// as Disabled, shows empty text or zero in every disk column.
			diskColumn = new Column("disk", "Disk", 60,
			                        delegate(object item)
			                        {
										MyListItem myItem = GetValidListItem(item);
										if (null == myItem) return string.Empty;

			                        	return myItem.ItemResult.Key;
			                        });
			// The first delegate returns the raw key; this formatted accessor supplies the caption
			// shown in the cell.
			diskColumn.ColumnItemFormattedAccessor = 
				delegate(object item)
				{
					MyListItem myItem = GetValidListItem(item);
					if (null == myItem) return string.Empty;

					return myItem.ItemResult.Caption;
				};

			freeColumn = new Column("free", "Free Space", 80,
			                        delegate(object item)
			                        {
										MyListItem myItem = GetValidListItem(item);
										if (null == myItem) return (ulong)0;

										return myItem.ItemResult.FreeSpace;
			                        });
			freeColumn.ColumnItemFormattedAccessor = 
				delegate(object item)
				{
					MyListItem myItem = GetValidListItem(item);
					if (null == myItem) return string.Empty;

					return myItem.ItemResult.FreeSpaceString;
				};
			freeColumn.Alignment = Alignment.Right;

			freePercentColumn = new Column("%free", "% Free", 60,
			                               delegate(object item)
			                               {
			                               		MyListItem myItem = GetValidListItem(item);
												if (null == myItem) return 0;

												return myItem.ItemResult.PercentFree;
			                               });
			freePercentColumn.ColumnItemFormattedAccessor = 
				delegate(object item)
				{
					MyListItem myItem = GetValidListItem(item);
					if (null == myItem) return string.Empty;

					return myItem.ItemResult.PercentFreeString;
				};
			freePercentColumn.Alignment = Alignment.Center;

			usedColumn = new Column("used", "Used Space", 85, 
			                        delegate(object item)
			                        {
										MyListItem myItem = GetValidListItem(item);
										if (null == myItem) return (ulong)0;

										return myItem.ItemResult.UsedSpace;
			                        });
			usedColumn.ColumnItemFormattedAccessor = 
				delegate(object item)
				{
					MyListItem myItem = GetValidListItem(item);
					if (null == myItem) return string.Empty;

					return myItem.ItemResult.UsedSpaceString;
				};
			usedColumn.Alignment = Alignment.Right;

			usedPercentColumn = new Column("%used", "% Used", 65,
			                               delegate(object item)
			                               {
			                               		MyListItem myItem = GetValidListItem(item);
												if (null == myItem) return 0;

												return myItem.ItemResult.PercentUsed;
			                               });
			usedPercentColumn.ColumnItemFormattedAccessor = 
				delegate(object item)
				{
					MyListItem myItem = GetValidListItem(item);
					if (null == myItem) return string.Empty;

					return myItem.ItemResult.PercentUsedString;
				};
			usedPercentColumn.Alignment = Alignment.Center;

			capacityColumn = new Column("capacity", "Capacity", 70,
			                            delegate(object item)
			                            {
											MyListItem myItem = GetValidListItem(item);
											if (null == myItem) return (ulong)0;

											return myItem.ItemResult.Size;
			                            });
			capacityColumn.ColumnItemFormattedAccessor = 
				delegate(object item)
				{
					MyListItem myItem = GetValidListItem(item);
					if (null == myItem) return string.Empty;

					return myItem.ItemResult.SizeString;
				};
			capacityColumn.Alignment = Alignment.Right;

			// Has no formatted accessor, because its cells are painted by GaugeCellSection. The
			// name "gauge" must match the string tested in MySectionFactory.
			gaugeColumn = new Column("gauge", "Gauge", 200,
			                         delegate(object item)
			                         {
										MyListItem myItem = GetValidListItem(item);
										if (null == myItem) return 0;

										return myItem.ItemResult.PercentUsed;
			                         });
		}

		/// <summary>
		/// Initializes the object.
		/// </summary>
		/// <remarks>
		/// This method must be called after the constructor.  It cannot be called from the constructor because it calls virtual methods.
		/// </remarks>
		/// <param name="cfg"></param>
		/// <param name="items"></param>
		public void Initialize(SummaryReportCfg cfg, List<SummaryReportItem> items)
		{
			// The order of the Add calls is the left-to-right order of the columns.
			Columns.Add(imgColumn);
			Columns.Add(stateColumn);
			switch (cfg.GroupBy)
			{
				case GroupBys.Host:
				{
					break;
				}
				// The host column is added only when grouping by template or template type; host
				// grouping leaves it out.
				case GroupBys.Template:
				case GroupBys.TemplateType:
				{
					Columns.Add(hostColumn);
					break;
				}
			}
			Columns.Add(diskColumn);
			Columns.Add(freeColumn);
			Columns.Add(freePercentColumn);
			Columns.Add(usedColumn);
			Columns.Add(usedPercentColumn);
			Columns.Add(capacityColumn);
			Columns.Add(gaugeColumn);
			Columns.Add(messageColumn);
			Columns.Add(timeColumn);
			
			DiskSpaceSummaryReportTemplateOptionsCfg opts = cfg.GetTemplateOptionsCfg(TemplateTypes.DiskSpace) as DiskSpaceSummaryReportTemplateOptionsCfg;
			if (null == opts)
			{
				// With no stored options, the defaults of a new options object decide the sort.
				opts = new DiskSpaceSummaryReportTemplateOptionsCfg();
			}

			SortOrder sortOrder = SortOrder.Ascending;
			// Any sort order other than Descending is treated as Ascending.
			if (opts.SortOrder == Formatting.SortOrders.Descending)
			{
				sortOrder = SortOrder.Descending;
			}

			// Only one column gets a sort order. A SortBy value not listed here leaves every
			// column unsorted.
			switch (opts.SortBy)
			{
				case DiskSummarySortableColumns.Capacity:
				{
					capacityColumn.SortOrder = sortOrder;
					break;
				}
				case DiskSummarySortableColumns.Free:
				{
					freeColumn.SortOrder = sortOrder;
					break;
				}
				case DiskSummarySortableColumns.Path:
				{
					diskColumn.SortOrder = sortOrder;
					break;
				}
				case DiskSummarySortableColumns.PercentFree:
				{
					freePercentColumn.SortOrder = sortOrder;
					break;
				}
				case DiskSummarySortableColumns.PercentUsed:
				{
					usedPercentColumn.SortOrder = sortOrder;
					break;
				}
				case DiskSummarySortableColumns.Used:
				{
					usedColumn.SortOrder = sortOrder;
					break;
				}
			}

			// Rows are added in the order produced by the configuration's sort. Each container
			// pairs a summary item with one of its disk results.
			List<DiskSpaceSortContainer> containers = cfg.SortDiskSpaceSummaryReportItems(items);
			List<MyListItem> list = new List<MyListItem>();
			foreach (DiskSpaceSortContainer item in containers)
			{
				list.Add(new MyListItem(item.SummaryReportItem, item.DiskSpaceItemResult));
			}
			AddItems(list, false);
		}

		public void SetColumnWidths()
		{
			// we'll dump the gauge because it will peg the width of the control
			List<Column> columns = new List<Column>();
			// Every column except the gauge is sized to its contents; the gauge keeps the
			// 200-pixel width set in the constructor.
			foreach (Column column in Columns)
			{
				if (column != gaugeColumn)
				{
					columns.Add(column);
				}
			}
			SizeColumnsToFit(columns.ToArray());
		}

		/// <summary>
		/// Returns my list item only if the item is valid (WARNING, CRITICAL, INFORMATION, SUCCESS)
		/// </summary>
		/// <param name="item">item</param>
		public static MyListItem GetValidListItem(Object item)
		{
			// The item must be a MyListItem, because the direct cast throws for any other type.
			MyListItem myItem = (MyListItem)item;
			MonitorStates ms = myItem.ItemResult.MonitorState;
			switch (ms)
			{
				case MonitorStates.Information:
				case MonitorStates.OK:
				case MonitorStates.Warning:
				case MonitorStates.Critical:
				{
					return myItem;
				}
				// Any other state, including Disabled as set by SetCells, yields null.
				default:
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// DiskSpaceListCtrl
			// 
			this.Name = "DiskSpaceListCtrl";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private class MySectionFactory : SectionFactory
		{
			public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
			{
				if (hcs.Column.Name == "img")
				{
					// Other column names fall through to a plain text cell.
					return new MonitorStateCellSection(host, hcs, item);
				}
				else if (hcs.Column.Name == "gauge")
				{
					return new GaugeCellSection(host, hcs, item);
				}
				else
				{
					return new CellSection(host, hcs, item);
				}
			}
		}

		/// <summary>
		/// Draws a bar for the row's used space in place of text.
		/// </summary>
		class GaugeCellSection : CellSection
		{
			public GaugeCellSection(ISectionHost host, HeaderColumnSection hcs, object item) : base(host, hcs, item)
			{}

			public override void Paint(Section.GraphicsSettings gs, Rectangle clipRect)
			{
				// Rows that fail the state check get no gauge, so the cell stays empty.
				MyListItem myItem = GetValidListItem(Item);
				if (null != myItem)
				{
					// The row's template configuration must be a DiskSpaceTemplateCfg, because the
					// cast throws otherwise.
					DiskSpaceTemplateCfg cfg = (DiskSpaceTemplateCfg)myItem.TemplateCfg.BaseCfg;
					// The bitmap is built at the cell's size with its origin at zero, then drawn
					// at the cell's position in the host. It is disposed after each paint.
					Rectangle rect = new Rectangle(new Point(), HostBasedRectangle.Size);
					using (Bitmap bmp = BarGaugeHelper.GenerateDiskSpaceBitmap(gs.Graphics, rect, cfg, myItem.ItemResult))
					{
						if (null != bmp)
						{
							gs.Graphics.DrawImage(bmp, HostBasedRectangle.X, HostBasedRectangle.Y);
						}
					}
				}
			}
		}

		/// <summary>
		/// Wraps a SummaryReportItem instance for the list control
		/// </summary>
		public class MyListItem : BaseListItem
		{
			private DiskSpaceResultItem itemResult;

			#region Public Constructors / Finalizers
			
			/// <summary>
			/// Create a new instance of MyListItem
			/// </summary>
			/// <param name="srItem">Summary report item to wrap</param>
			/// <param name="itemResult">Sub item result.  </param>
			public MyListItem(SummaryReportItem srItem, DiskSpaceResultItem itemResult) : base(srItem)
			{
				// Must be set before SetCells, which reads itemResult.Key to find the disk's
				// current result.
				this.itemResult = itemResult;
				SetCells();
			}

			public DiskSpaceResultItem ItemResult
			{
				get { return itemResult; }
			}


			#endregion

			#region Protected Methods
			
			/// <summary>
			/// Set this item's cells
			/// </summary>
			protected override void SetCells()
			{
				// A template that is not enabled, or is marked disabled, gets the disabled disk
				// icon and the Disabled state. The state check then blanks its disk columns.
				if ((srItem.TemplateCfg.EnableDisableCfg.Enabled == false) || (srItem.TemplateCfg.EnableDisableCfg.Disabled))
				{
					imageIndex = (int)TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISK_DISABLED;
					monitorState = MonitorStates.Disabled;
					message = srItem.TemplateCfg.EnableDisableCfg.EnabledStateString;
				}
				else if (srItem.Result.IsDataValid)
				{
					// Looks up the latest result for this disk by key. If none is found, the
					// result passed to the constructor stays in use.
					DiskSpaceResultItem resultItem = ((DiskSpaceResult)srItem.Result).GetResult(itemResult.Key) as DiskSpaceResultItem;
					if (null != resultItem)
					{
						itemResult = resultItem;
					}
					// An empty key is treated as a local drive. Otherwise the share built from the
					// host and key decides which icon is used.
					bool isLocalDrive = true;
					if (string.IsNullOrEmpty(itemResult.Key) == false)
					{
						Share share = new Share(srItem.HostCfg, itemResult.Key);
						isLocalDrive = share.IsDiskShare;
					}

					imageIndex = Lib.TreeNodes.ImageIndexHelper.GetDiskImageIndex(itemResult.MonitorState, isLocalDrive);
					monitorState = itemResult.MonitorState;
					message = itemResult.TriggerMessage;
				}
				else
				{
					// Without valid data, the row falls back to the overall result's state and
					// message, and uses the local-drive icon.
					imageIndex = Lib.TreeNodes.ImageIndexHelper.GetDiskImageIndex(srItem.Result.MonitorState, true);
					monitorState = srItem.Result.MonitorState;
					message = srItem.Result.TriggerMessage;
				}
			}
			#endregion

			#region Public Methods

			/// <summary>
			/// Compare this instance to another
			/// </summary>
			public override int CompareTo(Object obj)
			{
				// The base comparison decides first; the host, disk and free-space keys only break
				// its ties.
				int ret = base.CompareTo(obj);
				if (0 != ret)
				{
					return ret;
				}

				MyListItem that = obj as MyListItem;
				if (this == that)
				{
					return 0;
				}

				// sort by host
				ret = String.Compare(this.Host, that.Host);
				if (0 != ret)
				{
					return ret;
				}

				// sort by disk
				ret = String.Compare(itemResult.Key, that.ItemResult.Key);
				if (0 != ret)
				{
					return ret;
				}

				// sort by free space
				ret = itemResult.FreeSpace.CompareTo(that.ItemResult.FreeSpace);
				if (0 != ret)
				{
					return ret;
				}

				return 0;
			}

			public override string ToString()
			{
				// The resource format string receives ten values in this order: state, host,
				// caption, free, percent free, used, percent used, capacity, trigger message and
				// start time.
				return string.Format(Properties.Resources.TOSTRING_DISK_SPACE_SUMMARY_ITEM,
				                     new object[] {ItemResult.State,
				                                   Host,
				                                   ItemResult.Caption,
				                                   ItemResult.FreeSpaceString,
				                                   ItemResult.PercentFreeString,
				                                   ItemResult.UsedSpaceString,
				                                   ItemResult.PercentUsedString,
				                                   ItemResult.SizeString,
				                                   ItemResult.TriggerMessage,
				                                   ItemResult.StartTimeString});
			}

			#endregion
		}
	}
}
