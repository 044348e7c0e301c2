/*
 * Builds the concrete data provider model that matches a DataProviderModel's Type, in one of three
 * ways: copying from another provider's type model, creating one for a model, or reading one from
 * a binary stream. Any type without a case yields null, so callers must handle a missing provider.
 */
using System.IO;
using ServerManagerLibrary;

namespace ServerManagerLibrary.ServerManagerLibrary
{

    public static class DataProviderFactory
    {
        public static BaseDataProviderModel Create(DataProviderModel target, DataProviderModel source)
        {
            // Dispatches on the source's Type and casts its TypeModel to the matching class, so a
            // TypeModel of another class throws InvalidCastException.
            switch (source.Type)
            {
                case DataProviderTypes.FileSystem:
                    return new FileSystemDataProviderModel(target, (FileSystemDataProviderModel)source.TypeModel);
                case DataProviderTypes.SqlServer:
                    return new SqlServerDataProviderModel(target, (SqlServerDataProviderModel)source.TypeModel);
                case DataProviderTypes.MySql:
                    return new MySqlDataProviderModel(target, (MySqlDataProviderModel)source.TypeModel);
                case DataProviderTypes.ElasticSearch:
                    return new ElasticSearchDataProviderModel(target, (ElasticSearchDataProviderModel)source.TypeModel);
                case DataProviderTypes.Sqlite:
                    return new SqliteDataProviderModel(target, (SqliteDataProviderModel)source.TypeModel);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Creates a provider of the model's own Type without copying from another provider.
        /// </summary>
        public static BaseDataProviderModel Create(DataProviderModel model)
        {
            switch (model.Type)
            {
                case DataProviderTypes.FileSystem:
                    return new FileSystemDataProviderModel(model);
                case DataProviderTypes.SqlServer:
                    return new SqlServerDataProviderModel(model);
                case DataProviderTypes.MySql:
                    return new MySqlDataProviderModel(model);
                case DataProviderTypes.ElasticSearch:
                    return new ElasticSearchDataProviderModel(model);
                case DataProviderTypes.Sqlite:
                    return new SqliteDataProviderModel(model);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The constructor reads from br, so the reader must be positioned at this provider's
        /// serialized data. This is the only overload with a CosmosDb case; the other two return
        /// null for it.
        /// </summary>
        public static BaseDataProviderModel Create(DataProviderModel target, BinaryReader br)
        {
            switch (target.Type)
            {
                case DataProviderTypes.FileSystem:
                    return new FileSystemDataProviderModel(target, br);
                case DataProviderTypes.SqlServer:
                    return new SqlServerDataProviderModel(target, br);
                case DataProviderTypes.MySql:
                    return new MySqlDataProviderModel(target, br);
                case DataProviderTypes.CosmosDb:
                    return new CosmosDbDataProviderModel(target, br);
                case DataProviderTypes.ElasticSearch:
                    return new ElasticSearchDataProviderModel(target, br);
                case DataProviderTypes.Sqlite:
                    return new SqliteDataProviderModel(target, br);
                default:
                    return null;
            }
        }
    }
}
