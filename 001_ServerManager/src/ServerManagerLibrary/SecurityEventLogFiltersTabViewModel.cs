/*
 * Edits filter settings for one or more security event log filter models at once. Both
 * constructors keep the models in a list and pass their user filter models to the base.
 * InitializationComplete then collects each model's FilterIds into one SelectFiltersViewModel, and
 * setting FilterOptionId writes the chosen option to every model.
 */
using System.Collections.Generic;
using XPlatformShared;

namespace ServerManagerLibrary
{
    public class SecurityEventLogFiltersTabViewModel : UserFilterOptionsTabViewModel
    {
        public override string HelpTopic { get { return "Report Security Event Log Filters"; } }

        public PolymorphicType<FilterOptionTypes>[] AvailableFilterOptionTypes
        {
            get
            {
                // Builds a new array on each read; the ids are the FilterOptionTypes values that
                // FilterOptionId casts back.
                return new PolymorphicType<FilterOptionTypes>[] {
                    new PolymorphicType<FilterOptionTypes>((int)FilterOptionTypes.MATCH_ALL_LOGIC,           Resources.ALL),
                    new PolymorphicType<FilterOptionTypes>((int)FilterOptionTypes.MATCH_ONE_OR_MORE_LOGIC,   Resources.ANY),
                    new PolymorphicType<FilterOptionTypes>((int)FilterOptionTypes.MATCH_NONE_ONLY_LOGIC,     Resources.NONE_EX),
                    new PolymorphicType<FilterOptionTypes>((int)FilterOptionTypes.IGNORE,                    Resources.IGNORE) };
            }
        }

        public SelectFiltersViewModel FilterVMs { get; set; }

        private List<ISecurityEventLogFilterModel> models;

        public SecurityEventLogFiltersTabViewModel(ISecurityEventLogFilterModel model)
            : base(model.UserFiltersModel)
        {
            // The single-model form wraps its model in a list so the rest of the class handles
            // both forms alike.
            models = new List<ISecurityEventLogFilterModel>();
            models.Add(model);
        }

        public SecurityEventLogFiltersTabViewModel(List<ISecurityEventLogFilterModel> models, List<UserFiltersModel>userFilterModels)
            : base(userFilterModels)
        {
            this.models = models;
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();

            List<FkIdsModel> models_FkIds = new List<FkIdsModel>();

            foreach (ISecurityEventLogFilterModel model in models)
            {
                models_FkIds.Add(model.FilterIds);
            }

            FilterVMs = new SelectFiltersViewModel(Resources.LOG_ENTRY_FILTERS_TITLE, FilterTypes.EventLog, models_FkIds);

            // FilterVMs is created after construction, so bindings are told it changed.
            NotifyPropertyChanged("FilterVMs");
        }

        public override void Dispose()
        {
            // FilterVMs is null until InitializationComplete runs, hence the null check.
            FilterVMs?.Dispose();

            base.Dispose();
        }

        public int? FilterOptionId
        {
            set
            {
                // A null selection leaves every model unchanged.
                if (value == null) return;

                foreach (ISecurityEventLogFilterModel m in models)
                {
                    m.FilterOption = (FilterOptionTypes)value;
                }

                OnPropertyChanged("FilterOptionId");
            }
        }
    }
}
