using System;
using System.IO;
using ServerManager.Lib.Data.FileSystem;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.Data.SqlServer;

namespace ServerManager.Lib.Data
{
    /// <summary>
    /// Builds the provider-specific settings (and their editor) for a data provider's type.
    /// </summary>
    public static class DataProviderFactory
    {
        /// <summary>
        /// New settings of the given type with their defaults.
        /// </summary>
        public static BaseDataProviderCfg CreateCfg(DataProviderCfg dataProviderCfg, DataProviderTypes type)
        {
            switch (type)
            {
                case DataProviderTypes.FileSystem: return new FileSystemDataProviderCfg(dataProviderCfg);
                case DataProviderTypes.SqlServer: return new SqlServerDataProviderCfg(dataProviderCfg);
                case DataProviderTypes.MySQL: return new MySQLDataProviderCfg(dataProviderCfg);
                case DataProviderTypes.Oracle: return new OracleDataProviderCfg(dataProviderCfg);
                default: throw new NotSupportedException("Unsupported data provider: " + type);
            }
        }

        /// <summary>
        /// A copy of the settings of cfg (of cfg's type) for dataProviderCfg.
        /// </summary>
        public static BaseDataProviderCfg CreateCfg(DataProviderCfg dataProviderCfg, DataProviderCfg cfg, bool copy)
        {
            switch (cfg.Type)
            {
                case DataProviderTypes.FileSystem: return new FileSystemDataProviderCfg(dataProviderCfg, (FileSystemDataProviderCfg)cfg.BaseCfg, copy);
                case DataProviderTypes.SqlServer: return new SqlServerDataProviderCfg(dataProviderCfg, (SqlServerDataProviderCfg)cfg.BaseCfg, copy);
                case DataProviderTypes.MySQL: return new MySQLDataProviderCfg(dataProviderCfg, (MySQLDataProviderCfg)cfg.BaseCfg, copy);
                case DataProviderTypes.Oracle: return new OracleDataProviderCfg(dataProviderCfg, (OracleDataProviderCfg)cfg.BaseCfg, copy);
                default: throw new NotSupportedException("Unsupported data provider: " + cfg.Type);
            }
        }

        /// <summary>
        /// Settings of the given type read from br, positioned at them.
        /// </summary>
        public static BaseDataProviderCfg CreateCfg(DataProviderCfg dataProviderCfg, DataProviderTypes type, BinaryReader br)
        {
            switch (type)
            {
                case DataProviderTypes.FileSystem: return new FileSystemDataProviderCfg(dataProviderCfg, br);
                case DataProviderTypes.SqlServer: return new SqlServerDataProviderCfg(dataProviderCfg, br);
                case DataProviderTypes.MySQL: return new MySQLDataProviderCfg(dataProviderCfg, br);
                case DataProviderTypes.Oracle: return new OracleDataProviderCfg(dataProviderCfg, br);
                default: throw new NotSupportedException("Unsupported data provider: " + type);
            }
        }

        /// <summary>
        /// Settings converted from a provider of the older (SM) format.
        /// </summary>
        public static BaseDataProviderCfg CreateCfg(DataProviderCfg dataProviderCfg, SM.Data.BaseDataProviderCfg legacyCfg)
        {
            if (legacyCfg is SM.Data.FileSystem.FileSystemDataProviderCfg)
                return new FileSystemDataProviderCfg(dataProviderCfg, (SM.Data.FileSystem.FileSystemDataProviderCfg)legacyCfg);
            if (legacyCfg is SM.Data.SqlServer.SqlServerDataProviderCfg)
                return new SqlServerDataProviderCfg(dataProviderCfg, (SM.Data.SqlServer.SqlServerDataProviderCfg)legacyCfg);
            if (legacyCfg is SM.Data.MySQL.MySQLDataProviderCfg)
                return new MySQLDataProviderCfg(dataProviderCfg, (SM.Data.MySQL.MySQLDataProviderCfg)legacyCfg);
            if (legacyCfg is SM.Data.Oracle.OracleDataProviderCfg)
                return new OracleDataProviderCfg(dataProviderCfg, (SM.Data.Oracle.OracleDataProviderCfg)legacyCfg);
            throw new NotSupportedException("Unsupported data provider: " + legacyCfg.GetType().Name);
        }

        /// <summary>
        /// The editor of the settings of the given type.
        /// </summary>
        public static BaseDataProviderCfgCtrl CreateCfgCtrl(DataProviderTypes type)
        {
            switch (type)
            {
                case DataProviderTypes.FileSystem: return new FileSystemConnectionCtrl();
                case DataProviderTypes.SqlServer: return new SqlServerConnectionCtrl();
                case DataProviderTypes.MySQL: return new MySQLConnectionCtrl();
                case DataProviderTypes.Oracle: return new OracleConnectionCtrl();
                default: throw new NotSupportedException("Unsupported data provider: " + type);
            }
        }
    }
}
