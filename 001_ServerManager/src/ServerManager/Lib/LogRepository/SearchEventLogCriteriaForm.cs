/*
 * Lets the user pick consolidated event logs from a log repository by filtering the computers that
 * own them. SearchIn must run before the form is shown: it loads the repository's table of
 * contents (host name to log names), drops hosts outside the chosen group and fills the log
 * drop-down. Search copies the criteria from the controls into fields and starts a
 * BackgroundWorker. Its DoWork walks the tree through Recurse, which applies the Active Directory,
 * computer-type and text filters and passes matches to AddHostCfg. AddHostCfg sends each matching
 * log through ReportProgress, and ProgressChanged adds it to the results list on the form's
 * thread. Select Logs copies the chosen results into SelectedRepLogs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.DirectoryServices;
using ServerManager.Lib.DirectoryServices.Filters;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Data;

namespace ServerManager.Lib.LogRepository {
	public partial class SearchEventLogCriteriaForm: Form {
		#region Constants
		/// <summary>
		/// Recurse throws this as an exception message when cancellation is pending, and
		/// RunWorkerCompleted shows it.
		/// </summary>
		const string CANCELED_MSG = "Scan canceled.";
		const string COMPUTER = "computer";
		/// <summary>
		/// btnOK_Click throws this message, and the completion status also uses it.
		/// </summary>
		const string NO_RESULTS_MSG = "No computers or logs match your search criteria.";
		#endregion

		#region Private Members
		/// <summary>
		/// Bit mask of the required computer type. SV_TYPE_ALL turns the type filter in Recurse
		/// off.
		/// </summary>
		NetServerInfo.SV_101_TYPES netServerInfoType = NetServerInfo.SV_101_TYPES.SV_TYPE_ALL;
		string searchText = null;
		bool useRegEx = false;
		DirectoryServiceFilterCfg filterCfg;
		/// <summary>
		/// AddHostCfg fills this during a scan, and btnOK_Click rebuilds it from the result list
		/// items. It is exposed as SelectedRepLogs.
		/// </summary>
		List<RepositoryEventLogId> selectedRepLogs = new List<RepositoryEventLogId>();
		/// <summary>
		/// Hosts already handled, so a host reached twice in the tree adds its logs only once.
		/// </summary>
		List<HostCfg> filteredHostCfgs = new List<HostCfg>();
		Dats dats;
		BaseTreeNode searchTN;
		BackgroundWorker t;
		bool canceled;
		string[] logsFilter;
		/// <summary>
		/// AddHostCfg looks this up by the upper-cased host name, so only upper-case keys ever
		/// match.
		/// </summary>
		Dictionary<string, List<string>> toc;
		DataProviderCfg dpCfg;
		#endregion

		#region Constructors
		public SearchEventLogCriteriaForm(Dats dats) {
			this.dats = dats;

			InitializeComponent();
			// Results share the tree view's image list, so the LOG index set by MyListItem
			// resolves to an icon.
			lstResults.SmallImageList = MainFormHelper.IMainForm.TreeViewImageList;

			cbxFilters.Initialize(dats);
			cbxFilters.FilterTypes = new FilterTypes[] { FilterTypes.ActiveDirectory };
			// Index 0 is "Any", which btnSearch_Click maps to SV_TYPE_ALL.
			cbxType.SelectedIndex = 0;

			t = new BackgroundWorker();
			t.DoWork += DoWork;
			t.ProgressChanged += ProgressChanged;
			t.RunWorkerCompleted += RunWorkerCompleted;
			t.WorkerSupportsCancellation = true;
			t.WorkerReportsProgress = true;
		}
		#endregion

		#region Public Properties
		public List<RepositoryEventLogId> SelectedRepLogs { get { return selectedRepLogs; } }
		#endregion

		#region Public Methods
		/// <summary>
		/// Called before displaying the form.
		/// </summary>
		/// <param name="lrTN">The Log Repository.</param>
		/// <param name="groupTN">Restrict search to this group of computers.</param>
		public void SearchIn(LogRepositoryTreeNode lrTN, HostGroupTreeNode groupTN) {
			// A group node replaces the repository node as the scan root, but dpCfg still comes
			// from the repository node.
			searchTN = lrTN;
			if(groupTN != null) {
				searchTN = groupTN;
			}
			txtSearch.Text = searchTN.FullPath;
			dpCfg = lrTN.Cfg;

			try {
				Text = string.Format("Search for Consolidated Logs in '{0}'", dpCfg.Name);

				Status(Priority.Info, "Loading table of contents...");
				Cursor = Cursors.WaitCursor;
				// Repaints so the status text and wait cursor show before the blocking IPC call.
				Refresh();
				toc = dats.IpcClient.GetEventLogIndex(dpCfg);
				if(groupTN != null) {
					HostGroupCfg cfg = groupTN.HostGroupCfg;
					// Keys are collected here and removed after the loop, because removing from a
					// Dictionary while enumerating it throws.
					List<string> denied = new List<string>();
					foreach(KeyValuePair<string, List<string>> kvp in toc) {
						HostCfg hostCfg = dats.HostsDat.GetItem(kvp.Key);
						if(hostCfg == null) {
							denied.Add(kvp.Key);
							continue;
						}
						// A host is dropped if HostsDat doesn't know it or it is not in the
						// group's assigned host tree.
						if(!cfg.GetAssignedHostTree().Contains(hostCfg)) {
							denied.Add(kvp.Key);
							continue;
						}
					}
					foreach(string s in denied) {
						toc.Remove(s);
					}
				}
				// Sums the list sizes. For example, {A:[App,System], B:[App]} gives 3 logs across
				// 2 computers.
				int count = 0;
				foreach(KeyValuePair<string, List<string>> kvp in toc) {
					count += kvp.Value.Count;
				}
				Status(Priority.Info, string.Format("Discovered '{0}' logs across '{1}' computers.", count, toc.Keys.Count));
				// Flattens the log names and removes duplicates. The example above yields App and
				// System.
				IEnumerable<string> logNames = toc.SelectMany(i => i.Value, (i, l) => l).Distinct();
				cbxLogs.Items.Clear();
				cbxLogs.Items.AddRange(logNames.ToArray());

			} catch(Exception ex) {
				CBMessageBox.Show(ex);
			}
			// Sits outside the try, so the cursor is restored even after an error is shown.
			Cursor = Cursors.Default;
		}
		#endregion

		#region Event Handlers
		private void btnClear_Click(object sender, EventArgs e) {
			try {
				txt.Text = string.Empty;
				cbxFilters.Initialize(dats);
				cbxFilters.Value = null;
				cbxType.SelectedIndex = 0;
				lstEventLogs.Items.Clear();
				btnRemoveLog.Enabled = false;
				btnClearLogs.Enabled = false;
			} catch(Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void btnClearLogs_Click(object sender, EventArgs e) {
			try {
				lstEventLogs.Items.Clear();
				btnRemoveLog.Enabled = false;
				btnClearLogs.Enabled = false;
			} catch(Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void btnClearResults_Click(object sender, EventArgs e) {
			try {
				filteredHostCfgs.Clear();
				selectedRepLogs.Clear();
				lstResults.Items.Clear();
				lstErrors.Items.Clear();
			} catch(Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void btnSearch_Click(object sender, EventArgs e) {
			try {
				// The same button starts and stops the scan, and IsBusy decides which.
				if(!t.IsBusy) {
					btnSearch.Text = "Stop";
					canceled = false;
					// The criteria are copied into fields here because the worker thread reads the
					// fields, not the controls.
					searchText = txt.Text;
					useRegEx = chkRegEx.Checked;
					FilterCfg filterBaseCfg = cbxFilters.Value;
					// The cast relies on the constructor limiting cbxFilters to Active Directory
					// filter types.
					filterCfg = (DirectoryServiceFilterCfg)(filterBaseCfg != null ? filterBaseCfg.BaseCfg : null);
					logsFilter = new string[lstEventLogs.Items.Count];
					for(int i = 0; i < lstEventLogs.Items.Count; i++) {
						logsFilter[i] = (string)lstEventLogs.Items[i];
					}

					// Anything other than the four named types, including "Any", maps to
					// SV_TYPE_ALL.
					if(cbxType.Text == "Servers") {
						netServerInfoType = NetServerInfo.SV_101_TYPES.SV_TYPE_SERVER_NT;
					} else if(cbxType.Text == "Domain Controllers") {
						netServerInfoType = NetServerInfo.SV_101_TYPES.SV_TYPE_DOMAIN_CTRL;
					} else if(cbxType.Text == "SQL Servers") {
						netServerInfoType = NetServerInfo.SV_101_TYPES.SV_TYPE_SQLSERVER;
					} else if(cbxType.Text == "Workstations") {
						netServerInfoType = NetServerInfo.SV_101_TYPES.SV_TYPE_WORKSTATION;
					} else {
						netServerInfoType = NetServerInfo.SV_101_TYPES.SV_TYPE_ALL;
					}

					filteredHostCfgs.Clear();
					selectedRepLogs.Clear();
					lstResults.Items.Clear();
					lstErrors.Items.Clear();
					t.RunWorkerAsync();
				} else {
					// The worker sees CancellationPending in Recurse. The canceled flag lets
					// RunWorkerCompleted report the cancellation.
					t.CancelAsync();
					canceled = true;
				}
			} catch(Exception ex) {
				// Restores the caption if the scan failed to start.
				btnSearch.Text = "&Search";
				CBMessageBox.Show(ex);
			}
		}

		private void btnRemove_Click(object sender, EventArgs e) {
			try {
				foreach(MyListItem item in lstResults.SelectedItems) {
					item.Remove();
				}
				lstResults.Focus();
				Status(Priority.Info, string.Format("{0} items selected.", lstResults.SelectedItems.Count));
			} catch(Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void btnOK_Click(object sender, EventArgs e) {
			try {
				// With no results, the exception goes to the catch, so a message box appears and
				// the dialog stays open.
				if(lstResults.Items.Count == 0) {
					throw new Exception(NO_RESULTS_MSG);
				}
				selectedRepLogs.Clear();
				// More than one highlighted item means only those are taken. Zero or one
				// highlighted takes every item. For example, 5 items with 1 highlighted returns
				// all 5.
				if(lstResults.SelectedItems.Count > 1) {
					foreach(MyListItem item in lstResults.SelectedItems) {
						selectedRepLogs.Add(item.Value);
					}
				} else {
					foreach(MyListItem item in lstResults.Items) {
						selectedRepLogs.Add(item.Value);
					}
				}
				// Setting DialogResult closes the modal form. If nothing was collected, it closes
				// with Cancel.
				DialogResult = (selectedRepLogs.Count > 0) ? DialogResult.OK : DialogResult.Cancel;
			} catch(Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Setting SelectedItem to null below raises SelectedIndexChanged again. This flag makes
		/// that nested call return, so no empty text is added.
		/// </summary>
		bool ignoreNext_cbxLogs_SelectedIndexChanged;
		private void cbxLogs_SelectedIndexChanged(object sender, EventArgs e) {
			if(ignoreNext_cbxLogs_SelectedIndexChanged) { return; }
			try {
				string val = cbxLogs.Text;
				// A log name already in the list is not added twice.
				if(!lstEventLogs.Items.Contains(val)) {
					lstEventLogs.Items.Add(cbxLogs.Text);
					btnClearLogs.Enabled = true;
				}
				ignoreNext_cbxLogs_SelectedIndexChanged = true;
				cbxLogs.SelectedItem = null;
				ignoreNext_cbxLogs_SelectedIndexChanged = false;
			} catch(Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void lstResults_SelectedIndexChanged(object sender, EventArgs e) {
			btnRemove.Enabled = lstResults.SelectedItems.Count > 0;
			Status(Priority.Info, string.Format("{0} items selected.", lstResults.SelectedItems.Count));
		}
		#endregion

		#region BackgroundWorker Events
		private void Form_HelpRequested(object sender, HelpEventArgs hlpevent) {
			CBHelpNavigator.Show(113);
		}

		private void DoWork(object sender, DoWorkEventArgs e) {
			try {
				AsyncStatus(Priority.Info, "Applying filters...");
				Recurse(searchTN);
			} catch(Exception ex) {
				// Recurse reports its own errors, so this catch only sees failures outside it.
				// ProgressChanged rethrows the exception on the form's thread and shows it.
				t.ReportProgress(-1, ex); // error
			}
		}

		private void ProgressChanged(object sender, ProgressChangedEventArgs e) {
			try {
				// UserState is dispatched by type: a LogMessage goes to the status, a
				// RepositoryEventLogId to the results and an Exception to a message box.
				LogMessage msg = e.UserState as LogMessage;
				if(msg != null) {
					Status(msg.Priority, msg.Message);
					return;
				}
				RepositoryEventLogId item = e.UserState as RepositoryEventLogId;
				if(item != null) {
					lstResults.Items.Add(new MyListItem(item));
					return;
				}
				Exception ex = e.UserState as Exception;
				if(ex != null) {
					throw ex;
				}
			} catch(Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			try {
				if(canceled) {
					Status(Priority.Alert, CANCELED_MSG);
				}
				// Counts what AddHostCfg collected. This also runs after a cancellation, so
				// partial counts are reported.
				switch(selectedRepLogs.Count) {
					case 0: Status(Priority.Alert, string.Format("Scan complete.  {0}", NO_RESULTS_MSG)); break;
					case 1: Status(Priority.Info, string.Format("Scan complete.  1 log matches your filter criteria.")); break;
					default: Status(Priority.Info, string.Format("Scan complete.  {0} logs match your filter criteria.", selectedRepLogs.Count)); break;
				}
				btnSearch.Text = "&Search";
			} catch(Exception ex) {
				CBMessageBox.Show(ex);
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Walks the tree depth first, filtering host nodes and recursing into all other nodes. An
		/// exception, cancellation included, is caught at the level that raised it, reported as an
		/// Error and ends only that node's loop. The parent's next child check throws again, so a
		/// cancel unwinds one level at a time.
		/// </summary>
		void Recurse(BaseTreeNode baseTN) {
			try {
				AsyncStatus(Priority.Info, string.Format("Scanning '{0}'...", baseTN.Text));
				foreach(BaseTreeNode child in baseTN.Nodes) {
					if(t.CancellationPending) {
						throw new Exception(CANCELED_MSG);
					}
					HostTreeNode hostTN = child as HostTreeNode;
					if(hostTN != null) {
						HostCfg hostCfg = hostTN.Cfg;
						AsyncStatus(Priority.Info, string.Format("Scanning '{0}'...", hostCfg.LongDisplay));

						//Filter by Active Directory props
						if(filterCfg != null) {
							DirectoryEntry de = DirectoryServicesHelper.GetHostEntry(hostCfg.Dats, hostCfg.Host, null);
							// When an Active Directory filter is set, a host with no directory
							// entry is excluded.
							if(de == null || !filterCfg.IsMatch(de)) {
								continue;
							}
						}

						//Filter by Network Server Info Type
						if(netServerInfoType != NetServerInfo.SV_101_TYPES.SV_TYPE_ALL) {
							NetServerInfo.SV_101_TYPES x = NetServerInfo.GetType(hostCfg.Host);
							// Zero means the type lookup failed. The note is logged, and the mask
							// test below then skips the host.
							if((uint)x == 0) {
								AsyncStatus(Priority.Notice, string.Format("{0} - Unable to retrieve computer type", hostCfg.Host));
							}
							// Every bit of the required type must be present. For example,
							// requiring DOMAIN_CTRL passes a host whose flags are
							// SERVER_NT|DOMAIN_CTRL.
							if(((uint)netServerInfoType & (uint)x) != (uint)netServerInfoType) {
								continue;
							}
						}

						//Filter by simple string / RegEx
						if(!string.IsNullOrEmpty(searchText)) {
							if(useRegEx) {
								// The pattern is unanchored and case-insensitive. An invalid
								// pattern throws and is reported by this level's catch.
								if(!Regex.IsMatch(hostCfg.Host, searchText, RegexOptions.IgnoreCase)) {
									continue;
								}
							} else {
								// A plain substring match, made case-insensitive by upper-casing
								// both sides.
								if(!hostCfg.Host.ToUpper().Contains(searchText.ToUpper())) {
									continue;
								}
							}
						}

						AddHostCfg(hostCfg);
					} else {
						Recurse(child);
					}
				}
			} catch(Exception ex) {
				AsyncStatus(Priority.Error, string.Format("{0} - {1}", baseTN.Text, ex.Message));
			}
		}

		void AddHostCfg(HostCfg hostCfg) {
			string host = hostCfg.Host.ToUpper();
			// Hosts missing from the table of contents add nothing. This covers hosts without
			// repository logs and hosts pruned by SearchIn.
			if(!toc.ContainsKey(host)) { return; }
			if(filteredHostCfgs.Contains(hostCfg)) { return; }
			filteredHostCfgs.Add(hostCfg);
			List<string> allowedLogs = toc[host];
			// An empty log list selects every log of the host. Otherwise only the chosen names
			// that the host has are taken, in logsFilter order.
			if(logsFilter == null || logsFilter.Length == 0) {
				foreach(string s in allowedLogs) {
					RepositoryEventLogId repLog = new RepositoryEventLogId(dpCfg, hostCfg.Host, s);
					selectedRepLogs.Add(repLog);
					// Each id goes to ProgressChanged on the form's thread, which wraps it in a
					// MyListItem.
					t.ReportProgress(0, repLog);
				}
			} else {
				foreach(string s in logsFilter) {
					if(allowedLogs.Contains(s)) {
						RepositoryEventLogId repLog = new RepositoryEventLogId(dpCfg, hostCfg.Host, s);
						selectedRepLogs.Add(repLog);
						t.ReportProgress(0, repLog);
					}
				}
			}
			return;
		}

		void AsyncStatus(Priority pri, string msg) {
			// Progress value 0 with a LogMessage, which ProgressChanged routes to Status.
			t.ReportProgress(0, new LogMessage(pri, msg));
		}

		void Status(Priority pri, string msg) {
			lblStatus.Text = msg;
			// Only priorities that compare below Info are also appended to the error list.
			if(pri < Priority.Info) {
				lstErrors.AppendStatus(pri, msg);
			}
		}
		#endregion

		private void btnRemoveLog_Click(object sender, EventArgs e) {
			try {
				// Remembers the first selected item's index so the selection moves to the item now
				// at that position, clamped to the last one. For example, removing indexes 2 and 3
				// of 5 selects the new index 2.
				int index = -1;
				// The items are copied to a separate list first, since removing them while
				// enumerating SelectedItems would change that collection.
				List<object> remove = new List<object>();
				foreach(object key in lstEventLogs.SelectedItems) {
					if(index == -1) { index = lstEventLogs.Items.IndexOf(key); }
					remove.Add(key);
				}
				foreach(object key in remove) {
					lstEventLogs.Items.Remove(key);
				}
				if(lstEventLogs.Items.Count > 0) {
					lstEventLogs.SelectedIndex = Math.Min(index, lstEventLogs.Items.Count - 1);
				}
				btnRemoveLog.Enabled = lstEventLogs.SelectedItem != null;
				if(lstEventLogs.Items.Count == 0) {
					btnClearLogs.Enabled = false;
				}
			} catch(Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void lstEventLogs_SelectedValueChanged(object sender, EventArgs e) {
			btnRemoveLog.Enabled = lstEventLogs.SelectedItem != null;
		}

		/// <summary>
		/// A result row that carries its log id, showing the log's full name with the LOG icon.
		/// </summary>
		class MyListItem : ListViewItem {
			public RepositoryEventLogId Value;

			public MyListItem(RepositoryEventLogId repLog) {
				Value = repLog;
				Text = repLog.FullName;
				ImageIndex = (int)TreeNodes.ImageIndexes.LOG;
			}
		}
	}
}
