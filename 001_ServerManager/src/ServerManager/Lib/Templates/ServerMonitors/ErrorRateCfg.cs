/*
 * Holds the error-rate settings of a server monitor template: whether the feature is on, a failure
 * threshold, and the period in which it counts, measured in a chosen time unit. The TimeSpan
 * property turns period and unit into a duration by multiplying the period by the tick count of
 * one unit. Instances come from defaults, a copy, a binary stream or a legacy monitor
 * configuration. SerializeOut writes the fields behind a one-byte version, in the order the stream
 * constructor reads them. Property setters mark the object dirty only when a value actually
 * changes, and ValidateConfiguration checks ranges only while the feature is enabled.
 */
using System;
using System.Linq;
using System.IO;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Templates.ServerMonitors;

namespace ServerManager.Lib.Templates.ServerMonitors
{
    #region ErrorRateCfg

    [Serializable]
    public class ErrorRateCfg : BaseCfg
    {
        #region Data Members

        protected bool errorRateEnabled;
        protected ErrorRateUnits errorRateUnits;
        /// <summary>
        /// Period length is counted in errorRateUnits and is read together with the threshold.
        /// </summary>
        protected UInt16 errorRatePeriodValue;
        protected UInt16 errorRateThresholdValue;

        /// <summary>
        /// The only stream version this class reads or writes; the stream constructor rejects 0 and
        /// anything newer.
        /// </summary>
        const byte VERSION_1 = 1;
        const byte DEFAULT_ERROR_RATE_THRESHOLD_VALUE = 3;
        const byte DEFAULT_ERROR_RATE_PERIOD_VALUE = 5;

        #endregion

        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ErrorRateCfg()
        {
            // Defaults go through the property setters; the object is then flagged dirty and new
            // so it is treated as unsaved.
            SetDefaultValues();
            isDirty = true;
            isNew = true;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="cfg"></param>
        public ErrorRateCfg(ErrorRateCfg cfg)
            : base(cfg)
        {
            // Copies the four error-rate fields through their getters; the base copy constructor
            // handles inherited state.
            this.errorRateEnabled = cfg.ErrorRateEnabled;
            this.errorRateThresholdValue = cfg.ErrorRateThresholdValue;
            this.errorRatePeriodValue = cfg.ErrorRatePeriodValue;
            this.errorRateUnits = cfg.ErrorRateUnits;
        }

        /// <summary>
        /// Serialize in Constructor
        /// </summary>
        /// <param name="br"></param>
        public ErrorRateCfg(BinaryReader br)
        {
            // A version of 0 or above VERSION_1 throws before any field is read. Otherwise the
            // enabled flag, threshold, period and unit follow, in exactly the order SerializeOut
            // writes them.
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("SchedulesCfg: Invalid version");
            }

            this.errorRateEnabled = br.ReadBoolean();
            this.errorRateThresholdValue = br.ReadUInt16();
            this.errorRatePeriodValue = br.ReadUInt16();
            // The unit is stored as a single byte and cast back to ErrorRateUnits.
            this.errorRateUnits = (ErrorRateUnits)br.ReadByte();
        }

        /// <summary>
        /// Convert from old MonitorCfg times to new ErrorRateCfg
        /// </summary>
        public ErrorRateCfg(SM.ISM.Lib.Monitors9.BaseMonitorCfg9 legacyCfg)
            : this() // make sure all default values are set
        {
            // With no retries, or with no schedule to convert, the object keeps the defaults from
            // this() and stays disabled.
            if (legacyCfg.RetryCount > 0) // only enable if retries was enabled
            {
                SM.Schedule.ScheduleCfg schedule = legacyCfg.GetScheduleToConvert();
                if (schedule == null)
                {
                    return;
                }

                // The threshold is the original attempt plus its retries, and the period covers
                // that many scheduled runs. For example, RetryCount 2 with a schedule every 5
                // minutes gives threshold 3 and a period of 15 minutes, and RetryCount 1 on a
                // weekly schedule gives threshold 2 and 14 days.
                ushort maxRetryCount = (ushort)(legacyCfg.RetryCount + 1);
                errorRateThresholdValue = maxRetryCount;
                // A schedule type not listed here leaves the feature disabled and the period and
                // unit at their defaults, though the threshold has already been changed.
                switch (schedule.ScheduleType)
                {
                    case SM.Schedule.ScheduleType.seconds:
                        errorRateEnabled = true;
                        errorRateUnits = ErrorRateUnits.Seconds;
                        errorRatePeriodValue = (ushort)(maxRetryCount * schedule.EveryXSeconds);
                        break;
                    case SM.Schedule.ScheduleType.minutes:
                        errorRateEnabled = true;
                        errorRateUnits = ErrorRateUnits.Minutes;
                        errorRatePeriodValue = (ushort)(maxRetryCount * schedule.EveryXMinutes);
                        break;
                    case SM.Schedule.ScheduleType.hourly:
                        errorRateEnabled = true;
                        errorRateUnits = ErrorRateUnits.Hours;
                        errorRatePeriodValue = (ushort)(maxRetryCount * schedule.EveryXHours);
                        break;
                    case SM.Schedule.ScheduleType.daily:
                        errorRateEnabled = true;
                        errorRateUnits = ErrorRateUnits.Days;
                        // Daily schedules count one day per run, so the period in days equals the
                        // threshold.
                        errorRatePeriodValue = maxRetryCount;
                        break;
                    case SM.Schedule.ScheduleType.weekly:
                        errorRateEnabled = true;
                        errorRateUnits = ErrorRateUnits.Days;
                        errorRatePeriodValue = (ushort)(maxRetryCount * 7);
                        break;
                    case SM.Schedule.ScheduleType.monthly:
                        errorRateEnabled = true;
                        errorRateUnits = ErrorRateUnits.Days;
                        // Months are taken as 31 days each.
                        errorRatePeriodValue = (ushort)(maxRetryCount * 31);
                        break;
                }
            }
        }

