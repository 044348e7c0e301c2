/*
 * Runs the disk importer wizard: it opens on a welcome page that picks the file, then builds each
 * next page on demand and hands every page the same importer configuration. Forward clicks go
 * welcome, then a CSV or text page chosen by the file type of cfg.FileName, then a template page,
 * then an execute page; finishing the last page sets DialogResult OK. Going back, or closing with
 * a Cancel result, first cancels an execute page if it is the one showing.
 */
using System;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.SvImporter;
using ServerManager.Lib.SvImporter.DiskImporter;
using Ookii.Dialogs;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.SvImporter.DiskImporter
{
	public partial class DiskImporterWizardForm : CBWizardForm
	{
		#region Private Members

		/// <summary>
		/// Shared with every page, so settings entered on one page are seen by the pages after it
		/// and by the run itself.
		/// </summary>
		private BaseImporterCfg cfg;

		#endregion

		#region Public Methods

		public DiskImporterWizardForm(BaseImporterCfg cfg)
		{
			this.cfg = cfg;
			// cfg is stored before the welcome page is built so the form and that page refer to
			// the same object.
			InitializeComponent();
			this.WelcomePage = new WelcomeWizardPageCtrl(cfg);
		}

		#endregion

		#region Event Methods

		private void DiskImporterWizardForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				// Only a Cancel result stops a running import; closing with OK after the last page
				// leaves it alone.
				if (this.DialogResult == DialogResult.Cancel)
				{
					this.Cancel();
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void Form_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			CBHelpNavigator.Show(HelpTopics.IMPORT_A_DISK_LIST);
		}
		
		#endregion

		#region Protected Methods

		/// <summary>
		/// Each click appends a fresh page instead of reusing one, and does nothing when no next
		/// page can be chosen for the current page.
		/// </summary>
		protected override void OnNextClick()
		{
			if (this.CurrentPageCtrl.IsLastPage)
			{
				// Setting DialogResult on a form shown modally closes it, so the last page ends
				// the wizard.
				this.DialogResult = DialogResult.OK;
				return;
			}

			BaseSvImporterWizardPageCtrl page = null;

			// WelcomePage => CsvPage
			if (this.CurrentPageCtrl is WelcomeWizardPageCtrl)
			{
				// Validate current page before continuing.
				WelcomeWizardPageCtrl ctrl = this.CurrentPageCtrl as WelcomeWizardPageCtrl;
				ctrl.ValidateConfiguration();

				// Any type other than CSV or TXT throws here, so the wizard cannot move past the
				// welcome page with such a file.
				switch (FileTypeHelper.GetFileType(this.cfg.FileName))
				{
					case FileTypes.CSV:
						page = new CsvWizardPageCtrl();
						break;
					case FileTypes.TXT:
						page = new TxtWizardPageCtrl();
						break;
					default:
						throw new Exception("Invalid file type.");
				}
			}

			// On the welcome page this validates a second time; on later pages it is the only
			// check before moving on.
			if (this.CurrentPageCtrl != null)
				this.CurrentPageCtrl.ValidateConfiguration();

			// CsvPage => TemplatePage
			if (this.CurrentPageCtrl as CsvWizardPageCtrl != null)
			{
				page = new TemplateWizardPageCtrl();
				(page as TemplateWizardPageCtrl).Initialize(this.cfg.Dats);
			}

			// TxtPage => TemplatePage
			if (this.CurrentPageCtrl as TxtWizardPageCtrl != null)
			{
				page = new TemplateWizardPageCtrl();
				(page as TemplateWizardPageCtrl).Initialize(this.cfg.Dats);
			}

			// TemplatePage => ExecutePage
			if (this.CurrentPageCtrl as TemplateWizardPageCtrl != null)
			{
				page = new ExecuteWizardPageCtrl();
			}

			if (page != null)
			{
				// The page must get the shared cfg before Append and base.OnNextClick show it.
				page.Cfg = this.cfg;
				this.Append(page);
				base.OnNextClick();
			}
		}

		protected override void OnBackClick()
		{
			// Going back from the execute page cancels its work before that page is left.
			this.Cancel();
			base.OnBackClick();
		}

		#endregion

		#region Private Methods

		private void Cancel()
		{
			ExecuteWizardPageCtrl execute = this.CurrentPageCtrl as ExecuteWizardPageCtrl;
			if (execute != null)
				execute.Cancel();
		}

		#endregion

		
	}
}
