/*
 * An abstract base for object view models that edit a group-assigned model, providing save,
 * delete, rename, export, automatic name generation and validation. The constructor assigns the
 * model, adds a new model to its parent group, and then calls CreateTypeViewModel so a derived
 * class can build TypeVM. InitializationComplete passes on to TypeVM and creates
 * AutoGenerateNameVM the first time it runs. The IDataErrorInfo indexer maps view property names
 * to model errors, and Validate combines the name, type and TypeVM checks into one boolean result.
 * Rename and delete go through MainViewModel.Instance in the same way as for tree nodes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    abstract public class BaseObjectViewModel<T> : BaseGroupAssigmentViewModel<T>, System.ComponentModel.IDataErrorInfo, IObjectViewModel, INameViewModel, IDeletable
        where T : BaseGroupAssignmentModel
    {
        public abstract Task Save(bool validate = true);

        protected abstract T CopyModel();

        public abstract void Properties(object sender);

        public IIsWaitingForResultViewModel IIsWaitingForResultVM { get; set; }
        public BaseVerboseViewModel VerboseVM { get; set; }
        public BaseViewModel TypeVM { get; protected set; }
        public AutoGenerateNameViewModel AutoGenerateNameVM { get; private set; }

        public ICommand SaveCommand
        {
            get
            {
                return new AsyncCommand(Save);
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return new AsyncCommand(DeletePrompt);
            }
        }

        public virtual int TypeId { get; set; }

        /// <summary>
        /// Runs the abstract Save with validation turned on.
        /// </summary>
        public virtual async Task Save()
        {
            await Save(true);
        }

        public BaseObjectViewModel(TreeNodeViewModel parent, T model, bool isLastNode = true)
            : base(parent, isLastNode)
        {
            Model = model;
            // Only new models get the parent group's id; existing models keep their assignments.
            // Nothing is added when the parent is not a GroupViewModel.
            if (Model.IsNew)
            {
                GroupViewModel parentGroupVM = parent as GroupViewModel;
                if (parentGroupVM != null)
                {
                    Model.GroupAssignmentsModel.AddId(parentGroupVM.Id);
                }
            }
            ImplementsRename = true;
            // This runs inside the base constructor, so an override executes before the derived
            // constructor body has set its own fields.
            CreateTypeViewModel();
        }

        public override void Dispose()
        {
            // TypeVM can be this object itself, and the check stops Dispose from calling itself.
            if (this != TypeVM)
            {
                TypeVM?.Dispose();
            }
            VerboseVM?.Dispose();
            base.Dispose();
        }

        protected virtual void CreateTypeViewModel()
        {
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();
            TypeVM?.InitializationComplete();
            // Created only once; later InitializationComplete calls reuse the existing instance
            // and raise no notification.
            if (AutoGenerateNameVM == null)
            {
                AutoGenerateNameVM = new AutoGenerateNameViewModel(Model);
                AutoGenerateNameVM.InitializationComplete();
                NotifyPropertyChanged("AutoGenerateNameVM");
            }
        }

        public void Copy(T model)
        {
            Model.Copy(model);
            NotifyPropertiesChanged();
        }

        public void InitializeVerboseVM()
        {
            // The first call creates the verbose view model and notifies bindings. Later calls
            // clear the existing one instead of replacing it.
            if (VerboseVM == null)
            {
                VerboseVM = new BaseVerboseViewModel();
                NotifyPropertyChanged("VerboseVM");
            }
            else
            {
                VerboseVM.Clear(this);
            }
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
            // The order matches the tree-node rename: the update is awaited before the live model
            // changes, so a failed update leaves the name as it was.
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
            // Only acts when given this instance. The model is deleted before dispose, so an
            // exception from DeleteModel skips the dispose.
            if (baseVM == this)
            {
                await MainViewModel.Instance.DeleteModel(Model);
                baseVM.Dispose();
            }
        }

        public void AutoGenerateName(object sender)
        {
            // Assigning through Name rather than the model directly lets the Name setter handle
            // the change.
            Name = Model.GenerateNameFromValues();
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
                // Unlike the tree-node menu, this one has no copy, paste, link or rename entries
                // and no separators.
                var menuItemVMs = new ObservableCollection<MenuItemModel>()
                {
                    new MenuItemModel(Resources.MENU_ITEM_PROPERTIES, "VectorPencilMenuItemStyle", new Command(Properties)),
                };
                if (Model.GroupAssignmentsModel.Ids.Count > 1)
                {
                    menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_UNASSIGN, "VectorMinusBoxOutlineMenuItemStyle", new AsyncCommand(UnassignObjectFromGroup)));
                }
                menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_EXPORT, "ExportMenuItemStyle", new Command(Export)));
                menuItemVMs.Add(new MenuItemModel(Resources.MENU_ITEM_DELETE, "VectorDeleteMenuItemStyle", DeleteCommand));
                return menuItemVMs;
            }
        }

        public void Export(object sender)
        {
            Commands.Export(Model);
        }

        public string this[string columnName]
        {
            get
            {
                // No errors are reported until Initialized is true.
                if (!Initialized)
                {
                    return null;
                }
                // The auto-name control edits the name, so its error is the model's Name error.
                if (columnName == "AutoGenerateNameVM")
                {
                    return Model["Name"];
                }
                // An error query for TypeVM reports the type error message when TypeVM is missing
                // or has errors.
                if (columnName == "TypeVM")
                {
                    return (TypeVM == null || TypeVM.HasErrors) ? Resources.VALIDATION_ERROR_TYPE : null;
                }
                return Model[columnName];
            }
        }

        public override IEnumerable GetErrors(string propertyName)
        {
            return new List<string>() { this[propertyName] };
        }

        /// <summary>
        /// Each failing check sets HasErrors and raises ErrorsChanged for the affected property. At
        /// the end, HasErrors on this object and on TypeVM is reset to false and the result is
        /// given only through the return value. For example, an invalid name raises the error for
        /// "Name", then the method resets the flag and returns false.
        /// </summary>
        public override bool Validate()
        {
            if (!base.Validate())
            {
                return false;
            }
            if (!Model.IsNameValid())
            {
                HasErrors = true;
                RaiseErrorsChanged(this, "Name");
            }
            // The result of the auto-name validation is not used in the return value; any effect
            // comes through its own error handling.
            AutoGenerateNameVM?.Validate();
            if (!Model.IsTypeValid())
            {
                HasErrors = true;
                RaiseErrorsChanged(this, "TypeId");
            }
            // When TypeVM is this object, the TypeVM check is skipped to avoid validating itself
            // again. A missing TypeVM counts as a type error.
            if (this != TypeVM)
            {
                if (TypeVM == null || !TypeVM.Validate())
                {
                    HasErrors = true;
                    RaiseErrorsChanged(this, "TypeId");
                }
            }
            if (HasErrors || (TypeVM != null && TypeVM.HasErrors))
            {
                HasErrors = false;
                if (TypeVM != null) { TypeVM.HasErrors = false; }
                return false;
            }
            return true;
        }
    }
}
