/*
 * An abstract base for tree-node view models that wrap a group-assigned model and provide rename,
 * delete, group unassignment, export and a context menu. Rename and delete go through
 * MainViewModel.Instance. A rename edits a copy produced by CopyModel, sends that copy for update,
 * and only then copies it back into the live model and refreshes Text. Derived classes supply
 * CopyModel and Properties. IsDirty is read from and written to the model, so any view model
 * holding the same model instance shares the same dirty state. The context menu is rebuilt on
 * every read and so reflects the current group count and paste availability.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    abstract public class BaseObjectTreeNodeViewModel<T> : BaseGroupAssigmentViewModel<T>, IObjectViewModel, IDeletable
        where T : BaseGroupAssignmentModel
    {
        /// <summary>
        /// Must return a separate copy, so the rename can be sent for update before the live model
        /// is changed.
        /// </summary>
        protected abstract T CopyModel();

        public abstract void Properties(object sender);

        public ICommand DeleteCommand
        {
            get
            {
                // A new AsyncCommand is created each time the property is read.
                return new AsyncCommand(DeletePrompt);
            }
        }

        public BaseObjectTreeNodeViewModel(TreeNodeViewModel parent, T model, bool isLastNode = true)
            : base(parent, model, isLastNode)
        {
            ImplementsRename = true;
        }

        public override bool IsDirty
        {
            get
            {
                return Model.IsDirty;
            }
            set
            {
                Model.IsDirty = value;
            }
        }

        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged("Name");
            NotifyPropertyChanged("Text");
        }

        protected override async Task Rename(string value)
        {
            // The steps run in order: copy, set the name, await the update, then apply. If
            // UpdateModel throws, Model.Copy and the Text update are never reached, so the node
            // keeps its old name.
            T newModel = CopyModel();
            newModel.Name = value;
            await MainViewModel.Instance.UpdateModel(newModel);
            Model.Copy(newModel);
            Text = Model.ToString();
        }

        public virtual async Task DeletePrompt()
        {
            await MainViewModel.Instance.DeletePrompt(this);
        }

        public virtual async Task Delete(BaseViewModel baseVM)
        {
            // Only acts when given this same instance; any other view model is ignored. The model
            // is deleted through MainViewModel before this view model is disposed, so a failed
            // delete leaves it undisposed.
            if (baseVM == this)
            {
                await MainViewModel.Instance.DeleteModel(Model);
                baseVM.Dispose();
            }
        }

        public async Task UnassignObjectFromGroup()
        {
            await MainViewModel.Instance.UnassignObjectFromGroup(this);
        }

        public override bool MenuItemVisibility
        {
            get
            {
                return !IsReadOnly;
            }
        }

        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                // Menu order is Properties, then Unassign when applicable, then a type-specific
                // copy block, then a separator, Export, Delete and Rename.
                var menuItemVMs = new System.Collections.Generic.List<MenuItemModel>()
                {
                    new MenuItemModel(Resources.MENU_ITEM_PROPERTIES, "VectorPencilMenuItemStyle", new Command(Properties)),
                };
                // Unassign is offered only when the model belongs to more than one group. Two
                // group ids show it; a single id hides it.
                if (Model.GroupAssignmentsModel.Ids.Count > 1)
                {
                    menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_UNASSIGN, "VectorMinusBoxOutlineMenuItemStyle", new AsyncCommand(UnassignObjectFromGroup)));
                }
                // The filter, action and schedule blocks are identical except for which Commands
                // predicate decides whether Paste and Link appear. Each predicate is checked for
                // null first, so when no delegate is set only Copy is added.
                if (this is FilterViewModel)
                {
                    AddSeparater(menuItemVMs);
                    menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", CopyCommand, Resources.MENU_ITEM_COPY_SHORTCUT));
                    if (Commands.ShowFilterPasteCommand != null
                        && Commands.ShowFilterPasteCommand(this))
                    {
                        menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_PASTE, null, PasteCommand, Resources.MENU_ITEM_PASTE_SHORTCUT));
                        menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_LINK, null, LinkCommand, Resources.MENU_ITEM_LINK_SHORTCUT));
                    }
                }
                if (this is ActionViewModel)
                {
                    AddSeparater(menuItemVMs);
                    menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", CopyCommand, Resources.MENU_ITEM_COPY_SHORTCUT));
                    if (Commands.ShowActionPasteCommand != null
                        && Commands.ShowActionPasteCommand(this))
                    {
                        menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_PASTE, null, PasteCommand, Resources.MENU_ITEM_PASTE_SHORTCUT));
                        menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_LINK, null, LinkCommand, Resources.MENU_ITEM_LINK_SHORTCUT));
                    }
                }
                if (this is ScheduleViewModel)
                {
                    AddSeparater(menuItemVMs);
                    menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", CopyCommand, Resources.MENU_ITEM_COPY_SHORTCUT));
                    if (Commands.ShowSchedulePasteCommand != null
                        && Commands.ShowSchedulePasteCommand(this))
                    {
                        menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_PASTE, null, PasteCommand, Resources.MENU_ITEM_PASTE_SHORTCUT));
                        menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_LINK, null, LinkCommand, Resources.MENU_ITEM_LINK_SHORTCUT));
                    }
                }
                AddSeparater(menuItemVMs);
                menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_EXPORT, "ExportMenuItemStyle", new Command(Export)));
                menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_DELETE, "VectorDeleteMenuItemStyle", DeleteCommand));
                menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_RENAME, "VectorTextBoxMenuItemStyle", RenameCommand, Resources.MENU_ITEM_RENAME_SHORTCUT));
                // The list built above is wrapped in a MyObservableCollection to match the
                // ObservableCollection return type.
                return new MyObservableCollection<MenuItemModel>(menuItemVMs);
            }
        }

        public void Export(object sender)
        {
            Commands.Export(Model);
        }
    }
}
