using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Views.TextLogs
{
	/// <summary>
	/// Find window of the text log views: finds the next entry whose message matches, or marks
	/// every match, in the view set as TextLogCtrl. Closing only hides it, so the criteria stay
	/// for the next search (as in FindSyslogEntryForm).
	/// </summary>
	public class FindTextLogEntryForm : CBToolWindowForm
	{
		private readonly Filter filter = new Filter();
		private ITextLogCtrl textLogCtrl;
		private readonly TextBox txtMessage = new TextBox();
		private readonly CheckBox chkMatchCase = new CheckBox();
		private readonly CheckBox chkUseRegEx = new CheckBox();
		private readonly CheckBox chkSearchUp = new CheckBox();

		public FindTextLogEntryForm()
		{
			FindFormLayout.Build(this, txtMessage, chkMatchCase, chkUseRegEx, chkSearchUp,
				delegate { FindNext(); }, delegate { FindAll(); },
				delegate { if (textLogCtrl != null) textLogCtrl.ClearMarks(); });
			this.Name = "FindTextLogEntryForm";
			this.Text = "Find Text Log Entry";
			this.Closing += delegate(object sender, CancelEventArgs e)
			{
				e.Cancel = true;
				this.Hide();
			};
		}

		public ITextLogCtrl TextLogCtrl
		{
			get { return textLogCtrl; }
			set { textLogCtrl = value; }
		}

		public void FindNext()
		{
			if (textLogCtrl == null)
				return;
			try
			{
				Cursor = Cursors.WaitCursor;
				textLogCtrl.Find(this, UpdateFilter(), filter);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			Cursor = Cursors.Default;
		}

		private void FindAll()
		{
			if (textLogCtrl == null)
				return;
			try
			{
				Cursor = Cursors.WaitCursor;
				textLogCtrl.FindAll(this, UpdateFilter(), filter);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			Cursor = Cursors.Default;
		}

		/// <summary>Copies the criteria into the filter; returns whether to search up.</summary>
		private bool UpdateFilter()
		{
			filter.Message = txtMessage.Text;
			filter.MatchCase = chkMatchCase.Checked;
			filter.UseRegEx = chkUseRegEx.Checked;
			filter.Update();
			return chkSearchUp.Checked;
		}
	}
}
