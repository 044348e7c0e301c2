/*
 * Browses and edits a remote host's registry, with a tree of keys on the left and the selected
 * key's values on the right. Initialize must run before anything else: it stores the host
 * configuration and Dats, restores the left panel width, and builds a host node holding
 * HKEY_LOCAL_MACHINE and HKEY_USERS. ToolBarCommandClick routes each command first to the list
 * when it has focus, then to tree operations that change the registry through dats.IpcClient and
 * then update the tree and list. Find, FindNext and ShowSearchForm share searchFromKeyPath and the
 * reused criteria dialog. Search results come back as a RegistryTree that CreateTreeNodes merges
 * into the tree before selecting the matched key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Microsoft.Win32;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;

using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Properties;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Registry.Explorer
{
    public class ExplorerCtrl : CBCtrl
    {
        /// <summary>
        /// Set by Initialize; every remote registry call in this control goes through its
        /// IpcClient.
        /// </summary>
        private Dats dats;
        private HostCfg hostCfg;
        private BarManager barManager;
        /// <summary>
        /// Root of the tree. Expand(root, ...) relies on its first child being HKEY_LOCAL_MACHINE
        /// and its second being HKEY_USERS.
        /// </summary>
        private RegistryHostTreeNode htn;
        /// <summary>
        /// Created once in the constructor and kept, so the criteria entered in Find are still
        /// there for FindNext and ShowSearchForm.
        /// </summary>
        private SearchCriteriaForm searchRegistryForm;
        /// <summary>
        /// True only while CreateTreeNodes expands a node itself, so that tvw_AfterExpand does not
        /// run CBExpand on a node whose children are being built from a search result.
        /// </summary>
        private bool ignoreNext_tvw_AfterExpand = false;
        /// <summary>
        /// Key where the next search starts. An empty value makes FindNext fall back to Find, and
        /// ShowSearchForm moves it to each key it finds.
        /// </summary>
        private string searchFromKeyPath;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlLeft;
        private CBTreeView tvw;
        private System.Windows.Forms.Label lblObjectExplorer;
        private System.Windows.Forms.Splitter splitter;
        private System.Windows.Forms.Panel pnlDetail;
        private ExplorerListViewCtrl lst;
        private System.Windows.Forms.Panel pnlDetailHdr;
        private System.Windows.Forms.Label lblSelectedPath;
        private System.Windows.Forms.Button btnUpOneLevel;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ExplorerCtrl()
        {
            InitializeComponent();
            // Reused for the lifetime of the control, so criteria persist between searches.
            searchRegistryForm = new SearchCriteriaForm();
        }

        /// <summary>
        /// Initializes the control.
        /// </summary>
        public void Initialize(HostCfg hostCfg)
        {
            // Set variables.
            this.dats = hostCfg.Dats;
            this.hostCfg = hostCfg;
            // Kept so tvw_MouseUp can show the tree popup menu.
            this.barManager = MainFormHelper.IMainForm.BarManager;

            // Load settings.
            Dictionary<string, string> settings = LoadSettings("LeftPanel");
            // LoadSettings may return null when nothing was saved, and a missing "Width" keeps the
            // designer width of 216.
            if (settings != null)
            {
                if (settings.ContainsKey("Width"))
                    pnlLeft.Width = Convert.ToInt32(settings["Width"]);
            }

            // Initialize child controls.
            lst.Initialize(hostCfg, tvw);

            // Add nodes to TreeView.
            tvw.ImageList = MainFormHelper.IMainForm.TreeViewImageList;
            // Child order matters: Expand(root, ...) reads Nodes[0] as HKEY_LOCAL_MACHINE and
            // Nodes[1] as HKEY_USERS, so inserting another root before them would send results to
            // the wrong node.
            htn = new RegistryHostTreeNode(hostCfg);
            tvw.Nodes.Add(htn);
            htn.Nodes.Add(new RegistryTreeNode(dats, hostCfg, RegistryRootKeys.HKEY_LOCAL_MACHINE, true));
            htn.Nodes.Add(new RegistryTreeNode(dats, hostCfg, RegistryRootKeys.HKEY_USERS, true));
            htn.Expand();
        }

        /// <summary>
        /// Saves user settings.
        /// </summary>
        public void SaveSettings()
        {
            // Left panel settings.
            Dictionary<string, string> settings = new Dictionary<string, string>();
            // Uses the same "LeftPanel"/"Width" names that Initialize reads back.
            settings.Add("Width", pnlLeft.Width.ToString());
            SaveSettings("LeftPanel", settings);

            // Child controls.
            lst.SaveSettings();
        }

        /// <summary>
        /// Method that handles BarManager's CommandClick events.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool ToolBarCommandClick(Object sender, BarCommandLinkEventArgs e)
        {
            try
            {
                // The finally block restores the cursor on every path, including early returns and
                // exceptions.
                SetWaitCursor();

                // Handle list operations.
                if (CBControl.IsFocused(lst) &&
                    lst.ToolBarCommandClick(sender, e))
                {
                    return true;
                }

                // Handle tree operations.
                switch (e.Command.FullName)
                {
                    // Each recognized command returns true so the caller stops routing it; any
                    // other command falls out of the switch and returns false.
                    case "Registry.NewKey":
                        CreateKey();
                        return true;
                    case "Registry.NewStringValue":
                        CreateStringValue(RegistryValueKind.String);
                        return true;
                    case "Registry.NewExpandableStringValue":
                        CreateStringValue(RegistryValueKind.ExpandString);
                        return true;
                    case "Registry.NewDWORDValue":
                        CreateUIntValue(RegistryValueKind.DWord);
                        return true;
                    case "Registry.NewQWORDValue":
                        CreateUIntValue(RegistryValueKind.QWord);
                        return true;
                    case "Registry.NewBinaryValue":
                        CreateBinaryValue();
                        return true;
                    case "Registry.NewMulti-StringValue":
                        CreateMultiStringValue();
                        return true;
                    case "Edit.Delete":
                        Delete();
                        return true;
                    case "Edit.Copy":
                        Copy();
                        return true;
                    case "View.Refresh":
                        RefreshView();
                        return true;
                    case "Edit.Find":
                        Find();
                        return true;
                    case "Edit.FindNext":
                        FindNext();
                        return true;
                    case "Edit.Rename":
                        Rename();
                        return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                // Errors, including the "select a key" exceptions thrown by the Create methods,
                // are shown to the user, and the method then returns false.
                CBMessageBox.Show(ex);
            }
            finally
            {
                SetDefaultCursor();
            }

            return false;
        }

        /// <summary>
        /// Gets the selected key in this control.
        /// </summary>
        /// <returns></returns>
        public String GetSelectedKey()
        {
            // Returns null when nothing is selected or when the host node is selected, because the
            // host node is not a RegistryTreeNode.
            RegistryTreeNode rtn = tvw.SelectedNode as RegistryTreeNode;
            if (rtn != null)
                return rtn.KeyPath;

            return null;
        }

        /// <summary>
        /// Expands the TreeView down to the specified key path.
        /// </summary>
        /// <param name="keyPath"></param>
        public void Expand(String keyPath)
        {
            String k;
            // Only the root kind is used here, to choose the top-level node; the full keyPath is
            // passed on as the key to select.
            RegistryRootKeys root = RegistryHelper.Parse(keyPath, out k);
            // Fetches from the remote host the key hierarchy leading to keyPath, which
            // CreateTreeNodes then merges into the existing nodes.
            RegistryTree tree = dats.IpcClient.GetRegistryTree(hostCfg, keyPath);
            Expand(root, tree, keyPath);
        }

        private void tvw_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                SetWaitCursor();

                // Shows the selected key's path, or an empty label for the host node.
                lblSelectedPath.Text = GetFullPath(tvw.SelectedNode);
                BaseTreeNode btn = e.Node as BaseTreeNode;
                if (btn != null)
                {
                    // This inner try lets the list still refresh when expanding or refreshing the
                    // node fails.
                    try
                    {
                        // A first selection loads the node's children. Selecting an already
                        // expanded node reloads them instead, so reselecting a key picks up remote
                        // changes.
                        if (!btn.Expanded)
                            btn.CBExpand();
                        else
                            btn.RefreshChildren();
                    }
                    catch (Exception ex)
                    {
                        CBMessageBox.Show(ex);
                    }
                }

                // The list then shows the values of the newly selected node.
                lst.RefreshView();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            SetDefaultCursor();
        }

        private void tvw_AfterExpand(object sender, TreeViewEventArgs e)
        {
            // Skips the load while CreateTreeNodes is expanding nodes from a search result.
            if (ignoreNext_tvw_AfterExpand)
                return;

            try
            {
                SetWaitCursor();

                BaseTreeNode btn = e.Node as BaseTreeNode;
                if (btn != null)
                    btn.CBExpand();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            SetDefaultCursor();
        }

        private void tvw_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // Only right clicks open the popup, which is placed at the current screen mouse
                // position.
                if (e.Button == MouseButtons.Right)
                    barManager.PopupMenus["Registry Tree Popup"].Show(this, Control.MousePosition, false);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnUpOneLevel_Click(object sender, EventArgs e)
        {
            try
            {
                // Selecting the parent fires tvw_AfterSelect, which refreshes the path label and
                // list. The host node has no parent, so the button does nothing there.
                if (tvw.SelectedNode != null && tvw.SelectedNode.Parent != null)
                    tvw.SelectedNode = tvw.SelectedNode.Parent;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void ExplorerCtrl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CBHelpNavigator.Show(HelpTopics.REGISTRY_EXPLORER);
        }

        private void Copy()
        {
            // Copies the key path shown in lblSelectedPath.
            if (tvw.SelectedNode != null)
                System.Windows.Forms.Clipboard.SetText(GetFullPath(tvw.SelectedNode));
        }

        private void CreateKey()
        {
            // The exception text reaches the user through ToolBarCommandClick's catch block. The
            // host node is not a RegistryTreeNode, so selecting it returns without a message.
            if (tvw.SelectedNode == null)
                throw new Exception(Resources.STR_REGISTRY_SELECT_KEY);

            RegistryTreeNode keyTreeNode = tvw.SelectedNode as RegistryTreeNode;
            if (keyTreeNode == null)
                return;
            
            CreateKeyForm form = new CreateKeyForm();
            // Cancelling the dialog leaves the registry and the tree untouched.
            if (DialogResult.OK == form.ShowDialog())
            {
                SetWaitCursor();

                // Create new registry key.
                String newKeyPath = String.Format(@"{0}\{1}", keyTreeNode.KeyPath, form.Value);
                // The remote key is created before the tree node, so a failed remote call leaves
                // the tree unchanged.
                dats.IpcClient.CreateRegistryKey(hostCfg, newKeyPath);

                // Create new TreeNode
                RegistryTreeNode rtn = new RegistryTreeNode(dats, hostCfg, form.Value, false);
                // Adding and expanding the node before selecting it keeps the new node visible;
                // the selection then fires tvw_AfterSelect.
                keyTreeNode.Nodes.Add(rtn);
                keyTreeNode.Expand();
                tvw.SelectedNode = rtn;
            }
        }

        /// <summary>
        /// dataType is String or ExpandString. The dialog starts with a value named "New Value" of
        /// that kind.
        /// </summary>
        private void CreateStringValue(RegistryValueKind dataType)
        {
            if (tvw.SelectedNode == null)
                throw new Exception(Resources.STR_REGISTRY_SELECT_KEY);

            RegistryTreeNode rtn = tvw.SelectedNode as RegistryTreeNode;
            if (rtn == null)
                return;

            SetStringValueForm form = new SetStringValueForm(new RegistryAttributeValue(new RegistryAttribute("New Value", dataType)), true);
            if (DialogResult.OK == form.ShowDialog())
            {
                SetWaitCursor();

                // Set new registry value.
                dats.IpcClient.SetRegistryValue(hostCfg, rtn.KeyPath, form.Value);
                // The value is recorded on the tree node and the item it returns is shown in the
                // list, so no full refresh is needed.
                lst.AddItem(rtn.AddItem(form.Value), true);
            }
        }

        /// <summary>
        /// Same flow as CreateStringValue, for DWord or QWord values.
        /// </summary>
        private void CreateUIntValue(RegistryValueKind dataType)
        {
            if (tvw.SelectedNode == null)
                throw new Exception(Resources.STR_REGISTRY_SELECT_KEY);

            RegistryTreeNode rtn = tvw.SelectedNode as RegistryTreeNode;
            if (rtn == null)
                return;

            SetUIntValueForm form = new SetUIntValueForm(new RegistryAttributeValue(new RegistryAttribute("New Value", dataType)), true);
            if (DialogResult.OK == form.ShowDialog())
            {
                SetWaitCursor();

                // Set new registry value.
                dats.IpcClient.SetRegistryValue(hostCfg, rtn.KeyPath, form.Value);
                lst.AddItem(rtn.AddItem(form.Value), true);
            }
        }

        /// <summary>
        /// Same flow as CreateStringValue, fixed to the Binary kind.
        /// </summary>
        private void CreateBinaryValue()
        {
            if (tvw.SelectedNode == null)
                throw new Exception(Resources.STR_REGISTRY_SELECT_KEY);

            RegistryTreeNode rtn = tvw.SelectedNode as RegistryTreeNode;
            if (rtn == null)
                return;

            SetBinaryValueForm form = new SetBinaryValueForm(new RegistryAttributeValue(new RegistryAttribute("New Value", RegistryValueKind.Binary)), true);
            if (DialogResult.OK == form.ShowDialog())
            {
                SetWaitCursor();

                // Set new registry value.
                dats.IpcClient.SetRegistryValue(hostCfg, rtn.KeyPath, form.Value);
                lst.AddItem(rtn.AddItem(form.Value), true);
            }
        }

        /// <summary>
        /// Same flow as CreateStringValue, fixed to the MultiString kind.
        /// </summary>
        private void CreateMultiStringValue()
        {
            if (tvw.SelectedNode == null)
                throw new Exception(Resources.STR_REGISTRY_SELECT_KEY);

            RegistryTreeNode rtn = tvw.SelectedNode as RegistryTreeNode;
            if (rtn == null)
                return;

            SetMultiStringValueForm form = new SetMultiStringValueForm(new RegistryAttributeValue(new RegistryAttribute("New Value", RegistryValueKind.MultiString)), true);
            if (DialogResult.OK == form.ShowDialog())
            {
                SetWaitCursor();

                // Set new registry value.
                dats.IpcClient.SetRegistryValue(hostCfg, rtn.KeyPath, form.Value);
                lst.AddItem(rtn.AddItem(form.Value), true);
            }
        }

        /// <summary>
        /// Recursively merges parentKey's subkeys into parentTN. It reuses an existing child with
        /// the same text, otherwise adds a new node. Along the way it expands and selects the node
        /// whose KeyPath equals key.
        /// </summary>
        private void CreateTreeNodes(RegistryTreeNode parentTN, RegistryTree parentKey, String key)
        {
            for (int s = 0; s < parentKey.subKeys.Length; s++)
            {
                RegistryTree rt = parentKey.subKeys[s];

                RegistryTreeNode childTN = null;
                EmptyTreeNode ete = null;
                // The scan stops at the first EmptyTreeNode, which is then removed, so only nodes
                // before it can match. The text match here is case-sensitive, unlike the
                // case-insensitive KeyPath check below.
                foreach (TreeNode node in parentTN.Nodes)
                {
                    ete = node as EmptyTreeNode;
                    if (ete != null)
                        break;

                    RegistryTreeNode rtn = node as RegistryTreeNode;
                    if (rtn != null)
                    {
                        if (rtn.Text == rt.node)
                        {
                            childTN = rtn;
                            break;
                        }
                    }
                }

                if (ete != null)
                    ete.Remove();

                if (childTN == null)
                {
                    childTN = new RegistryTreeNode(dats, hostCfg, rt.node, true);
                    parentTN.Nodes.Add(childTN);
                }

                // Example: if key names the second level of a three-level result, the match
                // happens during the first recursion. The deeper subkey is still added under the
                // matched node.
                if (string.Equals(childTN.KeyPath, key, StringComparison.OrdinalIgnoreCase))
                {
                    // The flag brackets the expand so tvw_AfterExpand ignores it. Setting
                    // SelectedNode still fires tvw_AfterSelect, which refreshes the list for the
                    // found key.
                    ignoreNext_tvw_AfterExpand = true;
                    childTN.Expand();
                    tvw.SelectedNode = childTN;
                    ignoreNext_tvw_AfterExpand = false;
                }

                // Depth-first: the whole branch under this subkey is merged before the next
                // sibling subkey.
                CreateTreeNodes(childTN, rt, key);
            }
        }

        private void Delete()
        {
            try
            {
                // Only runs for the tree. List deletions are handled earlier by
                // lst.ToolBarCommandClick when the list has focus.
                if (tvw.Focused)
                {
                    RegistryTreeNode rtn = tvw.SelectedNode as RegistryTreeNode;
                    if (rtn != null)
                    {
                        if (DialogResult.Yes == CBMessageBox.AskQuestion(Resources.CONFIRM_DELETE_REGISTRY_KEY))
                        {
                            // The node is removed only after the remote delete returns. If the
                            // delete throws, the node stays and the error reaches
                            // ToolBarCommandClick.
                            dats.IpcClient.DeleteRegistryKey(hostCfg, rtn.KeyPath);
                            rtn.Remove();
                        }
                    }
                }
            }
            finally
            {
                SetDefaultCursor();
            }
        }

        private void Expand(RegistryRootKeys root, RegistryTree tree, String key)
        {
            // Any root other than these two is not handled, and the tree stays unchanged.
            switch (root)
            {
                case RegistryRootKeys.HKEY_LOCAL_MACHINE:
                    CreateTreeNodes((RegistryTreeNode)htn.Nodes[0], tree, key);
                    break;
                case RegistryRootKeys.HKEY_USERS:
                    CreateTreeNodes((RegistryTreeNode)htn.Nodes[1], tree, key);
                    break;
            }
        }

        private void Find()
        {
            // Reset on every Find, so a search starts from the selected key, or with an empty
            // start key when no registry key is selected.
            searchFromKeyPath = String.Empty;
            RegistryTreeNode rtn = tvw.SelectedNode as RegistryTreeNode;
            if (rtn != null)
                searchFromKeyPath = rtn.KeyPath;

            if (DialogResult.OK == searchRegistryForm.ShowDialog())
                ShowSearchForm();
        }

        private void FindNext()
        {
            // Get search criteria.
            RegistrySearchCriteria searchCriteria = searchRegistryForm.Value;

            // Find next within the current key.
            if (lst.SelectedItems.Count > 0)
            {
                // When values or data are searched, the rest of the current key's list is scanned
                // before moving on to another key.
                if (searchCriteria.searchInValues || searchCriteria.searchInData)
                {
                    // Back up to index before this ListViewItem.
                    int index = -1;
                    if (lst.SelectedItems[0].Items.Length > 0)
                    {
                        index = lst.Items.IndexOf(lst.SelectedItems[0].Items[0]);

                        // Group rows check.
                        if (!(lst.SelectedItems[0] is BinaryComponents.SuperList.Sections.ListSection.NonGroupRow))
                            --index;
                    }
                    ++index;

                    // Seek forward through ListViewItems.
                    AttributeValueListItem lvi;
                    for (; index < lst.Items.Count; ++index)
                    {
                        lvi = (AttributeValueListItem)lst.Items[index];

                        // The first match is selected and the search stops. If nothing matches,
                        // the search moves on to the next key.
                        if (searchCriteria.IsMatch(lvi.Value))
                        {
                            lst.SelectItem(lvi);
                            return;
                        }
                    }
                }
            }

            // No initial search key - do general search.
            if (String.IsNullOrEmpty(searchFromKeyPath))
            {
                Find();
            }
            // Get next RegistryKey.
            else
            {
                // Looks for the next sibling of the selected key. If there is none, it climbs to
                // the parent and tries the parent's sibling. The climb ends at the host node,
                // which is not a RegistryTreeNode.
                BaseTreeNode btn = tvw.SelectedNode as BaseTreeNode;
                RegistryTreeNode rtn = null;

                while (btn != null)
                {
                    rtn = btn.NextNode as RegistryTreeNode;
                    if (rtn != null)
                        break;

                    btn = btn.Parent as RegistryTreeNode;
                }

                if (rtn != null)
                {
                    searchFromKeyPath = rtn.KeyPath;
                    ShowSearchForm();
                }
                else
                {
                    // Reaching the end of the tree is reported to the user as an exception through
                    // ToolBarCommandClick.
                    throw new Exception("Finished searching through registry.");
                }
            }
        }

        private void ShowSearchForm()
        {
            // The search form runs with the current start key and the criteria last entered in
            // searchRegistryForm.
            SearchForm searchForm = new SearchForm(hostCfg, searchFromKeyPath, searchRegistryForm.Value);
            if (DialogResult.OK == searchForm.ShowDialog())
            {
                String keyPath;
                RegistryRootKeys root = RegistryHelper.Parse(searchForm.KeyPath, out keyPath);
                // Merges the returned tree and selects the found key, which also refreshes the
                // list before the value lookup below.
                Expand(root, searchForm.RegistryTree, searchForm.KeyPath);

                // When the match was a value, the first list item with that name is selected. The
                // list is copied with ToArray before iterating.
                if (!String.IsNullOrEmpty(searchForm.AttributeName))
                {
                    foreach (AttributeValueListItem lvi in lst.Items.ToArray())
                    {
                        if (lvi.Value.Attribute.Name == searchForm.AttributeName)
                        {
                            lst.SelectItem(lvi);
                            lst.Focus();
                            break;
                        }
                    }
                }

                // The next FindNext continues from the key just found.
                searchFromKeyPath = searchForm.KeyPath;
            }
        }

        /// <summary>
        /// Returns an empty string for the host node or any node that is not a RegistryTreeNode.
        /// </summary>
        private String GetFullPath(TreeNode tn)
        {
            RegistryTreeNode rtn = tn as RegistryTreeNode;
            if (rtn != null)
                return rtn.KeyPath;

            return String.Empty;
        }

        private void RefreshView()
        {
            // Reloads the selected node's children, then the list's values.
            BaseTreeNode bt = tvw.SelectedNode as BaseTreeNode;
            if (bt != null)
                bt.RefreshChildren();

            lst.RefreshView();
        }

        private void Rename()
        {
            // Renaming is not performed; the user only gets a message.
            CBMessageBox.Show(Resources.STR_UNABLE_TO_RENAME_REGISTRY_KEY);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the tree panel docked left, a splitter, and a detail panel filling the rest
        /// with a header (up button and path label) above the list. It also wires the tree, button
        /// and help events.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlLeft = new System.Windows.Forms.Panel();
            this.tvw = new CBTreeView();
            this.lblObjectExplorer = new System.Windows.Forms.Label();
            this.splitter = new System.Windows.Forms.Splitter();
            this.pnlDetail = new System.Windows.Forms.Panel();
            this.lst = new ExplorerListViewCtrl();
            this.pnlDetailHdr = new System.Windows.Forms.Panel();
            this.lblSelectedPath = new System.Windows.Forms.Label();
            this.btnUpOneLevel = new System.Windows.Forms.Button();
            this.pnlLeft.SuspendLayout();
            this.pnlDetail.SuspendLayout();
            this.pnlDetailHdr.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlLeft
            // 
            this.pnlLeft.Controls.Add(this.tvw);
            this.pnlLeft.Controls.Add(this.lblObjectExplorer);
            this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeft.Location = new System.Drawing.Point(0, 0);
            this.pnlLeft.Name = "pnlLeft";
            this.pnlLeft.Size = new System.Drawing.Size(216, 448);
            this.pnlLeft.TabIndex = 3;
            // 
            // tvw
            // 
            this.tvw.AllowDrop = true;
            this.tvw.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvw.HideSelection = false;
            this.tvw.Location = new System.Drawing.Point(0, 24);
            this.tvw.Name = "tvw";
            this.tvw.ShowNodeToolTips = true;
            this.tvw.Size = new System.Drawing.Size(216, 424);
            this.tvw.TabIndex = 1;
            this.tvw.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tvw_AfterExpand);
            this.tvw.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvw_AfterSelect);
            this.tvw.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tvw_MouseUp);
            // 
            // lblObjectExplorer
            // 
            this.lblObjectExplorer.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblObjectExplorer.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblObjectExplorer.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblObjectExplorer.Location = new System.Drawing.Point(0, 0);
            this.lblObjectExplorer.Name = "lblObjectExplorer";
            this.lblObjectExplorer.Size = new System.Drawing.Size(216, 24);
            this.lblObjectExplorer.TabIndex = 6;
            this.lblObjectExplorer.Text = "Registry Explorer";
            this.lblObjectExplorer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // splitter
            // 
            this.splitter.Location = new System.Drawing.Point(216, 0);
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(8, 448);
            this.splitter.TabIndex = 4;
            this.splitter.TabStop = false;
            // 
            // pnlDetail
            // 
            this.pnlDetail.Controls.Add(this.lst);
            this.pnlDetail.Controls.Add(this.pnlDetailHdr);
            this.pnlDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDetail.Location = new System.Drawing.Point(224, 0);
            this.pnlDetail.Name = "pnlDetail";
            this.pnlDetail.Size = new System.Drawing.Size(309, 448);
            this.pnlDetail.TabIndex = 5;
            // 
            // lst
            // 
            this.lst.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lst.Location = new System.Drawing.Point(0, 24);
            this.lst.Name = "lst";
            this.lst.Size = new System.Drawing.Size(309, 424);
            this.lst.TabIndex = 8;
            // 
            // pnlDetailHdr
            // 
            this.pnlDetailHdr.Controls.Add(this.lblSelectedPath);
            this.pnlDetailHdr.Controls.Add(this.btnUpOneLevel);
            this.pnlDetailHdr.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDetailHdr.Location = new System.Drawing.Point(0, 0);
            this.pnlDetailHdr.Name = "pnlDetailHdr";
            this.pnlDetailHdr.Size = new System.Drawing.Size(309, 24);
            this.pnlDetailHdr.TabIndex = 9;
            // 
            // lblSelectedPath
            // 
            this.lblSelectedPath.AutoEllipsis = true;
            this.lblSelectedPath.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblSelectedPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSelectedPath.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblSelectedPath.Location = new System.Drawing.Point(32, 0);
            this.lblSelectedPath.Name = "lblSelectedPath";
            this.lblSelectedPath.Size = new System.Drawing.Size(277, 24);
            this.lblSelectedPath.TabIndex = 6;
            this.lblSelectedPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnUpOneLevel
            // 
            this.btnUpOneLevel.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnUpOneLevel.Image = Resources.up_directory;
            this.btnUpOneLevel.Location = new System.Drawing.Point(0, 0);
            this.btnUpOneLevel.Name = "btnUpOneLevel";
            this.btnUpOneLevel.Size = new System.Drawing.Size(32, 24);
            this.btnUpOneLevel.TabIndex = 0;
            this.btnUpOneLevel.UseVisualStyleBackColor = true;
            this.btnUpOneLevel.Click += new System.EventHandler(this.btnUpOneLevel_Click);
            // 
            // ExplorerCtrl
            // 
            this.Controls.Add(this.pnlDetail);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.pnlLeft);
            this.Name = "ExplorerCtrl";
            this.Size = new System.Drawing.Size(533, 448);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ExplorerCtrl_HelpRequested);
            this.pnlLeft.ResumeLayout(false);
            this.pnlDetail.ResumeLayout(false);
            this.pnlDetailHdr.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
