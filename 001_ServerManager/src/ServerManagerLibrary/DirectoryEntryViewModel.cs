/*
 * Tree node for a directory entry, shown as a host when the entry is a computer and as an open or
 * closed folder otherwise. Children are loaded through MainViewModel's directory browsing.
 * Checking a node expands it and pushes the check state down to every child.
 */
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class DirectoryEntryViewModel : TreeNodeViewModel
    {
        /// <summary>
        /// Set only by the root constructor.
        /// </summary>
        public DirectoryServiceModel dsModel;

        public DirectoryEntryModel Model;

        public DirectoryEntryViewModel(DirectoryServiceModel dsModel)
            : base(null, false)
        {
            this.dsModel = dsModel;
            // The root node starts with an empty entry model and no text.
            Model = new DirectoryEntryModel();
            SetImage();
        }

        public DirectoryEntryViewModel(TreeNodeViewModel parent, DirectoryEntryModel model)
            : base(parent, false)
        {
            Model = model;
            SetImage();
            Text = model.Name;
        }

        protected override async Task LoadChildren()
        {
            await MainViewModel.Instance.BrowseActiveDirectory(this);
        }

        public bool IsServer
        {
            get { return Model.ObjectType == ObjectTypes.Computer; }
        }

        protected override void OnIsExpanded()
        {
            SetImage();
        }

        protected override async Task OnIsChecked()
        {
            // A null, mixed check state is not pushed down.
            if (IsChecked != null)
            {
                if ((bool)IsChecked)
                {
                    // Children are loaded first so that the check reaches them.
                    await ExpandChildren();
                }

                foreach (var child in Children)
                {
                    child.IsChecked = IsChecked;
                }
            }
        }

        private void SetImage()
        {
            if (Model.ObjectType == ObjectTypes.Computer)
            {
                ImageStyle = "HostTreeNodeStyle";
            }
            else
            {
                ImageStyle = IsExpanded ? "FolderTreeNodeStyleOpen" : "FolderTreeNodeStyle";
            }
        }

        /// <summary>
        /// Equality and GetHashCode both go by Model.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var other = obj as DirectoryEntryViewModel;

            if (other == null)
            {
                return false;
            }

            // The parent node is not compared, so nodes for equal entries in different places of
            // the tree are equal.
            if (!Model.Equals(other.Model))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return Model.GetHashCode();
        }
    }
}
