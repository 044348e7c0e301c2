/*
 * Hosts a FileCountListCtrl below the group's header strip, starting at y 20. Initialize passes
 * the config and items to the list, fits its columns, and then sizes the group to IdealHeight.
 */
using System.Collections.Generic;
using BinaryComponents.SuperList;
using System.Windows.Forms;

namespace ServerManager.Lib.Reports.Summary
{
	public class FileCountGroupCtrl : BaseGroupCtrl {

		private System.ComponentModel.IContainer components;
		private FileCountListCtrl lst;

		#region Control

		public FileCountGroupCtrl() {
			InitializeComponent();	
		}

		/// <summary>
		/// The list must be initialized before IdealHeight is read, since the height includes the
		/// list's height for its rows.
		/// </summary>
		public override void Initialize(SummaryReportCtrl owner, SummaryReportCfg cfg, List<SummaryReportItem> items) {
			base.Initialize(owner, cfg, items);
			this.lst.Initialize(cfg, items);
			this.lst.SetColumnWidths();
			this.Height = this.IdealHeight;
		}

		/// <summary>
		/// The base height plus the list's height, so the group shows all rows without an inner
		/// gap.
		/// </summary>
		public override int IdealHeight {
			get {
				return base.IdealHeight + this.lst.IdealHeight;
			}
		}

		public override void SaveSettings() {
			this.lst.SaveSettings();
		}

		/// <summary>
		/// Repaints the list after the base class syncs the pointer object.
		/// </summary>
		public override void SynchronizePointerObject() {
			base.SynchronizePointerObject();
			this.lst.Invalidate();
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
			this.lst = new FileCountListCtrl();
			this.SuspendLayout();
			this.lst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lst.Location = new System.Drawing.Point(0, 20);
			this.lst.Name = "lst";
			this.lst.Size = new System.Drawing.Size(640, 460);
			this.lst.TabIndex = 0;
			this.Controls.Add(this.lst);
			this.Size = new System.Drawing.Size(640, 480);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
