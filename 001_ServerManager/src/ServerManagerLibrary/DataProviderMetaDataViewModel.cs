/*
 * Backs a read-only view of one data provider's metadata, chosen by role. The constructor picks
 * the Primary or Archive provider model from MainViewModel. InitializeAsync then fetches the
 * metadata model, turns each key/value pair into a MetaDataRow and replaces the MetaData
 * collection. IsWaitingForResult is raised at construction and lowered only when InitializeAsync
 * finishes, so InitializeAsync must be called for the busy state to clear. IsEnabled,
 * DisplayTable, ImageStyle and ImageSource are all derived from whether the provider and metadata
 * models are present, and Edit opens the provider's own properties document.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using XPlatformShared.Interface;

namespace ServerManagerLibrary
{
    public class DataProviderMetaDataViewModel : BaseViewModel
    {
        /// <summary>
        /// Only Primary and Archive resolve a provider model in the constructor; any other role
        /// leaves dataProviderModel null and the view disabled.
        /// </summary>
        DataProviderRoleTypes roleType;
        /// <summary>
        /// Metadata fetched by InitializeAsync; it stays null before that call or after a failure,
        /// which keeps DisplayTable false.
        /// </summary>
        MetaDataModel model;
        DataProviderModel dataProviderModel;


        public MyObservableCollection<MetaDataRow> MetaData { get; private set; } = new MyObservableCollection<MetaDataRow>();

        public ICommand EditCommand
        {
            get
            {
                return new Command(Edit);
            }
        }

        public DataProviderMetaDataViewModel(DataProviderRoleTypes roleType)
        {
            
            // Raised before any data exists; the finally block in InitializeAsync is what lowers
            // it again.
            IsWaitingForResult = true;
            
            this.roleType = roleType;

            switch (roleType)
            {
                case DataProviderRoleTypes.Primary:
                    dataProviderModel = MainViewModel.Instance.LogRepositoryDataProviderModel;
                    break;
                    
                case DataProviderRoleTypes.Archive:
                    dataProviderModel = MainViewModel.Instance.ArchiveLogRepositoryDataProviderModel;
                    break;
            }

            // No provider is configured for this role, so bindings are told that IsEnabled is
            // false.
            if(dataProviderModel == null)
            {
                NotifyPropertyChanged("IsEnabled");
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            model = null;

            Exception = null;

            // Clears and then drops the collection; ProcessModel uses ?. on MetaData, so rows
            // produced after Dispose are not stored.
            MetaData?.Clear();
            MetaData = null;
        }

        public bool IsEnabled
        {
            get
            {
                return (dataProviderModel != null);
            }
        }

        public async Task InitializeAsync()
        {
            try
            {
                // Returning here still runs the finally block, so the busy flag is cleared even
                // when there is nothing to load.
                if (dataProviderModel == null)
                {
                    return;
                }

                model = await MainViewModel.Instance.GetDataProviderMetaDataModel(roleType);
                ProcessModel();
                NotifyPropertyChanged("DisplayTable");
            }
            catch(Exception exc)
            {
                // The error is kept for binding instead of being rethrown, and the two
                // notifications refresh the error display.
                Exception = exc;

                NotifyPropertyChanged("Error");
                NotifyPropertyChanged("DisplayError");
            }
            finally
            {
                IsWaitingForResult = false;
            }
        }
                
        public String Title
        {
            get
            {
                switch (roleType)
                {
                    case DataProviderRoleTypes.Primary:
                        return Resources.ROLE_TYPE_LOG_REPOSITORY; 

                    case DataProviderRoleTypes.Archive:
                        return Resources.ROLE_TYPE_ARCHIVE_LOG_REPOSITORY;
                    
                    default:
                        return null;
                }
            }
        }


        public bool DisplayTable
        {
            get
            {
                return (model != null);
            }
        }

        public String ImageStyle
        {
            get
            {
                if (dataProviderModel == null)
                {
                    return null;
                }

                // ElasticSearch and any unlisted type share the same default style.
                switch (dataProviderModel.Type)
                {
                    case DataProviderTypes.ElasticSearch:
                        return "LogImageLabelStyle";

                    case DataProviderTypes.FileSystem:
                        return "GarnovoLabelStyle";

                    case DataProviderTypes.MySql:
                        return "MySqlLabelStyle";

                    case DataProviderTypes.SqlServer:
                        return "SqlServerLabelStyle";

                    case DataProviderTypes.Sqlite:
                        return "SqliteLabelStyle";

                    default:
                        return "LogImageLabelStyle";
                }
            }
        }

        public String ImageSource
        {
            get
            {
                if (dataProviderModel == null)
                {
                    return null;
                }

                // ElasticSearch has no case here and, like any other unlisted type, gets no image.
                switch (dataProviderModel.Type)
                {
                    case DataProviderTypes.FileSystem:
                        return "/Images/Integration/EvriVio.png";

                    case DataProviderTypes.MySql:
                        return "/Images/Integration/MySql.png";

                    case DataProviderTypes.SqlServer:
                        return "/Images/Integration/SqlServer.png";

                    case DataProviderTypes.Sqlite:
                        return "/Images/Integration/Sqlite.png";

                    default:
                        return null;
                }
            }
        }


        void ProcessModel()
        {
            if(model == null)
            {
                return;
            }

            // The full list is built first so that ReplaceRange swaps all rows in one call; a
            // metadata dictionary with three entries yields three rows in its enumeration order.
            List<MetaDataRow> list = new List<MetaDataRow>();

            foreach (KeyValuePair<String, Object> pair in model.MetaData)
            {
                list.Add(new MetaDataRow(pair.Key, pair.Value));
            }

            MetaData?.ReplaceRange(list);
        }

        public void Edit(object sender)
        {
            // Looks up the provider's existing tree view model by Id and opens its document;
            // nothing happens if no view model is found.
            DataProviderViewModel vm = MainViewModel.Instance.DataProviderVMs.GetObjectViewModel(dataProviderModel.Id, null);

            if (vm != null)
            {
                MainViewModel.Instance.ViewDoc(vm);
            }
        }
    }
}
