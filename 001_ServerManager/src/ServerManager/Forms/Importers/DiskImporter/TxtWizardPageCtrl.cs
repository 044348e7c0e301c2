/*
 * Previews the text-file import: it shows the shares read from the file as list items, starting at
 * a line the user picks. Changing the start line stores it in the shared configuration and
 * rebuilds the list, and arriving at the page through SetUserData builds it too. Lines not
 * starting with two backslashes are left out of the preview without notice, although the import
 * reports each as an error.
 */
using System;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.SvImporter.DiskImporter
{
	public partial class TxtWizardPageCtrl : BaseSvImporterWizardPageCtrl
	{
		#region Public Methods

		public TxtWizardPageCtrl()
		{
			InitializeComponent();
			// Reuses the main form's tree view images so disk and share icons match the tree.
			this.lstDisks.SmallImageList = MainFormHelper.IMainForm.TreeViewImageList;
		}

		#endregion

		#region Protected Methods

		protected override void PopulateControls()
		{
			
		}

		public override void SetUserData(object[] value, bool backButtonClicked)
		{
			base.SetUserData(value, backButtonClicked);
			// Base data is applied first so the list is read with the current configuration.
			this.PopulateListView();
		}

		#endregion

		#region Event Methods

		private void numLineNumber_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				this.ValidateConfiguration();
				this.Cursor = Cursors.WaitCursor;
				// Refresh repaints right away so the wait cursor shows during the read.
				this.Refresh();

				this.cfg.StartOnLineNumber = (int)this.numLineNumber.Value;

				this.PopulateListView();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			// Placed after the catch, so the cursor is restored whether or not reading failed.
			this.Cursor = Cursors.Default;
		}

		#endregion

		#region Private Methods

		private void PopulateListView()
		{
			this.lstDisks.Items.Clear();
			bool cancel = false;
			// Passes 100 as the first argument for this preview, where the full import passes 0;
			// the cancel flag is never set here.
			foreach (string line in cfg.ReadTxtList(100, ref cancel))
			{
				if (line.StartsWith(@"\\"))
					this.lstDisks.Items.Add(new MyListItem(line));
			}
		}

		#endregion

		#region MyListItem Class

		private class MyListItem : ListViewItem
		{
			public Share Share;

			public MyListItem(string path)
			{
				this.Share = new Share(path);
				this.Text = this.Share.ToString();
				// Disk shares get the DISK icon; every other share gets SHARE.
				this.ImageIndex = (this.Share.IsDiskShare) ? (int)ImageIndexes.DISK : (int)ImageIndexes.SHARE;
			}
		}

		#endregion
	}
}
