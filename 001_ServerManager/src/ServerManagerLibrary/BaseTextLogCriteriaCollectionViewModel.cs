namespace ServerManagerLibrary
{
    /// <summary>
    /// The base view-model for all of the filter-criteria collections for the Text-Log Filters.
    /// (If the model has no criteria and its parent is new, one empty criteria is added.)
    /// </summary>
    public abstract class BaseTextLogCriteriaCollectionViewModel : BaseCriteriaCollectionViewModel<TextLogFilterCriteriaViewModel, TextLogFilterCriteriaModel>
    {
        #region Constructor

        public BaseTextLogCriteriaCollectionViewModel(TextLogSimpleFilterModel model) : base(model)
        {
            foreach (TextLogFilterCriteriaModel CriteriaModel in model.CriteriaModels.Items)
            {
                ItemVMs.Add(new TextLogFilterCriteriaViewModel(CriteriaModel));
            }
            // A new filter opens with one empty criteria only when nothing was loaded and the
            // parent is new; existing filters with no criteria stay empty.
            if (ItemVMs.Count == 0 && model.Parent != null && model.Parent.IsNew)
            {
                TextLogFilterCriteriaViewModel itemVM = new TextLogFilterCriteriaViewModel(new TextLogFilterCriteriaModel());
                // The model gets the criteria before the view-model list does, so both hold the
                // same item in the same order.
                model.CriteriaModels.Add(itemVM.Model, true);
                ItemVMs.Add(itemVM);
            }
        }

        #endregion // Constructor
    }
}
