/*
 * Hosts one CPU list under the group header. Initialize passes the config and items to the base
 * class and then to the list, fits the list's columns, and sets this control's height to the base
 * height plus the list's height. Saving settings and pointer synchronization are handed on to the
 * list, which is simply repainted for the latter.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ServerManager.Lib.Reports.Summary
{
	public class CpuGroupCtrl : BaseGroupCtrl
	{
		private IContainer components = null;

		private CpuListCtrl lst;

		public CpuGroupCtrl()
			: base()
		{
			this.InitializeComponent();
		}

		public override void Initialize(SummaryReportCtrl owner, SummaryReportCfg cfg, List<SummaryReportItem> items)
		{
			base.Initialize(owner, cfg, items);
			this.lst.Initialize(cfg, items);
			this.lst.SetColumnWidths();

			// Set last, after the list has its columns and rows, so the height it reports already
			// takes them into account.
			this.Height = this.IdealHeight;
		}

		public override int IdealHeight
		{
			get
			{
				return base.IdealHeight + this.lst.IdealHeight;
			}
		}

		public override void SaveSettings()
		{
			// Only the list's settings are saved; the base SaveSettings is not called here.
			this.lst.SaveSettings();
		}

		public override void SynchronizePointerObject()
		{
			base.SynchronizePointerObject();
			this.lst.Invalidate();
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
			this.lst = new CpuListCtrl();
			this.SuspendLayout();
			// 
			// lst
			// 
			this.lst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lst.Location = new Point(0, 20);
			this.lst.Name = "lst";
			this.lst.Size = new Size(640, 460);
			this.lst.TabIndex = 0;
			// 
			// CpuGroupCtrl
			// 
			this.Controls.Add(this.lst);
			this.Size = new Size(640, 480);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
