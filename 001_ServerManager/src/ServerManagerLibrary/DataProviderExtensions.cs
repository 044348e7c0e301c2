using System;

namespace ServerManagerLibrary
{
    public static class DataProviderExtensions
    {
        /// <summary>
        /// Gets the <see cref="DataProviderTypes"/> value as a <see cref="System.String"/>.
        /// </summary>
        /// <param name="type">The <see cref="DataProviderTypes"/> value to get the string from.</param>
        /// <returns>The <see cref="System.String"/> representation of the <see cref="DataProviderTypes"/> value.</returns>
        public static string GetDescription(this DataProviderTypes type)
        {
            switch (type)
            {
                case DataProviderTypes.FileSystem:
                    return Resources.DATA_PROVIDER_TYPE_FILE_SYSTEM;
                case DataProviderTypes.SqlServer:
                    return Resources.DATA_PROVIDER_TYPE_SQL_SERVER;
                case DataProviderTypes.MySql:
                    return Resources.DATA_PROVIDER_TYPE_MY_SQL;
                case DataProviderTypes.ElasticSearch:
                    return Resources.DATA_PROVIDER_TYPE_ELASTIC_SEARCH;
                case DataProviderTypes.Sqlite:
                    return Resources.DATA_PROVIDER_TYPE_SQLITE;
            }
            // Unlisted types return null, so callers must handle a missing description.
            return null;
        }
    }
}
