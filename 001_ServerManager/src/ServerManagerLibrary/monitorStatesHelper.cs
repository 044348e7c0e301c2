/*
 * Static mappings between trigger levels, result states, log levels and throttle periods, each a
 * switch with a fallback for values that have no case. Applying MapToLevel and then MapToState
 * does not give back every state: Initialized and Cancelled come back as OK, and Idle comes back
 * as Critical.
 */
using System;
using XPlatformShared;

namespace ServerManagerLibrary
{

    public static class MonitorStatesHelper
    {
        /// <summary>
        /// Map state type to state model.
        /// </summary>
        public static ResultState Map(TriggerLevelTypes value)
        {
            switch (value)
            {
                case TriggerLevelTypes.ok: return ResultState.OK;
                case TriggerLevelTypes.warning: return ResultState.Warning;
                case TriggerLevelTypes.critical: return ResultState.Critical;
                // Trigger levels without a case count as OK.
                default: return ResultState.OK;
            }
        }

        /// <summary>
        /// Map state model to log level.
        /// </summary>
        public static Level MapToLevel(ResultState value)
        {
            switch (value)
            {
                case ResultState.Disabled: return Level.Debug;
                case ResultState.Initialized:
                case ResultState.OK:
                case ResultState.Cancelled: return Level.Info;
                case ResultState.Warning: return Level.Notice;
                case ResultState.Critical:
                case ResultState.Idle: return Level.Critical;
                case ResultState.Error: return Level.Error;
                default: return Level.Info;
            }
        }

        /// <summary>
        /// Map log level to state.
        /// </summary>
        public static ResultState MapToState( Level value )
        {
            switch ( value )
            {
                // Debug maps back to Disabled, the reverse of the Disabled case in MapToLevel.
                case Level.Debug:                   return ResultState.Disabled;
                case Level.Info:                    return ResultState.OK;
                case Level.Notice:                  return ResultState.Warning;
                case Level.Critical: return ResultState.Critical;
                case Level.Error: return ResultState.Error;
                // Log levels without a case become OK.
                default: return ResultState.OK;
            }
        }
    }

    public static class ThrottlePeriodHelper
    {
        public static TimeSpanUnitTypes Convert(ThrottlePeriodTypes value)
        {
            switch (value)
            {
                case ThrottlePeriodTypes.Seconds: return TimeSpanUnitTypes.Seconds;
                case ThrottlePeriodTypes.Minutes: return TimeSpanUnitTypes.Minutes;
                case ThrottlePeriodTypes.Hours: return TimeSpanUnitTypes.Hours;
                case ThrottlePeriodTypes.Days: return TimeSpanUnitTypes.Days;
                // Periods without a case fall back to milliseconds.
                default: return TimeSpanUnitTypes.Milliseconds;
            }
        }
    }

    public static class TriggerLevelHelper
    {
        public static Level MapToLevel(TriggerLevelTypes type)
        {
            switch (type)
            {
                case TriggerLevelTypes.ok: return Level.Info;
                case TriggerLevelTypes.warning: return Level.Notice;
                case TriggerLevelTypes.critical: return Level.Critical;
                // Any other trigger level maps to Error, whereas Map above treats such values as
                // OK.
                default: return Level.Error;
            }
        }
    }
}
