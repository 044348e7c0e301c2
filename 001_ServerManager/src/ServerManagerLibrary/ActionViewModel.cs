/*
 * Presents one action as a node in the server tree and supplies its context menus and its child
 * nodes. Both menu getters build a fresh list on every read, joining fixed entries with entries
 * from the type-specific view model that ActionFactory creates for the action. LoadChildren first
 * drops executable children that no longer reference this action, then pulls templates, reports
 * and auto-configs that do reference it from the shared MainViewModel collections. Those children
 * are re-parented to this node and registered back into their collections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
    public class ActionViewModel : BaseObjectTreeNodeViewModel<ActionModel>
    {
        public ActionViewModel(TreeNodeViewModel parent, ActionModel model, bool isLastNode = true)
            : base(parent, model, isLastNode)
        {
            ImageStyle = "ActionTreeNodeStyle";
        }

        public override void ViewDetail()
        {
            MainViewModel.Instance.ViewDoc(this);
        }

        public override bool MenuItemVisibility => true;
        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                List<MenuItemModel> menuItemVMs = new()
                {
                    new MenuItemModel(Resources.MENU_ITEM_PROPERTIES, "VectorPencilMenuItemStyle", new Command(Properties))
                };

                // A new properties view model is built on each read, and the factory result is
                // only used when it implements IMenuItemViewModels and returns a non-null
                // collection; the base action view model returns null, so those types add nothing
                // here.
                if (ActionFactory.CreateTypeViewModel(new ActionPropertiesDocViewModel(Model)) is IMenuItemViewModels actionVM)
                {
                    if (actionVM.MenuItemVMs is ObservableCollection<MenuItemModel> actionMenuItemVMs)
                    {
                        AddSeparater(menuItemVMs);
                        menuItemVMs.AddRange(actionMenuItemVMs);
                        menuItemVMs.Add(null);
                    }
                }

                // The unassign entry appears only when the action has more than one group
                // assignment id: with two ids it is offered, with one it is not.
                if (Model.GroupAssignmentsModel.Ids.Count > 1)
                {
                    AddSeparater(menuItemVMs);
                    menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_UNASSIGN, "VectorMinusBoxOutlineMenuItemStyle", new AsyncCommand(UnassignObjectFromGroup)));
                }

                AddSeparater(menuItemVMs);

                menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", CopyCommand, Resources.MENU_ITEM_COPY_SHORTCUT));

                // Paste and Link are offered only when the ShowActionPasteCommand hook is set and
                // returns true for this node; an unset hook hides both.
                if ((Commands.ShowActionPasteCommand != null) && Commands.ShowActionPasteCommand(this))
                {
                    menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_PASTE, null, PasteCommand, Resources.MENU_ITEM_PASTE_SHORTCUT));
                    menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_LINK, null, LinkCommand, Resources.MENU_ITEM_LINK_SHORTCUT));
                }

                AddSeparater(menuItemVMs);

                menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_EXPORT, "ExportMenuItemStyle", new Command(Export)));
                menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_DELETE, "VectorDeleteMenuItemStyle", DeleteCommand));
                menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_RENAME, "VectorTextBoxMenuItemStyle", RenameCommand, Resources.MENU_ITEM_RENAME_SHORTCUT));
                return new ObservableCollection<MenuItemModel>(menuItemVMs);
            }
        }
        /// <summary>
        /// A shorter menu for list views: Properties, any type-specific entries with null entries
        /// before and after them, then Export; no copy, paste, delete, rename or unassign entries.
        /// </summary>
        public override ObservableCollection<MenuItemModel> ListMenuItemVMs
        {
            get
            {
                List<MenuItemModel> menuItemVMs = new()
                {
                    new MenuItemModel(Resources.MENU_ITEM_PROPERTIES, "VectorPencilMenuItemStyle", new Command(Properties))
                };

                if (ActionFactory.CreateTypeViewModel(new ActionPropertiesDocViewModel(Model)) is IMenuItemViewModels actionVM)
                {
                    if (actionVM.MenuItemVMs is ObservableCollection<MenuItemModel> actionMenuItemVMs)
                    {
                        menuItemVMs.Add(null);
                        menuItemVMs.AddRange(actionMenuItemVMs);
                        menuItemVMs.Add(null);
                    }
                }

                menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_EXPORT, "ExportMenuItemStyle", new Command(Export)));
                return new ObservableCollection<MenuItemModel>(menuItemVMs);
            }
        }
        /// <summary>
        /// Unlike ViewDetail, an exception while opening the document is caught and passed to the
        /// DisplayException handler instead of reaching the caller.
        /// </summary>
        public override void Properties(object sender)
        {
            try
            {
                MainViewModel.Instance.ViewDoc(this);
            }
            catch (Exception ex)
            {
                Commands.DisplayException.Invoke(ex);
            }
        }

        protected override ActionModel CopyModel()
        {
            return new ActionModel(Model);
        }
        
        /// <summary>
        /// The work is synchronous; the awaited completed task only satisfies the async override.
        /// When DisplayChildren is false, only the loading placeholder is removed.
        /// </summary>
        protected override async Task LoadChildren()
        {
            RemoveLoadingViewModel();

            if (DisplayChildren)
            {
                // Removals are collected first and applied after the scan, so Children is not
                // changed while it is being enumerated; the list is only allocated when something
                // must go.
                List<TreeNodeViewModel> childrenVMsToRemove = null;
                foreach (TreeNodeViewModel childVM in Children)
                {
                    // Only executable children are checked, and any whose References call is false
                    // for this action is removed.
                    if ((childVM is IBaseExecutableViewModel executableVM) && (!executableVM.References(Model)))
                    {
                        if (childrenVMsToRemove == null)
                        {
                            childrenVMsToRemove = new();
                        }
                        childrenVMsToRemove.Add(childVM);
                    }
                }

                if (childrenVMsToRemove != null)
                {
                    foreach (TreeNodeViewModel childVMToRemove in childrenVMsToRemove)
                    {
                        RemoveChild(childVMToRemove);
                    }
                }

                // The three loaders share one list, so each one's second pass checks the type and
                // touches only its own kind of child.
                List<TreeNodeViewModel> itemsToAdd = new();
                LoadTemplateChildren(itemsToAdd);
                LoadReportChildren(itemsToAdd);
                LoadAutoConfigChildren(itemsToAdd);
                // Sorting runs once and only when something was added, so a pure removal leaves
                // the existing order unchanged.
                if (itemsToAdd.Count > 0)
                {
                    Children.AddRange(itemsToAdd);
                    SortChildren();
                }
            }

            await Task.CompletedTask;
        }

        private void LoadTemplateChildren(List<TreeNodeViewModel> itemsToAdd)
        {
            foreach (TemplateModel templateModel in MainViewModel.Instance.TemplateVMs.GetObjectModels())
            {
                // Contains by id keeps a child that is already shown from being added twice, so
                // repeated loads add only newly referencing templates.
                if (templateModel.References(Model) && (!Contains<TemplateViewModel>(templateModel.Id)))
                {
                    // The view model comes from the shared collection, so the same instance is
                    // re-parented here; a null lookup just skips that template.
                    TemplateViewModel templateVM = MainViewModel.Instance.TemplateVMs.GetObjectViewModel(templateModel.Id);
                    if (templateVM != null)
                    {
                        templateVM.Parent = this;
                        itemsToAdd.Add(templateVM);
                    }
                }
            }
            // After collection, each template added here is passed back to the shared collection's
            // AddObjectViewModel.
            foreach (TreeNodeViewModel itemToAdd in itemsToAdd)
            {
                if (itemToAdd is TemplateViewModel templateVM)
                {
                    MainViewModel.Instance.TemplateVMs.AddObjectViewModel(templateVM);
                }
            }
        }

        private void LoadReportChildren(List<TreeNodeViewModel> itemsToAdd)
        {
            foreach (ReportModel reportModel in MainViewModel.Instance.ReportVMs.GetObjectModels())
            {
                // Same rule as for templates: a report is added only if it references this action
                // and is not already a child.
                if (reportModel.References(Model) && (!Contains<ReportViewModel>(reportModel.Id)))
                {
                    ReportViewModel reportVM = MainViewModel.Instance.ReportVMs.GetObjectViewModel(reportModel.Id);
                    if (reportVM != null)
                    {
                        reportVM.Parent = this;
                        itemsToAdd.Add(reportVM);
                    }
                }
            }
            foreach (TreeNodeViewModel itemToAdd in itemsToAdd)
            {
                if (itemToAdd is ReportViewModel reportVM)
                {
                    MainViewModel.Instance.ReportVMs.AddObjectViewModel(reportVM);
                }
            }
        }

        private void LoadAutoConfigChildren(List<TreeNodeViewModel> itemsToAdd)
        {
            foreach (AutoConfigModel autoConfigModel in MainViewModel.Instance.AutoConfigVMs.GetObjectModels())
            {
                // Same rule again for auto-configs, by id within the auto-config type.
                if (autoConfigModel.References(Model) && (!Contains<AutoConfigViewModel>(autoConfigModel.Id)))
                {
                    AutoConfigViewModel autoConfigVM = MainViewModel.Instance.AutoConfigVMs.GetObjectViewModel(autoConfigModel.Id);
                    if (autoConfigVM != null)
                    {
                        autoConfigVM.Parent = this;
                        itemsToAdd.Add(autoConfigVM);
                    }
                }
            }
            foreach (TreeNodeViewModel itemToAdd in itemsToAdd)
            {
                if (itemToAdd is AutoConfigViewModel autoConfigVM)
                {
                    MainViewModel.Instance.AutoConfigVMs.AddObjectViewModel(autoConfigVM);
                }
            }
        }
    }
}
