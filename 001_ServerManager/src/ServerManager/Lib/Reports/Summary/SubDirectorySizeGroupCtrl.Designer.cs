using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ServerManager.Lib.Reports.Summary
{
	public class SubDirectorySizeGroupCtrl : BaseGroupCtrl
	{
		private IContainer components;
		private Panel pnl;

		#region Constructor

		public SubDirectorySizeGroupCtrl()
		{
			InitializeComponent();
		}

		#endregion

		#region Public Methods

		public override void Initialize(SummaryReportCtrl owner, SummaryReportCfg cfg, List<SummaryReportItem> items)
		{
			base.Initialize(owner, cfg, items);

			List<DirectorySizeSortContainer> lst = cfg.SortDirectorySizeSummaryReportItems(items);

			int y = 0;
			foreach(DirectorySizeSortContainer sortedResult in lst)
			{
				y = this.AddSubDirectorySizeCtrl(y, sortedResult) + 8;
			}

			this.Height = this.IdealHeight;
		}

		private int AddSubDirectorySizeCtrl(int y, DirectorySizeSortContainer sortedResult)
		{
			SubDirectorySizeCtrl ctrl = new SubDirectorySizeCtrl();
			ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ctrl.Location = new Point(0, y);
			ctrl.Size = new Size(this.Width, 64);

			this.pnl.Controls.Add(ctrl);
			ctrl.Initialize(this.owner, this.cfg, sortedResult.SummaryReportItem, sortedResult.DirectorySizeItemResult);
			return y + ctrl.Height;
		}

		#region IdealHeight

		public override int IdealHeight
		{
			get
			{
				int maxBottom = 0;

				// SubDirectories
				foreach(SubDirectorySizeCtrl ctrl in this.pnl.Controls)
				{
					maxBottom = Math.Max(maxBottom, ctrl.Bottom);
				}

				return this.pnl.Top + maxBottom;
			}
		}

		#endregion

		#region SaveSettings

		public override void SaveSettings()
		{
		}

		#endregion

		#region SynchronizePointerObject

		public override void SynchronizePointerObject()
		{
			base.SynchronizePointerObject();

			foreach(SubDirectorySizeCtrl ctrl in this.pnl.Controls)
			{
				ctrl.SynchronizePointerObject();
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
			this.pnl = new Panel();
			this.SuspendLayout();
			// 
			// pnl
			// 
			this.pnl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.pnl.Location = new Point(0, 20);
			this.pnl.Name = "pnl";
			this.pnl.Size = new Size(640, 460);
			this.pnl.TabIndex = 101;
			// 
			// SubDirectorySizeGroupCtrl
			// 
			this.BackColor = Color.Transparent;
			this.Controls.Add(this.pnl);
			this.Size = new Size(640, 480);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
