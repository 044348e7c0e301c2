/*
 * Wraps one or several RegExModel instances for editing. The getters read the base class's Model,
 * built from the first model passed in. The Value and Enabled setters write the same value to
 * every wrapped model and then raise PropertyChanged. The context menu's delete entry is forwarded
 * to the parent collection view model.
 */
namespace ServerManagerLibrary
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public class RegExViewModel : BaseViewModel<RegExModel>
    {
        #region Variables

        private List<RegExModel> models;
        private ICollectionViewModel parentVM;

        #endregion Variables

        #region Ctor

        public RegExViewModel(ICollectionViewModel parentVM, RegExModel model) : base(model)
        {
            this.parentVM = parentVM;
            models = new List<RegExModel>();
            models.Add(model);
        }

        /// <summary>
        /// models[0] is read before the body runs, so an empty list throws. The list is kept by
        /// reference, so later changes to it affect which models the setters update.
        /// </summary>
        public RegExViewModel(ICollectionViewModel parentVM, List<RegExModel> models, bool displayCheckBox) : base(models[0])
        {
            this.parentVM = parentVM;
            this.models = models;
            this.DisplayCheckBox = displayCheckBox;
        }

        #endregion Ctor

        #region Properties

        public string Value
        {
            get => this.Model.Value;
            set
            {
                foreach (RegExModel model in this.models)
                {
                    model.Value = value;
                }

                this.OnPropertyChanged("Value");
            }
        }

        public bool? Enabled
        {
            get => this.Model.Enabled;
            set
            {
                // Null is ignored: every model keeps its flag and no change notification is
                // raised.
                if (value == null)
                {
                    return;
                }

                foreach (RegExModel model in this.models)
                {
                    model.Enabled = value.Value;
                }

                this.OnPropertyChanged("Enabled");
            }
        }

        /// <summary>
        /// A new collection is built on each read, and a null entry sits between the copy and
        /// delete items.
        /// </summary>
        public override ObservableCollection<MenuItemModel> MenuItemVMs => new ObservableCollection<MenuItemModel>
        {
            new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", new Command(Copy), Resources.MENU_ITEM_COPY_SHORTCUT),
            null,
            new MenuItemModel(Resources.MENU_ITEM_DELETE, "VectorDeleteMenuItemStyle", new Command(Delete), Resources.MENU_ITEM_DELETE_SHORTCUT),
        };

        #endregion Properties

        #region Methods

        public void Delete(object sender)
        {
            // When the parent does not implement IDeletableCollectionViewModel, the delete command
            // does nothing.
            if (this.parentVM is IDeletableCollectionViewModel deletableVM)
            {
                deletableVM.Delete();
            }
        }

        public override string ToString()
        {
            return $"{this.Enabled}, {this.Value}";
        }

        public string GetKeyFromValue()
        {
            return this.Model.GetKeyFromValue();
        }

        #endregion Methods
    }
}
