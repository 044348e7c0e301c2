/*
 * Startup wizard page for the primary log data provider; it wraps a new DataProviderModel built
 * from the primary log repository model in an editable DataProviderViewModel and leaves type
 * selection, validation and saving to it.
 */
using System;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class DataProviderPageViewModel : BasePageViewModel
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
                return Resources.DATA_PROVIDER_PROPERTIES_TITLE;
            }
        }

        public string DetailSubTitle
        {
            get
            {
                return Resources.DATA_PROVIDER_PROPERTIES_SUBTITLE;
            }
        }

        public static PolymorphicType<DataProviderTypes>[] AvailableTypes
        {
            get
            {
                return new DataProviderTypesHelper().AvailableTypes;
            }
        }

        public DataProviderPageViewModel(StartupWizardDocViewModel parentVM) : base(parentVM)
        {
            // Unlike the archive page there is no null branch here: the primary model goes
            // straight to the DataProviderModel constructor.
            var model = new DataProviderModel(MainViewModel.Instance.DataProviderVMs.PrimaryLogRepositoryModel);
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
                    // TypeVM depends on the type, so a changed TypeId must notify TypeVM for the
                    // type-specific editor to be replaced.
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
            // False means nothing was dirty and nothing was saved; true follows an awaited
            // VM.Save.
            if (VM.IsDirty)
            {
                await VM.Save();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Validation belongs entirely to VM; this page adds no checks of its own.
        /// </summary>
        public override bool Validate()
        {
            return VM.Validate();
        }
    }
}
