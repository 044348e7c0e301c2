/*
 * Hosts a SmartListCtrl under the group's header strip, starting at y 20. Initialize fills the
 * list, fits its columns, and sets the group height to the base height plus the list height.
 */
using System.Collections.Generic;
using BinaryComponents.SuperList;
using BinaryComponents.Utility.Collections;
using System.Windows.Forms;

namespace ServerManager.Lib.Reports.Summary {
	public class SmartGroupCtrl : BaseGroupCtrl {

		private System.ComponentModel.IContainer components;
		private SmartListCtrl lst;

		#region Control

		public SmartGroupCtrl() {
			InitializeComponent();			
		}

		/// <summary>
		/// Order matters: the list is filled and sized first, so the IdealHeight read on the last
		/// line reflects its rows.
		/// </summary>
		public override void Initialize(SummaryReportCtrl owner, SummaryReportCfg cfg, List<SummaryReportItem> items) {
			base.Initialize(owner, cfg, items);
			this.lst.Initialize(cfg, items);
			this.lst.SetColumnWidths();
			this.Height = this.IdealHeight;
		}

		public override int IdealHeight {
			get {
				return base.IdealHeight + this.lst.IdealHeight;
			}
		}

		public override void SaveSettings() {
			this.lst.SaveSettings();
		}

		/// <summary>
		/// After the base class syncs the pointer object, the list is invalidated so its rows
		/// repaint.
		/// </summary>
		public override void SynchronizePointerObject() {
			base.SynchronizePointerObject();
			this.lst.Invalidate();
		}

		#endregion

		#region Designer

		/// <summary>
		/// Disposes the designer container, if one exists, before the base class disposes.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.lst = new SmartListCtrl();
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
