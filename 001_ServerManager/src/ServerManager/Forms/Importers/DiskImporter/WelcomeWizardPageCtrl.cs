/*
 * Welcome page of the disk importer that takes the path of the file to import, typed or picked
 * with a browse dialog limited to CSV and text files. Its validation copies the path into the
 * shared importer configuration and rejects an empty path or a file that does not exist, and the
 * wizard calls it before choosing the next page.
 */
using System;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.SvImporter;
using ServerManager.Lib.SvImporter.DiskImporter;
using Ookii.Dialogs;
using ServerManager.Lib.Logging;
using ServerManager.Lib.IO;
using ServerManager.Lib.Properties;
using System.IO;

namespace ServerManager.Lib.SvImporter.DiskImporter
{
	public partial class WelcomeWizardPageCtrl : CBWizardWelcomePageCtrl
	{
		#region Public Members

		public BaseImporterCfg Cfg;

		#endregion

		#region Public Methods

		public WelcomeWizardPageCtrl(BaseImporterCfg cfg)
		{
			this.Cfg = cfg;
			InitializeComponent();
			this.lbl.Text = Resources.STR_DISK_IMPORTER;
		}

		public override void ValidateConfiguration()
		{
			// The path is copied before the checks, so Cfg.FileName holds the typed text even when
			// validation throws.
			Cfg.FileName = this.txtFileName.Text;
			if (string.IsNullOrEmpty(Cfg.FileName))
			{
				throw new Exception("Please select the file to import.");
			}

			if (!File.Exists(Cfg.FileName))
			{
				throw new Exception(string.Format("File '{0}' not found.", Cfg.FileName));
			}
		}

		#endregion

		#region Private Methods

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			try
			{
				OpenFileDialog dialog = new OpenFileDialog();

				// Try to update the file path first.
				try
				{
					// Pre-fills the dialog from the current text; the folder is used only when the
					// file exists, but its name is offered either way.
					if (!string.IsNullOrEmpty(this.txtFileName.Text))
					{
						FileInfo fileInfo = new FileInfo(this.txtFileName.Text);
						if (fileInfo.Exists)
						{
							dialog.InitialDirectory = fileInfo.Directory.FullName;
						}
						dialog.FileName = fileInfo.Name;
					}
				}
				catch (Exception) { }

				dialog.Filter = "CSV (Comma delimited) (*.csv)|*.csv|Text files (*.txt)|*.txt";
				if (DialogResult.OK == dialog.ShowDialog())
				{
					// The box changes only on OK, so cancelling the dialog keeps the old path.
					this.txtFileName.Text = dialog.FileName;
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		#endregion
	}
}
