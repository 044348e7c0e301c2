/*
 * Backs the properties document for one schedule. The constructor settles which model instance is
 * edited, then builds a type-specific editor (fixed, range or real-time) through
 * CreateTypeViewModel. That method also names new schedules from their values. Titles and
 * subtitles are worked out from the schedule type each time they are read.
 */
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class SchedulePropertiesDocViewModel : BaseObjectPropertiesDocumentViewModel<ScheduleModel>
    {
        #region ViewModelDocument Members

        public override string HelpTopic
        {
            get
            {
                return "Schedules";
            }
        }

        public PolymorphicType<ScheduleTypes>[] AvailableTypes
        {
            get
            {
                return new[] 
                {
                    new PolymorphicType<ScheduleTypes>((int) ScheduleTypes.Fixed, Resources.SCHEDULE_TYPE_FIXED),
                    new PolymorphicType<ScheduleTypes>((int) ScheduleTypes.Range, Resources.SCHEDULE_TYPE_RANGE),
                    new PolymorphicType<ScheduleTypes>((int) ScheduleTypes.RealTime, Resources.REAL_TIME)
                };
            }
        }

        public string ImageLargeStyle
        {
            get
            {
                return "ScheduleDocumentStyle";
            }
        }

        #endregion

        public SchedulePropertiesDocViewModel(ScheduleModel model)
            : base(model)
        {
            // An existing schedule is replaced by a new ScheduleModel built from it before
            // anything else reads Model, so the editors bind to that instance rather than to the
            // one passed in. A new schedule is edited directly.
            if (!Model.IsNew)
            {
                Model = new ScheduleModel(model);
            }

            // This must follow the model swap, since each editor keeps this document and reads
            // Model when it initializes.
            TypeVM = CreateTypeViewModel();
            Title = Model.ToString();
        }

        public string PropertiesTitle
        {
            get { return Model.ToString(); }
        }

        public override string DetailTitle
        {
            get
            {
                string title = null;
                if (Model.IsNew)
                {
                    // For existing schedules, title stays null, and concatenating null adds
                    // nothing. A new schedule therefore gets the MENU_ITEM_NEW text and " - "
                    // before the type, while an existing one does not.
                    title = Resources.MENU_ITEM_NEW + " - ";
                }

                switch (Model.Type)
                {
                    case ScheduleTypes.Fixed:
                        return title + Resources.SCHEDULE_TYPE_FIXED + " " + Resources.SCHEDULE_DETAIL_TITLE;
                    case ScheduleTypes.Range:
                        return title + Resources.SCHEDULE_TYPE_RANGE + " " + Resources.SCHEDULE_DETAIL_TITLE;
                    case ScheduleTypes.RealTime:
                        return title + Resources.REAL_TIME + " " + Resources.SCHEDULE_DETAIL_TITLE;
                    // An unknown type gets the NEW_SCHEDULE text alone, without the new prefix.
                    default:
                        return Resources.NEW_SCHEDULE;
                }
            }
        }

        public override string DetailSubTitle
        {
            get
            {
                switch (Model.Type)
                {
                    case ScheduleTypes.Fixed:
                        return Resources.SCHEDULE_DETAIL_SUB_TITLE_FIXED;
                    case ScheduleTypes.Range:
                        return Resources.SCHEDULE_DETAIL_SUB_TITLE_RANGE;
                    case ScheduleTypes.RealTime:
                        return Resources.SCHEDULE_DETAIL_SUB_TITLE_REALTIME;
                    default:
                        return null;
                }
            }
        }


        /// <summary>
        /// Returns null for an unknown type. InitializationComplete is called here so each editor's
        /// child view models exist before the document binds to it.
        /// </summary>
        protected override BaseViewModel CreateTypeViewModel()
        {
            BaseViewModel newModel = null;

            switch (Model.Type)
            {
                case ScheduleTypes.Fixed:
                    newModel = new ScheduleFixedViewModel(this);
                    break;
                case ScheduleTypes.Range:
                    newModel = new ScheduleRangeViewModel(this);
                    break;
                case ScheduleTypes.RealTime:
                    newModel = new ScheduleRealTimeViewModel(this);
                    break;
                default:
                    newModel = null;
                    break;
            }

            if (newModel != null)
            {
                newModel.InitializationComplete();
            }

            // Only new schedules are named automatically, and only while the user has not set a
            // name. The name is built from the schedule's values, then passed with all loaded
            // schedule models to GetNextAvailableName, which returns the final name.
            if (Model.IsNew)
            {
                if (AutoGenerateNameVM == null || !AutoGenerateNameVM.IsValueSetByUser)
                {
                    Model.Name = Model.GenerateNameFromValues();
                    Model.Name = BasePkNameModel.GetNextAvailableName(MainViewModel.Instance.ScheduleVMs.GetObjectModels(), Model.Name);
                }
                if (AutoGenerateNameVM != null)
                {
                    // Raised whether or not the name changed, so the name field refreshes after
                    // any type switch.
                    AutoGenerateNameVM.NotifyPropertyChanged(nameof(Model.Name));
                }
            }
            return newModel;
        }

        #region Delete

        public override Task DeletePrompt()
        {
            // The prompt gets a new parentless tree node wrapping this document's Model, not the
            // node shown in the tree.
            return MainViewModel.Instance.DeletePrompt(new ScheduleViewModel(null, Model, true));
        }

        #endregion
    }
}
