/*
 * Dialog that lets the user choose consolidated syslogs from one data provider by filtering the
 * hosts under a tree node. SearchIn sets the root node and provider, and loads the provider's list
 * of log names (toc); when a host group is given, that list is narrowed to the group's hosts.
 * Search starts a BackgroundWorker whose Recurse walks the node and tests each host against the
 * directory filter, the computer type and the name text. AddHostCfg turns each surviving host
 * whose name is in toc into a RepositorySyslogId and reports it to the UI thread, which adds a
 * list row. A search relies on SearchIn having run first, because searchTN, dpCfg and toc are set
 * only there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using ServerManager;
using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.DirectoryServices;
using ServerManager.Lib.DirectoryServices.Filters;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.LogRepository
{
	public class SearchSyslogCriteriaForm : Form
	{
		const string CANCELED_MSG = "Scan canceled.";
		const string COMPUTER = "computer";
		const string NO_RESULTS_MSG = "No computers or logs match your search criteria.";

		/// <summary>
		/// Type mask chosen from cbxType at search start; SV_TYPE_ALL turns the type test in
		/// Recurse off.
		/// </summary>
		NetServerInfo.SV_101_TYPES netServerInfoType = NetServerInfo.SV_101_TYPES.SV_TYPE_ALL;
		/// <summary>
		/// Filled by AddHostCfg on the worker thread during a search, then rebuilt from the list
		/// rows by btnOK_Click.
		/// </summary>
		List<RepositorySyslogId> selectedRepLogs = new List<RepositorySyslogId>();
		string searchText;
		bool useRegEx;
		bool recursive;
		DirectoryServiceFilterCfg filterCfg;
		Dats dats;
		BaseTreeNode searchTN;
		List<HostCfg> filteredHostCfgs = new List<HostCfg>();
		BackgroundWorker t;
		bool canceled;
		/// <summary>
		/// Log names from the data provider; AddHostCfg compares host names against them ignoring
		/// case.
		/// </summary>
		List<string> toc;
		DataProviderCfg dpCfg;

		IContainer components;
		Label lbl;
		CBTextBox txt;
		CheckBox chkRegEx;
		ComboBox cbxType;
		Label lblType;
		SelectFilterCtrl cbxFilters;
		Label lblFilter;
		CBTextBox txtSearch;
		Label lblTitle;
		Label lblStatus;
		Label label2;
		StatusCtrl lstErrors;
		Button btnRemove;
		Button btnSearch;
		Button btnClear;
		CheckBox chkRecursive;
		Button btnClearResults;
		Button btnOK;
		ListView lstResults;
		ColumnHeader clm;

		public SearchSyslogCriteriaForm(Dats dats)
		{
			this.dats = dats;
			InitializeComponent();
			// Borrows the main form's image list so that MyListItem's ImageIndex resolves.
			lstResults.SmallImageList = MainFormHelper.IMainForm.TreeViewImageList;
			cbxFilters.Initialize(dats);
			cbxFilters.FilterTypes = new FilterTypes[1];
			cbxType.SelectedIndex = 0;
			// One worker is reused by every search; cancellation is polled in Recurse, and
			// progress carries both status messages and results.
			t = new BackgroundWorker();
			t.DoWork += new DoWorkEventHandler(DoWork);
			t.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
			t.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
			t.WorkerSupportsCancellation = true;
			t.WorkerReportsProgress = true;
		}

		public List<RepositorySyslogId> SelectedRepLogs
		{
			get { return selectedRepLogs; }
		}

		/// <summary>
		/// lrTN always supplies the provider; a non-null groupTN replaces it as the search root and
		/// also restricts toc.
		/// </summary>
		public void SearchIn(LogRepositoryTreeNode lrTN, HostGroupTreeNode groupTN)
		{
			searchTN = lrTN;
			if (groupTN != null)
			{
				searchTN = groupTN;
			}
			txtSearch.Text = searchTN.FullPath;
			dpCfg = lrTN.Cfg;
			try
			{
				Text = string.Format("Search for Consolidated Logs in '{0}'", dpCfg.Name);
				Status(Priority.Info, "Loading table of contents...");
				Cursor = Cursors.WaitCursor;
				Refresh();
				toc = dats.IpcClient.GetSyslogList(dpCfg);
				if (groupTN != null)
				{
					HostGroupCfg hgCfg = groupTN.HostGroupCfg;
					List<string> badTocItems = new List<string>();
					// Names with no matching host, or whose host is outside the group's assigned
					// host tree, are gathered first and removed afterwards, because removing from
					// a List inside its own foreach throws.
					foreach(string hostToc in toc)
					{
						HostCfg host = dats.HostsDat.GetItem(hostToc);
						if (host == null)
						{
							badTocItems.Add(hostToc);
						}
						else
						{
							if (!hgCfg.GetAssignedHostTree().Contains(host))
							{
								badTocItems.Add(hostToc);
							}
						}
					}
					foreach(string badItem in badTocItems)
					{
						toc.Remove(badItem);
					}
				}
				Status(Priority.Info, string.Format("Discovered '{0}' logs.", toc.Count));
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			// Placed after the catch so the wait cursor is reset after a failed load too.
			Cursor = Cursors.Default;
		}

		void btnClear_Click(object sender, EventArgs e)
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

		void btnClearResults_Click(object sender, EventArgs e)
		{
			try
			{
				filteredHostCfgs.Clear();
				selectedRepLogs.Clear();
				lstResults.Items.Clear();
				lstErrors.Items.Clear();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Same button starts a search when the worker is idle and requests a stop otherwise;
		/// inputs are copied into fields so the worker never reads controls.
		/// </summary>
		void btnSearch_Click(object sender, EventArgs e)
		{
			try
			{
				if (!t.IsBusy)
				{
					btnSearch.Text = "Stop";
					canceled = false;
					searchText = txt.Text;
					useRegEx = chkRegEx.Checked;
					recursive = chkRecursive.Checked;
					FilterCfg fCfg = cbxFilters.Value;
					// A filter whose BaseCfg is not a DirectoryServiceFilterCfg throws here, and
					// the catch restores the button text.
					filterCfg = fCfg != null ? (DirectoryServiceFilterCfg)fCfg.BaseCfg : null;
					// "Any" is not listed and falls to the default, SV_TYPE_ALL.
					switch (cbxType.Text)
					{
						case "Servers":
							netServerInfoType = NetServerInfo.SV_101_TYPES.SV_TYPE_SERVER_NT;
							break;
						case "Domain Controllers":
							netServerInfoType = NetServerInfo.SV_101_TYPES.SV_TYPE_DOMAIN_CTRL;
							break;
                        case "SQL Servers":
                            netServerInfoType = NetServerInfo.SV_101_TYPES.SV_TYPE_SQLSERVER;
                            break;
						case "Workstations":
							netServerInfoType = NetServerInfo.SV_101_TYPES.SV_TYPE_WORKSTATION;
							break;
						default:
							netServerInfoType = NetServerInfo.SV_101_TYPES.SV_TYPE_ALL;
							break;
					}
					filteredHostCfgs.Clear();
					selectedRepLogs.Clear();
					lstResults.Items.Clear();
					lstErrors.Items.Clear();
					t.RunWorkerAsync();
				}
				else
				{
					// CancelAsync only raises CancellationPending; the walk stops when Recurse
					// next checks it.
					t.CancelAsync();
					canceled = true;
				}
			}
			catch (Exception ex)
			{
				btnSearch.Text = "&Search";
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Removes rows only; selectedRepLogs is rebuilt from the remaining rows when OK is
		/// pressed.
		/// </summary>
		void btnRemove_Click(object sender, EventArgs e)
		{
			try
			{
				foreach (Object o in lstResults.SelectedItems)
				{
					((MyListItem)o).Remove();
				}
				lstResults.Focus();
				Status(Priority.Info, string.Format("{0} items selected.", lstResults.SelectedItems.Count));
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Two or more highlighted rows return just those; with one or none highlighted every row
		/// is returned, so 5 rows with 1 highlighted gives all 5. An empty list shows
		/// NO_RESULTS_MSG and keeps the dialog open.
		/// </summary>
		void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				if (lstResults.Items.Count == 0)
				{
					throw new Exception(NO_RESULTS_MSG);
				}
				selectedRepLogs.Clear();
				if (lstResults.SelectedItems.Count > 1)
				{
					foreach (MyListItem item in lstResults.SelectedItems)
					{
						selectedRepLogs.Add(item.Value);
					}
				}
				else
				{
					foreach (MyListItem item in lstResults.Items)
					{
						selectedRepLogs.Add(item.Value);
					}
				}
				if (selectedRepLogs.Count > 0)
				{
					DialogResult = DialogResult.OK;
				}
				else
				{
					DialogResult = DialogResult.Cancel;
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		void lstResults_SelectedIndexChanged(object sender, EventArgs e)
		{
			btnRemove.Enabled = lstResults.SelectedItems.Count > 0;
			Status(Priority.Info, string.Format("{0} items selected.", lstResults.SelectedItems.Count));
		}

		void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			CBHelpNavigator.Show(113);
		}

		/// <summary>
		/// Runs on the worker thread; all UI updates go through ReportProgress.
		/// </summary>
		void DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				AsyncStatus(Priority.Info, "Applying filters...");
				Recurse(searchTN);
			}
			catch (Exception ex)
			{
				t.ReportProgress(-1, ex);
			}
		}

		/// <summary>
		/// Runs on the UI thread and tells payloads apart by type: LogMessage updates status,
		/// RepositorySyslogId adds a row, Exception is rethrown into the message box.
		/// </summary>
		void ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			try
			{
				LogMessage logMessage = e.UserState as LogMessage;
				if (logMessage != null)
				{
					Status(logMessage.Priority, logMessage.Message);
				}
				else
				{
					RepositorySyslogId rsId = e.UserState as RepositorySyslogId;
					if (rsId != null)
					{
						lstResults.Items.Add(new MyListItem(rsId));
					}
					else
					{
						Exception ex = e.UserState as Exception;
						if (ex != null)
						{
							throw ex;
						}
					}
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Reports the count built by AddHostCfg, then restores the button label changed to "Stop".
		/// </summary>
		void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				if (canceled)
				{
					Status(Priority.Alert, CANCELED_MSG);
				}
				switch (selectedRepLogs.Count)
				{
					case 0:
						Status(Priority.Alert,
							string.Format("Scan complete.  {0}", NO_RESULTS_MSG));
						break;
					case 1:
						Status(Priority.Info,
							"Scan complete.  1 log matches your filter criteria.");
						break;
					default:
						Status(Priority.Info,
							string.Format("Scan complete.  {0} logs match your filter criteria.",
							selectedRepLogs.Count));
						break;
				}
				btnSearch.Text = "&Search";
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Host children are tested in order (directory filter, type, text), and the first failing
		/// test skips the host. Other children are walked only when recursive is set. A cancel
		/// exception is caught at the innermost level and logged. The parent level then throws
		/// again at its next child check, so each level adds its own error line.
		/// </summary>
		void Recurse(BaseTreeNode baseTN)
		{
			try
			{
				AsyncStatus(Priority.Info, string.Format("Scanning '{0}'...", baseTN.Text));
				foreach (BaseTreeNode childTN in baseTN.Nodes)
				{
					if (t.CancellationPending)
					{
						throw new Exception(CANCELED_MSG);
					}
					HostTreeNode hostTN = childTN as HostTreeNode;
					if (hostTN != null)
					{
						HostCfg hostCfg = hostTN.Cfg;
						AsyncStatus(Priority.Info, string.Format("Scanning '{0}'...", hostCfg.LongDisplay));
						if (filterCfg != null)
						{
							// When a filter is set, a host with no directory entry is skipped.
							DirectoryEntry entry = DirectoryServicesHelper.GetHostEntry(hostCfg.Dats, hostCfg.Host, null);
							if (entry == null || !filterCfg.IsMatch(entry))
							{
								continue;
							}
						}
						if (netServerInfoType != NetServerInfo.SV_101_TYPES.SV_TYPE_ALL)
						{
							NetServerInfo.SV_101_TYPES hTypes = NetServerInfo.GetType(hostCfg.Host);
							// A zero result is only noted here; the test below then skips the
							// host, since no required bit is present.
							if (hTypes == 0)
							{
								AsyncStatus(Priority.Notice, string.Format("{0} - Unable to retrieve computer type", hostCfg.Host));
							}
							// Every bit of the chosen mask must be set in the host's reported
							// types; extra bits are allowed.
							if ((netServerInfoType & hTypes) != netServerInfoType)
							{
								continue;
							}
						}
						if (!string.IsNullOrEmpty(searchText))
						{
							if (useRegEx)
							{
								// The match is unanchored and ignores case, so "web" matches
								// "WEB01". An invalid pattern throws, and the error is logged for
								// this node.
								if (!Regex.IsMatch(hostCfg.Host, searchText,
									RegexOptions.IgnoreCase))
								{
									continue;
								}
							}
							else
							{
								// Plain text is a case-insensitive substring test.
								if (!hostCfg.Host.ToUpper().Contains(searchText.ToUpper()))
								{
									continue;
								}
							}
						}
						AddHostCfg(hostCfg);
					}
					else if (recursive)
					{
						Recurse(childTN);
					}
				}
			}
			catch (Exception ex)
			{
				AsyncStatus(Priority.Error, string.Format("{0} - {1}", baseTN.Text, ex.Message));
			}
		}

		/// <summary>
		/// A HostCfg reached through several folders is processed once. A host with no toc entry is
		/// still remembered but adds no row. Only the first matching toc name is used.
		/// </summary>
		void AddHostCfg(HostCfg hostCfg)
		{
			if (!filteredHostCfgs.Contains(hostCfg))
			{
				filteredHostCfgs.Add(hostCfg);
				foreach(string repLog in toc)
				{
					if(String.Compare(repLog, hostCfg.Host, true) == 0)
					{
						RepositorySyslogId rsId = new RepositorySyslogId(dpCfg, hostCfg.Host);
						selectedRepLogs.Add(rsId);
						t.ReportProgress(0, rsId);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Worker-side status, wrapped as a LogMessage so that ProgressChanged can show it.
		/// </summary>
		private void AsyncStatus(Priority pri, string msg)
		{
			t.ReportProgress(0, new LogMessage(pri, msg));
		}

		/// <summary>
		/// The label always shows the message; the error list gets only priorities whose byte value
		/// is below 6.
		/// </summary>
		private void Status(Priority pri, string msg)
		{
			lblStatus.Text = msg;
			if ((byte)pri < 6)
			{
				lstErrors.AppendStatus(pri, msg);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The cbxType item order matters, because the constructor and btnClear_Click select index
		/// 0, "Any".
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SearchSyslogCriteriaForm));
			lbl = new Label();
			chkRegEx = new CheckBox();
			cbxType = new ComboBox();
			lblType = new Label();
			lblFilter = new Label();
			lblTitle = new Label();
			lblStatus = new Label();
			label2 = new Label();
			btnRemove = new Button();
			btnSearch = new Button();
			btnClear = new Button();
			chkRecursive = new CheckBox();
			btnClearResults = new Button();
			btnOK = new Button();
			lstResults = new ListView();
			clm = new ColumnHeader();
			lstErrors = new StatusCtrl();
			txtSearch = new CBTextBox();
			cbxFilters = new SelectFilterCtrl();
			txt = new CBTextBox();
			SuspendLayout();
			//
			// lbl
			//
			lbl.AutoSize = true;
			lbl.Location = new System.Drawing.Point(20, 67);
			lbl.Name = "lbl";
			lbl.Size = new System.Drawing.Size(233, 13);
			lbl.TabIndex = 24;
			lbl.Text = "&Select computers that contain the following text:";
			//
			// chkRegEx
			//
			chkRegEx.AutoSize = true;
			chkRegEx.Location = new System.Drawing.Point(504, 66);
			chkRegEx.Name = "chkRegEx";
			chkRegEx.Size = new System.Drawing.Size(138, 17);
			chkRegEx.TabIndex = 1;
			chkRegEx.Text = "&Use regular expressions";
			chkRegEx.UseVisualStyleBackColor = true;
			//
			// cbxType
			//
			cbxType.DropDownStyle = ComboBoxStyle.DropDownList;
			cbxType.FormattingEnabled = true;
			cbxType.Items.AddRange(new object[] {
				"Any",
				"Servers",
				"Domain Controllers",
				"SQL Servers",
				"Workstations"});
			cbxType.Location = new System.Drawing.Point(256, 120);
			cbxType.Name = "cbxType";
			cbxType.Size = new System.Drawing.Size(240, 21);
			cbxType.TabIndex = 5;
			//
			// lblType
			//
			lblType.AutoSize = true;
			lblType.Location = new System.Drawing.Point(175, 123);
			lblType.Name = "lblType";
			lblType.Size = new System.Drawing.Size(78, 13);
			lblType.TabIndex = 4;
			lblType.Text = "&Computer type:";
			//
			// lblFilter
			//
			lblFilter.AutoSize = true;
			lblFilter.BackColor = System.Drawing.Color.Transparent;
			lblFilter.Location = new System.Drawing.Point(58, 96);
			lblFilter.Name = "lblFilter";
			lblFilter.Size = new System.Drawing.Size(195, 13);
			lblFilter.TabIndex = 2;
			lblFilter.Text = "&Active Directory computer property filter:";
			//
			// lblTitle
			//
			lblTitle.AutoSize = true;
			lblTitle.Location = new System.Drawing.Point(16, 16);
			lblTitle.Name = "lblTitle";
			lblTitle.Size = new System.Drawing.Size(122, 13);
			lblTitle.TabIndex = 22;
			lblTitle.Text = "Search for computers in:";
			//
			// lblStatus
			//
			lblStatus.AutoEllipsis = true;
			lblStatus.BorderStyle = BorderStyle.Fixed3D;
			lblStatus.Location = new System.Drawing.Point(16, 187);
			lblStatus.Name = "lblStatus";
			lblStatus.Size = new System.Drawing.Size(760, 24);
			lblStatus.TabIndex = 15;
			lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// label2
			//
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(16, 224);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(171, 13);
			label2.TabIndex = 16;
			label2.Text = "Logs matching your search criteria:";
			//
			// btnRemove
			//
			btnRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			btnRemove.Enabled = false;
			btnRemove.Image = Resources.delete;
			btnRemove.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			btnRemove.Location = new System.Drawing.Point(688, 272);
			btnRemove.Name = "btnRemove";
			btnRemove.Size = new System.Drawing.Size(88, 48);
			btnRemove.TabIndex = 19;
			btnRemove.Text = "Remove Highlighted Items";
			btnRemove.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			btnRemove.TextImageRelation = TextImageRelation.ImageBeforeText;
			btnRemove.UseVisualStyleBackColor = true;
			btnRemove.Click += new EventHandler(btnRemove_Click);
			//
			// btnSearch
			//
			btnSearch.Image = Resources.search;
			btnSearch.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			btnSearch.Location = new System.Drawing.Point(704, 64);
			btnSearch.Name = "btnSearch";
			btnSearch.Size = new System.Drawing.Size(80, 24);
			btnSearch.TabIndex = 13;
			btnSearch.Text = "Search";
			btnSearch.TextImageRelation = TextImageRelation.ImageBeforeText;
			btnSearch.UseVisualStyleBackColor = true;
			btnSearch.Click += new EventHandler(btnSearch_Click);
			//
			// btnClear
			//
			btnClear.Image = Resources.clear;
			btnClear.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			btnClear.Location = new System.Drawing.Point(704, 96);
			btnClear.Name = "btnClear";
			btnClear.Size = new System.Drawing.Size(80, 24);
			btnClear.TabIndex = 14;
			btnClear.Text = "Clear";
			btnClear.TextImageRelation = TextImageRelation.ImageBeforeText;
			btnClear.UseVisualStyleBackColor = true;
			btnClear.Click += new EventHandler(btnClear_Click);
			//
			// chkRecursive
			//
			chkRecursive.AutoSize = true;
			chkRecursive.Location = new System.Drawing.Point(256, 152);
			chkRecursive.Name = "chkRecursive";
			chkRecursive.Size = new System.Drawing.Size(125, 17);
			chkRecursive.TabIndex = 6;
			chkRecursive.Text = "&Search in sub-folders";
			chkRecursive.UseVisualStyleBackColor = true;
			//
			// btnClearResults
			//
			btnClearResults.Image = Resources.clear;
			btnClearResults.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			btnClearResults.Location = new System.Drawing.Point(688, 328);
			btnClearResults.Name = "btnClearResults";
			btnClearResults.Size = new System.Drawing.Size(88, 24);
			btnClearResults.TabIndex = 20;
			btnClearResults.Text = "Clear";
			btnClearResults.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			btnClearResults.TextImageRelation = TextImageRelation.ImageBeforeText;
			btnClearResults.UseVisualStyleBackColor = true;
			btnClearResults.Click += new EventHandler(btnClearResults_Click);
			//
			// btnOK
			//
			btnOK.Image = Resources.test;
			btnOK.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			btnOK.Location = new System.Drawing.Point(688, 240);
			btnOK.Name = "btnOK";
			btnOK.Size = new System.Drawing.Size(88, 24);
			btnOK.TabIndex = 18;
			btnOK.Text = "Select Logs";
			btnOK.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			btnOK.TextImageRelation = TextImageRelation.ImageBeforeText;
			btnOK.UseVisualStyleBackColor = true;
			btnOK.Click += new EventHandler(btnOK_Click);
			//
			// lstResults
			//
			lstResults.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			lstResults.Columns.AddRange(new ColumnHeader[] { clm });
			lstResults.FullRowSelect = true;
			lstResults.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			lstResults.Location = new System.Drawing.Point(16, 240);
			lstResults.Name = "lstResults";
			lstResults.Size = new System.Drawing.Size(664, 216);
			lstResults.TabIndex = 17;
			lstResults.UseCompatibleStateImageBehavior = false;
			lstResults.View = View.SmallIcon;
			lstResults.SelectedIndexChanged += new EventHandler(lstResults_SelectedIndexChanged);
			//
			// clm
			//
			clm.Text = "Selected Computers";
			clm.Width = 300;
			//
			// lstErrors
			//
			lstErrors.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			lstErrors.BorderStyle = BorderStyle.Fixed3D;
			lstErrors.Location = new System.Drawing.Point(8, 464);
			lstErrors.MessageColumnCaption = "Errors";
			lstErrors.Name = "lstErrors";
			lstErrors.ShowCustomizeSection = false;
			lstErrors.ShowTime = false;
			lstErrors.Size = new System.Drawing.Size(776, 104);
			lstErrors.TabIndex = 21;
			//
			// txtSearch
			//
			txtSearch.Location = new System.Drawing.Point(16, 32);
			txtSearch.Name = "txtSearch";
			txtSearch.ReadOnly = true;
			txtSearch.Size = new System.Drawing.Size(768, 20);
			txtSearch.TabIndex = 23;
			//
			// cbxFilters
			//
			cbxFilters.Location = new System.Drawing.Point(256, 88);
			cbxFilters.Name = "cbxFilters";
			cbxFilters.Size = new System.Drawing.Size(331, 24);
			cbxFilters.TabIndex = 3;
			cbxFilters.TextBoxLeft = 0;
			//
			// txt
			//
			txt.Location = new System.Drawing.Point(256, 64);
			txt.Name = "txt";
			txt.Size = new System.Drawing.Size(240, 20);
			txt.TabIndex = 0;
			//
			// SearchSyslogCriteriaForm
			//
			AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			ClientSize = new System.Drawing.Size(794, 575);
			Controls.Add(lstResults);
			Controls.Add(btnOK);
			Controls.Add(btnClearResults);
			Controls.Add(chkRecursive);
			Controls.Add(btnClear);
			Controls.Add(btnSearch);
			Controls.Add(btnRemove);
			Controls.Add(lstErrors);
			Controls.Add(label2);
			Controls.Add(lblStatus);
			Controls.Add(lblTitle);
			Controls.Add(txtSearch);
			Controls.Add(cbxFilters);
			Controls.Add(lblFilter);
			Controls.Add(lblType);
			Controls.Add(cbxType);
			Controls.Add(chkRegEx);
			Controls.Add(txt);
			Controls.Add(lbl);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "SearchSyslogCriteriaForm";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Search for Consolidated Syslogs";
			HelpRequested += new HelpEventHandler(Form_HelpRequested);
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Keeps the RepositorySyslogId with its row so btnOK_Click can read it back.
		/// </summary>
		class MyListItem : ListViewItem
		{
			public RepositorySyslogId Value;

			public MyListItem(RepositorySyslogId repLog)
			{
				Value = repLog;
				this.Text = repLog.FullName;
				// Indexes the main form's tree view image list set in the constructor.
				this.ImageIndex = 97;
			}
		}
	}
}
