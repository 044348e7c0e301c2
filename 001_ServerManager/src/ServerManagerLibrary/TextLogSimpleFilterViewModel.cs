namespace ServerManagerLibrary
{
    /// <summary>
    /// The view-model for a simple query in TextLogEntry filters.
    /// </summary>
    public class TextLogSimpleFilterViewModel : BaseSimpleFilterViewModel<TextLogSimpleFilterModel, TextLogFilterCriteriaViewModel, TextLogFilterCriteriaModel>
    {
        #region Constructor

        /// <summary>
        /// Make a new simple filter view-model for TextLogEntry filters.
        /// </summary>
        public TextLogSimpleFilterViewModel(TextLogSimpleFilterModel model) : base(model) { }

        #endregion // Constructor

        #region Methods

        /// <summary>
        /// This was overriden so we can edit the criteria.
        /// </summary>
        public override BaseViewModel Add()
        {
            // A null result means the dialog was cancelled, and nothing is added.
            TextLogFilterCriteriaViewModel vm = Commands.ConfigureTextLogFilterCriteria.Invoke(null);
            if (vm != null)
            {
                // Added to the model first, then to the shown collection, keeping them in step.
                Model.CriteriaModels.Add(vm.Model, true);
                ItemCollectionVM.Add(vm);
            }
            return vm;
        }

        /// <summary>
        /// Edit the selected item.
        /// </summary>
        public override void Edit(object sender)
        {
            TextLogFilterCriteriaViewModel oldVM = sender as TextLogFilterCriteriaViewModel;
            if (oldVM == null) { return; }
            // The dialog edits a copy so that cancelling leaves the original criteria untouched.
            TextLogFilterCriteriaViewModel vmCopy = new TextLogFilterCriteriaViewModel(new TextLogFilterCriteriaModel(oldVM.Model));
            TextLogFilterCriteriaViewModel newVM = Commands.ConfigureTextLogFilterCriteria.Invoke(vmCopy);
            // On confirm the values are copied into the existing view-model, keeping its place and
            // identity in the collection.
            if (newVM != null) { oldVM.Copy(newVM); }
        }

        /// <summary>
        /// Creates the list or table criteria view-model for this simple filter's model.
        /// </summary>
        protected override BaseCriteriaCollectionViewModel<TextLogFilterCriteriaViewModel, TextLogFilterCriteriaModel> CreateCollectionViewModel(BaseSimpleFilterViewModel<TextLogSimpleFilterModel, TextLogFilterCriteriaViewModel, TextLogFilterCriteriaModel> parentVM)
        {
            // IsList picks the layout; both layouts wrap the same Model, so switching keeps the
            // criteria.
            if (IsList)
            {
                return new TextLogListCriteriaViewModel(Model);
            }
            return new TextLogTableCriteriaViewModel(Model);
        }

        #endregion // Methods
    }
}
