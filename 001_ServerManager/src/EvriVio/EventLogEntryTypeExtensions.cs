namespace EvriVio
{
    public static class EventLogEntryTypeExtensions
    {
        /// <summary>
        /// Reads the label from ServerManagerLibrary.Resources on every call, and nothing is cached
        /// here.
        /// </summary>
        public static string ToCurrentCultureString(this EventLogEntryType level)
        {
#pragma warning disable CA1416 // Validate platform compatibility
            switch (level)
            {
                case EventLogEntryType.SuccessAudit:
                    return ServerManagerLibrary.Resources.EVENT_LOG_LEVEL_SUCCESS_AUDIT;

                case EventLogEntryType.Error:
                    return ServerManagerLibrary.Resources.EVENT_LOG_LEVEL_ERROR;

                case EventLogEntryType.Warning:
                    return ServerManagerLibrary.Resources.EVENT_LOG_LEVEL_WARNING;

                case EventLogEntryType.Information:
                    return ServerManagerLibrary.Resources.EVENT_LOG_LEVEL_INFORMATION;

                case EventLogEntryType.FailureAudit:
                    return ServerManagerLibrary.Resources.EVENT_LOG_LEVEL_FAILURE_AUDIT;
            }

#pragma warning restore CA1416 // Validate platform compatibility
            // Reached for any value that has no case above, such as (EventLogEntryType)0 or a
            // combined value like 3, so callers must handle a null label.
            return null;
        }

        /// <summary>
        /// Returns a style resource key by name. Warning shares RowLevelNoticeStyle with the syslog
        /// Notice and Warning priorities. Event-log errors get RowLevelErrorStyle rather than the
        /// RowLevelCriticalStyle used for syslog errors.
        /// </summary>
        public static string ImageStyle(this EventLogEntryType level)
        {
#pragma warning disable CA1416 // Validate platform compatibility
            switch (level)
            {
                case EventLogEntryType.Information:
                    return "RowLevelInfoStyle";

                case EventLogEntryType.Warning:
                    return "RowLevelNoticeStyle";

                case EventLogEntryType.Error:
                    return "RowLevelErrorStyle";

                case EventLogEntryType.SuccessAudit:
                    return "RowLevelSuccessAuditStyle";

                case EventLogEntryType.FailureAudit:
                    return "RowLevelFailureAuditStyle";

                // Unknown values render like Information instead of returning null.
                default:
                    return "RowLevelInfoStyle";
            }
#pragma warning restore CA1416 // Validate platform compatibility
        }

        /// <summary>
        /// Picks a ServerManagerLibrary.ColorStyles constant for each type and defaults to Blue700,
        /// as Information does.
        /// </summary>
        public static string ColorStyle(this EventLogEntryType level)
        {
#pragma warning disable CA1416 // Validate platform compatibility
            switch (level)
            {
                case EventLogEntryType.Information:
                    return ServerManagerLibrary.ColorStyles.Blue700;

                case EventLogEntryType.Warning:
                    return ServerManagerLibrary.ColorStyles.Yellow700;

                case EventLogEntryType.Error:
                    return ServerManagerLibrary.ColorStyles.Red700;

                case EventLogEntryType.SuccessAudit:
                    return ServerManagerLibrary.ColorStyles.Green700;

                case EventLogEntryType.FailureAudit:
                    return ServerManagerLibrary.ColorStyles.DeepOrange700;

                default:
                    return ServerManagerLibrary.ColorStyles.Blue700;
            }
#pragma warning restore CA1416 // Validate platform compatibility
        }

        public static XPlatformShared.Level ToLevel(this EventLogEntryType level)
        {
#pragma warning disable CA1416 // Validate platform compatibility
            switch (level)
            {
                case EventLogEntryType.Information:
                    return XPlatformShared.Level.Information;

                case EventLogEntryType.Warning:
                    return XPlatformShared.Level.Warning;

                // The event log has no severity above Error, so Critical is the highest level
                // produced here and Fatal never is.
                case EventLogEntryType.Error:
                    return XPlatformShared.Level.Critical;

                case EventLogEntryType.SuccessAudit:
                    return XPlatformShared.Level.AuditSuccess;

                case EventLogEntryType.FailureAudit:
                    return XPlatformShared.Level.AuditFailure;

                default:
                    return XPlatformShared.Level.Information;
            }
#pragma warning restore CA1416 // Validate platform compatibility
        }
    }
}
