/*
 * Maps the shared Level values to three things: a XAML row style name, a localized display string
 * and an event log entry type. All three switches treat Trace like Debug. Any value not listed
 * falls back to the Info or Information result. The event log mapping is coarser than the other
 * two, so several levels share one entry type.
 */
using XPlatformShared;

namespace ServerManagerLibrary
{
    public static class LevelExtensions
    {
        /// <summary>
        /// Gets the XAML style to use to display the row
        /// </summary>
        /// <param name="level">The row level</param>
        /// <returns>The XAML style to use to display the row</returns>
        public static string ImageStyle(this Level level)
        {
            // Trace and Debug share one style. Warning-like Notice, Critical and Error each get
            // their own style. The two audit levels use distinct success and failure styles.
            switch (level)
            {
                case Level.Trace:
                case Level.Debug:
                    return "RowLevelDebugStyle";

                case Level.Info:
                    return "RowLevelInfoStyle";

                case Level.Notice:
                    return "RowLevelNoticeStyle";

                case Level.Critical:
                    return "RowLevelCriticalStyle";

                case Level.Error:
                    return "RowLevelErrorStyle";

                case Level.Audit_Success:
                    return "RowLevelSuccessAuditStyle";

                case Level.Audit_Failure:
                    return "RowLevelFailureAuditStyle";

                default:
                    return "RowLevelInfoStyle";
            }
        }

        /// <summary>
        /// Converts a Level to a localized string
        /// </summary>
        /// <param name="level">The Level to convert</param>
        /// <returns>The string</returns>
        public static string ToLocalizedString(this Level level)
        {
            // The grouping matches ImageStyle. Trace and Debug show as the debug string, and the
            // audit levels use the event-log audit resource strings rather than LEVEL_ ones.
            switch (level)
            {
                case Level.Trace:
                case Level.Debug:
                    return Resources.LEVEL_DEBUG;

                case Level.Info:
                    return Resources.LEVEL_INFORMATION;

                case Level.Notice:
                    return Resources.LEVEL_NOTICE;

                case Level.Critical:
                    return Resources.LEVEL_CRITICAL;

                case Level.Error:
                    return Resources.LEVEL_ERROR;

                case Level.Audit_Success:
                    return Resources.EVENT_LOG_LEVEL_SUCCESS_AUDIT;

                case Level.Audit_Failure:
                    return Resources.EVENT_LOG_LEVEL_FAILURE_AUDIT;

                default:
                    return Resources.LEVEL_INFORMATION;
            }
        }

        /// <summary>
        /// Converts from the platform agnostic <see cref="XPlatformShared.Level"/>
        /// to the platform specific <see cref="EvriVio.EventLogEntryType"/>
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public static EvriVio.EventLogEntryType ToEventLogEntryType(this Level level)
        {
            // Only five entry types are available. Trace, Debug and Info become Information,
            // Notice becomes Warning, and Critical and Error both become Error. For example, a
            // Critical and an Error entry are indistinguishable once written to the event log.
            switch (level)
            {
                case Level.Trace:
                case Level.Debug:
                case Level.Info:
                    return EvriVio.EventLogEntryType.Information;

                case Level.Notice:
                    return EvriVio.EventLogEntryType.Warning;

                case Level.Critical:
                case Level.Error:
                    return EvriVio.EventLogEntryType.Error;

                case Level.Audit_Success:
                    return EvriVio.EventLogEntryType.SuccessAudit;

                case Level.Audit_Failure:
                    return EvriVio.EventLogEntryType.FailureAudit;

                default:
                    return EvriVio.EventLogEntryType.Information;
            }
        }
    }
}
