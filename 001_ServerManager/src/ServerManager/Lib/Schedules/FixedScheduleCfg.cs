using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using SM.Schedule;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Reports;

#pragma warning disable 612
namespace ServerManager.Lib.Schedules 
{
    /// <summary>
    /// A fixed schedule: one frequency type plus the values it uses. Only the values of the current
    /// type are saved; the others return to defaults on load.
    /// </summary>
    [Serializable()]
    public class FixedScheduleCfg : BaseCfg
    {
        // The type of Frequency Type that will be
        // used to execute.
        private FrequencyTypes frequencyType;

        // The time in seconds used by the frequencyType
        // to determine the execution time.
        private byte everyXSeconds;

        // The time in minutes used by the frequencyType
        // to determine the execution time.
        private byte everyXMinutes;

        // The time in hours used by the frequencyType
        // to determine the execution time.
        private byte everyXHours;

        // The time in minutes after the hour used by
        // the hourly FrequencyType to detemrine the
        // execution type.
        private byte minutesAfterTheHour;

        // The time of day used for the Daily, Weekly
        // and Monthly frequency types.
        private TimeOfDay timeOfDay;

        // The day of week used for the Weekly frequency type.
        private DayOfWeek dayOfWeek;

        // The day of month used for the Monthly frequency type.
        private byte dayOfMonth;

        // The day time exclusion configuration
        private DayTimeXCfg dayTimeXCfg;

        // The constants used to version the Config.
        private const byte VERSION_1 = 1;

        // The minimum value of seconds.
        public const byte SECONDS_MIN = 1;

        // The maximum value of seconds.
        public const byte SECONDS_MAX = 30;

        // The minimum value of minutes.
        public const byte MINUTES_MIN = 1;

        // The maximum value of minutes.
        public const byte MINUTES_MAX = 30;

        // The minimum value of hours.
        public const byte HOURS_MIN = 1;

        // The maximum value of hours.
        public const byte HOURS_MAX = 168;

        // The minimum value of minutes after the hour.
        public const byte MINUTES_AFTER_HOUR_MIN = 0;

        // The maximum value of minutes after the hour.
        public const byte MINUTES_AFTER_HOUR_MAX = 59;

        // The default value for seconds.
        public const byte DEFAULT_SECONDS = 30;

        // The default value for minutes.
        public const byte DEFAULT_MINUTES = 5;

