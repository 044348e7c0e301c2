/*
 * Extension methods that turn a ResultState into a log Level, an image file name, a row style name
 * or a localized label. Each is a switch on the state. Values without a case fall back to the info
 * level, image or style, while ToCurrentCultureString returns null for them.
 */
using XPlatformShared;

namespace ServerManagerLibrary
{
    public static class ResultStateExention
    {
        /// <summary>
        /// Gives the same mapping as MonitorStatesHelper.MapToLevel.
        /// </summary>
        public static Level ToLevel( this ResultState value )
        {
            switch (value)
            {
                case ResultState.Disabled: return Level.Debug;
                case ResultState.Initialized:
                case ResultState.OK:
                case ResultState.Cancelled: return Level.Info;
                case ResultState.Warning: return Level.Notice;
                case ResultState.Critical:
                // Idle is grouped with Critical here and also in the image and style mappings.
                case ResultState.Idle: return Level.Critical;
                case ResultState.Error: return Level.Error;
                default: return Level.Info;
            }
        }
    }


    public static class MonitorStatesExtensions
    {
        public static string HtmlImage( this ResultState state )
        {
            switch ( state )
            {
                case ResultState.Disabled:
                // In the image mapping, Initialized shares the debug image with Disabled and
                // Cancelled shares the notice image with Warning, whereas ToLevel and ImageStyle
                // group both of them with OK as info.
                case ResultState.Initialized: return "level_debug.png";
                case ResultState.OK: return "level_info.png";
                case ResultState.Cancelled:
                case ResultState.Warning: return "level_notice.png";
                case ResultState.Critical:
                case ResultState.Idle: return "level_critical.png";
                case ResultState.Error: return "level_error.png";
                default: return "level_info.png";
            }
        }

        public static string ImageStyle(this ResultState state)
        {
            switch (state)
            {
                case ResultState.Disabled: return "RowLevelDebugStyle";
                case ResultState.Initialized:
                case ResultState.OK:
                case ResultState.Cancelled: return "RowLevelInfoStyle";
                case ResultState.Warning: return "RowLevelNoticeStyle";
                case ResultState.Critical:
                case ResultState.Idle: return "RowLevelCriticalStyle";
                case ResultState.Error: return "RowLevelErrorStyle";
                default: return "RowLevelInfoStyle";
            }
        }

        public static string ToCurrentCultureString(this ResultState state)
        {
            switch (state)
            {
                case ResultState.Disabled: return Resources.DISABLED;
                case ResultState.Initialized: return Resources.INITIALIZED;
                case ResultState.OK: return Resources.OK;
                case ResultState.Cancelled: return Resources.CANCELED;
                case ResultState.Warning: return Resources.WARNING;
                case ResultState.Critical: return Resources.CRITICAL;
                case ResultState.Idle: return Resources.IDLE;
                case ResultState.Error: return Resources.ERROR;
                // Callers receive null for any state that has no case here.
                default: return null;
            }
        }
    }
}
