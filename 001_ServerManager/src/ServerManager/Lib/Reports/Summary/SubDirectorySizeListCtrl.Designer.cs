using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BinaryComponents.SuperList;
using Alignment = BinaryComponents.SuperList.Alignment;
using BinaryComponents.SuperList.Sections;

using ServerManager.Lib;
using ServerManager.Lib.IO;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;
using ServerManager.Lib.Templates.DiskMonitors;
using ServerManager.Lib.Templates.DiskMonitors.DirectorySize;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Reports.Summary
{
	public class SubDirectorySizeListCtrl : ListControl
	{
		#region ListControl Columns

		private SummaryReportItem srItem;

		private Column imgColumn;
		private Column stateColumn;
		private Column directoryColumn;
		private Column sizeColumn;
		private Column filesColumn;
		private Column subDirectoriesColumn;
		private Column gaugeColumn;

		#endregion

		private IContainer components;

		#region Constructor

		public SubDirectorySizeListCtrl()
		{
			InitializeComponent();

			this.SectionFactory = new MySectionFactory();

			// Image
			this.imgColumn = new Column(
				"img",
				string.Empty,
				20,
				item => ((MyListItem)item).MonitorState
			);
			this.imgColumn.IsFixedWidth = true;
			this.imgColumn.ShowHeaderSortArrow = false;

			// State
			this.stateColumn = new Column(
				"state",
				"State",
				80,
				item => ((MyListItem)item).MonitorState
			);

			// Directory
			this.directoryColumn = new Column(
				"directory",
				"Directory",
				150,
				item => ((MyListItem)item).Directory
			);

			// Size
			this.sizeColumn = new Column(
				"size",
				"Size",
				75,
				item => ((MyListItem)item).CBDirectoryInfo.Size
			);
			this.sizeColumn.ColumnItemFormattedAccessor = item => ((MyListItem)item).CBDirectoryInfo.SizeString;
			this.sizeColumn.Alignment = Alignment.MiddleRight;

			// Files
			this.filesColumn = new Column(
				"files",
				"Files",
				60,
				item => ((MyListItem)item).CBDirectoryInfo.FileCount
			);
			this.filesColumn.Alignment = Alignment.MiddleRight;

			// SubDirectories
			this.subDirectoriesColumn = new Column(
				"subDirectories",
				"Sub-Directories",
				90,
				item => ((MyListItem)item).CBDirectoryInfo.SubDirectoryCount
			);
			this.subDirectoriesColumn.Alignment = Alignment.MiddleRight;

			// Gauge
            this.gaugeColumn = new Column("gauge", "Percent of Disk/Parent Directory", 200,
				item => ((MyListItem)item).CBDirectoryInfo.Size);
		}

		#endregion

		#region Public Methods

		public void Initialize(SummaryReportCfg cfg, SummaryReportItem srItem, DirectorySizeResultItem itemResult)
		{
			this.srItem = srItem;

			// Add columns
			this.Columns.Add(this.imgColumn);
			this.Columns.Add(this.stateColumn);
			this.Columns.Add(this.directoryColumn);
			this.Columns.Add(this.sizeColumn);
			this.Columns.Add(this.gaugeColumn);
			this.Columns.Add(this.filesColumn);
			this.Columns.Add(this.subDirectoriesColumn);

			if(itemResult.CBDirectoryInfo != null)
			{
				List<MyListItem> lst = new List<MyListItem>();

				// Add items
				lst.Add(new MyListItem(srItem, itemResult, itemResult.CBDirectoryInfo));
				foreach(MyDirectoryInfo di in itemResult.SubDirectories)
				{
					lst.Add(new MyListItem(srItem, itemResult, di));
				}

				// Add items
				this.AddItems(lst, false);
			}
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

		#region SynchronizePointerObject

		public void SynchronizeObjectPointer()
		{
			foreach(MyListItem item in this.Items.ToArray())
			{
				item.SynchronizeObjectPointer();
			}
			this.Invalidate();
        }

		#endregion

		#region Settings

		public void LoadSettings()
		{
			this.DeSerializeState(this.CtrlStateFileName);
		}

		public void SaveSettings()
		{
			this.SerializeState(this.CtrlStateFileName);
		}

		private string CtrlStateFileName
		{
			get
			{
				return string.Format(@"{0}\{1}.xml", FileSystemHelper.UserApplicationDataPath, this.Parent.Name);
			}
		}

		#endregion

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
			this.Name = "SubDirectorySizeListCtrl";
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
				if(hcs.Column.Name == "gauge")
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

		#region MonitorStateCellSection

		private class MonitorStateCellSection : CellSection
		{
			public MonitorStateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
				: base(host, hcs, item)
			{
			}

			/// <summary>
			/// Draw the section.
			/// </summary>
			/// <param name="gs">
			/// Graphics settings to use.
			/// </param>
			/// <param name="clipRect">
			/// Clipping rectangle in the hosts coordinate system. This can be
			/// used for identifying whether or not the section is entirely
			/// displayed or partial. For headers this is the full width of the
			/// host during a paint.
			/// </param>
			public override void Paint(GraphicsSettings gs, Rectangle clipRect)
			{
				Image image = ((MyListItem)this.Item).Image;

				gs.Graphics.DrawImage(image, HostBasedRectangle.X + 2, HostBasedRectangle.Y);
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

			private int GetPercentOf(ulong n, ulong d)
			{
				if(d == 0) return 0;
				return 100 - (int)(100 * (1 - ((decimal)n / (decimal)d)));
			}

			/// <summary>
			/// Draw the section.
			/// </summary>
			/// <param name="gs">
			/// Graphics settings to use.
			/// </param>
			/// <param name="clipRect">
			/// Clipping rectangle in the hosts coordinate system. This can be
			/// used for identifying whether or not the section is entirely
			/// displayed or partial. For headers this is the full width of the
			/// host during a paint.
			/// </param>
			public override void Paint(GraphicsSettings gs, Rectangle clipRect)
			{
				MyListItem myItem = (MyListItem)this.Item;

				Rectangle rect = new Rectangle(new Point(), HostBasedRectangle.Size);
				Bitmap bitmap = Forms.UtilizationBar.GetBitmap(
                    gs.Graphics,
					rect,
					myItem.ParentSize,
					myItem.CBDirectoryInfo.Size,
					Color.Purple
					);
				if(bitmap != null)
				{
					gs.Graphics.DrawImage(bitmap, HostBasedRectangle.X, HostBasedRectangle.Y);
				}
			}
		}

		#endregion

		#region MyListItem

		/// <summary>
		/// The individual list items and all business logic.
		/// </summary>
		private class MyListItem : IComparable
		{
			// Instance Members

			private SummaryReportItem srItem = null;
			private DirectorySizeTemplateCfg dsCfg = null;
			private DirectorySizeResultItem itemResult;
			private MyDirectoryInfo di;
			private MonitorStates monitorState;

			public MyListItem(SummaryReportItem srItem, DirectorySizeResultItem itemResult, MyDirectoryInfo di)
			{
				this.srItem = srItem;
				this.dsCfg = (DirectorySizeTemplateCfg)srItem.TemplateCfg.BaseCfg;
				this.itemResult = itemResult;
				this.di = di;

				SetState();
			}

			public Image Image
			{
				get
				{
					return MainFormHelper.IMainForm.TreeViewImageList.Images[ImageIndexHelper.GetDirectoryImageIndex(this.monitorState)];
				}
			}

			public MonitorStates MonitorState
			{
				get { return this.monitorState; }
			}

			public MyDirectoryInfo CBDirectoryInfo
			{
				get { return this.di; }
			}

			public string Directory
			{
				get
				{
					if(this.itemResult.CBDirectoryInfo == di)
					{
						return string.Format(@".\");
					}
					else
					{
						if(this.itemResult.CBDirectoryInfo.AccessPath.EndsWith(@"\"))
						{
							return di.AccessPath.Substring(this.itemResult.CBDirectoryInfo.AccessPath.Length);
						}
						else
						{
							return di.AccessPath.Substring(this.itemResult.CBDirectoryInfo.AccessPath.Length + 1);
						}
					}
				}
			}

			public ulong ParentSize
			{
				get
				{
					if(this.itemResult.CBDirectoryInfo == di)
					{
						return this.itemResult.MyDriveInfo.Capacity;
					}
					else
					{
						return this.itemResult.CBDirectoryInfo.Size;
					}
				}
			}

			#region SynchronizePointerObject

			public void SynchronizeObjectPointer()
			{
				DirectorySizeTemplateCfg t = this.srItem.TemplateCfg.BaseCfg as DirectorySizeTemplateCfg;
				if(t != null)
				{
					this.dsCfg = t;
					this.SetState();
				}
			}

			#endregion

			private void SetState()
			{
				this.monitorState = MonitorStates.OK;

				// Check exclusions
				if(this.dsCfg.DirectoriesCfg.ContainsExclusion(this.di.AccessPath))
				{
					this.monitorState = MonitorStates.Disabled;
					return;
				}

				int percent = this.di.GetPercentOf(this.itemResult.MyDriveInfo.Capacity);
				SizeCfg cfg;
				
				// Check Critical State
				cfg = this.dsCfg.CriticalSizeCfg;
				if(cfg.MaxEnabled)
				{
					if(cfg.MaxUnits == SizeThresholdUnits.Percent)
					{
						// Percent
						if((ulong)percent > cfg.MaxThreshold)
						{
							this.monitorState = MonitorStates.Critical;
							return;
						}
					}
					else
					{
						// Binary
						ulong threshold = BinarySize.ConvertToBytes(cfg.MaxThreshold, cfg.MaxUnits.ToString());
						if(this.di.Size > threshold)
						{
							this.monitorState = MonitorStates.Critical;
							return;
						}
					}
				}
				
				// Check Warning state
				cfg = this.dsCfg.WarningSizeCfg;
				if(cfg.MaxEnabled)
				{
					if(cfg.MaxUnits == SizeThresholdUnits.Percent)
					{
						// Percent
						if((ulong)percent > cfg.MaxThreshold)
						{
							this.monitorState = MonitorStates.Warning;
							return;
						}
					}
					else
					{
						// Binary
						ulong threshold = BinarySize.ConvertToBytes(cfg.MaxThreshold, cfg.MaxUnits.ToString());
						if(this.di.Size > threshold)
						{
							this.monitorState = MonitorStates.Warning;
							return;
						}
					}
				}
			}

			#region IComparable Members

			public int CompareTo(object obj)
			{
				MyListItem that = obj as MyListItem;
				if(this == that)
				{
					return 0;
				}
				else if(that == null)
				{
					return -1;
				}

				int n;

				n = string.Compare(
					this.di.AccessPath,
					that.CBDirectoryInfo.AccessPath
					);
				if(n != 0) return n;

				return 0;
			}

			#endregion
		}

		#endregion
	}
}
