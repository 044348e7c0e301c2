/*
 * Wraps one or several Graph audit log monitor item models so they can be edited together. It
 * exposes a filter-action selector and a regex/columns editor, both built over all wrapped models.
 * Each constructor calls InitializationComplete after the base collection has its models, and that
 * call builds both child view models. Loading default columns resets every model and then replaces
 * the editor. IsOptional is false here, so validity depends on the selector.
 */
using System.Collections.Generic;
using System.Linq;
using Monitor_Reports.Common;

namespace ServerManagerLibrary
{
    public class GraphAuditLogMonitorItemViewModel<T> : BaseViewModelCollection<T>, ILogMonitorSelectedItemViewModel where T : GraphAuditLogMonitorBaseItemModel
    {
        #region Properties
        public SelectFilterActionsViewModel SelectFilterActionsVM { get; private set; }

        public RegExColumnsViewModel RegExColumnsVM { get; protected set; }

        /// <summary>
        /// False by default, so the selector requires at least one filter action per wrapped model
        /// before Validate passes.
        /// </summary>
        protected virtual bool IsOptional { get { return false; } }
        #endregion
        #region Constructors
        public GraphAuditLogMonitorItemViewModel(T model) : base(model)
        {
            InitializationComplete();
        }

        public GraphAuditLogMonitorItemViewModel(List<T> models) : base(models)
        {
            InitializationComplete();
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();
            InitializeFilterActionsVM();
            InitializeRegExColumnsVM();
        }
        #endregion

        #region Methods

        protected void InitializeFilterActionsVM()
        {
            // One filter-action list per wrapped model, so a rule change made through the selector
            // reaches every model in the batch.
            var models = Models.Select(i => i.FilterActionModels).ToList();
            SelectFilterActionsVM = new SelectFilterActionsViewModel(LogTypes.GraphAudit, models, IsOptional);
            NotifyPropertyChanged("SelectFilterActionsVM");
        }

        protected virtual void InitializeRegExColumnsVM()
        {
            var columnsModels = Models.Select(i => (IColumnsModel)i).ToList();
            var regexsModels = Models.Select(i => (IRegExsModel)i).ToList();
            RegExColumnsVM = new RegExColumnsViewModel(columnsModels, regexsModels) { LoadColumnsCommand = new Command(LoadColumns) };
            RegExColumnsVM.ColumnsVM.IsDatabaseModel = false;
            NotifyPropertyChanged("RegExColumnsVM");
        }
        /// <summary>
        /// Bound to the editor's load command. It applies default columns to each model and then
        /// builds a fresh RegExColumnsVM, because the existing editor was built from the old
        /// columns.
        /// </summary>
        private void LoadColumns(object sender)
        {
            foreach (var Model in Models)
            {
                Model.ApplyDefaultColumns();
            }
            InitializeRegExColumnsVM();
        }
        #endregion
        public bool DisplayView
        {
            get { return true; }
        }
        public override bool Validate()
        {
            if (IsOptional) { return true; }
            // A null selector counts as valid. Otherwise the result is the selector's check that
            // no model's list is empty.
            if (SelectFilterActionsVM != null && !SelectFilterActionsVM.Validate()) { return false; }
            return true;
        }
    }
}
