using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Views.TextLogs;

namespace ServerManager.Lib.Views.EventLogs
{
	/// <summary>
	/// Find window of the event log views: finds the next entry that matches the message, source,
	/// event, category and user given (empty ones match all), or marks every match, in the view set
	/// as EventLogCtrl. Closing only hides it, so the criteria stay for the next search.
	/// </summary>
	public class FindEventLogEntryForm : CBToolWindowForm
	{
		private readonly Filter filter = new Filter();
		private IEventLogCtrl eventLogCtrl;
		private readonly TextBox txtMessage = new TextBox();
		private readonly TextBox txtSource = new TextBox();
		private readonly TextBox txtEvent = new TextBox();
		private readonly TextBox txtCategory = new TextBox();
		private readonly TextBox txtUser = new TextBox();
		private readonly CheckBox chkMatchCase = new CheckBox();
		private readonly CheckBox chkUseRegEx = new CheckBox();
		private readonly CheckBox chkSearchUp = new CheckBox();

		public FindEventLogEntryForm()
		{
			FindFormLayout.Build(this, txtMessage, chkMatchCase, chkUseRegEx, chkSearchUp,
				delegate { FindNext(); }, delegate { FindAll(); },
				delegate { if (eventLogCtrl != null) eventLogCtrl.ClearMarks(); });
			FindFormLayout.AddField(this, "&Source:", txtSource);
			FindFormLayout.AddField(this, "&Event:", txtEvent);
			FindFormLayout.AddField(this, "C&ategory:", txtCategory);
			FindFormLayout.AddField(this, "&User:", txtUser);
			this.Name = "FindEventLogEntryForm";
			this.Text = "Find Event Log Entry";
			this.Closing += delegate(object sender, CancelEventArgs e)
			{
				e.Cancel = true;
				this.Hide();
			};
		}

		public IEventLogCtrl EventLogCtrl
		{
			get { return eventLogCtrl; }
			set { eventLogCtrl = value; }
		}

		public void FindNext()
		{
			if (eventLogCtrl == null)
				return;
			try
			{
				Cursor = Cursors.WaitCursor;
				eventLogCtrl.Find(this, UpdateFilter(), filter);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			Cursor = Cursors.Default;
		}

		private void FindAll()
		{
			if (eventLogCtrl == null)
				return;
			try
			{
				Cursor = Cursors.WaitCursor;
				eventLogCtrl.FindAll(this, UpdateFilter(), filter);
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
			filter.Source = txtSource.Text;
			filter.Event = txtEvent.Text;
			filter.Category = txtCategory.Text;
			filter.User = txtUser.Text;
			filter.MatchCase = chkMatchCase.Checked;
			filter.UseRegEx = chkUseRegEx.Checked;
			filter.Update();
			return chkSearchUp.Checked;
		}
	}
}
