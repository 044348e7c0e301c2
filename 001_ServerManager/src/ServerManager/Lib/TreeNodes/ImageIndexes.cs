/*
 * Numbers each tree-node picture by node kind and state, giving every member an explicit value so
 * the numbering runs without gaps from EMPTY at 0 to HOST_ERROR_LINK at 113. Members come in
 * families that repeat a fixed state order, so the states of one kind sit side by side. Reordering
 * the declarations changes no value, but renumbering a member changes what every stored or
 * compared number means.
 */
using System.Windows.Forms;


//--------------------------------------------------------------

namespace ServerManager.Lib.TreeNodes
    {
       /// <summary>ServerManager.Lib.TreeNodes</summary>
    public enum ImageIndexes
        {
        /// <summary>
        /// EMPTY is 0, which is also default(ImageIndexes), so an unset field or a new array
        /// element reads as EMPTY.
        /// </summary>
        EMPTY                                       = 0,

        IPC_SERVER                                  = 1,
        IPC_SERVER_CONNECTED                        = 2,
        IPC_SERVER_DISCONNECTED                     = 3,

        FOLDER                                      = 4,

        NETWORK                                     = 5,
        DOMAIN                                      = 6,
        HOST_GROUP                                  = 7,

        /// <summary>
        /// Host states run DISABLED, INITIALIZED, OK, CLEAR, WARNING, CRITICAL, ERROR. The monitor,
        /// disk, share, directory, log and host-link blocks repeat these seven in the same order,
        /// so each state keeps a fixed offset from its block's disabled entry: HOST_DISABLED 8 to
        /// HOST_ERROR 14 and DISK_DISABLED 62 to DISK_ERROR 68 are both plus 6.
        /// </summary>
        HOST_DISABLED                               = 8,
        HOST_INITIALIZED                            = 9,
        HOST_OK                                     = 10,
        HOST_CLEAR                                  = 11,
        HOST_WARNING                                = 12,
        HOST_CRITICAL                               = 13,
        HOST_ERROR                                  = 14,

        ACTION_GROUP                                = 15,
        ACTIONS                                     = 16,
        ACTION                                      = 17,

        FILTERS                                     = 18,
        FILTER_GROUP                                = 19,
        FILTER                                      = 20,

        REPORTS                                     = 21,
        REPORT_GROUP                                = 22,

        /// <summary>
        /// Report states replace OK, WARNING and CRITICAL with IDLE and RUNNING, giving six entries
        /// from 23 to 28; the auto-config block from 55 to 60 uses the same six in the same order.
        /// </summary>
        REPORT_DISABLED                             = 23,
        REPORT_INITIALIZED                          = 24,
        REPORT_IDLE                                 = 25,
        REPORT_RUNNING                              = 26,
        REPORT_CLEAR                                = 27,
        REPORT_ERROR                                = 28,

        REPOSITORY                                  = 29,
        REPOSITORY_ARCHIVE                          = 30,
        REPOSITORY_AUXILIARY                        = 31,

        SCHEDULE_GROUP                              = 32,
        SCHEDULES                                   = 33,
        SCHEDULE_FIXED                              = 34,
        SCHEDULE_RANGE                              = 35,

        TEMPLATE_GROUP                              = 36,
        TEMPLATES                                   = 37,
        TEMPLATE                                    = 38,
        TEMPLATE_DISABLED                           = 39,

        MONTIOR_DISABLED                            = 40,
        MONITOR_INITIALIZED                         = 41,
        MONITOR_OK                                  = 42,
        MONITOR_CLEAR                               = 43,
        MONITOR_WARNING                             = 44,
        MONITOR_CRITICAL                            = 45,
        MONITOR_ERROR                               = 46,

        /// <summary>
        /// Running monitor states have no disabled entry and put RUNNING where the plain block has
        /// OK, so each running entry is its plain counterpart plus 6, for example 41 to 47 and 46
        /// to 52.
        /// </summary>
        MONTIOR_RUNNING_INITIALIZED                 = 47,
        MONTIOR_RUNNING                             = 48,
        MONTIOR_RUNNING_CLEAR                       = 49,
        MONTIOR_RUNNING_WARNING                     = 50,
        MONTIOR_RUNNING_CRITICAL                    = 51,
        MONITOR_RUNNING_ERROR                       = 52,

        AUTO_CONFIGS                                = 53,
        AUTO_CONFIG_GROUP                           = 54,

        AUTO_CONFIG_DISABLED                        = 55,
        AUTO_CONFIG_INITIALIZED                     = 56,
        AUTO_CONFIG_IDLE                            = 57,
        AUTO_CONFIG_RUNNING                         = 58,
        AUTO_CONFIG_CLEAR                           = 59,
        AUTO_CONFIG_ERROR                           = 60,

        /// <summary>
        /// Disk, share and directory each begin with a base picture followed by the seven states,
        /// so DISK 61 is one below DISK_DISABLED 62 and SHARE 69 is one below SHARE_DISABLED 70.
        /// </summary>
        DISK                                        = 61,
        DISK_DISABLED                               = 62,
        DISK_INITIALIZED                            = 63,
        DISK_OK                                     = 64,
        DISK_CLEAR                                  = 65,
        DISK_WARNING                                = 66,
        DISK_CRITICAL                               = 67,
        DISK_ERROR                                  = 68,

        SHARE                                       = 69,
        SHARE_DISABLED                              = 70,
        SHARE_INITIALIZED                           = 71,
        SHARE_OK                                    = 72,
        SHARE_CLEAR                                 = 73,
        SHARE_WARNING                               = 74,
        SHARE_CRITICAL                              = 75,
        SHARE_ERROR                                 = 76,

        DIRECTORY                                   = 77,
        DIRECTORY_DISABLED                          = 78,
        DIRECTORY_INITIALIZED                       = 79,
        DIRECTORY_OK                                = 80,
        DIRECTORY_CLEAR                             = 81,
        DIRECTORY_WARNING                           = 82,
        DIRECTORY_CRITICAL                          = 83,
        DIRECTORY_ERROR                             = 84,
        /// <summary>
        /// Recursed directory entries repeat the eight plain directory entries in order, so each
        /// recursed value is its plain one plus 8: DIRECTORY 77 becomes 85 and DIRECTORY_OK 80
        /// becomes 88.
        /// </summary>
        DIRECTORY_RECURSED                          = 85,
        DIRECTORY_DISABLED_RECURSED                 = 86,
        DIRECTORY_INITIALIZED_RECURSED              = 87,
        DIRECTORY_OK_RECURSED                       = 88,
        DIRECTORY_CLEAR_RECURSED                    = 89,
        DIRECTORY_WARNING_RECURSED                  = 90,
        DIRECTORY_CRITICAL_RECURSED                 = 91,
        DIRECTORY_ERROR_RECURSED                    = 92,

        /// <summary>
        /// Log entries from 93 to 104 start with four repository pictures, then follow the
        /// base-plus-seven-states pattern, from LOG at 97 to LOG_ERROR at 104.
        /// </summary>
        LOG_REPOSITORIES                            = 93,
        LOG_REPOSITORY                              = 94,
        LOG_REPOSITORY_ARCHIVE                      = 95,
        LOG_REPOSITORY_AUX                          = 96,
        LOG                                         = 97,
        LOG_DISABLED                                = 98,
        LOG_INITIALIZED                             = 99,
        LOG_OK                                      = 100,
        LOG_CLEAR                                   = 101,
        LOG_WARNING                                 = 102,
        LOG_CRITICAL                                = 103,
        LOG_ERROR                                   = 104,

        MONITOR_HIERARCHY                           = 105,
        MONITOR_GROUP                               = 106,

        /// <summary>
        /// Host link states repeat the host state order, each 99 above its plain form:
        /// HOST_DISABLED 8 becomes 107 and HOST_ERROR 14 becomes 113.
        /// </summary>
        HOST_DISABLED_LINK                          = 107,
        HOST_INITIALIZED_LINK                       = 108,
        HOST_OK_LINK                                = 109,
        HOST_CLEAR_LINK                             = 110,
        HOST_WARNING_LINK                           = 111,
        HOST_CRITICAL_LINK                          = 112,
        HOST_ERROR_LINK                             = 113
        }
}