        // The default value for hours.
        public const byte DEFAULT_HOURS = 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="FixedScheduleCfg"/> class.
        /// </summary>
        public FixedScheduleCfg()
        {
           // Use a Default FrequencyType
            this.frequencyType = FrequencyTypes.Hourly;

            // Set the default values
            SetDefaultValues();

            // Flag that we are changed
            this.isNew = true;
            // A new instance is flagged new and dirty so it gets saved even if never changed.
            this.isDirty = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FixedScheduleCfg"/> class.
        /// </summary>
        public FixedScheduleCfg(FixedScheduleCfg cfg)
            : base(cfg)
        {
            this.frequencyType = cfg.FrequencyType;
            this.everyXSeconds = cfg.EveryXSeconds;
            this.everyXMinutes = cfg.EveryXMinutes;
            this.everyXHours = cfg.EveryXHours;
            this.minutesAfterTheHour = cfg.MinutesAfterTheHour;
            this.dayOfWeek = cfg.DayOfWeek;
            this.dayOfMonth = cfg.DayOfMonth;
            // The time of day is rebuilt from hour and minute only, and the exclusions go into a
            // new DayTimeXCfg, so the copy holds neither object of the source.
            this.timeOfDay = new TimeOfDay(cfg.TimeOfDay.Hour,
                                            cfg.TimeOfDay.Minute,
                                            DateTime.Now);
            this.dayTimeXCfg = new DayTimeXCfg(cfg.DayTimeXCfg);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FixedScheduleCfg"/> class.
        /// </summary>
        /// <param name="br">The binary reader.</param>
        /// <exception cref="Exception">
        /// FixedScheduleCfg: Invalid version</exception>
        public FixedScheduleCfg(BinaryReader br)
        {
            // Only version 1 is read. 0 and anything newer throw before any field is touched.
            uint version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("FixedScheduleCfg: Invalid version");
            }

            // Set the default values
            SetDefaultValues();

            // Start reading from the file
            this.frequencyType = (FrequencyTypes)br.ReadByte();
            // Defaults are set first because each frequency type reads only its own fields, and
            // the rest keep their defaults. The byte order must stay in step with SerializeOut. An
            // unknown type byte matches no case and reads nothing further.
            switch (this.frequencyType)
            {
                case FrequencyTypes.Seconds:
                {
                    // Read the seconds
                    this.everyXSeconds = br.ReadByte();

                    // Read the day time exclusion list
                    this.dayTimeXCfg = new DayTimeXCfg(br);
                    break;
                }
                case FrequencyTypes.Minutes:
                {
                    // Read the minutes
                    this.everyXMinutes = br.ReadByte();

                    // Read the day time exclusion list
                    this.dayTimeXCfg = new DayTimeXCfg(br);
                    break;
                }
                case FrequencyTypes.Hourly:
                {
                    // Read the hours
                    this.everyXHours = br.ReadByte();

                    // Read the minutes after the hour
                    this.minutesAfterTheHour = br.ReadByte();

                    // Read the day time exclusion list
                    this.dayTimeXCfg = new DayTimeXCfg(br);
                    break;
                }
                // Arguments are evaluated left to right, so the first byte read is the hour and
                // the second the minute, as SerializeOut writes them.
                case FrequencyTypes.Daily:
                {
                    // Hour, minute
                    this.timeOfDay = new TimeOfDay(br.ReadByte(), br.ReadByte(),
                        DateTime.Now);

                    // Read the day time exclusion list
                    this.dayTimeXCfg = new DayTimeXCfg(br);
                    break;
                }
                // Weekly and Monthly carry no exclusion list in the stream, so it stays empty
                // after loading.
                case FrequencyTypes.Weekly:
                {
                    // Hour, minute
                    this.timeOfDay = new TimeOfDay(br.ReadByte(), br.ReadByte(),
                        DateTime.Now);

                    // Day of Week
                    this.dayOfWeek = (DayOfWeek)br.ReadByte();
                    break;
                }
                case FrequencyTypes.Monthly:
                {
                    // Hour, minute
                    this.timeOfDay = new TimeOfDay(br.ReadByte(), br.ReadByte(),
                        DateTime.Now);

                    // Day of Month
                    this.dayOfMonth = br.ReadByte();
                    break;
                }
                case FrequencyTypes.Immediately:
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Converts an old-format schedule. The frequency type is taken by numeric value, so the
        /// two enums must keep matching numbers. Values go straight into the fields, bypassing the
        /// setters' range checks. The byte casts assume the old values fit in a byte. Weekly and
        /// Monthly bring no exclusions across.
        /// </summary>
        public FixedScheduleCfg(SM.Schedule.ScheduleCfg legacyCfg)
            : this()
        {
            this.frequencyType = (FrequencyTypes)(byte)legacyCfg.ScheduleType;
            switch (legacyCfg.ScheduleType)
            {
                case SM.Schedule.ScheduleType.seconds:
                    {
                        this.everyXSeconds = (byte)legacyCfg.EveryXSeconds;
                        this.dayTimeXCfg = new DayTimeXCfg(legacyCfg.DayTimeXCfg);
                        break;
                    }
                case SM.Schedule.ScheduleType.minutes:
                    {
                        this.everyXMinutes = (byte)legacyCfg.EveryXMinutes;
                        this.dayTimeXCfg = new DayTimeXCfg(legacyCfg.DayTimeXCfg);
                        break;
                    }
                case SM.Schedule.ScheduleType.hourly:
                    {
                        this.everyXHours = (byte)legacyCfg.Frequency;
                        this.minutesAfterTheHour = (byte)legacyCfg.MinutesAfterTheHour;
                        this.dayTimeXCfg = new DayTimeXCfg(legacyCfg.DayTimeXCfg);
                        break;
                    }
                case SM.Schedule.ScheduleType.daily:
                    {
                        this.timeOfDay = legacyCfg.TimeOfDay;
                        this.dayTimeXCfg = new DayTimeXCfg(legacyCfg.DayTimeXCfg);
                        break;
                    }
                case SM.Schedule.ScheduleType.weekly:
                    {
                        this.timeOfDay = legacyCfg.TimeOfDay;
                        this.dayOfWeek = legacyCfg.DayOfWeek;
                        break;
                    }
                case SM.Schedule.ScheduleType.monthly:
                    {
                        this.timeOfDay = legacyCfg.TimeOfDay;
                        this.dayOfMonth = legacyCfg.DayOfMonth;
                        break;
                    }
                case SM.Schedule.ScheduleType.immediately:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Sets default values.
        /// </summary>
        private void SetDefaultValues()
        {
            // minutesAfterTheHour and frequencyType are not set here. minutesAfterTheHour keeps
            // its current value, which is 0 on a new instance.
            this.everyXSeconds = DEFAULT_SECONDS;
            this.everyXMinutes = DEFAULT_MINUTES;
            this.everyXHours = DEFAULT_HOURS;
            this.dayOfWeek = DayOfWeek.Monday;
            this.dayOfMonth = 1;
            this.timeOfDay = new TimeOfDay();
            this.dayTimeXCfg = new DayTimeXCfg();
        }

        /// <summary>
        /// Gets or sets the type of the frequency.
        /// </summary>
        /// <value>The type of the frequency.</value>
        public FrequencyTypes FrequencyType
        {
            get { return this.frequencyType; }

            set
            {
                // Assigning the current type changes nothing, so the values set for it are kept.
                if (this.frequencyType != value)
                {
                    frequencyType = value;

                    // Reset the frequency values, the time of day
                    // and the exclusion list are kept
                    this.everyXSeconds = DEFAULT_SECONDS;
                    this.everyXMinutes = DEFAULT_MINUTES;
                    this.everyXHours = DEFAULT_HOURS;
                    this.dayOfWeek = DayOfWeek.Monday;
                    this.dayOfMonth = 1;

                    // Switching to Daily, Weekly or Monthly starts with an empty exclusion list;
                    // Weekly and Monthly never save one anyway. minutesAfterTheHour is not reset
                    // on any switch.
                    switch (frequencyType)
                    {
                        case FrequencyTypes.Daily:
                        case FrequencyTypes.Weekly:
                        case FrequencyTypes.Monthly:
                            {
                                // Reset the exclusion list
                                this.dayTimeXCfg.Clear();
                                break;
                            }
                    }

                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the frequency.
        /// </summary>
        /// <value>The frequency.</value>
        public byte EveryXSeconds
        {
            get { return this.everyXSeconds; }

            set
            {
                // Values outside SECONDS_MIN to SECONDS_MAX (1 to 30) are ignored without an
                // error. For example, 45 leaves the previous value in place and the config stays
                // clean.
                if ((this.everyXSeconds != value) &&
                    (value >= SECONDS_MIN) &&
                    (value <= SECONDS_MAX))
                {
                    this.everyXSeconds = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the frequency.
        /// </summary>
        /// <value>The frequency.</value>
        public byte EveryXMinutes
        {
            get { return this.everyXMinutes; }

            set
            {
                if ((this.everyXMinutes != value) &&
                    (value >= MINUTES_MIN) &&
                    (value <= MINUTES_MAX))
                {
                    this.everyXMinutes = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the frequency.
        /// </summary>
        /// <value>The frequency.</value>
        public byte EveryXHours
        {
            get { return this.everyXHours; }

            set
            {
                // The range 1 to 168 hours reaches up to one week. Values outside it are ignored
                // silently.
                if ((this.everyXHours != value) &&
                    (value >= HOURS_MIN) &&
                    (value <= HOURS_MAX))
                {
                    this.everyXHours = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the minutes after the hour.
        /// </summary>
        /// <value>The minutes after the hour.</value>
        public byte MinutesAfterTheHour
        {
            get { return this.minutesAfterTheHour; }

            set
            {
                // Accepts 0 to 59; anything else is ignored silently.
                if ((this.minutesAfterTheHour != value) &&
                    (value >= MINUTES_AFTER_HOUR_MIN) &&
                    (value <= MINUTES_AFTER_HOUR_MAX))
                {
                    this.minutesAfterTheHour = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the day of week.
        /// </summary>
        /// <value>The day of week.</value>
        public DayOfWeek DayOfWeek
        {
            get { return this.dayOfWeek; }

            set
            {
                if (this.dayOfWeek != value)
                {
                    this.dayOfWeek = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the day of month.
        /// </summary>
        /// <value>The day of month.</value>
        public byte DayOfMonth
        {
            get { return this.dayOfMonth; }

            set
            {
                // No range check here. 0 is taken as the last day of the month when the next time
                // is calculated.
                if (this.dayOfMonth != value)
                {
                    this.dayOfMonth = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the time of day.
        /// </summary>
        /// <value>The time of day.</value>
        public TimeOfDay TimeOfDay
        {
            get { return this.timeOfDay; }

            set
            {
                if (!this.timeOfDay.Equals(value))
                {
                    this.timeOfDay = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the day time X CFG.
        /// </summary>
        /// <value>The day time X CFG.</value>
        public DayTimeXCfg DayTimeXCfg
        {
            get { return this.dayTimeXCfg; }

            set
            {
                if (!this.dayTimeXCfg.Equals(value))
                {
                    this.dayTimeXCfg = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Calculates the next time.
        /// </summary>
        /// <param name="baseDT">The base DT.</param>
        /// <returns>Returns the calculated time</returns>
        public DateTime CalculateNextTime(DateTime baseDT)
        {
            // Uses baseDT as the last run too, with no re-evaluation and with exclusion errors
            // suppressed.
            return CalculateNextTime(baseDT, baseDT, false, false, false);
        }

        /// <summary>
        /// Calculates the next time.
        /// </summary>
        /// <param name="baseTime">The base time to evaluate from.</param>
        /// <returns>Returns the calculated time</returns>
        /// <exception cref="Exception">
        /// </exception>
        public DateTime CalculateNextTime(DateTime baseTime, DateTime lastTime, bool reEvaluate, bool ignoreExclusionRules, bool throwExclusionException)
        {
            // Throws for Immediately, because CalculateNextTimeImpl has no case for it and the
            // calls here sit outside the try. Callers must check for Immediately first.
            DateTime nextTime = new DateTime();

            // A last run of zero ticks, the default DateTime, means no run is recorded, so the
            // next slot is taken from baseTime alone.
            if (lastTime.Ticks > 0)
            {
                // A last run later than baseTime is evaluated from the default DateTime instead.
                // That result lies in year 1, so it always falls below baseTime, and the branch
                // below decides the outcome.
                if (lastTime > baseTime)
                {
                    nextTime = CalculateNextTimeImpl(new DateTime());
                }
                else
                {
                    nextTime = CalculateNextTimeImpl(lastTime);
                }

                // An overdue slot is either recomputed from baseTime or, when reEvaluate is false,
                // replaced by baseTime itself so the job runs at once. Example: every 5 minutes,
                // last run 10:00 and base 10:12 give 10:05, so the result is 10:12, or 10:17 with
                // reEvaluate.
                if (nextTime < baseTime)
                {
                    if (reEvaluate)
                    {
                        nextTime = CalculateNextTimeImpl(baseTime);
                    }
                    else
                    {
                        nextTime = baseTime;
                    }
                }
            }
            else
            {
                nextTime = CalculateNextTimeImpl(baseTime);
            }

            // Exclusion failures are swallowed unless throwExclusionException is set. nextTime
            // then keeps the value computed before the exclusion step.
            if (!ignoreExclusionRules)
            {
                try
                {
                    nextTime = UpdateNextTimeForExclusion(nextTime);
                }
                catch (Exception)
                {
                    if (throwExclusionException)
                    {
                        throw;
                    }
                }
            }

            return nextTime;
        }

        /// <summary>
        /// Gets the interval.
        /// </summary>
        public TimeSpan Interval
        {
            // Recomputed on every read.
            get
            {
                return CalculateInterval();
            }
        }

        /// <summary>
        /// Reschedules every host in the list and returns the time for targetHostCfg. When
        /// targetHostCfg is not in the list, the time at the start of the call is returned.
        /// </summary>
        public DateTime ReSchedule(DateTime baseTime, TemplateCfg templateCfg, List<HostCfg> hostCfgs,
                    HostCfg targetHostCfg)
        {
            DateTime targetDT = DateTime.Now;

            foreach (HostCfg hostCfg in hostCfgs)
            {
                DateTime dtDLScheduled =
                    ReSchedule(baseTime, templateCfg, hostCfg);

                if (hostCfg == targetHostCfg)
                {
                    targetDT = dtDLScheduled;
                }
            }

            return targetDT;
        }

        /// <summary>
        /// Immediately only makes sure the host's state exists and returns now. No next time is
        /// stored.
        /// </summary>
        public DateTime ReSchedule(DateTime baseTime, TemplateCfg templateCfg, HostCfg hostCfg)
        {
            // Only process scheduled configs
            if (frequencyType == FrequencyTypes.Immediately)
            {
                // Create the state file
               TemplateFactory.IfStateDoesNotExistCreate(hostCfg, templateCfg);
                return DateTime.Now;
            }
            else
            {
               // Get the state information for the host
               BaseMonitorStateDat stateDat =
                  TemplateFactory.GetState(hostCfg, templateCfg);

               // Calculate the acceptable range
               DateTime nextDT = CalculateNextTime(baseTime,
                  stateDat.LastTimeExecutedDT, false, false, false);

               // reEvaluate is false, so an overdue job gets baseTime and runs at once. Only a
               // changed time is stored and logged.
               if (stateDat.NextTimeExecute != nextDT.Ticks)
               {
                  stateDat.SetNextTime(nextDT);

                  // Flag that we are updating the Schedule Time
                  if (Logger.LogDebug)
                     Logger.Log(Priority.Debug,
                        String.Format("FixedScheduleCfg {0} ({1})  Next Time: {2}",
                        templateCfg.Name, hostCfg.Host, nextDT));
               }

               return nextDT;
            }
        }

        /// <summary>
        /// Same steps as the per-host overload, for auto configurators. There is no Immediately
        /// branch here, so CalculateNextTime throws for that type.
        /// </summary>
        public void ReSchedule(DateTime baseTime, List<AutoConfigCfg> cfgs)
        {
            // Iterate over each host
            foreach (AutoConfigCfg cfg in cfgs)
            {
                // Get the state information
                AutoConfigStateDat stateDat =
                   SystemStatus.GetState(cfg);

                // Calculate the acceptable range
                DateTime nextDT = CalculateNextTime(baseTime,
                   stateDat.LastTimeExecutedDT, false, false, false);

                if (stateDat.NextTimeExecute != nextDT.Ticks)
                {
                    stateDat.SetNextTime(nextDT);

                    // Flag that we are updating the Schedule Time
                    if (Logger.LogDebug)
                        Logger.Log(Priority.Debug,
                           String.Format("FixedScheduleCfg Auto Configurator ({0}) Next Time: {1}",
                           cfg.Name, nextDT));
                }
            }
        }

        /// <summary>
        /// Same steps for reports, likewise without an Immediately branch.
        /// </summary>
        public void ReSchedule(DateTime baseTime, List<ReportCfg> cfgs)
        {
            // Iterate over each host
            foreach (ReportCfg cfg in cfgs)
            {
                // Get the state information
                ReportStateDat stateDat =
                   SystemStatus.GetState(cfg);

                // Calculate the acceptable range
                DateTime nextDT = CalculateNextTime(baseTime,
                   stateDat.LastTimeExecutedDT, false, false, false);

                if (stateDat.NextTimeExecute != nextDT.Ticks)
                {
                    stateDat.SetNextTime(nextDT);

                    // Flag that we are updating the Schedule Time
                    if (Logger.LogDebug)
                        Logger.Log(Priority.Debug,
                           String.Format("FixedScheduleCfg Report ({0}) Next Time: {1}",
                           cfg.Name, nextDT));
                }
            }
        }


        /// <summary>
        /// Steps forward one schedule interval at a time until the time falls outside every
        /// exclusion window. Throws once seven days' worth of steps have been taken. Returns baseDT
        /// unchanged when the interval is zero.
        /// </summary>
        public DateTime UpdateNextTimeForExclusion(DateTime baseDT)
        {
            // Make sure the exlusion period allows for us to
            // execute and will actually have a time slot
            // long enough to execute
            TimeSpan interval = new TimeSpan();

            // Create a DateTime based on the passed DT
            DateTime nextScheduledDT = new DateTime(baseDT.Ticks);

            // Avoid infinite evaluation by a 1 week limit
            long count = 0;
            // The limit counts the time stepped over, not iterations. Every 5 minutes allows 2016
            // steps, while an interval of 7 days or more allows a single step before the
            // exception.
            while (count < (TimeSpan.TicksPerDay * 7))
            {
                if (this.dayTimeXCfg.Contains(nextScheduledDT))
                {
                    // Calculate The Interval if it hasn't been calculated yet
                    if (interval.Ticks == 0)
                    {
                        interval = CalculateInterval();

                        // A zero interval would never move the time, so the loop is left with the
                        // unadjusted time.
                        if (interval.Ticks == 0)
                        {
                            Logger.Log(Priority.Error, "Unable to calculate interval");
                            return baseDT;
                        }
                    }

                    nextScheduledDT = nextScheduledDT.Add(interval);
                    count = count + interval.Ticks;
                }
                else
                {
                    // The passed DT is not on the exclusion list so return
                    return nextScheduledDT;
                }
            }

            // If the seven day limit was exceeded
            throw new Exception("The exclusion period(s) do not provide sufficient execution time.");
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            FixedScheduleCfg cfg = obj as FixedScheduleCfg;
            if (cfg == null)
                return false;

            if (this == obj)
                return true;

            // Compares every field, including those the frequency type neither uses nor saves, so
            // two configs that save the same bytes can still compare unequal.
            if (this.frequencyType != cfg.FrequencyType)
                return false;

            if (this.everyXSeconds != cfg.EveryXSeconds)
                return false;

            if (this.everyXMinutes != cfg.EveryXMinutes)
                return false;

            if (this.everyXHours != cfg.EveryXHours)
                return false;

            if (this.minutesAfterTheHour != cfg.MinutesAfterTheHour)
                return false;

            if (this.dayOfWeek != cfg.DayOfWeek)
                return false;

            if (this.dayOfMonth != cfg.DayOfMonth)
                return false;

            if (!this.timeOfDay.Equals(cfg.TimeOfDay))
                return false;

            if (!this.dayTimeXCfg.Equals(cfg.DayTimeXCfg))
                return false;

            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Serializes the out.
        /// </summary>
        /// <param name="bw">The binary writer.</param>
        public override void SerializeOut(BinaryWriter bw)
        {
            // Write out the version
            bw.Write(VERSION_1);

            // Write out the frequency type
            bw.Write((byte)this.frequencyType);

            // Layout: version byte, frequency type byte, then only the fields of that type, in the
            // order the BinaryReader constructor reads them. Immediately writes nothing more, and
            // Weekly and Monthly write no exclusion list.
            switch (this.frequencyType)
            {
                case FrequencyTypes.Seconds:
                    {
                        // Write out the seconds
                        bw.Write(this.everyXSeconds);

                        // Write out the day time exclusion list
                        this.dayTimeXCfg.SerializeOut(bw);

                        break;
                    }

                case FrequencyTypes.Minutes:
                    {
                        // Write out the minutes
                        bw.Write(this.everyXMinutes);

                        // Write out the day time exclusion list
                        this.dayTimeXCfg.SerializeOut(bw);

                        break;
                    }

                case FrequencyTypes.Hourly:
                    {
                        // Write out the hours
                        bw.Write(this.everyXHours);

                        // Write out the minutes after the hour
                        bw.Write(this.minutesAfterTheHour);

                        // Write out the day time exclusion list
                        this.dayTimeXCfg.SerializeOut(bw);

                        break;
                    }

                // The reader takes a single byte each for hour and minute, so these writes must
                // stay one byte each.
                case FrequencyTypes.Daily:
                    {
                        // Hour
                        bw.Write(this.timeOfDay.Hour);

                        // Write out the minutes
                        bw.Write(this.timeOfDay.Minute);

                        // Write out the day time exclusion list
                        this.dayTimeXCfg.SerializeOut(bw);

                        break;
                    }

                case FrequencyTypes.Weekly:
                    {
                        // Hour
                        bw.Write(this.timeOfDay.Hour);

                        // Write out the minutes
                        bw.Write(this.timeOfDay.Minute);

                        // Write out the day of week
                        bw.Write((byte)this.dayOfWeek);

                        break;
                    }

                case FrequencyTypes.Monthly:
                    {
                        // Hour
                        bw.Write(this.timeOfDay.Hour);

                        // Write out the minutes
                        bw.Write(this.timeOfDay.Minute);

                        // Write out the day of month
                        bw.Write(this.dayOfMonth);

                        break;
                    }

                case FrequencyTypes.Immediately:
                    {
                        break;
                    }
            }

            // Writing counts as saving, so the new and dirty flags are cleared.
            this.isNew = false;
            this.isDirty = false;
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            string freqDesc;

            // Immediately has no case here and throws "Invalid schedule".
            switch (frequencyType)
            {
                case FrequencyTypes.Seconds:
                    {
                        freqDesc = string.Format("Every {0:00} seconds", this.everyXSeconds);
                        break;
                    }

                case FrequencyTypes.Minutes:
                    {
                        freqDesc = string.Format("Every {0:00} minutes", this.everyXMinutes);
                        break;
                    }

                case FrequencyTypes.Hourly:
                    {
                        if (this.minutesAfterTheHour == 0)
                        {
                            freqDesc =
                                string.Format("Every {0:00} hours",
                                                this.everyXHours);
                        }
                        else
                        {
                            freqDesc =
                                string.Format("Every {0:00} hours {1:00} minutes after the hour",
                                                this.everyXHours,
                                                this.minutesAfterTheHour);
                        }
                        break;
                    }

                case FrequencyTypes.Daily:
                    {
                        freqDesc =
                           string.Format("Every day at {0}",
                                          this.timeOfDay.ToString());

                        break;
                    }

                case FrequencyTypes.Weekly:
                    {
                        // Builds a date in the current week, counted from Sunday, on the
                        // configured day only to get its abbreviated name in the current culture.
                        DateTime baseDT = DateTime.Now;
                        DateTime dt = new DateTime(baseDT.Year, baseDT.Month, baseDT.Day,
                                            timeOfDay.Hour, timeOfDay.Minute, 0);
                        dt = dt.AddDays(-(int)dt.DayOfWeek);
                        dt = dt.AddDays((int)this.dayOfWeek);

                        freqDesc =
                           string.Format("Every {0} at {1}",
                                          dt.ToString("ddd"),
                                          dt.ToString("HH:mm"));

                        break;
                    }

                case FrequencyTypes.Monthly:
                    {
                        string dayOfMonthStr = ServerManager.Lib.Schedules.DayOfMonth.IntToString(dayOfMonth);

                        freqDesc =
                           string.Format("{0} day of month at {1}",
                                          dayOfMonthStr,
                                          this.timeOfDay.ToString());

                        break;
                    }

                default:
                    {
                        throw new Exception("Invalid schedule");
                    }
            }

            if (this.dayTimeXCfg != null &&
                this.dayTimeXCfg.Items.Count > 0)
            {
                freqDesc = freqDesc + " excluding: ";
                for (int i = 0; i < this.dayTimeXCfg.Items.Count; i++)
                {
                    if (i == 0)
                    {
                        freqDesc = freqDesc + this.dayTimeXCfg.Items[i].ToString();
                    }
                    else
                    {
                        freqDesc = freqDesc + ", " + this.dayTimeXCfg.Items[i].ToString();
                    }
                }
            }

            return freqDesc;
        }

        /// <summary>
        /// Calculates the next time impl.
        /// </summary>
        /// <param name="dtBase">The dt base.</param>
        /// <returns>Returns the calculated time</returns>
        /// <exception cref="Exception">
        /// </exception>
        private DateTime CalculateNextTimeImpl(DateTime dtBase)
        {
            try
            {
                switch (this.frequencyType)
                {
                    case FrequencyTypes.Seconds:
                        {
                            // Create a DT to evaluate from
                            DateTime dt = new DateTime(dtBase.Ticks);

                            // Add X Seconds to the base
                            dt = dt.AddSeconds(this.everyXSeconds);

                            // True only when everyXSeconds is 0, which the setter refuses but a
                            // loaded or converted value can hold. The base time is then returned
                            // unchanged.
                            if ((dtBase.Ticks - dt.Ticks) >= 0)
                            {
                                return new DateTime(dtBase.Ticks);
                            }

                            // new DateTime(ticks) has Kind Unspecified, so this case drops the
                            // Kind of dtBase. The Minutes case returns dt and keeps it.
                            return new DateTime(dt.Ticks);
                        }

                    case FrequencyTypes.Minutes:
                        {
                            // Create a DT to evaluate
                            DateTime dt = new DateTime(dtBase.Ticks);

                            // Add X Minutes to the base
                            dt = dt.AddMinutes(this.everyXMinutes);

                            if ((dtBase.Ticks - dt.Ticks) >= 0)
                            {
                                return new DateTime(dtBase.Ticks);
                            }

                            return dt;
                        }

                    // The slot is aligned to minutesAfterTheHour within the base hour, then
                    // everyXHours is added, so the slot in the base hour itself is never picked.
                    // Base 10:10, every 1 hour at :15 gives 11:15. Base 10:40, every 2 hours at
                    // :15 gives 12:15.
                    case FrequencyTypes.Hourly:
                        {
                            // Create a DT to evaluate from
                            DateTime dt = new DateTime(dtBase.Year, dtBase.Month, dtBase.Day,
                                                dtBase.Hour, minutesAfterTheHour, 0);

                            // Add X Hours to the base
                            dt = dt.AddHours(this.everyXHours);

                            // Only reachable when everyXHours is 0. One hour is then added so the
                            // result lies after the base.
                            if ((dtBase.Ticks - dt.Ticks) >= 0)
                            {
                                TimeSpan ts = new TimeSpan(0, 1, 0, 0);

                                dt = dt.Add(ts);
                            }

                            return dt;
                        }

                    case FrequencyTypes.Daily:
                        {
                            // Create a DT to evaluate from
                            DateTime dt = new DateTime(dtBase.Year, dtBase.Month, dtBase.Day,
                                                         this.timeOfDay.Hour, this.timeOfDay.Minute, 0);

                            // A time equal to the base counts as passed, so a run at exactly 09:00
                            // schedules the next one for 09:00 the day after.
                            if ((dtBase.Ticks - dt.Ticks) >= 0)
                            {
                                TimeSpan ts = new TimeSpan(1, 0, 0, 0);

                                dt = dt.Add(ts);
                            }

                            return dt;
                        }

                    case FrequencyTypes.Weekly:
                        {
                            // Days to add until the configured day of week
                            int diffDays = 0;

                            // DayOfWeek runs from Sunday 0 to Saturday 6. From Friday (5) to
                            // Monday (1) the wrap gives 7 - 5 + 1 = 3 days. The same day gives 0,
                            // and the check below adds a week once the time has passed.
                            if (dtBase.DayOfWeek > this.dayOfWeek)
                            {
                                diffDays = 7 - (int)dtBase.DayOfWeek + (int)this.dayOfWeek;
                            }
                            else if (dtBase.DayOfWeek < this.dayOfWeek)
                            {
                                diffDays = (int)this.dayOfWeek - (int)dtBase.DayOfWeek;
                            }

                            // Create a DT to evaluate from
                            DateTime dt = new DateTime(dtBase.Year, dtBase.Month, dtBase.Day,
                                                         this.timeOfDay.Hour, this.timeOfDay.Minute, 0);

                            dt = dt.AddDays(diffDays);

                            if ((dtBase.Ticks - dt.Ticks) >= 0)
                            {
                                TimeSpan ts = new TimeSpan(7, 0, 0, 0);

                                dt = dt.Add(ts);
                            }

                            return dt;
                        }

                    case FrequencyTypes.Monthly:
                        {
                            // Get the days in the month
                            int daysInThisMonth = DateTime.DaysInMonth(dtBase.Year, dtBase.Month);

                            // Max day in month
                            int dayOfMonthToSet = this.dayOfMonth;
                            // A day of month of 0 stands for the last day of the base month: 31 in
                            // January, 28 or 29 in February.
                            if (dayOfMonthToSet == 0)
                            {
                                dayOfMonthToSet = daysInThisMonth;
                            }

                            // Days to add until the configured day of month
                            int diffDays = 0;

                            // Past the target day, the rest of this month plus the target day is
                            // added. Base Jan 20 with day 5 gives 31 - 20 + 5 = 16 days, so the
                            // result is Feb 5.
                            if (dtBase.Day > dayOfMonthToSet)
                            {
                                diffDays = daysInThisMonth - dtBase.Day + dayOfMonthToSet;
                            }
                            else if (dtBase.Day < dayOfMonthToSet)
                            {
                                // A day beyond the month's length spills into the next month. Base
                                // Apr 10 with day 31 gives 31 - 10 = 21 days, so the result is May
                                // 1.
                                diffDays = dayOfMonthToSet - dtBase.Day;
                            }

                            // Create a DT to evaluate from
                            DateTime dt = new DateTime(dtBase.Year, dtBase.Month, dtBase.Day,
                                                         this.timeOfDay.Hour, this.timeOfDay.Minute, 0);
                            dt = dt.AddDays(diffDays);

                            // Moves to the same day of the next month, or to its last day when
                            // that month is shorter or the day is 0. Day 31 reached on Jan 31
                            // moves to Feb 28 in a year with a 28-day February.
                            if ((dtBase.Ticks - dt.Ticks) >= 0)
                            {
                                DateTime nextMonth = new DateTime(dtBase.Year, dtBase.Month, 1).AddMonths(1);
                                int daysInNextMonth = DateTime.DaysInMonth(nextMonth.Year, nextMonth.Month);
                                int nextDay = (this.dayOfMonth == 0 || this.dayOfMonth > daysInNextMonth) ? daysInNextMonth : this.dayOfMonth;

                                dt = new DateTime(nextMonth.Year, nextMonth.Month, nextDay,
                                                    this.timeOfDay.Hour, this.timeOfDay.Minute, 0);
                            }

                            return dt;
                        }

                    default:
                        {
                            throw new Exception("Invalid schedule");
                        }
                }
            }
            catch (Exception)
            {
                // Every failure, including an out-of-range date from the DateTime constructors or
                // additions, surfaces as the same "Invalid schedule" message, and the original
                // exception is discarded.
                throw new Exception("Invalid schedule");
            }
        }

        /// <summary>
        /// Calculates the interval.
        /// </summary>
        /// <returns>Returns the calculated interval</returns>
        private TimeSpan CalculateInterval()
        {
            // The interval is measured between the first two slots after the default DateTime, in
            // year 1, not around the real date. Every 30 seconds gives 30 seconds and every 2
            // hours gives 2 hours. Monthly gives 31 days, the length of January, for days 1 to 28,
            // except day 1 at 00:00, which gives 28; later days and day 0 give less, as the
            // February slot is held to its last day.
            DateTime s1 = CalculateNextTimeImpl(new DateTime());
            DateTime s2 = CalculateNextTimeImpl(s1);
            return new TimeSpan(s2.Ticks - s1.Ticks);
        }

        /// <summary>
        /// Returns the full day name in the current culture by finding that day in the current
        /// week, counted from Sunday.
        /// </summary>
        public static String GetDayOfWeek(DayOfWeek value)
        {
            // Create a DT to evaluate from
            DateTime dateTime = DateTime.Now;
            DateTime dt = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day);
            dt = dt.AddDays(-(int)dt.DayOfWeek);
            dt = dt.AddDays((int)value);

            return dt.ToString("dddd");
        }
    }
}
#pragma warning restore 612
