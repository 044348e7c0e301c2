/*
 * Supplies the list of data provider kinds offered for selection. Each kind is paired with a
 * resource display string, and a NONE entry carrying the select-type prompt comes first.
 */
namespace ServerManagerLibrary
{
    public class DataProviderTypesHelper
    {
        public PolymorphicType<DataProviderTypes>[] AvailableTypes
        {
            get
            {
                // A new array is built on every read, so a caller that changes its copy does not
                // affect later reads. The order is NONE, Sqlite, MySql, SqlServer, FileSystem.
                return new PolymorphicType<DataProviderTypes>[]
                {
                    new PolymorphicType<DataProviderTypes>(DataProviderTypes.NONE, Resources.SELECT_TYPE),
                    new PolymorphicType<DataProviderTypes>(DataProviderTypes.Sqlite, Resources.DATA_PROVIDER_TYPE_SQLITE),
                    new PolymorphicType<DataProviderTypes>(DataProviderTypes.MySql, Resources.DATA_PROVIDER_TYPE_MY_SQL),
                    new PolymorphicType<DataProviderTypes>(DataProviderTypes.SqlServer, Resources.DATA_PROVIDER_TYPE_SQL_SERVER),
                    new PolymorphicType<DataProviderTypes>(DataProviderTypes.FileSystem, Resources.DATA_PROVIDER_TYPE_FILE_SYSTEM),
                };
            }
        }
    }
}
