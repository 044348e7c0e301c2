/*
 * Dialog that takes a signed file and an output directory and, on OK, passes them to
 * SignFileHelper.Extract, keeping the extracted file's path in FileName. Built with open set to
 * false, it also offers to open the extracted file; the FileInfo constructor fixes the source and
 * moves focus to the target box.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.IO
{
	/// <summary>
	/// This dialog extracts the contents of a digitally signed file.
	/// </summary>
	public partial class OpenSignedFileForm : Form
	{
		/// <summary>
		/// Set only after a successful extraction; stays null if the dialog is cancelled.
		/// </summary>
		public string FileName;
		private bool open;

		#region Constructor
		public OpenSignedFileForm(bool open)
		{
			this.open = open;
			InitializeComponent();
		}

		public OpenSignedFileForm(FileInfo fi)
		{
			open = true;
			InitializeComponent();
			txtSource.Text = fi.FullName;
			txtTarget.Text = fi.DirectoryName;
			txtSource.ReadOnly = true;
			btnBrowseSource.Visible = false;
		}

		private void OpenSignedFileForm_Shown(object sender, EventArgs e)
		{
			if (txtSource.ReadOnly)
				txtTarget.Focus();

		}

		#endregion

		private void btnBrowseSource_Click(object sender, EventArgs e)
		{
			try
			{
				// The file dialog starts from the current target folder; a pick fills both boxes
				// and remembers its folder for next time.
				OpenFileDialog ofd = CBFile.CreateSignedFileDialog(txtTarget.Text);
				if (DialogResult.OK == ofd.ShowDialog(this))
				{
					FileInfo fi = new FileInfo(ofd.FileName);
					UserPreferencesDat.SignedPath = fi.DirectoryName;
					txtSource.Text = ofd.FileName;
					txtTarget.Text = fi.DirectoryName;
				}
			}
			catch (Exception x) { CBMessageBox.Show(x); }
		}

		private void btnBrowseTarget_Click(object sender, EventArgs e)
		{
			try
			{
				FileSystemHelper.SelectFolder(txtTarget);
			}
			catch (Exception x) { CBMessageBox.Show(x); }
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				string signedFileName = txtSource.Text.Trim();
				if (string.IsNullOrEmpty(signedFileName))
					throw new Exception("Please specify the signed filename.");

				string outputDirectory = txtTarget.Text.Trim();
				if (string.IsNullOrEmpty(outputDirectory))
					throw new Exception("Please specify the directory to extract the signed file contents.");

				// The wait cursor and Refresh repaint the form before the blocking extraction; the
				// cursor is reset afterwards whether or not an error was shown.
				this.Cursor = Cursors.WaitCursor;
                this.Refresh();
				FileName = SignFileHelper.Extract(signedFileName, outputDirectory);

				if (!open)
				{
					if (DialogResult.Yes == CBMessageBox.AskYesQuestion(string.Format(Resources.CONFIRM_OPEN_SIGNED_FILE_CONTENTS, FileName)))
						System.Diagnostics.Process.Start(FileName);
				}
				
				// DialogResult is set only on success, so after an error the form stays open for
				// another try.
				DialogResult = DialogResult.OK;
			}
			catch (Exception x) { CBMessageBox.Show(x); }
			this.Cursor = Cursors.Default;
		}

		private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			CBHelpNavigator.Show(56);
		}
	}
}
