/*
 * Runs the host import as a wizard that appends pages one at a time, all sharing one cfg. From the
 * welcome page it picks a CSV or TXT page by the file's type. Either of those leads to the
 * template page when showTemplatePage is set and otherwise straight to the execute page, and the
 * template page leads to the execute page. Each new page gets the same cfg before the base
 * advances to it. Going back, or closing with Cancel, tells a current execute page to cancel.
 */
using System;
using System.Web;
using System.Linq;
using System.Net.Sockets;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Dat;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.SvImporter.HostImporter
{
	public class HostImporterWizardForm : CBWizardForm
	{
		BaseImporterCfg cfg;
		bool showTemplatePage;

		/// <summary>
		/// This constructor leaves showTemplatePage false, so the template page is skipped.
		/// </summary>
		public HostImporterWizardForm(BaseImporterCfg cfg)
		{
			this.cfg = cfg;

			InitializeComponent();

			this.WelcomePage = new WelcomeWizardPageCtrl(cfg);
		}

		public HostImporterWizardForm(BaseImporterCfg cfg, bool showTemplatePage)
		{
			this.cfg = cfg;
			this.showTemplatePage = showTemplatePage;
			InitializeComponent();

			this.WelcomePage = new WelcomeWizardPageCtrl(cfg);
		}

		private void HostImporterWizardForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				if (this.DialogResult == System.Windows.Forms.DialogResult.Cancel)
				{
					this.Cancel();
				}
			}
			catch (Exception ex)
			{
				ServerManager.Lib.Forms.CBMessageBox.Show(ex);
			}
		}

		private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			CBHelpNavigator.Show(79);
		}

		protected override void OnNextClick()
		{
			// Next on the last page closes the dialog with OK instead of appending a page.
			if (this.CurrentPageCtrl.IsLastPage)
			{
				this.DialogResult = DialogResult.OK;
				return;
			}

			BaseSvImporterWizardPageCtrl ctrl = null;
			WelcomeWizardPageCtrl welcome = this.CurrentPageCtrl as WelcomeWizardPageCtrl;

			if (welcome != null)
			{
				welcome.ValidateConfiguration();

				switch (FileTypeHelper.GetFileType(cfg.FileName))
				{
				case FileTypes.CSV:
					ctrl = new CsvWizardPageCtrl();
					break;

				case FileTypes.TXT:
					ctrl = new TxtWizardPageCtrl();
					break;

				default:
					throw new Exception("Invalid file type.");
				}
			}

			CBWizardBasePageCtrl page = this.CurrentPageCtrl;

			if (page != null)
			{
				// A validation exception leaves this method before anything is appended or the
				// wizard moves.
				page.ValidateConfiguration();
			}

			BaseSvImporterWizardPageCtrl sv = this.CurrentPageCtrl as CsvWizardPageCtrl;

			if (sv != null)
			{
				if (showTemplatePage == true)
				{
					ctrl = new TemplateWizardPageCtrl();
					(ctrl as TemplateWizardPageCtrl).Initialize(cfg.Dats);
				}
				else
				{
					ctrl = new ExecuteWizardPageCtrl();
				}
			}

			sv = this.CurrentPageCtrl as TxtWizardPageCtrl;

			if (sv != null)
			{
				if (showTemplatePage == true)
				{
					ctrl = new TemplateWizardPageCtrl();
					(ctrl as TemplateWizardPageCtrl).Initialize(cfg.Dats);
				}
				else
				{
					ctrl = new ExecuteWizardPageCtrl();
				}
			}

			sv = this.CurrentPageCtrl as TemplateWizardPageCtrl;

			if (sv != null)
			{
				ctrl = new ExecuteWizardPageCtrl();
			}

			// If the current page matched none of the types above, ctrl stays null and Next does
			// nothing.
			if (ctrl != null)
			{
				ctrl.Cfg = cfg;
				this.Append(ctrl);
				base.OnNextClick();
			}
		}

		protected override void OnBackClick()
		{
			// Cancel runs before the base moves back, while the execute page is still current.
			this.Cancel();
			base.OnBackClick();
		}

		private void Cancel()
		{
			ExecuteWizardPageCtrl ctrl = this.CurrentPageCtrl as ExecuteWizardPageCtrl;

			if (ctrl != null)
			{
				ctrl.Cancel();
			}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HostImporterWizardForm));
			this.SuspendLayout();
			// 
			// HostImporterWizardForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.ClientSize = new System.Drawing.Size(634, 454);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "HostImporterWizardForm";
			this.Text = "Host Importer Wizard";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HostImporterWizardForm_FormClosing);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(Form_HelpRequested);
			this.ResumeLayout(false);

		}

		#endregion

		#endregion
	}
}
