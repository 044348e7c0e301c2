/*
 * A modal picker that fills a checkbox tree with Active Directory containers and computers and
 * returns the chosen host names through Values. When the form is shown, the roots come from the
 * configured directory services, or from rootDSE's default naming context when none are
 * configured, and a lone root is loaded at once. Expanding, double-clicking or ticking a node
 * queries that entry's children on demand, and ticking loads the whole subtree. OK collects the
 * highlighted computer or, failing that, every ticked computer. Search passes the highlighted
 * container to a reused criteria form and takes its host list as the result.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Security.Principal;
using System.Windows.Forms;
using AD = System.DirectoryServices;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;
using ServerManager.Lib.TreeNodes;


namespace ServerManager.Lib.DirectoryServices {
    /// <overview>
    /// Browse Directory Services Form
    /// </overview>
    public partial class BrowseDirectoryServicesForm : CBForm {
        #region Fields
        private const string NO_RESULTS_MSG = "No computers match your search criteria.";
        /// <summary>
        /// Host names handed back to the caller; entries are added without duplicates, and a
        /// successful search replaces the whole list.
        /// </summary>
        private List<string> selectedHosts = new List<string>();
        /// <summary>
        /// Created once in the constructor and reused on every Search click, so whatever state it
        /// holds carries over between searches.
        /// </summary>
        private SearchCriteriaForm searchCriteriaForm;

        /// <summary>
        /// Shared configuration, passed on to the search form and to every computer node built
        /// while loading children.
        /// </summary>
        private Dats dats = null;
        #endregion

        #region Constructors, Deconstructors, etc
        public BrowseDirectoryServicesForm(Dats dats) {
            this.dats = dats;
            InitializeComponent();
            this.searchCriteriaForm = new SearchCriteriaForm(dats);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the field itself rather than a copy, so after a search it is the list object the
        /// criteria form produced.
        /// </summary>
        public List<string> Values {
            get {
                return this.selectedHosts;
            }
        }
        #endregion

        #region Methods - Event Handlers
        /// <summary>
        /// SetDefaultCursor sits after the try/catch so the cursor is restored whether population
        /// succeeds or the error is shown; with several roots nothing is loaded until the user
        /// expands one.
        /// </summary>
        private void BrowseDirectoryServicesComputersForm_Shown(object sender, EventArgs e) {
            try {
                this.SetWaitCursor();
                this.PopulateRootTreeNodes();
                if(this.tvw.Nodes.Count == 1) {
                    this.PopulateChildTreeNodes(this.tvw.Nodes[0], true, false);
                }
                if(this.tvw.Nodes.Count > 0) {
                    this.tvw.Nodes[0].EnsureVisible();
                }
            }
            catch(Exception err) {
                CBMessageBox.Show(err);
            }
            this.SetDefaultCursor();
        }

        /// <summary>
        /// The highlighted computer wins: checked nodes are scanned only when the highlighted node
        /// added nothing, so highlighting an unchecked computer makes any ticked ones be ignored.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e) {
            try {
                //
                // Add the selected node
                //
                if(this.tvw.SelectedNode != null && !this.tvw.SelectedNode.Checked) {
                    ComputerTreeNode ctn = this.tvw.SelectedNode as ComputerTreeNode;
                    if(ctn != null) {
                        if(!this.selectedHosts.Contains(ctn.Host)) {
                            this.selectedHosts.Add(ctn.Host);
                        }
                    }
                }

                //
                // Add the checked nodes
                //
                if(this.selectedHosts.Count == 0) {
                    // Walks the entire tree, not just the visible level, because ticked computers
                    // can sit under collapsed or unticked containers.
                    this.AddCheckedTreeNodesToList(this.tvw.Nodes);
                }

                //
                // Ensure one target has been specified
                //
                if(this.selectedHosts.Count == 0) {
                    // Thrown so the shared catch shows the message; DialogResult stays unset and
                    // the dialog remains open.
                    throw new Exception("Please select at least one computer.");
                }
                this.DialogResult = DialogResult.OK;
            }
            catch(Exception err) {
                CBMessageBox.Show(err);
            }
        }

        /// <summary>
        /// With nothing highlighted the first root is used as the search base; if there are no
        /// roots at all, a message is shown instead.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e) {
            try {
                if(this.tvw.SelectedNode == null) {
                    if (this.tvw.Nodes.Count == 0) {
                        throw new Exception("There are no nodes to scan.");
                    }
                    this.tvw.SelectedNode = this.tvw.Nodes[0];
                }

                if(this.tvw.SelectedNode is ComputerTreeNode) {
                    throw new Exception("Please highlight the OU to search.");
                }
                
                // Any highlighted node that is not a DirectoryEntryTreeNode makes this cast throw,
                // and the catch below shows that as a message.
                DirectoryEntry root = ((DirectoryEntryTreeNode)this.tvw.SelectedNode).DirectoryEntry;
                this.searchCriteriaForm.SearchIn = root;

                if(DialogResult.OK == this.searchCriteriaForm.ShowDialog(this)) {
                    // Replaces, rather than merges, any hosts gathered earlier in this dialog.
                    this.selectedHosts = this.searchCriteriaForm.SelectedHosts;
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch(Exception err) {
                CBMessageBox.Show(err);
            }
            finally {
                this.tvw.Focus();
                // Runs after every search attempt, successful, cancelled or failed; the designer
                // starts this flag as true.
                this.tvw.IgnoreAfterCheck = false;
            }
        }

        /// <summary>
        /// Children are re-queried on every expand, not only the first, so the tree picks up
        /// directory changes; on failure the node is collapsed again.
        /// </summary>
        private void tvw_AfterExpand(object sender, TreeViewEventArgs e) {
            try {
                this.SetWaitCursor();
                this.PopulateChildTreeNodes(e.Node, true, false);
            }
            catch(Exception err) {
                CBMessageBox.Show(err);
                e.Node.Collapse();
            }
            this.SetDefaultCursor();
        }

        private void tvw_AfterCheck(object sender, TreeViewEventArgs e) {
            try {
                this.SetWaitCursor();
                // Ticking a node loads its whole subtree, which may take many directory queries,
                // hence the wait cursor. Unticking clears the children, and each child's own
                // AfterCheck clears the levels below it.
                if(e.Node.Checked) {
                    this.PopulateAllChildTreeNodes(e.Node);
                }
                else {
                    foreach(TreeNode tnChild in e.Node.Nodes) {
                        tnChild.Checked = false;
                    }
                }
            }
            catch(Exception err) {
                CBMessageBox.Show(err);
                // Collapses the node whose subtree failed to load, leaving whatever children were
                // already merged in place.
                e.Node.Collapse();
            }
            this.SetDefaultCursor();
        }
        
        /// <summary>
        /// Double-clicking a computer selects it and closes the dialog; on a container it loads
        /// that container's children. A null selection falls through harmlessly because the
        /// populate method's type test is false for null.
        /// </summary>
        private void tvw_OnMouseDoubleClicked(object sender, EventArgs e) {
            try {
                if(this.tvw.SelectedNode != null) {
                    ComputerTreeNode ctn = this.tvw.SelectedNode as ComputerTreeNode;
                    if(ctn != null) {
                        if(!this.selectedHosts.Contains(ctn.Host)) {
                            this.selectedHosts.Add(ctn.Host);
                        }
                        this.DialogResult = DialogResult.OK;
                        return;
                    }
                }
                this.SetWaitCursor();
                this.PopulateChildTreeNodes(this.tvw.SelectedNode, true, false);
            }
            catch(Exception err) {
                CBMessageBox.Show(err);
            }
            this.SetDefaultCursor();
        }

        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent) {
            CBHelpNavigator.Show(31);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Depth-first and it recurses into every node, ticked or not. Keys are the upper-cased
        /// node text, so "web01" and "WEB01" are stored once as "WEB01"; the OK path's highlighted
        /// node instead adds the node's Host value as it is.
        /// </summary>
        private void AddCheckedTreeNodesToList(TreeNodeCollection nodes) {
            foreach(TreeNode tn in nodes) {
                if(tn.Checked) {
                    ComputerTreeNode ctn = tn as ComputerTreeNode;
                    if(ctn != null) {
                        string key = tn.Text.ToUpper();
                        if(!this.selectedHosts.Contains(key)) {
                            this.selectedHosts.Add(key);
                        }
                    }
                }
                this.AddCheckedTreeNodesToList(tn.Nodes);
            }
        }
        #region Populate Tree Nodes
        private void PopulateRootTreeNodes() {
            //
            //	Retrieve directory service servers
            //
            List<DirectoryServiceCfg> directoryServices = this.dats.DirectoryServicesDat.Items;

            try {
                if (directoryServices.Count == 0) {
                    // Binds to the current user's domain. A connection failure here is rewrapped
                    // with a friendlier prefix.
                    DirectoryEntry de = new DirectoryEntry("LDAP://rootDSE");
                    DirectoryServiceCfg cfg = new DirectoryServiceCfg((string)de.Properties["defaultNamingContext"].Value);
                    // Inserted into the list returned by Items, so the loop below sees it.
                    directoryServices.Insert(0, cfg);
                }
            } catch(Exception e) {
                throw new Exception(String.Format("Unable to connect to Active Directory.  {0}", e.Message));
            }

            //
            // Add all the directory servers to the root (as a DirectoryServiceTreeNode)
            //
            foreach (DirectoryServiceCfg cfg in directoryServices) {
                DirectoryEntry de;
                if(cfg.Authenticate) {
                    string user = DirectoryServiceCfg.FormatUserName(cfg.User, cfg.Domain);
                    // Credentials are combined by FormatUserName. DirectoryEntry binds lazily, so
                    // bad credentials or an unreachable server surface only when the node's
                    // children are first read.
                    de = new DirectoryEntry(cfg.ConnectionString, user, cfg.Pswd);
                }
                else {
                    de = new DirectoryEntry(cfg.ConnectionString);
                }
                this.tvw.Nodes.Add(new DirectoryServiceTreeNode(cfg, de));
            }

            if(this.tvw.Nodes.Count > 0) {
                // Gives Search and the OK handler a starting node even before the user clicks
                // anything.
                this.tvw.SelectedNode = this.tvw.Nodes[0];
            }
        }

        /// <summary>
        /// Merges the directory's current children into the node instead of rebuilding it, so
        /// existing child nodes keep their check and expand state. Only DirectoryEntryTreeNode
        /// instances are loaded; any other node type is left untouched.
        /// </summary>
        private void PopulateChildTreeNodes(TreeNode tn, bool expand, bool checkHosts) {
            if(tn is DirectoryEntryTreeNode) {
                // Keyed by display text; Dictionary.Add throws ArgumentException if two children
                // yield the same text, which aborts this load and reaches the caller's catch.
                Dictionary<string, TreeNode> tnNew = new Dictionary<string, TreeNode>();
                DirectoryEntryTreeNode deNode = (DirectoryEntryTreeNode)tn;

                //Add all new TreeNodes to the tnNew directory
                foreach(DirectoryEntry entry in deNode.DirectoryEntry.Children) {
                    switch(entry.SchemaClassName) {
                        case "organizationalUnit":
                            OUEntryTreeNode ou = new OUEntryTreeNode(deNode.DirectoryServiceCfg, entry);
                            tnNew.Add(ou.Text, ou);
                            break;
                        case "computer":
                            ComputerTreeNode ctn = new ComputerTreeNode(this.dats, entry);
                            tnNew.Add(ctn.Text, ctn);
                            break;
                        // User objects are never shown; any class other than these three becomes
                        // an unknown-entry node.
                        case "user":
                            break;
                        default:
                            UnknownEntryTreeNode unknown = new UnknownEntryTreeNode(deNode.DirectoryServiceCfg, entry);
                            tnNew.Add(unknown.Text, unknown);
                            break;
                    }
                }

                //
                // Remove the [EmptyTreeNode] if it exists
                //
                if(tn.Nodes.Count > 0) {
                    // The placeholder is only looked for at index 0.
                    EmptyTreeNode emptyTN = tn.Nodes[0] as EmptyTreeNode;
                    if(emptyTN != null) emptyTN.Remove();
                }

                //
                // Remove all the missing tree nodes
                //
                List<TreeNode> nodesToRemove = new List<TreeNode>();
                // Case-insensitive match on text. For example, existing {A, B} and fresh {a, C}: B
                // is removed, A is kept because it matches a, and C is added below. Removals are
                // collected first so tn.Nodes is not changed while it is being enumerated.
                foreach (TreeNode childNode in tn.Nodes) {
                    bool found = false;
                    foreach (string key in tnNew.Keys) {
                        if (String.Compare(key, childNode.Text, true) == 0) {
                            found = true;
                            break;
                        }
                    }
                    if (!found) {
                        nodesToRemove.Add(childNode);
                    }
                }
                foreach (TreeNode childNode in nodesToRemove) {
                    childNode.Remove();
                }

                //
                // Add all the new tree nodes
                //
                List<TreeNode> nodesToAdd = new List<TreeNode>();
                foreach (TreeNode newChildNode in tnNew.Values) {
                    bool found = false;
                    foreach (TreeNode childNode in tn.Nodes) {
                        if (String.Compare(newChildNode.Text, childNode.Text, true) == 0) {
                            found = true;
                            break;
                        }
                    }
                    if (!found) {
                        nodesToAdd.Add(newChildNode);
                    }
                }

                // New nodes are appended after the kept ones in a single call.
                tn.Nodes.AddRange(nodesToAdd.ToArray());

                //
                //  Expand the new tree nodes
                //
                if(expand) {
                    tn.Expand();
                }

                // Only direct computer children are ticked; containers under this node stay
                // unticked even though PopulateAllChildTreeNodes still loads them. Setting Checked
                // raises AfterCheck for each computer.
                if(checkHosts) {
                    foreach(TreeNode childTN in tn.Nodes) {
                        if(childTN is ComputerTreeNode) {
                            childTN.Checked = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Loads the whole subtree without expanding it, one directory query per container. The
        /// recursion reaches each node as the parent's Nodes is enumerated after that parent has
        /// been populated.
        /// </summary>
        private void PopulateAllChildTreeNodes(TreeNode tn) {
            this.PopulateChildTreeNodes(tn, false, true);
            foreach(TreeNode tnChild in tn.Nodes) {
                this.PopulateAllChildTreeNodes(tnChild);
            }
        }
        #endregion
        #endregion
    }
}
