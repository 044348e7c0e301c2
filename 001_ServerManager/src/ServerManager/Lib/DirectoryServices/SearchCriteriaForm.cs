/*
 * Dialog that scans an Active Directory container on a BackgroundWorker and collects computer
 * objects that pass an optional property filter, a computer-type check and a name match.
 * btnSearch_Click copies the control values into fields before starting the worker, because DoWork
 * and Recurse read those fields off the UI thread. The worker sends each status line and each
 * found host through ReportProgress, so only ProgressChanged, on the UI thread, updates
 * selectedHosts and lstHosts. SearchIn must be set before a search, because Recurse starts from
 * de. After OK, SelectedHosts returns the chosen upper-cased names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.DirectoryServices.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.DirectoryServices
{
	public partial class SearchCriteriaForm : Form
	{
		private const string CANCELED_MSG = "Scan canceled.";
		private const string COMPUTER = "computer";
		private const string NO_RESULTS_MSG = "No computers match your search criteria.";

		private string searchText;
		private bool useRegEx;
		private bool recursive;

		private DirectoryServiceFilterCfg filterCfg;
		private Dats dats;

		private DirectoryEntry de;
		private BackgroundWorker t;
		/// <summary>
		/// Set by the Stop click and read only in RunWorkerCompleted; the worker itself watches
		/// CancellationPending.
		/// </summary>
		private bool canceled;

		/// <summary>
		/// SV_TYPE_ALL turns the type check in Recurse off; any other value names bits that a host
		/// must report.
		/// </summary>
		private NetServerInfo.SV_101_TYPES netServerInfoType = NetServerInfo.SV_101_TYPES.SV_TYPE_ALL;

		/// <summary>
		/// Used on the UI thread only: ProgressChanged uses it to drop duplicate names, and
		/// btnOK_Click rebuilds it from the list.
		/// </summary>
		private HashSet<string> selectedHosts = new HashSet<string>();

		/// <summary>
		/// Initializes a new instance of the SearchCriteriaForm class.
		/// </summary>
		public SearchCriteriaForm(Dats dats)
		{
			this.dats = dats;

			InitializeComponent();
			lstHosts.SmallImageList = MainFormHelper.IMainForm.TreeViewImageList;

			cbxFilters.Initialize(dats);
			// Only Active Directory filters are offered; btnSearch_Click casts the chosen config's
			// BaseCfg to DirectoryServiceFilterCfg.
			cbxFilters.FilterTypes = new ServerManager.Lib.Filters.FilterTypes[] { ServerManager.Lib.Filters.FilterTypes.ActiveDirectory };

			cbxType.SelectedIndex = 0;

			// Created once and reused for every search; a new run starts only while IsBusy is
			// false.
			t = new BackgroundWorker();
			t.DoWork += new DoWorkEventHandler(DoWork);
			t.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
			t.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
			t.WorkerSupportsCancellation = true;
			t.WorkerReportsProgress = true;
		}

		public List<string> SelectedHosts
		{
			get { return selectedHosts.ToList(); }
		}

		/// <summary>
		/// Setter only; value must not be null, since its Path is read at once.
		/// </summary>
		public DirectoryEntry SearchIn { set { de = value; txtSearch.Text = value.Path; } }

		#region Event Handlers

		private void btnClear_Click(object sender, System.EventArgs e)
		{
			try
			{
				txt.Text = string.Empty;
				cbxFilters.Initialize(dats);
				cbxFilters.Value = null;
				cbxType.SelectedIndex = 0;
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnClearResults_Click(object sender, EventArgs e)
		{
			try
			{
				selectedHosts.Clear();
				lstHosts.Items.Clear();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			try
			{
				// One button both starts and stops a search: while the worker runs, a click
				// requests cancellation instead.
				if (!t.IsBusy)
				{
					btnSearch.Text = "Stop";
					canceled = false;

					// These fields hold the inputs for the worker thread, so it never reads the
					// controls.
					searchText = txt.Text;
					useRegEx = chkRegEx.Checked;
					recursive = chkRecursive.Checked;

					ServerManager.Lib.Filters.FilterCfg cfg = cbxFilters.Value;
					filterCfg = cfg == null ? null : (DirectoryServiceFilterCfg)cfg.BaseCfg;

					// Determine the type of computer we are looking for
					if (cbxType.Text == "Servers")
					{
						netServerInfoType = NetServerInfo.SV_101_TYPES.SV_TYPE_SERVER_NT;
					}
					else if (cbxType.Text == "Domain Controllers")
					{
						netServerInfoType = NetServerInfo.SV_101_TYPES.SV_TYPE_DOMAIN_CTRL;
					}
					else if (cbxType.Text == "SQL Servers")
					{
						netServerInfoType = NetServerInfo.SV_101_TYPES.SV_TYPE_SQLSERVER;
					}
					else if (cbxType.Text == "Workstations")
					{
						netServerInfoType = NetServerInfo.SV_101_TYPES.SV_TYPE_WORKSTATION;
					}
					else
					{
						// Any, or any text not matched above, selects SV_TYPE_ALL.
						netServerInfoType = NetServerInfo.SV_101_TYPES.SV_TYPE_ALL;
					}

					// Rows, the host set and errors from the previous run are cleared, so the
					// counts in RunWorkerCompleted cover only this run.
					lstHosts.Items.Clear();
					
					selectedHosts.Clear();
					lstErrors.Items.Clear();

					t.RunWorkerAsync();
				}
				else
				{
					// CancelAsync only sets CancellationPending; Recurse checks it before each
					// child and throws.
					t.CancelAsync();
					canceled = true;
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			try
			{
				foreach (MyListItem i in lstHosts.SelectedItems)
				{
					selectedHosts.Remove(i.Host);
					i.Remove();
				}

				lstHosts.Focus();
				Status(Priority.Info, string.Format("{0} items selected.", lstHosts.SelectedItems.Count));
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (lstHosts.Items.Count == 0)
					throw new Exception(NO_RESULTS_MSG);

				// With two or more rows highlighted, only those rows are returned; with one or
				// none highlighted, every row is. Example: with five rows and two highlighted, two
				// names are returned; with five rows and one highlighted, all five are.
				if (lstHosts.SelectedItems.Count > 1)
				{
					selectedHosts.Clear();

					foreach (MyListItem i in lstHosts.SelectedItems)
					{
						selectedHosts.Add(i.Host);
					}
				}
				else
				{
					foreach (MyListItem i in lstHosts.Items)
					{
						selectedHosts.Add(i.Host);
					}
				}

				// Setting DialogResult closes the modal dialog; when an exception is thrown above,
				// this line is skipped and the dialog stays open.
				DialogResult = selectedHosts.Count > 0 ? DialogResult.OK : DialogResult.Cancel;
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void lstHosts_SelectedIndexChanged(object sender, EventArgs e)
		{
			btnRemove.Enabled = lstHosts.SelectedItems.Count > 0;
			Status(Priority.Info, string.Format("{0} items selected.", lstHosts.SelectedItems.Count));
		}

		private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			CBHelpNavigator.Show(HelpTopics.SEARCH_FOR_COMPUTERS_DEVICES_AND_HOSTS);
		}
		#endregion

		#region Background Worker
		private void DoWork(object sender, DoWorkEventArgs e)
		{
			try { Recurse(de); }
			catch (Exception ex)
			{
				// An exception that escapes Recurse is passed as progress state, and
				// ProgressChanged shows it on the UI thread.
				t.ReportProgress(-1, ex);
			}
		}

		private void ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			try
			{
				// The kind of UserState is told apart by type: a LogMessage is a status line, a
				// string is a found host and an Exception is a failure.
				LogMessage m = e.UserState as LogMessage;

				if (m != null)
				{
					Status(m.Priority, m.Message);
					return;
				}

				string s = e.UserState as string;

				if (s != null)
				{
					// HashSet.Add returns false for a name already present, so a host reported
					// twice gets a single row.
					if (selectedHosts.Add(s))
						lstHosts.Items.Add(new MyListItem(s));
					return;
				}

				Exception ex = e.UserState as Exception;

				// Rethrown only so that the catch below shows it in a message box.
				if (ex != null)
					throw ex;
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				// Each Status call replaces lblStatus text, so the summary that follows is what
				// stays visible there.
				if (canceled)
					Status(Priority.Alert, CANCELED_MSG);

				switch (selectedHosts.Count)
				{
					case 0:
						Status(Priority.Alert, string.Format("Scan complete.  {0}", NO_RESULTS_MSG));
						break;

					case 1:
						Status(Priority.Info, "Scan complete.  1 computer matches your filter criteria.");
						break;

					default:
						Status(Priority.Info, string.Format("Scan complete.  {0} computers match your filter criteria.", selectedHosts.Count));
						break;
				}

				btnSearch.Text = "&Search";
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		#endregion

		#region Private Methods
		/// <summary>
		/// Runs on the worker thread and scans depth-first. Children that are not computers are
		/// entered only when recursive is set. An exception, the cancel one included, is reported
		/// with the name of the container being scanned and ends only that level. The parent then
		/// meets CancellationPending at its next child and throws again, so a cancel unwinds one
		/// level at a time and leaves one error line per level.
		/// </summary>
		private void Recurse(DirectoryEntry de)
		{
			try
			{
				AsyncStatus(Priority.Info, string.Format("Scanning '{0}'...", de.Name));

				foreach (DirectoryEntry child in de.Children)
				{
					// Bail if we've been cancelled
					if (t.CancellationPending)
						throw new Exception(CANCELED_MSG);

					string schemaClassName = child.SchemaClassName;

					if (schemaClassName == COMPUTER)
					{
						// Example: a child named cn=Web01 becomes CN=WEB01 and then WEB01.
						string host = child.Name.ToUpper();

						if (host.StartsWith("CN="))
							host = host.Remove(0, 3);

						AsyncStatus(Priority.Info, string.Format("Scanning '{0}'...", host));

						// A null filterCfg means no property filter was chosen, so every computer
						// passes this step.
						if (filterCfg == null || filterCfg.IsMatch(child))
						{
							if (netServerInfoType != NetServerInfo.SV_101_TYPES.SV_TYPE_ALL)
							{
								// The type is queried from the host itself, and every requested
								// bit must be present. Example: a request for SV_TYPE_SERVER_NT
								// keeps a host reporting SV_TYPE_WORKSTATION | SV_TYPE_SERVER_NT,
								// because the AND gives back the requested value. A host whose
								// type could not be read is still tested with the value that was
								// returned.
								var type = NetServerInfo.GetType(host);

								if (type == NetServerInfo.SV_101_TYPES.SV_TYPE_NOT_RETRIEVED)
								{
									AsyncStatus(Priority.Notice, string.Format("{0} - Unable to retrieve computer type", host));
								}

								// Only add hosts that are of the right type
								if (netServerInfoType != (netServerInfoType & type))
									continue;
							}

							if (!string.IsNullOrEmpty(searchText))
							{
								if (useRegEx)
								{
									// The pattern is matched ignoring case against the upper-cased
									// name. An invalid pattern throws here and ends the current
									// container with an error line.
									if (Regex.IsMatch(host, searchText, RegexOptions.IgnoreCase))
										AddComputerName(host);
								}
								else
								{
									// The plain search is a substring test that ignores case,
									// because both sides are upper-cased. Example: web matches
									// WEB01.
									if (host.Contains(searchText.ToUpper()))
										AddComputerName(host);
								}
							}
							else
							{
								AddComputerName(host);
							}
						}
					}
					else if (recursive)
					{
						// Recursively call for OUs etc.
						Recurse(child);
					}
				}
			}
			catch (Exception ex)
			{
				AsyncStatus(Priority.Error, string.Format("{0} - {1}", de.Name, ex.Message));
			}
		}

		/// <summary>
		/// Runs on the worker thread. The name goes to the UI thread, which keeps selectedHosts, so
		/// each host gets a single row.
		/// </summary>
		private void AddComputerName(string host)
		{
			t.ReportProgress(0, host.ToUpper());
		}

		private void AsyncStatus(Priority pri, string msg)
		{
			// The percentage is not used; ProgressChanged reads only UserState.
			t.ReportProgress(0, new LogMessage(pri, msg));
		}

		private void Status(Priority pri, string msg)
		{
			lblStatus.Text = msg;

			// Every message updates lblStatus, but only priorities below Info are also added to
			// lstErrors.
			if (pri < Priority.Info)
				lstErrors.AppendStatus(pri, msg);
		}
		#endregion

		#region Private Classes
		/// <remarks>
		/// This class only exists so we can store extra data with each
		/// ListViewItem.
		/// </remarks>
		private class MyListItem : ListViewItem
		{
			public string Host;

			public MyListItem(string host)
			{
				Host = host;
				Text = host;
				this.ImageIndex = Images.COMPUTER;
			}
		}
        #endregion
    }
}
