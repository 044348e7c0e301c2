/*
 * Supplies the document shown for a single data provider's properties, wrapping the
 * DataProviderViewModel passed to the base class. It adds a help topic, the list of selectable
 * provider types and a Test command that runs the wrapped view model's test. It also builds a
 * title and subtitle, picked by provider type and by whether the model is new.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared.Interface;

namespace ServerManagerLibrary
{
    public class DataProviderPropertiesDocViewModel : BaseObjectDocumentViewModel<DataProviderViewModel, DataProviderModel>
    {
        public override string HelpTopic
        {
            get
            {
                return "Data Providers";
            }          
        }

        public PolymorphicType<DataProviderTypes>[] AvailableTypes
        {
            get
            {
                // A new helper is created on every read; the property keeps no cached list.
                DataProviderTypesHelper helper = new DataProviderTypesHelper();

                return helper.AvailableTypes;
            }
        }

        public override bool DisplayTest
        {
            get
            {
                return true;
            }
        }

        public override ICommand TestCommand
        {
            get
            {
                // A new command object is returned on every access of the property.
                return new AsyncCommand(Test);
            }
        }

        public String ImageLargeStyle
        {
            get
            {
                return "DataProviderDocumentStyle";
            }
        }

        public DataProviderPropertiesDocViewModel(DataProviderViewModel vm)
            : base(vm)
        {
        }

        public async Task Test()
        {
            try
            {
                // Any exception that reaches here is shown to the user rather than propagated to
                // the command.
                await VM.Test();
            }
            catch (Exception exc)
            {
                Commands.DisplayException(exc);
            }
        }

        public override string DetailTitle
        {
            get
            {
                // Starts null, and a null prefix concatenates as empty, so an existing provider
                // gets description + " - " + DATA_PROVIDER_DETAIL_TITLE. A new MySql provider gets
                // MENU_ITEM_NEW + " - " in front of that.
                String title = null;

                if (VM.Model.IsNew)
                {
                    title = Resources.MENU_ITEM_NEW + " - ";
                }

                switch (VM.Type)
                {
                    case DataProviderTypes.FileSystem:
                    case DataProviderTypes.MySql:            
                    case DataProviderTypes.SqlServer:        
                    case DataProviderTypes.CosmosDb:       
                    case DataProviderTypes.ElasticSearch:    
                    case DataProviderTypes.Sqlite:                      
                        return title + VM.Type.GetDescription() + " - " + Resources.DATA_PROVIDER_DETAIL_TITLE;

                    default:
                        // Types not listed above fall back to the generic new-provider title,
                        // still with the new prefix if the model is new.
                        return title + Resources.NEW_DATA_PROVIDER;
                }
            }
        }

        public override string DetailSubTitle
        {
            get
            {
                // Each listed type maps to its own descriptive subtitle; any other type uses the
                // newable-object description.
                switch (VM.Type)
                {
                    case DataProviderTypes.FileSystem:
                        return Resources.DATA_PROVIDER_DETAIL_SUB_TITLE_FILE_SYSTEM_EX;

                    case DataProviderTypes.SqlServer:
                        return Resources.DATA_PROVIDER_DETAIL_SUB_TITLE_SQL_SERVER_EX;

                    case DataProviderTypes.MySql:
                        return Resources.DATA_PROVIDER_DETAIL_SUB_TITLE_MY_SQL_EX;

                    case DataProviderTypes.CosmosDb:
                        return Resources.DATA_PROVIDER_DETAIL_SUB_TITLE_COSMOSDB_EX;

                    case DataProviderTypes.ElasticSearch:
                        return Resources.DATA_PROVIDER_DETAIL_SUB_TITLE_ELASTICSEARCH_EX;

                    case DataProviderTypes.Sqlite:
                        return Resources.DATA_PROVIDER_DETAIL_SUB_TITLE_SQLITE;

                    default:
                        return Resources.NEWABLE_OBJECT_DATA_PROVIDER_DESC;
                }
            }
        }
    }
}
