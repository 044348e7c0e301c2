/*
 * Maps the eight syslog Priority values to a localized label, a row style key and the shared
 * XPlatformShared.Level, through three independent switches with no state. Several priorities
 * collapse onto one style or one level, so the mapping to Level can't be reversed. An unlisted
 * value gives a null label but still gets the Information row style and level.
 */
namespace EvriVio
{
    public static  class PriorityExtensions
    {
        /// <summary>
        /// Labels come from ServerManagerLibrary.Resources, and any value outside the eight cases
        /// falls through to null.
        /// </summary>
        public static string ToCurrentCultureString(this Priority pri)
        {
            switch (pri)
            {
                case Priority.Emergency:
                    return ServerManagerLibrary.Resources.SYSLOG_PRI_EMERGENCY;

                case Priority.Alert:
                    return ServerManagerLibrary.Resources.SYSLOG_PRI_ALERT;

                case Priority.Critical:
                    return ServerManagerLibrary.Resources.SYSLOG_PRI_CRITICAL;

                case Priority.Error:
                    return ServerManagerLibrary.Resources.SYSLOG_PRI_ERROR;

                case Priority.Warning:
                    return ServerManagerLibrary.Resources.SYSLOG_PRI_WARNING;

                case Priority.Notice:
                    return ServerManagerLibrary.Resources.SYSLOG_PRI_NOTICE;

                case Priority.Info:
                    return ServerManagerLibrary.Resources.SYSLOG_PRI_INFO;

                case Priority.Debug:
                    return ServerManagerLibrary.Resources.SYSLOG_PRI_DEBUG;
            }

            return null;
        }

        /// <summary>
        /// Uses four style keys for eight priorities. Debug has its own style, which event-log rows
        /// never use. Notice and Warning share one key, and Emergency, Alert, Critical and Error
        /// all share RowLevelCriticalStyle.
        /// </summary>
        public static string ImageStyle(this Priority level)
        {
            switch (level)
            {
                case Priority.Debug:
                    return "RowLevelDebugStyle";

                case Priority.Info:
                    return "RowLevelInfoStyle";

                case Priority.Warning:
                case Priority.Notice:
                    return "RowLevelNoticeStyle";

                case Priority.Emergency:
                case Priority.Alert:
                case Priority.Critical:
                case Priority.Error:
                    return "RowLevelCriticalStyle";

                default:
                    return "RowLevelInfoStyle";
            }
        }


        /// <summary>
        /// Converts to the shared level so syslog and event-log entries can be filtered on one
        /// scale.
        /// </summary>
        public static XPlatformShared.Level ToLevel(this Priority level)
        {
            switch (level)
            {
                case Priority.Debug:
                    // Debug is the only input that reaches Level.Debug, and the event-log mapping
                    // never produces it.
                    return XPlatformShared.Level.Debug;

                case Priority.Info:
                    return XPlatformShared.Level.Information;

                case Priority.Warning:
                case Priority.Notice:
                    // Notice and Warning can't be told apart once converted.
                    return XPlatformShared.Level.Warning;

                // Only Emergency, Alert and Critical reach Fatal; Error stays at Critical, the same
                // level event-log errors get.
                case Priority.Emergency:
                case Priority.Alert:
                case Priority.Critical:
                    return XPlatformShared.Level.Fatal;

                case Priority.Error:
                    return XPlatformShared.Level.Critical;

                default:
                    // Unknown values are treated as Information rather than rejected.
                    return XPlatformShared.Level.Information;
            }
        }
    }
}