        #endregion

        #region Properties

        public bool ErrorRateEnabled
        {
            get
            {
                return errorRateEnabled;
            }

            set
            {
                // Only a real change marks the object dirty; the same pattern repeats in each
                // setter below.
                if (errorRateEnabled != value)
                {
                    errorRateEnabled = value;
                    isDirty = true;
                }
            }
        }

        public ErrorRateUnits ErrorRateUnits
        {
            get
            {
                return errorRateUnits;
            }

            set
            {
                if (errorRateUnits != value)
                {
                    errorRateUnits = value;
                    isDirty = true;
                }
            }
        }
        public UInt16 ErrorRateThresholdValue
        {
            get
            {
                return errorRateThresholdValue;
            }

            set
            {
                if (errorRateThresholdValue != value)
                {
                    errorRateThresholdValue = value;
                    isDirty = true;
                }
            }
        }

        public UInt16 ErrorRatePeriodValue
        {
            get
            {
                return errorRatePeriodValue;
            }

            set
            {
                if (errorRatePeriodValue != value)
                {
                    errorRatePeriodValue = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gives the Multiplier for the current Unit
        /// </summary>
        private long Multiplier
        {
            get
            {
                // Ticks in one unit; an unlisted unit leaves 0, which makes TimeSpan zero.
                long calcMult = 0L;

                switch (errorRateUnits)
                {
                    case ErrorRateUnits.Seconds:
                        calcMult = (TimeSpan.TicksPerSecond * 1);
                        break;
                    case ErrorRateUnits.Minutes:
                        calcMult = (TimeSpan.TicksPerSecond * 60 * 1);
                        break;
                    case ErrorRateUnits.Hours:
                        calcMult = (TimeSpan.TicksPerSecond * 60 * 60 * 1);
                        break;
                    case ErrorRateUnits.Days:
                        calcMult = (TimeSpan.TicksPerSecond * 60 * 60 * 24 * 1);
                        break;
                }

                return calcMult;
            }
        }

        /// <summary>
        /// Timespan to wait to reset Retry count
        /// </summary>
        public TimeSpan TimeSpan
        {
            get
            {
                // Period times ticks per unit: for example, period 5 in Minutes is 5 × 600,000,000
                // ticks, a five-minute span.
                return new TimeSpan(errorRatePeriodValue * Multiplier);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// All sub-members should call this method from their constructors if they
        /// wish to introduce a new field in a later version
        /// </summary>
        public void SetDefaultValues()
        {
            // Using the setters means any field that changes here also sets isDirty.
            ErrorRateEnabled = false;
            ErrorRateThresholdValue = DEFAULT_ERROR_RATE_THRESHOLD_VALUE;
            ErrorRatePeriodValue = DEFAULT_ERROR_RATE_PERIOD_VALUE;
            ErrorRateUnits = ErrorRateUnits.Minutes;
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            // Version byte first, so the stream constructor can reject formats it does not know.
            bw.Write(VERSION_1);

            bw.Write(errorRateEnabled);
            bw.Write(errorRateThresholdValue);
            bw.Write(errorRatePeriodValue);
            bw.Write((byte)errorRateUnits);

            // After a write the object counts as saved: neither dirty nor new.
            isDirty = false;
            isNew = false;
        }

        /// <summary>
        /// Throw an exceptin with a message if this Configuration is invalid.
        /// </summary>
        public override void ValidateConfiguration()
        {
            // A disabled setting is never checked, so out-of-range values are kept while it is
            // off.
            if (errorRateEnabled)
            {
                // The threshold must be at least 2 and the period at least 1; a UInt16 cannot
                // exceed 65535, so only the lower bounds need checks.
                if (errorRateThresholdValue < 2)
                {
                    throw new Exception("Please specify a failure rate value between between 2 and 65535.");
                }

                if (errorRatePeriodValue < 1)
                {
                    throw new Exception(Lib.Properties.Resources.STR_USHORT_1_FF_ERROR);
                }
            }
        }

        #endregion
    }

    #endregion
}
