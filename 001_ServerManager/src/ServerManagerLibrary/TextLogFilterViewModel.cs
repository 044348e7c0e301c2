namespace ServerManagerLibrary
{
    /// <summary>
    /// The view-model for letting the user choose which type of query
    /// to make for TextLogEntry filters.
    /// </summary>
    public class TextLogFilterViewModel : BaseSubTypeFilterViewModel
    {
        #region Constructor

        public TextLogFilterViewModel(TextLogFilterModel model) : base(model) { }

        #endregion // Constructor

        #region Methods

        /// <summary>
        /// Creates the view-model for the selected sub-type.
        /// </summary>
        protected override void CreateTypeViewModel()
        {
            // Each case casts Model.TypeModel to the matching text-log model; a type model that
            // does not match Type throws InvalidCastException.
            switch (Type)
            {
                case FilterSubTypes.Simple:
                    TypeVM = new TextLogSimpleFilterViewModel((TextLogSimpleFilterModel)Model.TypeModel);
                    break;
                case FilterSubTypes.Complex:
                    TypeVM = new TextLogComplexFilterViewModel((TextLogComplexFilterModel)Model.TypeModel);
                    break;
                case FilterSubTypes.CSharp:
                    TypeVM = new CSharpFilterViewModel((TextLogCSharpFilterModel)Model.TypeModel);
                    break;
                default:
                    // An unknown sub-type leaves no view-model shown rather than keeping the
                    // previous one.
                    TypeVM = null;
                    break;
            }
            // Raised after every branch, including null, so bindings drop a stale sub-type view.
            NotifyPropertyChanged("TypeVM");
        }

        #endregion // Methods

    }
}
