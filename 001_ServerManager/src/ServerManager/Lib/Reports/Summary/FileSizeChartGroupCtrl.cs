/*
 * Lays out one group of file-size results in a panel, stacked top to bottom. Results are sorted by
 * the report config and then split by state. Disabled, Initialized and Error results share one
 * error list at the top, and every other result gets its own 320-pixel chart, with 8 pixels after
 * each. Each Add method places its control at the running y and returns the y just below it. The
 * group's height is then the panel's top plus the lowest child bottom.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Monitors;

namespace ServerManager.Lib.Reports.Summary
{
	public class FileSizeChartGroupCtrl : BaseGroupCtrl
	{
		private IContainer components = null;

		private Panel pnl;

		public FileSizeChartGroupCtrl()
			: base()
		{
			this.InitializeComponent();
		}

		public override void Initialize(SummaryReportCtrl owner, SummaryReportCfg cfg, List<SummaryReportItem> items)
		{
			base.Initialize(owner, cfg, items);

			List<FileSizeSortContainer> sortedResults = cfg.SortFileSizeSummaryReportItems(items);
			List<FileSizeSortContainer> validResults = new List<FileSizeSortContainer>();
			List<FileSizeSortContainer> errorResults = new List<FileSizeSortContainer>();
			
			foreach (FileSizeSortContainer sortedResult in sortedResults)
			{
				// Only these three states go to the error list; every other state, including any
				// added later, gets a chart.
				MonitorStates itemResultState = sortedResult.FileSizeItemResult.MonitorState;
				switch (itemResultState)
				{
					case MonitorStates.Disabled:
					case MonitorStates.Initialized:
					case MonitorStates.Error:
						errorResults.Add(sortedResult);
						break;
					default:
						validResults.Add(sortedResult);
						break;
				}
			}

			// Example: an error list 100 high and two charts place the charts at y=100 and y=428,
			// and the last chart ends at 748.
			int y = 0;
			if (errorResults.Count > 0)
			{
				y = this.AddErrorCtrl(y, errorResults);
			}

			foreach (FileSizeSortContainer sortedResult in validResults)
			{
				y = this.AddConsumptionRateCtrl(y, sortedResult);
				y += 8;
			}

			this.Height = this.IdealHeight;
		}

		private int AddErrorCtrl(int y, List<FileSizeSortContainer> errorResults)
		{
			FileSizeErrorListCtrl ctrl = new FileSizeErrorListCtrl();
			// make sure it knows where it needs to be docked before it adds the objects to it
			ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ctrl.Location = new Point(0, y);
			// Added to the panel before Initialize. The width and height are set afterwards, once
			// the list has its rows.
			this.pnl.Controls.Add(ctrl);
			ctrl.Initialize(this.cfg, errorResults);
			// Takes the group's client width, not the panel's.
			ctrl.Width = this.ClientSize.Width;
			ctrl.Height = ctrl.IdealHeight;

			return y + ctrl.Height;
		}

		private int AddConsumptionRateCtrl(int y, FileSizeSortContainer sortedResult)
		{
			FileSizeChartCtrl ctrl = new FileSizeChartCtrl();
			// make sure it knows where it needs to be docked before it adds the objects to it
			ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ctrl.Location = new Point(0, y);
			// The height is fixed at 320 and the width is the group's width, set before the
			// control is added and initialized.
			ctrl.Size = new Size(this.Width, 320);

			this.pnl.Controls.Add(ctrl);
			ctrl.Initialize(this.cfg, sortedResult.SummaryReportItem, sortedResult.FileSizeItemResult);
			return y + ctrl.Height;
		}

		/// <summary>
		/// Only child bottoms count, so the trailing 8-pixel gap after the last chart is not
		/// included. With the panel at its designed top of 24, the example above gives 24 + 748 =
		/// 772.
		/// </summary>
		public override int IdealHeight
		{
			get
			{
				int height = 0;
				foreach (Control ctrl in this.pnl.Controls)
				{
					height = Math.Max(height, ctrl.Bottom);
				}
				return this.pnl.Top + height;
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

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnl = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// pnl
			// 
			this.pnl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
									| System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.pnl.Location = new System.Drawing.Point(0, 24);
			this.pnl.Name = "pnl";
			this.pnl.Size = new System.Drawing.Size(640, 456);
			this.pnl.TabIndex = 101;
			// 
			// FileSizeChartGroupCtrl
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.pnl);
			this.Size = new System.Drawing.Size(640, 480);
			this.ResumeLayout(false);
		}
		#endregion
	}

	/// <summary>
	/// Pairs a report item with one of its file-size result items. SortFileSizeSummaryReportItems
	/// returns these, and the group control splits them by state.
	/// </summary>
	public class FileSizeSortContainer
	{
		public SummaryReportItem SummaryReportItem;
		public Monitors.LogMonitors.TextLog.FileSize.FileSizeResultItem FileSizeItemResult;

		public FileSizeSortContainer(SummaryReportItem summaryReportItem, Monitors.LogMonitors.TextLog.FileSize.FileSizeResultItem smartItemResult)
		{
			this.SummaryReportItem = summaryReportItem;
			this.FileSizeItemResult = smartItemResult;
		}
	}
}
