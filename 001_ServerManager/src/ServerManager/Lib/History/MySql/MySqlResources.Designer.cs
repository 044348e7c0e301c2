using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Globalization;

namespace ServerManager.Lib.History.MySql
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0"), DebuggerNonUserCode, CompilerGenerated]
    internal class MySqlResources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal static string CREATE_TABLE_ACCOUNT_LOCKOUT
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("CREATE_TABLE_ACCOUNT_LOCKOUT", MySqlResources.resourceCulture);
            }
        }

        internal static string CREATE_TABLE_COLLECTION
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("CREATE_TABLE_COLLECTION", MySqlResources.resourceCulture);
            }
        }

        internal static string CREATE_TABLE_CPU
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("CREATE_TABLE_CPU", MySqlResources.resourceCulture);
            }
        }

        internal static string CREATE_TABLE_DIGITAL_SIGNATURE
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("CREATE_TABLE_DIGITAL_SIGNATURE", MySqlResources.resourceCulture);
            }
        }

        internal static string CREATE_TABLE_DIRECTORY_CLEANER
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("CREATE_TABLE_DIRECTORY_CLEANER", MySqlResources.resourceCulture);
            }
        }

        internal static string CREATE_TABLE_DIRECTORY_SIZE
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("CREATE_TABLE_DIRECTORY_SIZE", MySqlResources.resourceCulture);
            }
        }

        internal static string CREATE_TABLE_DISK_SPACE
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("CREATE_TABLE_DISK_SPACE", MySqlResources.resourceCulture);
            }
        }

        internal static string CREATE_TABLE_EVENT_LOG_CONSOLIDATION
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("CREATE_TABLE_EVENT_LOG_CONSOLIDATION", MySqlResources.resourceCulture);
            }
        }

        internal static string CREATE_TABLE_FILE_CONSOLIDATION
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("CREATE_TABLE_FILE_CONSOLIDATION", MySqlResources.resourceCulture);
            }
        }

        internal static string CREATE_TABLE_FILE_COUNT
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("CREATE_TABLE_FILE_COUNT", MySqlResources.resourceCulture);
            }
        }

        internal static string CREATE_TABLE_FILE_SIZE
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("CREATE_TABLE_FILE_SIZE", MySqlResources.resourceCulture);
            }
        }

        internal static string CREATE_TABLE_GENERIC
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("CREATE_TABLE_GENERIC", MySqlResources.resourceCulture);
            }
        }

        internal static string CREATE_TABLE_IDLE_FILE
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("CREATE_TABLE_IDLE_FILE", MySqlResources.resourceCulture);
            }
        }

        internal static string CREATE_TABLE_MEMORY
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("CREATE_TABLE_MEMORY", MySqlResources.resourceCulture);
            }
        }

        internal static string CREATE_TABLE_PERFORMANCECOUNTER
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("CREATE_TABLE_PERFORMANCECOUNTER", MySqlResources.resourceCulture);
            }
        }

        internal static string CREATE_TABLE_PING
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("CREATE_TABLE_PING", MySqlResources.resourceCulture);
            }
        }

        internal static string CREATE_TABLE_PROCESS_RESOURCES
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("CREATE_TABLE_PROCESS_RESOURCES", MySqlResources.resourceCulture);
            }
        }

        internal static string CREATE_TABLE_SNMP_GET
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("CREATE_TABLE_SNMP_GET", MySqlResources.resourceCulture);
            }
        }

        internal static string CREATE_TABLE_TEMP_FILES
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("CREATE_TABLE_TEMP_FILES", MySqlResources.resourceCulture);
            }
        }

        internal static string CREATE_TABLE_TEXT_LOG_CONSOLIDATION
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("CREATE_TABLE_TEXT_LOG_CONSOLIDATION", MySqlResources.resourceCulture);
            }
        }

        internal static string CREATE_TABLE_TEXT_LOG_MONITOR
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("CREATE_TABLE_TEXT_LOG_MONITOR", MySqlResources.resourceCulture);
            }
        }

        internal static string CREATE_TABLE_THROUGHPUT
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("CREATE_TABLE_THROUGHPUT", MySqlResources.resourceCulture);
            }
        }

        internal static string DELETE
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("DELETE", MySqlResources.resourceCulture);
            }
        }

        internal static string INSERT_ACCOUNT_LOCKOUT
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("INSERT_ACCOUNT_LOCKOUT", MySqlResources.resourceCulture);
            }
        }

        internal static string INSERT_COLLECTION
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("INSERT_COLLECTION", MySqlResources.resourceCulture);
            }
        }

        internal static string INSERT_CPU
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("INSERT_CPU", MySqlResources.resourceCulture);
            }
        }

        internal static string INSERT_DIGITAL_SIGNATURE
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("INSERT_DIGITAL_SIGNATURE", MySqlResources.resourceCulture);
            }
        }

        internal static string INSERT_DIRECTORY_CLEANER
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("INSERT_DIRECTORY_CLEANER", MySqlResources.resourceCulture);
            }
        }

        internal static string INSERT_DIRECTORY_SIZE
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("INSERT_DIRECTORY_SIZE", MySqlResources.resourceCulture);
            }
        }

        internal static string INSERT_DISK_SPACE
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("INSERT_DISK_SPACE", MySqlResources.resourceCulture);
            }
        }

        internal static string INSERT_EVENT_LOG_CONSOLIDATION
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("INSERT_EVENT_LOG_CONSOLIDATION", MySqlResources.resourceCulture);
            }
        }

        internal static string INSERT_FILE_CONSOLIDATION
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("INSERT_FILE_CONSOLIDATION", MySqlResources.resourceCulture);
            }
        }

        internal static string INSERT_FILE_COUNT
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("INSERT_FILE_COUNT", MySqlResources.resourceCulture);
            }
        }

        internal static string INSERT_FILE_SIZE
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("INSERT_FILE_SIZE", MySqlResources.resourceCulture);
            }
        }

        internal static string INSERT_GENERIC
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("INSERT_GENERIC", MySqlResources.resourceCulture);
            }
        }

        internal static string INSERT_IDLE_FILE
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("INSERT_IDLE_FILE", MySqlResources.resourceCulture);
            }
        }

        internal static string INSERT_MEMORY
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("INSERT_MEMORY", MySqlResources.resourceCulture);
            }
        }

        internal static string INSERT_PERFORMANCECOUNTER
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("INSERT_PERFORMANCECOUNTER", MySqlResources.resourceCulture);
            }
        }

        internal static string INSERT_PING
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("INSERT_PING", MySqlResources.resourceCulture);
            }
        }

        internal static string INSERT_PROCESS_RESOURCES
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("INSERT_PROCESS_RESOURCES", MySqlResources.resourceCulture);
            }
        }

        internal static string INSERT_SNMP_GET
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("INSERT_SNMP_GET", MySqlResources.resourceCulture);
            }
        }

        internal static string INSERT_TEMP_FILES
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("INSERT_TEMP_FILES", MySqlResources.resourceCulture);
            }
        }

        internal static string INSERT_TEXT_LOG_CONSOLIDATION
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("INSERT_TEXT_LOG_CONSOLIDATION", MySqlResources.resourceCulture);
            }
        }

        internal static string INSERT_TEXT_LOG_MONITOR
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("INSERT_TEXT_LOG_MONITOR", MySqlResources.resourceCulture);
            }
        }

        internal static string INSERT_THROUGHPUT
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("INSERT_THROUGHPUT", MySqlResources.resourceCulture);
            }
        }

        internal static string QUERY_ALL_RECORDS
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("QUERY_ALL_RECORDS", MySqlResources.resourceCulture);
            }
        }

        internal static string QUERY_COLLECTION
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("QUERY_COLLECTION", MySqlResources.resourceCulture);
            }
        }

        internal static string QUERY_COLLECTION_TOP_DESC
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("QUERY_COLLECTION_TOP_DESC", MySqlResources.resourceCulture);
            }
        }

        internal static string QUERY_COLLECTION_TOP_DESC_TRIGGER
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("QUERY_COLLECTION_TOP_DESC_TRIGGER", MySqlResources.resourceCulture);
            }
        }

        internal static string QUERY_GENERIC_TOP_DESC
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("QUERY_GENERIC_TOP_DESC", MySqlResources.resourceCulture);
            }
        }

        internal static string QUERY_GENERIC_TOP_DESC_TRIGGER
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("QUERY_GENERIC_TOP_DESC_TRIGGER", MySqlResources.resourceCulture);
            }
        }

        internal static string QUERY_LAST_RESULT
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("QUERY_LAST_RESULT", MySqlResources.resourceCulture);
            }
        }

        internal static string QUERY_RECORDS
        {
            get
            {
                return MySqlResources.ResourceManager.GetString("QUERY_RECORDS", MySqlResources.resourceCulture);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(MySqlResources.resourceMan, null))
                {
                    ResourceManager resourceManager = new ResourceManager("ServerManager.Lib.History.MySql.MySqlResources", typeof(MySqlResources).Assembly);
                    MySqlResources.resourceMan = resourceManager;
                }
                return MySqlResources.resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return MySqlResources.resourceCulture;
            }
            set
            {
                MySqlResources.resourceCulture = value;
            }
        }

        internal MySqlResources()
        {
        }
    }
}
