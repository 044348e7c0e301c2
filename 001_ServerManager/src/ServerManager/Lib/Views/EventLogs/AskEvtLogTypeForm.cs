/*
 * Dialog that asks for an event log type, the entry levels to show, a display filter and, when
 * requested, a start date. The constructor fills the log-type list with a placeholder followed by
 * the subkey names under the Eventlog services registry key. It then seeds the level checkboxes
 * and the filter from saved user preferences. On OK the choices are copied into the public fields,
 * written back to the preferences and saved, and only then is DialogResult set, so callers should
 * read the fields after ShowDialog returns OK.
 */
using System;
using System.Windows.Forms;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Dat;
using Microsoft.Win32;

namespace ServerManager.Lib.Views.EventLogs
{
	public partial class AskEvtLogTypeForm : Form
	{
		/// <summary>
		/// Placeholder kept at index 0 of the list; choosing it leaves LogType untouched.
		/// </summary>
		private const string NONE = "(Unspecified)";

		public string LogType;
		public bool ShowInfo;
		public bool ShowWarning;
		public bool ShowError;
		public bool ShowAuditSuccess;
		public bool ShowAuditFailure;
		public FilterCfg FilterCfg;
		public DateTime InitialDate;

		public AskEvtLogTypeForm(Dats dats, string fileName, bool showDateTimeCtrl)
		{
			InitializeComponent();

			txtFilename.Text = fileName;

			cbx.Items.Add(NONE);
			cbx.SelectedIndex = 0;

			// If the key cannot be opened, the list holds only the placeholder.
			using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\Services\Eventlog"))
			{
				if (key != null)
				{
					cbx.Items.AddRange(key.GetSubKeyNames());
				}

			}

			chkInfo.Checked = UserPreferencesDat.ShowInformation;
			chkWarning.Checked = UserPreferencesDat.ShowWarning;
			chkError.Checked = UserPreferencesDat.ShowError;
			chkAuditSuccess.Checked = UserPreferencesDat.ShowAuditSuccess;
			chkAuditFailure.Checked = UserPreferencesDat.ShowAuditFailure;

			selectFilterCtrl.FilterTypes = FilterTypesHelper.EventLogFilterTypes;
			selectFilterCtrl.Initialize(dats);
			// When no filter is returned for the stored id, the control keeps whatever selection
			// Initialize gave it.
			FilterCfg selectedFilter = dats.FiltersDat.GetItem(UserPreferencesDat.SelectedEventLogFilterId);
			if (selectedFilter != null)
			{
				selectFilterCtrl.Value = selectedFilter;
			}

			panelDT.Visible = showDateTimeCtrl;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				// With the placeholder selected, LogType keeps its previous value, which is null
				// unless the caller set it.
				if (cbx.Text != NONE)
				{
					this.LogType = cbx.Text;		
				}
					
				if (
					!this.chkInfo.Checked &&
					!this.chkWarning.Checked &&
					!this.chkError.Checked &&
					!this.chkAuditSuccess.Checked &&
					!this.chkAuditFailure.Checked)
				{
					// Thrown only to reach the catch below, which shows the message; DialogResult
					// stays unset, so the dialog remains open for correction.
					throw new Exception("Please select at least one entry level (e.g. Information, Warning or Critical).");
				}


				this.ShowInfo = this.chkInfo.Checked;
				this.ShowWarning = this.chkWarning.Checked;
				this.ShowError = this.chkError.Checked;
				this.ShowAuditSuccess = this.chkAuditSuccess.Checked;
				this.ShowAuditFailure = this.chkAuditFailure.Checked;
				this.FilterCfg = selectFilterCtrl.Value;

				// Keeps only the calendar day and drops the time of day; this runs even when the
				// date panel is hidden.
				InitialDate = new DateTime(dtPicker.Value.Year, dtPicker.Value.Month, dtPicker.Value.Day);

				UserPreferencesDat.ShowInformation = ShowInfo;
				UserPreferencesDat.ShowWarning = ShowWarning;
				UserPreferencesDat.ShowError = ShowError;
				UserPreferencesDat.ShowAuditSuccess = ShowAuditSuccess;
				UserPreferencesDat.ShowAuditFailure = ShowAuditFailure;
				// Stores 0 when no filter is selected.
				UserPreferencesDat.SelectedEventLogFilterId = FilterCfg != null ? FilterCfg.Id : 0;

				UserPreferencesDat.Instance.Save();
						
				// The OK button has no DialogResult of its own, so the form closes only here,
				// after validation and saving succeed.
				this.DialogResult = DialogResult.OK;
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}	
		}

		private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			CBHelpNavigator.Show(60);
		}
	}
}
