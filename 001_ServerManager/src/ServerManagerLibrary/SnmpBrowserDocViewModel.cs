/*
 * Runs an SNMP browser document for one host: it queries the host through MainViewModel with get,
 * get-next or walk, starting from CurrentOID, and builds the returned variables into a dotted-OID
 * tree in RootViewModels. Before each variable is attached, a placeholder node is created for each
 * prefix of its OID, so every node has a parent to hang from. Selecting a node through
 * OnIsSelected rebuilds ItemVMs, a flat list describing that node's children, and moves CurrentOID
 * to that node, so the next query starts there. New turns the focused variable into an snmpget
 * template and opens it. IsWaitingForResult makes a query return at once while another one is
 * pending.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using EvriVio;

namespace ServerManagerLibrary
{
    public class SnmpBrowserDocViewModel
        : DocumentViewModel,
        ITreeViewViewModel
    {
        #region Members

        /// <summary>
        /// Host whose agent is queried; every MainViewModel SNMP call, the Id getter and the title
        /// use it.
        /// </summary>
        HostViewModel hostVM;
        /// <summary>
        /// Backing field for SelectedItem; Dispose sets it to null.
        /// </summary>
        TreeNodeViewModel selectedItem;

        #endregion // Members


        #region Constructor

        public SnmpBrowserDocViewModel(HostViewModel hostVM)
        {
            this.hostVM = hostVM;
            // The title is computed once here; nothing in this class sets Text again.
            this.Text = this.DetailTitle;
        }


        #endregion // Constructor


        #region DocumentViewModel Overrides

        /// <summary>
        /// Clears the view callback and the selected node after the base cleanup.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            this.SetFocus = null;
            this.selectedItem = null;
        }

        public override void Close()
        {
            base.Close();

            this.SetFocus = null;

            // Cancels any walk still running for this host; the returned task is not awaited.
            MainViewModel.Instance.CancelSnmpWalk(this.hostVM).FireAndForget();
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();

            // First load: clears the tree and runs get-next from the initial CurrentOID, "1.3".
            this.RefreshAsync().FireAndForget();
        }

        /// <summary>
        /// Reports the host's Id, so the getter ignores whatever the setter stored in the base.
        /// </summary>
        public override UInt32 Id
        {
            get
            {
                return this.hostVM.Id;
            }

            set
            {
                base.Id = value;
            }
        }

        public override string HelpTopic
        {
            get
            {
                return "SNMP Browser";
            }
        }

        public override void Copy(object sender)
        {
            this.ItemVMs.Copy(sender);
        }

        #endregion // DocumentViewModel Overrides


        #region Properties

        /// <summary>
        /// Top of the OID tree; AddChild puts the very first node it receives here, whatever its
        /// parent OID.
        /// </summary>
        public ObservableCollection<TreeNodeViewModel> RootViewModels { get; private set; }
            = new ObservableCollection<TreeNodeViewModel>();

        /// <summary>
        /// Flat list for the selected node, rebuilt by OnValueUpdated and used by Copy.
        /// </summary>
        public MyObservableCollection<TreeNodeViewModel> ItemVMs { get; private set; }
            = new MyObservableCollection<TreeNodeViewModel>();

        public string DetailTitle
        {
            get
            {
                return Resources.SNMP_BROWSER_TITLE + " | " + this.hostVM.Name;
            }
        }

        public string DetailSubTitle
        {
            get
            {
                return Resources.SNMP_BROWSER_SUB_TITLE;
            }
        }

        public string ImageLargeStyle
        {
            get
            {
                return "SnmpBrowserLargeStyle";
            }
        }

        /// <summary>
        /// Starting OID for Get, GetNext and Walk; those methods read this field directly.
        /// </summary>
        string currentOid = "1.3";
        public string CurrentOID
        {
            get
            {
                return this.currentOid;
            }
            set
            {
                if (this.currentOid != value)
                {
                    this.currentOid = value;
                    this.OnPropertyChanged("CurrentOID");
                }
            }
        }

        public TreeNodeViewModel SelectedItem
        {
            get
            {
                return this.selectedItem;
            }
            set
            {
                // A null value clears the field without raising a change notification; a non-null
                // node is expanded and selected before the notification.
                if (value != this.selectedItem)
                {
                    this.selectedItem = value;
                    if (this.selectedItem != null)
                    {
                        this.selectedItem.IsExpanded = true;
                        this.selectedItem.IsSelected = true;
                        this.OnPropertyChanged("SelectedItem");
                    }
                }
            }
        }

        #endregion // Properties


        #region Commands

        /// <summary>
        /// Each read of a command property creates a new command instance.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return new AsyncCommand(this.RefreshAsync);
            }
        }

        public ICommand NewCommand
        {
            get
            {
                return new Command(this.New);
            }
        }

        public ICommand GetCommand
        {
            get
            {
                return new AsyncCommand(this.GetAsync);
            }
        }

        public ICommand GetNextCommand
        {
            get
            {
                return new AsyncCommand(this.GetNextAsync);
            }
        }

        public ICommand WalkCommand
        {
            get
            {
                return new AsyncCommand(this.WalkAsync);
            }
        }

        /// <summary>
        /// Callback supplied from outside; this class only stores it and clears it on Close and
        /// Dispose.
        /// </summary>
        public Action<SnmpVariableViewModel> SetFocus { get; set; }

        #endregion // Commands


        #region Public Methods

        /// <summary>
        /// Throws when nothing is selected or the focused node is not an SNMP variable.
        /// </summary>
        public void New(object sender)
        {
            TreeNodeViewModel foundVM = null;

            if (this.selectedItem == null) throw new Exception(Resources.SELECT_NO_ITEM_SELECTED);

            // When the selected tree node lacks focus, the list is scanned; the loop does not stop
            // early, so the last focused item wins.
            if (this.selectedItem.IsFocused)
            {
                foundVM = this.selectedItem;
            }
            else
            {
                foreach (TreeNodeViewModel vm in this.ItemVMs)
                {
                    if (vm.IsFocused)
                    {
                        foundVM = vm;
                    }
                }
            }

            SnmpVariableViewModel variableVM = foundVM as SnmpVariableViewModel;
            if (variableVM == null) throw new Exception(Resources.SELECT_NO_ITEM_SELECTED);

            TemplateModel model = new TemplateModel(TemplateTypes.snmpget);
            SnmpGetMonitorModel getModel = (SnmpGetMonitorModel)model.TypeModel;
            getModel.Name = variableVM.Text;

            SnmpVariableViewModel vmToUse = variableVM;
            // A node with exactly one childless child, such as a column with one instance, takes
            // that child's OID and value but keeps the node's own name.
            if (foundVM.Children.Count == 1 && foundVM.Children[0].Children.Count == 0)
            {
                SnmpVariableViewModel childVM = foundVM.Children[0] as SnmpVariableViewModel;
                if (childVM != null) vmToUse = childVM;
            }

            getModel.Oid = vmToUse.Oid;
            getModel.DataType = vmToUse.Model.DataType;
            
            // Data types not listed leave every value field unset; missing nullable values fall
            // back to 0 or TimeSpan.Zero.
            switch (getModel.DataType)
            {
                case SnmpDataTypes.ObjectIdentifier:
                case SnmpDataTypes.String:
                case SnmpDataTypes.IPAddress:
                    getModel.StrValue = vmToUse.Model.StringValue;
                    break;
                case SnmpDataTypes.Int32:
                    getModel.Int32Value = (vmToUse.Model.IntValue.HasValue ? vmToUse.Model.IntValue.Value : 0);
                    break;
                case SnmpDataTypes.UInt32:
                    getModel.UInt32Value = (vmToUse.Model.UIntValue.HasValue ? vmToUse.Model.UIntValue.Value : 0U);
                    break;
                case SnmpDataTypes.UInt64:
                    getModel.UInt64Value = (vmToUse.Model.ULongValue.HasValue ? vmToUse.Model.ULongValue.Value : 0UL);
                    break;
                case SnmpDataTypes.TimeSpan:
                    getModel.TimeSpanValue = (vmToUse.Model.TimeSpanValue.HasValue? vmToUse.Model.TimeSpanValue.Value : TimeSpan.Zero);
                    break;
            }

            // A leaf whose text is just its OID borrows its parent's text when that parent has a
            // real name, e.g. leaf "1.3.6.1.2.1.1.5.0" under a parent with text "X" gives Name
            // "X".
            if (getModel.Name == getModel.Oid && variableVM.Children.Count == 0)
            {
                SnmpVariableViewModel parentVM = variableVM.Parent as SnmpVariableViewModel;
                if (parentVM != null && parentVM.Text != parentVM.Oid)
                {
                    getModel.Name = parentVM.Text;
                }
            }

            // The template name is generated only after Name, Oid and the value fields are filled
            // in.
            model.Name = model.GenerateNameFromValues();
            
            MainViewModel.Instance.ViewDoc(model, this.hostVM.Name);
        }


        /// <summary>
        /// When a query is pending, this returns before the tree is cleared.
        /// </summary>
        public async Task RefreshAsync()
        {
            if (this.IsWaitingForResult) return;

            this.RootViewModels.Clear();
            await this.GetNextAsync();
        }


        public async Task GetAsync()
        {
            if (this.IsWaitingForResult) return;

            this.IsWaitingForResult = true;

            try
            {
                var data = await MainViewModel.Instance.SnmpGet(this.hostVM, this.currentOid);
                // A null or empty answer raises a formatted error naming the OID; the finally
                // block still clears the busy flag.
                if (data == null || data.Length == 0)
                    throw Resources.ERROR_OBJECT_NOT_FOUND.Create(Resources.ID, this.currentOid);
                else
                    this.PopulateTree(data, true);
            }
            finally
            {
                this.IsWaitingForResult = false;
            }
        }


        public async Task GetNextAsync()
        {
            if (this.IsWaitingForResult) return;

            this.IsWaitingForResult = true;

            try
            {
                this.PopulateTree(await MainViewModel.Instance.SnmpGetNext(this.hostVM, this.currentOid), true);
            }
            finally
            {
                this.IsWaitingForResult = false;
            }
        }


        public async Task WalkAsync()
        {
            if (this.IsWaitingForResult) return;

            this.IsWaitingForResult = true;

            try
            {
                // false makes PopulateTree select the node for CurrentOID rather than the last
                // returned variable.
                this.PopulateTree(await MainViewModel.Instance.SnmpWalk(this.hostVM, this.currentOid), false);
            }
            finally
            {
                this.IsWaitingForResult = false;
            }
        }

        #endregion // Public Methods


        #region Private Methods

        /// <summary>
        /// Attaches each result under the OID before its last dot, e.g. "1.3.6.1.2.1.1.1.0" goes
        /// under "1.3.6.1.2.1.1.1"; results whose OID has no dot are skipped.
        /// </summary>
        void PopulateTree(SnmpVariableModel[] results, bool expandLastNode)
        {
            SnmpVariableViewModel newestVM = null;

            foreach (var result in results)
            {
                int index = result.Oid.LastIndexOf('.');
                if (index != -1)
                {
                    string immediateParentOid = result.Oid.Substring(0, index);

                    // Ancestors are created first so that AddChild can find the parent node.
                    this.PopulateTreeFromCurrentOid(immediateParentOid);

                    SnmpVariableViewModel newVM = new SnmpVariableViewModel(this, result);
                    // AddChild may return null, so the last result processed decides what newestVM
                    // holds.
                    newestVM = this.AddChild(newVM, immediateParentOid);
                }
            }

            // Get and get-next select the newest node; a walk selects the node for CurrentOID if
            // it is in the tree.
            if (expandLastNode)
            {
                if (newestVM != null)
                {
                    newestVM.IsExpanded = true;
                    this.SelectedItem = newestVM;
                }
            }
            else
            {
                var foundVM = SnmpVariableViewModel.FindOidTreeNode(this.RootViewModels, currentOid);
                if (foundVM != null)
                {
                    foundVM.IsExpanded = true;
                    this.SelectedItem = foundVM;
                }
            }
        }

        /// <summary>
        /// Adds one placeholder per prefix: for "1.3.6", pass 0 adds "1" with parent null, pass 1
        /// adds "1.3" under "1", pass 2 adds "1.3.6" under "1.3".
        /// </summary>
        void PopulateTreeFromCurrentOid(string queryOid)
        {
            // the Oid we were queried to build the tree, e.g. get next 1.3.6.1.2.1
            string[] queryOidParts = queryOid.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < queryOidParts.Length; i++)
            {
                string parentOid = null;
                
                string currentNodeOid = null;
                // Rebuilds the prefix of length i+1, keeping the previous prefix as its parent
                // OID.
                for (int x = 0; x < i + 1; x++)
                {
                    string partOid = queryOidParts[x];
                    if (currentNodeOid == null)
                    {
                        currentNodeOid = partOid;
                    }
                    else
                    {
                        parentOid = currentNodeOid;
                        currentNodeOid = parentOid + "." + partOid;
                    }
                }

                // the created oid, e.g. 1.3.6.1
                var newVM = new SnmpVariableViewModel(
                    this,
                    new SnmpVariableModel(
                        currentNodeOid,
                        SnmpDataTypes.NoSuchInstance,
                        currentNodeOid));
                // Prefixes already in the tree go through AddChild's duplicate handling rather
                // than creating a second node.
                this.AddChild(newVM, parentOid);
            }
        }

        /// <summary>
        /// Returns the node that now stands for newVM, or null when nothing was added or matched.
        /// </summary>
        SnmpVariableViewModel AddChild(
            SnmpVariableViewModel newVM,
            string parentOid)
        {
            // An empty tree takes newVM as its root regardless of parentOid, which is how the "1"
            // placeholder becomes the root.
            if (this.RootViewModels.Count == 0)
            {
                this.RootViewModels.Add(newVM);
                return newVM;
            }
            else if (this.RootViewModels.Count == 1
                && this.RootViewModels[0].Text == newVM.Text)
            {
                return null;
            }
            else
            {
                // An unknown parent OID also gives null and adds nothing.
                SnmpVariableViewModel parentNodeVM = SnmpVariableViewModel.FindOidTreeNode(this.RootViewModels, parentOid);
                if (parentNodeVM != null)
                {
                    // Siblings are matched by Text; an equal model keeps the existing node, while
                    // a different model replaces it and rebuilds the list around that sibling.
                    var existingSibling = parentNodeVM.GetChild<SnmpVariableViewModel>(newVM.Text);
                    if (existingSibling == null)
                    {
                        parentNodeVM.AppendChild(newVM);
                        return newVM;
                    }
                    else
                    {
                        if (existingSibling.Model.Equals(newVM.Model))
                        {
                            return existingSibling;
                        }
                        else
                        {
                            existingSibling.Model = newVM.Model;
                            this.OnValueUpdated(existingSibling);
                            return existingSibling;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Entry point for a node's selection: refreshes the list and makes the node's OID the
        /// start of the next query.
        /// </summary>
        public void OnIsSelected(SnmpVariableViewModel selectedVM)
        {
            this.OnValueUpdated(selectedVM);
            this.CurrentOID = selectedVM.Model.Oid;
        }

        /// <summary>
        /// Each child with one childless grandchild shows the grandchild's value under the child's
        /// name. Other childless children are labelled with the selected node's MIB caption, or
        /// with their own OID if it has none, and children with subtrees are listed as they are.
        /// </summary>
        void OnValueUpdated(SnmpVariableViewModel selectedVM)
        {
            this.ItemVMs.Clear();

            // Entries are collected first and then put into the list in one ReplaceRange call.
            List<SnmpVariableViewModel> vmsToAdd = new List<SnmpVariableViewModel>();
            foreach (TreeNodeViewModel t in selectedVM.Children)
            {
                SnmpVariableViewModel childVM = t as SnmpVariableViewModel;
                // Children that are not SNMP variables are skipped.
                if (childVM != null)
                {
                    if (childVM.Children.Count == 1)
                    {
                        SnmpVariableViewModel grandChildModel = childVM.Children[0] as SnmpVariableViewModel;
                        if (grandChildModel != null && grandChildModel.Children.Count == 0)
                        {
                            SnmpVariableViewModel newVM = new SnmpVariableViewModel(this, grandChildModel.Model)
                            {
                                IsListViewItem = true,
                                Text = childVM.Text,
                                Parent = childVM
                            };

                            vmsToAdd.Add(newVM);

                            continue;
                        }
                    }

                    if (childVM.Children.Count == 0)
                    {
                        SnmpVariableViewModel newVM = new SnmpVariableViewModel(this, childVM.Model)
                        {
                            IsListViewItem = true,
                            Text = SnmpMibDefinitions.HasName(selectedVM.Model.Oid)
                                ? SnmpMibDefinitions.Caption(selectedVM.Model.Oid)
                                : childVM.Model.Oid
                        };

                        vmsToAdd.Add(newVM);
                    }
                    else
                    {
                        SnmpVariableViewModel newVM = new SnmpVariableViewModel(this, childVM.Model)
                        {
                            IsListViewItem = true
                        };

                        vmsToAdd.Add(newVM);
                    }
                }
            }

            // A selected leaf with a variable parent lists only itself, labelled with the parent's
            // MIB caption if one exists, otherwise with its own OID.
            if (selectedVM.Children.Count == 0)
            {
                var parentVM = selectedVM.Parent as SnmpVariableViewModel;
                if (parentVM != null)
                {
                    SnmpVariableViewModel newVM = new SnmpVariableViewModel(this, selectedVM.Model)
                    {
                        IsListViewItem = true,
                        Text = SnmpMibDefinitions.HasName(parentVM.Model.Oid)
                            ? SnmpMibDefinitions.Caption(parentVM.Model.Oid)
                            : selectedVM.Model.Oid
                    };
                    this.ItemVMs.Add(newVM);

                    return;
                }
            }

            // When no children produced entries, the selected node itself is listed.
            if (vmsToAdd.Count > 0)
            {
                this.ItemVMs.ReplaceRange(vmsToAdd);
            }
            else
            {
                SnmpVariableViewModel newVM = new SnmpVariableViewModel(this, selectedVM.Model)
                {
                    IsListViewItem = true
                };
                this.ItemVMs.Add(newVM);
            }
        }


        #endregion // Private Methods
    }
}
