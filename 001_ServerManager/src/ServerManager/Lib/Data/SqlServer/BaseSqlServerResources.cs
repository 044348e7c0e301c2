namespace ServerManager.Lib.Data.SqlServer {
    /// <summary>
    ///   The SQL statements and texts of the SQL Server provider (BaseSqlServerResources.resx).
    /// </summary>
    internal class BaseSqlServerResources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal BaseSqlServerResources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ServerManager.Lib.Data.SqlServer.BaseSqlServerResources", typeof(BaseSqlServerResources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string ALTER_COLUMN_BYTE_TO_MULTIBYTE {
            get { return ResourceManager.GetString("ALTER_COLUMN_BYTE_TO_MULTIBYTE", resourceCulture); }
        }

        internal static string ALTER_COLUMN_MULTIBYTE_TO_BYTE {
            get { return ResourceManager.GetString("ALTER_COLUMN_MULTIBYTE_TO_BYTE", resourceCulture); }
        }

        internal static string CREATE_DATABASE {
            get { return ResourceManager.GetString("CREATE_DATABASE", resourceCulture); }
        }

        internal static string CREATE_LARGE_DATABASE {
            get { return ResourceManager.GetString("CREATE_LARGE_DATABASE", resourceCulture); }
        }

        internal static string DELETE_ALL_RECORDS {
            get { return ResourceManager.GetString("DELETE_ALL_RECORDS", resourceCulture); }
        }

        internal static string DROP_TABLE {
            get { return ResourceManager.GetString("DROP_TABLE", resourceCulture); }
        }

        internal static string QUERY_COLUMN_TYPE {
            get { return ResourceManager.GetString("QUERY_COLUMN_TYPE", resourceCulture); }
        }

        internal static string QUERY_DATABASE_EXISTS {
            get { return ResourceManager.GetString("QUERY_DATABASE_EXISTS", resourceCulture); }
        }

        internal static string QUERY_DATA_PATH {
            get { return ResourceManager.GetString("QUERY_DATA_PATH", resourceCulture); }
        }

        internal static string QUERY_RECORD_COUNT {
            get { return ResourceManager.GetString("QUERY_RECORD_COUNT", resourceCulture); }
        }

        internal static string QUERY_TABLE_EXISTS {
            get { return ResourceManager.GetString("QUERY_TABLE_EXISTS", resourceCulture); }
        }

        internal static string QUERY_TABLE_SIZE {
            get { return ResourceManager.GetString("QUERY_TABLE_SIZE", resourceCulture); }
        }

        internal static string SQL_SERVER_HOST_HELP {
            get { return ResourceManager.GetString("SQL_SERVER_HOST_HELP", resourceCulture); }
        }
    }
}
