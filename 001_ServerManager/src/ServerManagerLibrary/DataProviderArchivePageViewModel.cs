/*
 * Startup wizard page for the archive data provider: it builds an editable DataProviderViewModel
 * from the existing archive model, or from a new XML one, and passes type selection, validation
 * and saving through to it. TypeId and TypeVM read VM directly, so VM must exist before bindings
 * read them, which the constructor ensures by setting it unconditionally.
 */
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class DataProviderArchivePageViewModel : BasePageViewModel
    {
        public DataProviderViewModel VM { get; private set; }

        public string ImageLargeStyle
        {
            get
            {
                return "LargeDataProviderImageStyle";
            }
        }

        public string ImageLargeColorStyle
        {
            get
            {
                return "LargeDataProviderImageStyle";
            }
        }

        public string DetailTitle
        {
            get
            {
                return Resources.DATA_PROVIDER_PROPERTIES_ARCHIVE_TITLE;
            }
        }

        public string DetailSubTitle
        {
            get
            {
                return Resources.DATA_PROVIDER_PROPERTIES_ARCHIVE_SUBTITLE;
            }
        }

        public PolymorphicType<DataProviderTypes>[] AvailableTypes
        {
            get
            {
                return new DataProviderTypesHelper().AvailableTypes;
            }
        }

        public DataProviderArchivePageViewModel(StartupWizardDocViewModel parentVM) : base(parentVM)
        {
            // With no archive model yet, a new XML provider is created and given the Archive role;
            // otherwise VM gets a new DataProviderModel built from the stored one rather than the
            // stored instance itself.
            var model = MainViewModel.Instance.DataProviderVMs.AchiveLogRepositoryModel;
            if (model == null)
            {
                model = new DataProviderModel(DataProviderTypes.Xml);
                model.TypeModel.Role = DataProviderRoleTypes.Archive;
            }
            else
            {
                model = new DataProviderModel(model);
            }
            VM = new DataProviderViewModel(null, model, true);
        }

        public override void InitializationComplete()
        {
            VM?.InitializationComplete();
        }

        public int TypeId
        {
            get
            {
                return VM.TypeId;
            }
            set
            {
                if (VM.TypeId != value)
                {
                    VM.TypeId = value;
                    // Changing the type changes the type-specific view model, so bindings on
                    // TypeVM are told to re-read it; assigning the same id raises nothing.
                    NotifyPropertyChanged("TypeVM");
                }
            }
        }

        public BaseViewModel TypeVM
        {
            get
            {
                return VM.TypeVM;
            }
        }

        public override async Task<bool> Save()
        {
            // Returns true only when there were unsaved changes and VM.Save was awaited; an
            // unchanged page returns false without saving.
            if (VM.IsDirty)
            {
                await VM.Save();
                return true;
            }

            return false;
        }

        public override bool Validate()
        {
            return VM.Validate();
        }
    }
}
