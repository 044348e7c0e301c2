/*
 * Row view model for one file system entry in a list view. It wraps a FileSystemItemViewModel tree
 * node and reads text, image style, model and modified time from it. For directories, Size,
 * FileCount and DirectoryCount are held locally and filled in from outside. Copy and delete
 * requests are passed up to the node's parent, and the context menu is rebuilt on each read
 * according to the entry's type and position.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using XPlatformShared.Formatting;

namespace ServerManagerLibrary
{
    public class FileSystemListItemViewModel : BaseViewModel
    {
        #region Fields

        private ulong? size = null;
        private ulong? fileCount = null;
        private ulong? directoryCount = null;
        private BaseColumnChartItemViewModel columnChartVM = null;

        #endregion Fields

        public IAsyncCommand DeleteCommand
        {
            get { return new AsyncCommand(DeletePrompt); }
        }

        public FileSystemListItemViewModel(FileSystemItemViewModel itemVM)
        {
            ItemVM = itemVM;
        }

        #region Properties

        public FileSystemItemViewModel ItemVM { get; private set; }

        public string Text
        {
            get { return ItemVM.Text; }
        }

        public virtual string ImageStyle
        {
            get { return ItemVM.ImageStyle; }
        }

        public BaseColumnChartItemViewModel ColumnChartVM
        {
            get { return columnChartVM; }
            set
            {
                columnChartVM = value;
                OnPropertyChanged("ColumnChartVM");
            }
        }

        public FileSystemItemModel Model
        {
            get
            {
                return ItemVM.Model;
            }
        }

        public DateTime? ModifiedTime
        {
            get { return Model.ModifiedTime; }
        }

        public ulong? Size
        {
            get
            {
                // Files report the model's own size; for every other type the stored value is
                // returned, so setting Size on a file row has no visible effect.
                if (ItemVM.Model.Type == FileSystemItemTypes.File)
                    return ItemVM.Model.Size;

                return size;
            }
            set
            {
                size = value;
                OnPropertyChanged("Size");
                // DisplaySize is derived from Size, so its binding must be told as well.
                NotifyPropertyChanged("DisplaySize");
            }
        }

        public ulong? FileCount
        {
            get { return fileCount; }
            set
            {
                fileCount = value;
                OnPropertyChanged("FileCount");
            }
        }

        public ulong? DirectoryCount
        {
            get { return directoryCount; }
            set
            {
                directoryCount = value;
                OnPropertyChanged("DirectoryCount");
            }
        }

        public string DisplaySize
        {
            get
            {
                // Null until a size is known, which for directories means until one has been
                // assigned.
                if (!Size.HasValue)
                    return null;

                return BinarySize.Format(Size.Value);
            }
        }

        #endregion Properties

        public override string ToString()
        {
            // Directories add file and subdirectory counts; every other type writes just name and
            // size.
            if (ItemVM.Model.Type == FileSystemItemTypes.Directory)
            {
                return DictionaryExtensions.ToCsv(new Dictionary<string, object>
                {
                    { Resources.NAME, Text },
                    { Resources.SIZE, DisplaySize },
                    { Resources.FILE_EXPLORER_FILES, FileCount },
                    { Resources.FILE_EXPLORER_SUB_DIRECTORIES, DirectoryCount }
                });
            }
            else
            {
                return DictionaryExtensions.ToCsv(new Dictionary<string, object>
                {
                    { Resources.NAME, Text },
                    { Resources.SIZE, DisplaySize }
                });
            }
        }

        public override void Copy(object sender)
        {
            // Copying is handed to the parent's ListItemVMs collection along with the sender;
            // nothing happens if the parent does not implement IFileSystemListItemViewModels or
            // has no list.
            var p = ItemVM.Parent as IFileSystemListItemViewModels;
            p?.ListItemVMs?.Copy(sender);
        }

        public async Task DeletePrompt()
        {
            // Only a FileSystemItemViewModel parent can run the delete prompt; with any other
            // parent, such as a host node, the call does nothing.
            var p = ItemVM.Parent as FileSystemItemViewModel;
            if (p != null)
                await p.DeleteChildPrompt();
        }

        public async Task Delete()
        {
            await ItemVM.Delete(ItemVM);
        }

        private async Task CalculateSize()
        {
            // Files are skipped; for other entries the parent node is expanded before the item's
            // size is calculated.
            if (Model.Type == FileSystemItemTypes.File)
                return;

            ItemVM.Parent.IsExpanded = true;

            await ItemVM.CalculateSize();
        }

        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                var mivms = new List<MenuItemModel>();

                // Calculate Size is offered only for entries that are not files, while Copy is
                // always offered.
                if (Model.Type != FileSystemItemTypes.File)
                    mivms.Add(new MenuItemModel(Resources.FILE_EXPLORER_MENU_ITEM_CALCULATE_SIZE, null,
                        new AsyncCommand(CalculateSize)));

                mivms.Add(new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle",
                    new Command(Copy), Resources.MENU_ITEM_COPY_SHORTCUT));

                // Delete, preceded by a null entry, is left out for disk rows, for entries
                // directly under a host node and for the ".." row.
                if (!(this is DiskListItemViewModel) && !(ItemVM.Parent is HostViewModel) && Text != "..")
                {
                    mivms.Add(null);
                    mivms.Add(new MenuItemModel(Resources.MENU_ITEM_DELETE, "VectorDeleteMenuItemStyle", DeleteCommand, Resources.MENU_ITEM_DELETE_SHORTCUT));
                }
            
                return new ObservableCollection<MenuItemModel>(mivms);
            }
        }
    }
}
