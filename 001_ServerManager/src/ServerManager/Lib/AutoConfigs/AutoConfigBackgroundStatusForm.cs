/*
 * Shows progress for a background run and lets the user stop or close it. When the form is first
 * shown it calls RunAsync on the engine, passing itself for both arguments, and Status appends
 * each message to the list. OnComplete and OnError drop the engine reference and set the result
 * that the Cancel/Close button returns. If "Automatically close" is ticked, they set DialogResult
 * straight away.
 */
using System;
using System.Windows.Forms;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.AutoConfigs
{
	public partial class AutoConfigBackgroundStatusForm : CBForm, IStatus
	{
		IBackgroundStatus engineImpl;
		/// <summary>
		/// Stays Cancel unless OnComplete runs, so cancelling or failing both report Cancel.
		/// </summary>
		DialogResult dialogResult = DialogResult.Cancel;

		public AutoConfigBackgroundStatusForm(IBackgroundStatus engineImpl)
		{
			this.engineImpl = engineImpl;
			InitializeComponent();
		}

		public void OnComplete()
		{
			this.Text = "Complete";
			this.btnCancel.Text = "Close";
			// With the engine cleared, the button only closes the form and no longer calls
			// Cancel().
			this.engineImpl = null;
			dialogResult = DialogResult.OK;

			if(this.chkAutoClose.Checked == true)
			{
				this.DialogResult = dialogResult;
			}
		}

		public void OnError()
		{
			this.btnCancel.Text = "Close";
			this.engineImpl = null;
			dialogResult = DialogResult.Cancel;

			if(chkAutoClose.Checked == true)
			{
				this.DialogResult = dialogResult;
			}
		}

		private void Form_Shown(object sender, EventArgs e)
		{
			try
			{
				this.engineImpl.RunAsync(this, this);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}
        
		private void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.engineImpl != null)
				{
					this.engineImpl.Cancel();
				}

				// Setting DialogResult closes the form when it was opened modally.
				this.DialogResult = dialogResult;
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		#region IStatus Members

		public void Status(Priority pri, string msg)
		{
			this.lst.AppendStatus(pri, msg);
		}

		#endregion

		private void BackgroundStatusForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			CBHelpNavigator.Show();
		}
	}
}
