/*
 * Shows a host assignment control for the single importer configuration, so the user can set what
 * the imported hosts are assigned to. Validation is left to cfg itself.
 */
using System;
using System.Web;
using System.Net.Sockets;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Dat;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.SvImporter.HostImporter
{
	public class TemplateWizardPageCtrl : BaseSvImporterWizardPageCtrl
	{
		private ServerManager.Lib.Hosts.HostAssignmentCtrl hostAssignmentCtrl;

		public TemplateWizardPageCtrl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Must be called with the Dats before the page is shown; the wizard does this right after
		/// creating the page.
		/// </summary>
		public void Initialize(Dats dats)
		{
			this.hostAssignmentCtrl.Initialize(dats);
		}

		public override void ValidateConfiguration()
		{
			cfg.ValidateConfiguration();
		}

		protected override void PopulateControls()
		{
			List<IHostAssignmentContainer> lst = new List<IHostAssignmentContainer>();
			// cfg must be a HostImporterCfg here or the cast throws.
			lst.Add((HostImporterCfg)cfg);

			this.hostAssignmentCtrl.Values = lst;
		}

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components = null;

		#region Designer generated code

		private void InitializeComponent()
		{
			hostAssignmentCtrl = new ServerManager.Lib.Hosts.HostAssignmentCtrl();
			this.SuspendLayout();
			// 
			// hostAssignmentCtrl
			// 
			hostAssignmentCtrl.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			hostAssignmentCtrl.Location = new System.Drawing.Point(8, 72);
			hostAssignmentCtrl.Name = "hostAssignmentCtrl";
			hostAssignmentCtrl.Size = new System.Drawing.Size(616, 336);
			hostAssignmentCtrl.TabIndex = 3;
			// 
			// TemplateWizardPageCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(hostAssignmentCtrl);
			this.Description = "Use the controls below to configure the host groups, template groups and templat" +
	"es to assign to the imported computers, devices and hosts.";
			this.Name = "TemplateWizardPageCtrl";
			this.Title = "Object Assignments";
			this.Controls.SetChildIndex(hostAssignmentCtrl, 0);
			this.ResumeLayout(false);

		}

		#endregion

		#endregion
	}
}
