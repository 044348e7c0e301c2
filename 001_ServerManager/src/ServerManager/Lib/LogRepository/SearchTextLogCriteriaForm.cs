/*
 * Lets the user pick consolidated text logs from a log repository by filtering the computers under
 * a tree node. SearchIn must run first: it sets the node to walk and the repository config, and
 * loads the table of contents mapping each host to its log names, trimmed to one host group's
 * hosts when a group node is given. The Search button copies the criteria from the controls into
 * fields, then starts a BackgroundWorker. Its DoWork calls Recurse, which filters hosts by
 * directory properties, computer type and name, and AddHostCfg, which matches each host's logs
 * against the chosen log names. Results and status return through ReportProgress to
 * ProgressChanged on the UI thread, and btnOK_Click fills SelectedRepLogs and sets the
 * DialogResult.
 */
using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.DirectoryServices;
using ServerManager.Lib.DirectoryServices.Filters;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.TreeNodes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ServerManager.Lib.LogRepository
{
    public partial class SearchTextLogCriteriaForm : Form
    {
        #region Constants

        /// <summary>
        /// CANCELED_MSG is used twice: Recurse throws it to stop the walk, and RunWorkerCompleted
        /// shows it as the final status.
        /// </summary>
        private const string
            CANCELED_MSG = "Scan canceled.",
            COMPUTER = "computer",
            NO_RESULTS_MSG = @"No computers or logs match your search criteria.";

        #endregion

        #region Fields

        /// <summary>
        /// The search criteria are copied here from the controls in btnSearch_Click, so the worker
        /// thread reads these fields and not the controls.
        /// </summary>
        private string searchText;
        private bool useRegEx;
        private bool recursive;
        private DirectoryServiceFilterCfg filterCfg;
        private Dats dats;
        /// <summary>
        /// SV_TYPE_ALL means no computer type check in Recurse.
        /// </summary>
        private NetServerInfo.SV_101_TYPES netServerInfoType = NetServerInfo.SV_101_TYPES.SV_TYPE_ALL;
        /// <summary>
        /// This is the root that Recurse walks. SearchIn sets it to the group node when one is
        /// given, else to the repository node.
        /// </summary>
        private BaseTreeNode searchTN;
        private BackgroundWorker t;
        /// <summary>
        /// This is set when the user presses Stop. RunWorkerCompleted reads it to add the canceled
        /// status.
        /// </summary>
        private bool canceled;

        // selected
        private List<RepositoryTextLogId> selectedRepLogs = new List<RepositoryTextLogId>();

        // filtered
        private List<HostCfg> filteredHostCfgs = new List<HostCfg>();

        // log stuff
        private Regex regExLogsFilter;
        /// <summary>
        /// The table of contents maps host name keys to lists of log names. AddHostCfg looks keys
        /// up by the upper-cased host name, and SearchIn may remove hosts outside the chosen group.
        /// </summary>
        private Dictionary<string, List<string>> toc;
        private DataProviderCfg dpCfg;
        /// <summary>
        /// This is raised while cbxLogs_SelectedIndexChanged clears the combo text, so that a
        /// re-entrant call adds nothing.
        /// </summary>
        private bool ignoreNext_cbxLogs_SelectedIndexChanged;

        #endregion

        #region Public Interface

        public SearchTextLogCriteriaForm(Dats dats)
        {
            this.dats = dats;
            InitializeComponent();

            // Result rows use this image list, and MyListItem picks its image by index from it.
            lstResults.SmallImageList = MainFormHelper.IMainForm.TreeViewImageList;

            // Populate and initialize the combo box.
            cbxFilters.Initialize(dats);

            // Only Active Directory filters are offered, which matches the cast to
            // DirectoryServiceFilterCfg in btnSearch_Click.
            cbxFilters.FilterTypes = new FilterTypes[1] { FilterTypes.ActiveDirectory };

            // Index 0 is "Any", which btnSearch_Click maps to SV_TYPE_ALL.
            cbxType.SelectedIndex = 0;

            // Thread stuff.
            t = new BackgroundWorker();
            t.DoWork += new DoWorkEventHandler(DoWork);
            t.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
            t.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
            // CancelAsync needs cancellation support, and ReportProgress needs progress reporting.
            // Both are used by the Stop button and by every status or result sent from the worker.
            t.WorkerSupportsCancellation = true;
            t.WorkerReportsProgress = true;
        }

        /// <summary>
        /// This returns the live list. btnOK_Click refills it from the result rows, and a running
        /// search also fills it from the worker.
        /// </summary>
        public List<RepositoryTextLogId> SelectedRepLogs
        {
            get { return selectedRepLogs; }
        }

        public void SearchIn(LogRepositoryTreeNode lrTN, HostGroupTreeNode groupTN)
        {
            // A group node narrows the walk, but the repository config below always comes from the
            // repository node.
            searchTN = lrTN;
            if (groupTN != null)
            {
                searchTN = groupTN;
            }

            txtSearch.Text = searchTN.FullPath;

            dpCfg = lrTN.Cfg;

            try
            {
                Text = string.Format(@"Search for Consolidated Logs in '{0}'", dpCfg.Name);
                Status(Priority.Info, "Loading table of contents...");

                Cursor = Cursors.WaitCursor;
                Refresh();

                // This loads the host-to-logs index for this repository. AddHostCfg and the log
                // picker both depend on it.
                toc = dats.IpcClient.GetTextLogIndex(dpCfg);

                if (groupTN != null)
                {
                    HostGroupCfg hostGroupCfg = groupTN.HostGroupCfg;

                    List<string> notFromThisGroup = new List<string>();                    

                    // Keys to drop are collected first and removed in a second loop, because
                    // removing entries while enumerating a Dictionary throws. Hosts unknown to
                    // HostsDat are dropped as well as hosts outside the group's assigned host
                    // tree.
                    foreach (KeyValuePair<string, List<string>> pair in toc)
                    {
                        HostCfg hostCfg = dats.HostsDat.GetItem(pair.Key);
                        if (hostCfg == null)
                        {
                            notFromThisGroup.Add(pair.Key);
                        }
                        else if (!hostGroupCfg.GetAssignedHostTree().Contains(hostCfg))
                        {
                            notFromThisGroup.Add(pair.Key);
                        }
                    }

                    foreach (string nftg in notFromThisGroup)
                    {
                        toc.Remove(nftg);
                    }
                }

                // This sums log entries across the remaining hosts. For example, two hosts with 3
                // and 2 logs give "5 logs across 2 computers".
                int totalLogs = 0;
                foreach (KeyValuePair<string, List<string>> pair in toc)
                {
                    totalLogs += pair.Value.Count;
                }

                Status(Priority.Info, string.Format("Discovered '{0}' logs across '{1}' computers.", totalLogs, toc.Keys.Count));

                // Select distinct logs.
                var distinctLogs = toc.SelectMany(i => i.Value, (i, l) => l).Distinct();

                cbxLogs.Items.Clear();
                cbxLogs.Items.AddRange(distinctLogs.ToArray());
            }
            catch (Exception exc)
            {
                // Any load failure is shown, and the cursor is still reset afterwards because the
                // reset sits after the catch.
                CBMessageBox.Show(exc);
            }
            Cursor = Cursors.Default;
        }

        #endregion

        #region Private Interface

        // Form control events

        private void btnClear_Click(object sender, EventArgs e)
        {
            // This resets the criteria controls and the chosen log list, but leaves the result
            // rows and SelectedRepLogs as they are.
            try
            {
                txt.Text = string.Empty;
                cbxFilters.Initialize(dats);
                cbxFilters.Value = null;
                cbxType.SelectedIndex = 0;
                lstTextLogs.Items.Clear();
                btnRemoveLog.Enabled = false;
                btnClearLogs.Enabled = false;
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        private void btnAddLog_Click(object sender, EventArgs e)
        {
            // This reuses the combo handler, which adds the combo's current text to the chosen log
            // list.
            cbxLogs_SelectedIndexChanged(sender, e);
        }

        private void btnRemoveLog_Click(object sender, EventArgs e)
        {
            try
            {
                // This holds the index of the first selected item enumerated. After removal, the
                // item now at that position is selected, clamped to the last item.
                int minIndex = -1;

                // Items are copied out before removing, because removal changes SelectedItems
                // while it is being enumerated. Example: with a, b, c, d and b and d selected,
                // minIndex is 1, a and c remain, and index min(1, 1) selects c.
                List<object> doomed = new List<object>();
                foreach (object obj in lstTextLogs.SelectedItems)
                {
                    if (minIndex == -1)
                    {
                        minIndex = lstTextLogs.Items.IndexOf(obj);
                    }
                    doomed.Add(obj);
                }

                foreach (object obj in doomed)
                {
                    lstTextLogs.Items.Remove(obj);
                }

                if (lstTextLogs.Items.Count > 0)
                {
                    lstTextLogs.SelectedIndex = Math.Min(minIndex, lstTextLogs.Items.Count - 1);
                }

                btnRemoveLog.Enabled = lstTextLogs.SelectedItem != null;

                if (lstTextLogs.Items.Count == 0)
                {
                    btnClearLogs.Enabled = false;
                }
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        private void btnClearLogs_Click(object sender, EventArgs e)
        {
            try
            {
                lstTextLogs.Items.Clear();
                btnRemoveLog.Enabled = false;
                btnClearLogs.Enabled = false;
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        private void cbxLogs_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter adds whatever was typed, so names that are not in the drop-down can be used as
            // log selectors too.
            if (e.KeyChar == '\r')
            {
                cbxLogs_SelectedIndexChanged(sender, e);
            }
        }

        private void cbxLogs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Setting Text to null below can raise this event again. The flag makes that nested
            // call return at once.
            if (ignoreNext_cbxLogs_SelectedIndexChanged)
            {
                return;
            }

            try
            {
                string searchItem = cbxLogs.Text;

                // A name already in the list is not added twice, but the combo is still cleared.
                if (!lstTextLogs.Items.Contains(searchItem))
                {
                    lstTextLogs.Items.Add(cbxLogs.Text);
                    btnClearLogs.Enabled = true;
                }

                ignoreNext_cbxLogs_SelectedIndexChanged = true;
                cbxLogs.Text = null;
                ignoreNext_cbxLogs_SelectedIndexChanged = false;
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        private void cbxLogs_TextChanged(object sender, EventArgs e)
        {
            // The add button is enabled only while there is text to add.
            btnAddLog.Enabled = !string.IsNullOrEmpty(cbxLogs.Text);
        }

        private void lstTextLogs_SelectedValueChanged(object sender, EventArgs e)
        {
            btnRemoveLog.Enabled = lstTextLogs.SelectedItem != null;
        }

        private void btnClearResults_Click(object sender, EventArgs e)
        {
            try
            {
                // This clears the results only. The criteria stay so the search can be run again.
                filteredHostCfgs.Clear();
                selectedRepLogs.Clear();
                lstResults.Items.Clear();
                lstErrors.Items.Clear();
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // The same button starts the search or stops it, depending on whether the worker
                // is busy.
                if (!t.IsBusy)
                {
                    btnSearch.Text = "Stop";
                    canceled = false;

                    searchText = txt.Text;
                    useRegEx = chkRegEx.Checked;
                    recursive = chkRecursive.Checked;

                    FilterCfg filterCfg = cbxFilters.Value;
                    // A null filter means Recurse skips the directory property check.
                    this.filterCfg = filterCfg != null ? (DirectoryServiceFilterCfg)filterCfg.BaseCfg : null;

                    List<string> logSelectors = new List<string>();
                    foreach (string logStr in lstTextLogs.Items)
                    {
                        logSelectors.Add(logStr);
                    }

                    if (logSelectors.Count > 0)
                    {
                        // This builds one regex from all chosen log names. AddHostCfg keeps only
                        // logs that it matches, and a null regex keeps every log.
                        regExLogsFilter = CBFile.CreateRegEx(logSelectors);
                    }
                    else
                    {
                        regExLogsFilter = null;
                    }

                    // The combo text is mapped to the type flag that Recurse checks. "Any" and any
                    // other text fall through to SV_TYPE_ALL.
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
                        netServerInfoType = NetServerInfo.SV_101_TYPES.SV_TYPE_ALL;
                    }

                    // The results are cleared before the run, because AddHostCfg skips hosts
                    // already in filteredHostCfgs.
                    filteredHostCfgs.Clear();
                    selectedRepLogs.Clear();
                    lstResults.Items.Clear();
                    lstErrors.Items.Clear();

                    t.RunWorkerAsync();
                }
                else
                {
                    // CancelAsync only sets CancellationPending, and Recurse checks it before each
                    // child node. The worker then ends and RunWorkerCompleted restores the button
                    // text.
                    t.CancelAsync();
                    canceled = true;
                }
            }
            catch (Exception exc)
            {
                // If the start fails, the button text is restored here, because RunWorkerCompleted
                // will not run.
                btnSearch.Text = "&Search";
                CBMessageBox.Show(exc);
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (object obj in lstResults.SelectedItems)
                {
                    ((MyListItem)obj).Remove();
                }

                lstResults.Focus();

                // The count is taken after removal, so it shows what is still selected.
                Status(Priority.Info, string.Format("{0} items selected.", lstResults.SelectedItems.Count));
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (lstResults.Items.Count == 0)
                {
                    // Throwing routes the message to the message box in the catch below, and the
                    // dialog stays open.
                    throw new Exception(NO_RESULTS_MSG);
                }

                selectedRepLogs.Clear();

                // Two or more selected rows limit the result to those rows. With zero or one
                // selected, every row is taken; for example, 1 selected of 5 rows returns all 5.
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

                // Setting DialogResult closes the dialog, with Cancel when no logs were collected.
                DialogResult = selectedRepLogs.Count == 0 ? DialogResult.Cancel : DialogResult.OK;
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        private void lstResults_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnRemove.Enabled = lstResults.SelectedItems.Count > 0;
            Status(Priority.Info, string.Format("{0} items selected.", lstResults.SelectedItems.Count));
        }

        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CBHelpNavigator.Show(113);
        }

        // Thread stuff

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                AsyncStatus(Priority.Info, "Applying filters...");

                Recurse(searchTN);
            }
            catch (Exception exc)
            {
                // Failures are sent through the progress event so that ProgressChanged can show
                // them on the UI thread.
                t.ReportProgress(-1, exc);
            }
        }

        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // UserState is dispatched by type. A LogMessage updates the status, a log id adds
                // a result row, and an Exception is rethrown to reach the message box.
                LogMessage msg = e.UserState as LogMessage;
                if (msg != null)
                {
                    Status(msg.Priority, msg.Message);
                    return;
                }

                RepositoryTextLogId repLog = e.UserState as RepositoryTextLogId;
                if (repLog != null)
                {
                    lstResults.Items.Add(new MyListItem(repLog));
                    return;
                }

                Exception ex = e.UserState as Exception;
                if (ex != null)
                {
                    throw ex;
                }
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // A canceled scan still reports the count of logs collected before the stop.
                if (canceled)
                {
                    Status(Priority.Alert, CANCELED_MSG);
                }

                // The count comes from selectedRepLogs, which AddHostCfg filled on the worker
                // thread.
                switch (selectedRepLogs.Count)
                {
                    case 0:
                        Status(Priority.Alert, string.Format("Scan complete.  {0}", NO_RESULTS_MSG));
                        break;
                    case 1:
                        Status(Priority.Info, "Scan complete.  1 log matches your filter criteria.");
                        break;
                    default:
                        Status(Priority.Info, string.Format("Scan complete.  {0} logs match your filter criteria.", selectedRepLogs.Count));
                        break;
                }

                btnSearch.Text = "&Search";
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        // Helpers

        private void Recurse(BaseTreeNode baseTN)
        {
            try
            {
                // This walks the child nodes of one level. Host nodes are tested and the other
                // nodes are containers, descended into only when recursive is set.
                AsyncStatus(Priority.Info, string.Format("Scanning '{0}'...", baseTN.Text));

                foreach (BaseTreeNode tn in baseTN.Nodes)
                {
                    // A cancel is thrown and caught by this level's own catch, which logs it and
                    // ends this loop. Each parent level then sees the same flag on its next child
                    // and stops in the same way.
                    if (t.CancellationPending)
                    {
                        throw new Exception(CANCELED_MSG);
                    }

                    HostTreeNode hostTN = tn as HostTreeNode;
                    if (hostTN != null)
                    {
                        HostCfg hostCfg = hostTN.Cfg;

                        AsyncStatus(Priority.Info, string.Format("Scanning '{0}'...", hostCfg.LongDisplay));

                        if (filterCfg != null)
                        {
                            // A host with no directory entry, or one the filter rejects, is
                            // excluded.
                            var hostEntry = DirectoryServicesHelper.GetHostEntry(hostCfg.Dats, hostCfg.Host, null);
                            if (hostEntry == null || !this.filterCfg.IsMatch(hostEntry))
                            {
                                continue;
                            }
                        }

                        if (netServerInfoType != NetServerInfo.SV_101_TYPES.SV_TYPE_ALL)
                        {
                            NetServerInfo.SV_101_TYPES serverType = NetServerInfo.GetType(hostCfg.Host);
                            // A failed lookup gives 0. Because the search type is not SV_TYPE_ALL
                            // here, the bit test below then always excludes the host.
                            if (serverType == 0)
                            {
                                AsyncStatus(Priority.Notice, string.Format("{0} - Unable to retrieve computer type", hostCfg.Host));
                            }

                            // For this search to be a match, the computer's type
                            // must have all the bits of the search type.
                            if (netServerInfoType != (netServerInfoType & serverType))
                            {
                                continue;
                            }
                        }

                        // An empty search text accepts every host name.
                        if (!string.IsNullOrEmpty(searchText))
                        {
                            if (useRegEx)
                            {
                                // The text is used as a case-insensitive regex, which can match
                                // anywhere in the host name.
                                if (!Regex.IsMatch(hostCfg.Host, searchText, RegexOptions.IgnoreCase))
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                // The plain text test is a case-insensitive substring match; for
                                // example, "web" matches "PRODWEB01".
                                if (!hostCfg.Host.ToUpper().Contains(searchText.ToUpper()))
                                {
                                    continue;
                                }
                            }
                        }

                        AddHostCfg(hostCfg);

                        // A host node is a leaf, so its children are never descended into.
                        continue;
                    }

                    // Any node that is not a host is treated as a container and descended into
                    // when sub-folders are searched.
                    if (recursive)
                        Recurse(tn);
                }
            }
            catch (Exception exc)
            {
                AsyncStatus(Priority.Error, string.Format("{0} - {1}", baseTN.Text, exc.Message));
            }
        }

        private void AddHostCfg(HostCfg hostCfg)
        {
            string host = hostCfg.Host.ToUpper();
            // Hosts that have no entry in the table of contents, or that were removed for not
            // being in the group, give no logs.
            if (!toc.ContainsKey(host))
            {
                return; 
            }

            // A host reached twice during the walk adds its logs only once.
            if (filteredHostCfgs.Contains(hostCfg))
            {
                return;
            }

            filteredHostCfgs.Add(hostCfg);

            List<string> logFiles = toc[host];
            if (regExLogsFilter == null)
            {
                // add all logs
                foreach (string logFile in logFiles)
                {
                    RepositoryTextLogId repLog = new RepositoryTextLogId(dpCfg, hostCfg.Host, logFile);
                    selectedRepLogs.Add(repLog);
                    // Each log is kept in selectedRepLogs and also sent to ProgressChanged, which
                    // adds its row on the UI thread.
                    t.ReportProgress(0, repLog);
                }
            }
            else
            {
                foreach (string logFile in logFiles)
                {
                    Match match = regExLogsFilter.Match(logFile);
                    if (match.Success)
                    {
                        RepositoryTextLogId repLog = new RepositoryTextLogId(dpCfg, hostCfg.Host, logFile);
                        selectedRepLogs.Add(repLog);
                        t.ReportProgress(0, repLog);
                    }
                }
            }
        }

        /// <summary>
        /// Status updates from the worker thread go through ReportProgress, so that ProgressChanged
        /// applies them on the UI thread.
        /// </summary>
        private void AsyncStatus(Priority pri, string msg)
        {
            t.ReportProgress(0, new LogMessage(pri, msg));
        }

        private void Status(Priority pri, string msg)
        {
            lblStatus.Text = msg;

            // Every message goes to the status label. Only priorities whose byte value is below 6
            // are also added to the error list.
            if ((byte)pri < 6)
            {
                lstErrors.AppendStatus(pri, msg);
            }
        }

        /// <summary>
        /// This result row keeps the repository log id, which btnOK_Click reads back into
        /// SelectedRepLogs.
        /// </summary>
        private class MyListItem : ListViewItem
        {
            #region Fields

            public RepositoryTextLogId Value;

            #endregion

            #region Public Interface

            public MyListItem(RepositoryTextLogId repLog)
            {
                Value = repLog;

                // The row shows the log's full name, and its image is taken from the tree view
                // image list set in the constructor.
                Text = repLog.FullName;

                ImageIndex = 97;
            }

            #endregion
        }

        #endregion
    }
}
