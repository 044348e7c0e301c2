/*
 * Provides view models for browsing a host's registry: a document that owns a
 * RegistryExplorerViewModel for one host, and tree nodes that stand for registry keys. Selecting a
 * key node starts an asynchronous read of that key. The read adds child nodes for subkeys that are
 * not shown yet and creates or updates a list of value items. A key's path is built by walking up
 * the parents until the host node and joining their texts with backslashes. The selection state of
 * the value items feeds SelectedItems, and Copy turns that into text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class RegistryExplorerDocViewModel : DocumentViewModel
    {
        private HostViewModel hostVM;
        public RegistryExplorerViewModel VM { get; private set; }

        public RegistryExplorerDocViewModel(HostViewModel hostVM)
        {
            this.hostVM = hostVM;
            // DetailTitle reads hostVM.Name, so this line must come after the assignment above.
            Text = DetailTitle;
            VM = new RegistryExplorerViewModel(hostVM.Model);
        }

        ~RegistryExplorerDocViewModel()
        {

        }

        public override void Dispose()
        {
            // The document owns the explorer view model, so it disposes it before the base cleanup
            // runs.
            VM.Dispose();
            base.Dispose();
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();
            VM.InitializationComplete();
        }

        /// <summary>
        /// The getter always reports the host's Id, even after a value has been written to base.Id.
        /// </summary>
        public override uint Id
        {
            get
            {
                return hostVM.Id;
            }
            set
            {
                base.Id = value;
            }
        }

        public string DetailTitle
        {
            get
            {
                // For a host named "srv1", the result is the title resource followed by " | srv1".
                return Resources.REGSITRY_BROWSER_TITLE + " | " + hostVM.Name;
            }
        }

        public string DetailSubTitle
        {
            get
            {
                return Resources.REGISTRY_BROWSER_SUB_TITLE;
            }
        }

        public string ImageLargeStyle
        {
            get
            {
                return "FileSystemBrowserDocumentStyle";
            }
        }
    }

    public class RegistryItemViewModel : TreeNodeViewModel, IListItemViewModels<RegistryListItemViewModel>
    {
        protected readonly HostModel hostModel;
        protected readonly bool showFiles;

        public string Model { get; private set; }
        public RegistryExplorerViewModel ContainerVM { get; private set; }

        public MyObservableCollection<RegistryListItemViewModel> ListItemVMs { get; private set; }

        /// <summary>
        /// Root nodes receive the container; each child is created with its parent's ContainerVM,
        /// so the whole tree shares one container.
        /// </summary>
        public RegistryItemViewModel(HostModel hostModel, RegistryItemViewModel parent, string model, RegistryExplorerViewModel containerVM = null)
            : base(parent, false)
        {
            this.hostModel = hostModel;
            Model = model;
            ContainerVM = containerVM;

            Text = model;
            ImageStyle = "FolderTreeNodeStyle";
        }

        ~RegistryItemViewModel()
        {

        }

        /// <summary>
        /// Returns the first selected value item, or null if no values have loaded yet.
        /// </summary>
        public RegistryListItemViewModel SelectedListItem
        {
            get
            {
                if (ListItemVMs == null)
                    return null;

                foreach (RegistryListItemViewModel item in ListItemVMs)
                    if (item.IsSelected)
                        return item;

                return null;
            }
        }

        protected override void OnIsExpanded()
        {
            ImageStyle = IsExpanded ? "FolderTreeNodeStyleOpen" : "FolderTreeNodeStyle";
        }

        protected override async Task LoadChildren()
        {
            // The finally block clears this flag even when the read throws.
            IsWaitingForResult = true;

            try
            {
                RegistryKeyModel keyModel = await MainViewModel.Instance.ReadRegistryKeyNames(hostModel, GetRegistryPath());

                // Subkeys whose name already matches a child's Text are skipped, so repeated loads
                // only add new keys and never remove old ones.
                foreach (string name in keyModel.SubKeyNames)
                    if (!Contains(name))
                        this.AddChild(new RegistryItemViewModel(hostModel, this, name, this.ContainerVM), false);

                foreach (RegistryAttributeValueModel registryAttributeValue in keyModel.AttributeValueModels)
                {
                    // The list is created when the first value arrives, so a key with no values
                    // keeps ListItemVMs null. The notification is needed because the auto-property
                    // setter raises nothing.
                    if (ListItemVMs == null)
                    {
                        ListItemVMs = new MyObservableCollection<RegistryListItemViewModel>();
                        NotifyPropertyChanged("ListItemVMs");
                    }

                    bool found = false;

                    // Items are matched by display name, and the loop does not stop at the first
                    // match, so every matching item gets the new model.
                    foreach (RegistryListItemViewModel listVM in ListItemVMs)
                        if (listVM.Text == registryAttributeValue.Attribute.DisplayName)
                        {
                            listVM.SetModel(registryAttributeValue);
                            found = true;
                        }

                    if (!found)
                        ListItemVMs.Add(new RegistryListItemViewModel(this, registryAttributeValue));
                }
            }
            finally
            {
                IsWaitingForResult = false;
            }

            // This is reached only when the read succeeds, because an exception leaves through the
            // finally block.
            RemoveLoadingViewModel();
        }

        public override string ToString()
        {
            return GetPath();
        }

        public string GetRegistryPath()
        {
            StringBuilder strBldr = new StringBuilder();
            GetPath(strBldr);
            return strBldr.ToString();
        }

        /// <summary>
        /// Example: "SOFTWARE" under a root "HKLM" under the host gives "HKLM" from the parent,
        /// then a backslash, then "SOFTWARE", so "HKLM\SOFTWARE".
        /// </summary>
        public override void GetPath(StringBuilder strBldr)
        {
            if (Parent != null && !(Parent is HostViewModel))
                Parent.GetPath(strBldr);

            // A separator is added only if the text so far does not already end in one, which
            // avoids a doubled backslash.
            if (strBldr.Length > 0 && !strBldr.ToString().EndsWith(@"\"))
                strBldr.Append(@"\");

            strBldr.Append(Text);
        }

        protected override void OnIsSelected()
        {
            base.OnIsSelected();
            // The key is reloaded on every selection and the call is not awaited, so selection
            // returns at once.
            LoadChildren().FireAndForget(null);
        }

        /// <summary>
        /// A linear scan over children that compares Text exactly, so the match is case-sensitive.
        /// </summary>
        private bool Contains(String key)
        {
            foreach (TreeNodeViewModel item in Children)
                if (item.Text == key)
                    return true;

            return false;
        }

        public void SelectItem(object sender)
        {
            RegistryListItemViewModel regListItemVM = sender as RegistryListItemViewModel;

            if (regListItemVM != null)
                regListItemVM.IsSelected = true;
        }

        /// <summary>
        /// Builds a new list on each access, in list order; it is empty while ListItemVMs is null.
        /// </summary>
        public List<object> SelectedItems
        {
            get
            {
                List<object> selectedItems = new List<object>();

                if (ListItemVMs == null)
                    return selectedItems;

                foreach (RegistryListItemViewModel item in ListItemVMs)
                    if (item.IsSelected)
                        selectedItems.Add(item);

                return selectedItems;
            }
        }
        public void ClearSelectedItems()
        {
            if (ListItemVMs == null)
                return;

            foreach (RegistryListItemViewModel item in ListItemVMs)
                item.IsSelected = false;
        }

        /// <summary>
        /// Writes one line per selected item using its ToString, so with nothing selected an empty
        /// string is copied.
        /// </summary>
        public override void Copy(object sender)
        {
            StringBuilder strBldr = new StringBuilder();

            foreach (object obj in SelectedItems)
                strBldr.AppendLine(obj.ToString());

            Commands.Copy.Invoke(strBldr.ToString());
        }
    }
}
