using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Templates.LogMonitors
{
    /// <summary>
    /// Assigns a filter to one or more actions.
    /// </summary>
    [Serializable]
    public abstract class BaseFilterActionAssignmentCfg : BaseCfg
    {
        // global system configuration
        [NonSerialized]
        private Dats dats;

        // serializable fields
        private uint filterId;
        /// <summary>
        /// Version 1 and 2 streams carry a single action ID here, and version 3 onward carries the
        /// whole list, so the list may hold one ID after loading an old stream.
        /// </summary>
        private FkIdsCfg actionIdsCfg;
        /// <summary>
        /// Present in the stream only from version 4, so it stays 0 when an older stream is loaded.
        /// </summary>
        private int sortValue;

        private bool frequencyEnabled;
        private string frequencyOperand;
        private uint frequencyValue;
        private uint frequencyPeriod;
        private PeriodUnits frequencyPeriodUnits;

        private bool suppressionEnabled;
        private uint suppressionValue;
        private uint suppressionPeriod;
        private PeriodUnits suppressionPeriodUnits;

        /// <summary>
        /// Present in the stream only from version 2. Version 1 streams load with this true and the
        /// state Warning.
        /// </summary>
        private bool setMonitorState;
        private MonitorStates monitorState;

        // constants
        private const Byte VERSION_1 = 1;
        /// <summary>
        /// The reader accepts versions 1 to 4, but SerializeOut always writes version 4. A new
        /// version needs a constant, a wider range check in the stream constructor, and a matching
        /// read branch.
        /// </summary>
        private const Byte VERSION_2 = 2;
        private const Byte VERSION_3 = 3;
        private const Byte VERSION_4 = 4;

        /// <summary>
        /// Constructor to create a new instance.
        /// </summary>
        /// <param name="dats">the global system configuration</param>
        public BaseFilterActionAssignmentCfg(Dats dats)
        {
            // This constructor runs SetDefaultValues, whose setters set isDirty, so both flags are
            // then forced explicitly.
            this.dats = dats;
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }
        
        /// <summary>
        /// Clones the specified configuration.
        /// </summary>
        /// <param name="cfg">configuration to clone</param>
        public BaseFilterActionAssignmentCfg(BaseFilterActionAssignmentCfg cfg)
            : base(cfg)
        {
            // The action ID list is copied into a new FkIdsCfg so edits to the clone's list do not
            // reach the source. Dats is shared by reference.
            dats = cfg.dats;
            filterId = cfg.filterId;
            actionIdsCfg = new FkIdsCfg(cfg.actionIdsCfg);
            sortValue = cfg.sortValue;

            frequencyEnabled = cfg.frequencyEnabled;
            frequencyOperand = cfg.frequencyOperand;
            frequencyValue = cfg.frequencyValue;
            frequencyPeriod = cfg.frequencyPeriod;
            frequencyPeriodUnits = cfg.frequencyPeriodUnits;

            suppressionEnabled = cfg.suppressionEnabled;
            suppressionValue = cfg.suppressionValue;
            suppressionPeriod = cfg.suppressionPeriod;
            suppressionPeriodUnits = cfg.suppressionPeriodUnits;

            setMonitorState = cfg.setMonitorState;
            monitorState = cfg.monitorState;
        }

        /// <summary>
        /// Constructor to create an instance from a serialized source stream.
        /// </summary>
        /// <param name="dats">the global system configuration</param>
        /// <param name="br">serialized source stream</param>
        public BaseFilterActionAssignmentCfg(Dats dats, BinaryReader br)
        {
            // No SetDefaultValues call is made, so fields missing from older versions keep the
            // type default unless a branch below assigns them. For example, sortValue is 0 before
            // version 4.
            this.dats = dats;

            // the serialized version determines how to read
            Byte version = br.ReadByte();

            // version must be between VERSION_1 and VERSION_4
            if (version > VERSION_4 || version == 0)
            {
                // Version 0 is rejected, and so is anything newer than this reader knows, because
                // the field layout cannot be guessed.
                throw new Exception("FilterActionAssignmentCfg: Invalid version");
            }

            // read the filter ID
            filterId = br.ReadUInt32();

            // action IDs consolidation introduced with version 3
            if (version > VERSION_2)
            {
                // custom code to read the action IDs
                actionIdsCfg = new FkIdsCfg(br);
            }

            // read the action ID (old code before consolidation)
            else
            {
                // initialize a new action IDs list
                actionIdsCfg = new FkIdsCfg();

                // version 1 & 2 only had 1 action id
                actionIdsCfg.AddId(br.ReadUInt32());
            }

            // sort value introduced with version 4
            if (version > VERSION_3)
            {
                // Read order must match SerializeOut exactly: filter ID, action IDs, sort value,
                // frequency, suppression, monitor state.
                sortValue = br.ReadInt32();
            }

            // read the frequency attributes
            frequencyEnabled = br.ReadBoolean();
            frequencyOperand = br.ReadString();
            frequencyValue = br.ReadUInt32();
            frequencyPeriod = br.ReadUInt32();
            // The enum is stored as one byte. A byte outside the defined values is cast anyway,
            // and GetFrequencyTimeSpan then returns zero.
            frequencyPeriodUnits = (PeriodUnits)br.ReadByte();

            // read the suppression attributes
            suppressionEnabled = br.ReadBoolean();
            suppressionValue = br.ReadUInt32();
            suppressionPeriod = br.ReadUInt32();
            suppressionPeriodUnits = (PeriodUnits)br.ReadByte();

            // read the set monitor state attributes
            if (version > VERSION_1)
            {
                setMonitorState = br.ReadBoolean();
                monitorState = (MonitorStates)br.ReadByte();
            }

            // does not read the set monitor state attributes
            else
            {
                // set to default values
                setMonitorState = true;
                // Version 1 predates this setting. These values match SetDefaultValues, so old
                // configurations behave like new defaults.
                monitorState = MonitorStates.Warning;
            }
        }

        /// <summary>
        /// Constructs an instance from a legacy real time filter and action configurations.
        /// </summary>
        /// <param name="actionCfg">legacy real time action configuration to import</param>
        /// <param name="filterCfg">legacy real time filter configuration to import</param>
        /// <param name="legacyFaCfg">legacy real time filter/action association configuration to import</param>
        public BaseFilterActionAssignmentCfg(ActionCfg actionCfg, FilterCfg filterCfg, SM.LogManager.Lib.Logs.RealTimeFACfg legacyFaCfg)
            : this(actionCfg.Dats)
        {
            // import actual new values
            this.filterId = filterCfg.Id;
            // Runs after this(actionCfg.Dats), so every field not imported here keeps its
            // SetDefaultValues value, including setMonitorState = true, Warning and sortValue 0.
            this.actionIdsCfg = new FkIdsCfg();
            this.actionIdsCfg.AddId(actionCfg.Id);

            // import frequency value attributes
            this.frequencyEnabled = legacyFaCfg.FrequencyEnabled;
            this.frequencyOperand = legacyFaCfg.FrequencyOperand;
            this.frequencyValue = legacyFaCfg.FrequencyValue;
            this.frequencyPeriod = legacyFaCfg.FrequencyPeriod;
            this.frequencyPeriodUnits = legacyFaCfg.FrequencyPeriodUnits;

            // import suppression attributes
            this.suppressionEnabled = legacyFaCfg.SuppressionEnabled;
            this.suppressionValue = legacyFaCfg.SuppressionValue;
            this.suppressionPeriod = legacyFaCfg.SuppressionPeriod;
            this.suppressionPeriodUnits = legacyFaCfg.SuppressionPeriodUnits;
        }

        /// <summary>
        /// Gets or sets the log filter identifier.
        /// </summary>
        public uint FilterId
        {
            get { return this.filterId; }
            set
            {
                if (this.filterId != value)
                {
                    this.filterId = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets the associated log filter configuration.
        /// </summary>
        public FilterCfg FilterCfg
        {
            // Returns whatever FiltersDat gives for the ID, and ToString treats that as null when
            // the filter was removed.
            get { return this.dats.FiltersDat.GetItem(this.filterId); }
        }

        /// <summary>
        /// Gets or sets the log filter action identifiers.
        /// </summary>
        public FkIdsCfg ActionIdsCfg
        {
            get { return this.actionIdsCfg; }
            set
            {
                // test if actions id collections are different
                if (this.actionIdsCfg != value)
                {
                    this.actionIdsCfg = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets the list of associated action configurations.
        /// </summary>
        public List<ActionCfg> ActionCfgs
        {
            get
            {
                List<ActionCfg> actionCfgs = new List<ActionCfg>();

                // process each action identifier
                foreach (uint actionId in actionIdsCfg.Ids)
                {
                    // IDs whose action no longer exists are skipped, so the count can be below
                    // actionIdsCfg.Ids.Count.
                    ActionCfg actionCfg = this.dats.ActionsDat.GetItem(actionId);
                    if (actionCfg != null) actionCfgs.Add(actionCfg);
                }

                return actionCfgs;
            }
        }
        
        /// <summary>
        /// Gets the list of action names formatted for display.
        /// </summary>
        public string ActionNames
        {
            // Joins with each ActionCfg's ToString(), not with its Name property.
            get { return String.Join(", ", ActionCfgs); }
        }

        /// <summary>
        /// Gets or sets the the numeric grid sort value.
        /// </summary>
        public int SortValue
        {
            get { return this.sortValue; }
            set
            {
                if (this.sortValue != value)
                {
                    this.sortValue = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the flag whether the frequency evaluation is enabled.
        /// </summary>
        public bool FrequencyEnabled
        {
            get { return this.frequencyEnabled; }
            set
            {
                if (this.frequencyEnabled != value)
                {
                    this.frequencyEnabled = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the frequency evaluation count comparison operand.
        /// </summary>
        public string FrequencyOperand
        {
            get { return this.frequencyOperand; }
            set
            {
                if (this.frequencyOperand != value)
                {
                    this.frequencyOperand = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the frequency evaluation count.
        /// </summary>
        public uint FrequencyValue
        {
            get { return this.frequencyValue; }
            set
            {
                if (this.frequencyValue != value)
                {
                    this.frequencyValue = value;
                    this.isDirty = true;
                }
            }
        }        

        /// <summary>
        /// Gets or sets the frequency evaluation time period.
        /// </summary>
        public uint FrequencyPeriod
        {
            get { return this.frequencyPeriod; }
            set
            {
                if (this.frequencyPeriod != value)
                {
                    this.frequencyPeriod = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the frequency evaluation time period units.
        /// </summary>
        public PeriodUnits FrequencyPeriodUnits
        {
            get { return this.frequencyPeriodUnits; }
            set
            {
                if (this.frequencyPeriodUnits != value)
                {
                    this.frequencyPeriodUnits = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the flag whether the suppression evaluation is enabled.
        /// </summary>
        public bool SuppressionEnabled
        {
            get { return this.suppressionEnabled; }
            set
            {
                if (this.suppressionEnabled != value)
                {
                    this.suppressionEnabled = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the suppression evaluation count.
        /// </summary>
        public uint SuppressionValue
        {
            get { return this.suppressionValue; }
            set
            {
                if (this.suppressionValue != value)
                {
                    this.suppressionValue = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the suppression evaluation time period.
        /// </summary>
        public uint SuppressionPeriod
        {
            get { return this.suppressionPeriod; }
            set
            {
                if (this.suppressionPeriod != value)
                {
                    this.suppressionPeriod = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the suppression evaluation time period units.
        /// </summary>
        public PeriodUnits SuppressionPeriodUnits
        {
            get { return this.suppressionPeriodUnits; }
            set
            {
                if (this.suppressionPeriodUnits != value)
                {
                    this.suppressionPeriodUnits = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the flag whether the set monitor state evaluation is enabled.
        /// </summary>
        public bool SetMonitorState
        {
            get { return this.setMonitorState; }
            set
            {
                if (this.setMonitorState != value)
                {
                    this.setMonitorState = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the desired monitor state for setting.
        /// </summary>
        public MonitorStates MonitorState
        {
            get { return this.monitorState; }
            set
            {
                if (this.monitorState != value)
                {
                    this.monitorState = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets the frequency time span.
        /// </summary>
        /// <returns>frequency time span</returns>
        public TimeSpan GetFrequencyTimeSpan()
        {
            TimeSpan timeSpan = new TimeSpan();

            switch (frequencyPeriodUnits)
            {
                // The period is a uint, so Convert.ToInt32 throws OverflowException above
                // int.MaxValue. Any unit not listed falls through to a zero span.
                case PeriodUnits.Seconds: timeSpan = new TimeSpan(0, 0, Convert.ToInt32(frequencyPeriod)); break;
                case PeriodUnits.Minutes: timeSpan = new TimeSpan(0, Convert.ToInt32(frequencyPeriod), 0); break;
                case PeriodUnits.Hours: timeSpan = new TimeSpan(Convert.ToInt32(frequencyPeriod), 0, 0); break;
                // TimeSpan has no days-only hours constructor here, so days become hours. For
                // example, 2 days gives 48 hours. 24 * period overflows int above about 89 million
                // days.
                case PeriodUnits.Days: timeSpan = new TimeSpan(24 * Convert.ToInt32(frequencyPeriod), 0, 0); break;
            }

            return timeSpan;
        }

        /// <summary>
        /// Gets the suppression time span.
        /// </summary>
        /// <returns>suppression time span</returns>
        public TimeSpan GetSuppressionTimeSpan()
        {
            TimeSpan timeSpan = new TimeSpan();

            switch (suppressionPeriodUnits)
            {
                case PeriodUnits.Seconds: timeSpan = new TimeSpan(0, 0, Convert.ToInt32(suppressionPeriod)); break;
                case PeriodUnits.Minutes: timeSpan = new TimeSpan(0, Convert.ToInt32(suppressionPeriod), 0); break;
                case PeriodUnits.Hours: timeSpan = new TimeSpan(Convert.ToInt32(suppressionPeriod), 0, 0); break;
                // Same conversion as the frequency span. The default of 1 day gives 24 hours.
                case PeriodUnits.Days: timeSpan = new TimeSpan(24 * Convert.ToInt32(suppressionPeriod), 0, 0); break;
            }

            return timeSpan;
        }

        /// <summary>
        /// Serialize out this instance.
        /// </summary>
        /// <param name="bw">destination stream</param>
        public override void SerializeOut(BinaryWriter bw)
        {
            // write the version
            bw.Write(VERSION_4);

            // write the filter ID
            bw.Write(this.filterId);

            // write the action IDs configuration
            actionIdsCfg.SerializeOut(bw);

            // write the new sort value
            bw.Write(this.sortValue);

            // write the frequency attributes
            bw.Write(this.frequencyEnabled);
            // BinaryWriter.Write(string) throws on null, so frequencyOperand must never be left
            // null before saving.
            bw.Write(this.frequencyOperand);
            bw.Write(this.frequencyValue);
            bw.Write(this.frequencyPeriod);
            // Units and monitor state are written as single bytes, so enum values must stay within
            // 0 to 255.
            bw.Write((Byte)frequencyPeriodUnits);

            // write the suppression attributes
            bw.Write(this.suppressionEnabled);
            bw.Write(this.suppressionValue);
            bw.Write(this.suppressionPeriod);
            bw.Write((Byte)suppressionPeriodUnits);

            // write the set monitor state
            bw.Write(this.setMonitorState);
            bw.Write((Byte)this.monitorState);

            // flag the object is no longer new
            this.isNew = false;
            // Saving clears both flags, on the assumption that the written stream is the persisted
            // copy.
            this.isDirty = false;
        }

        /// <summary>
        /// Assigns default values.
        /// </summary>
        public virtual void SetDefaultValues()
        {
            // These go through the property setters, so each change sets isDirty. The constructor
            // then sets isDirty regardless.
            FilterId = 0;
            ActionIdsCfg = new FkIdsCfg();
            SortValue = 0;
            FrequencyEnabled = false;
            // Default rule: fire when there are more than 3 matches in 5 minutes. Suppression
            // defaults to 20 in 1 day but is disabled.
            FrequencyOperand = ">";
            FrequencyValue = 3;
            FrequencyPeriod = 5;
            FrequencyPeriodUnits = PeriodUnits.Minutes;
            SuppressionEnabled = false;
            SuppressionValue = 20;
            SuppressionPeriod = 1;
            SuppressionPeriodUnits = PeriodUnits.Days;
            SetMonitorState = true;
            MonitorState = MonitorStates.Warning;
        }

        /// <summary>
        /// Gets the display description.
        /// </summary>
        /// <returns>descriptive string</returns>
        public override string ToString()
        {
            if (this.filterId == 0)
            {
                return Resources.STR_FILTER_ACTION_CFG_NO_FILTER;
            }

            FilterCfg filterCfg = dats.FiltersDat.GetItem(this.filterId);
            if (filterCfg == null)
            {
                return Resources.STR_FILTER_ACTION_CFG_FILTER_NOT_FOUND;
            }

            // Having no actions is only reported when the monitor state is not being set, because
            // setting the state alone is still a valid assignment.
            if (!SetMonitorState && actionIdsCfg.Ids.Count == 0)
            {
                return Resources.STR_FILTER_ACTION_CFG_NO_ACTION;
            }

            // Every listed action is missing. If only some are missing, the missing ones are
            // silently left out of the lines below.
            if (actionIdsCfg.Ids.Count > 0 && ActionCfgs.Count == 0)
            {
                return Resources.STR_FILTER_ACTION_CFG_ACTION_NOT_FOUND;
            }

            StringBuilder sb = new StringBuilder();
            string ret;

            // write filter
            if (!this.frequencyEnabled)
            {
                sb.AppendLine(string.Format(Resources.STR_FILTER_ACTION_CFG_FILTER, filterCfg.Name));
            }

            // write frequency
            else
            {
                sb.AppendLine(string.Format(Resources.STR_FILTER_ACTION_CFG_FILTER_FREQ,
                    filterCfg.Name, this.frequencyOperand, this.frequencyValue, this.frequencyPeriod, this.frequencyPeriodUnits.ToString()));
            }
            
            // write set monitor state
            if (this.SetMonitorState)
            {
                sb.AppendLine(string.Format(Resources.STR_FILTER_ACTION_CFG_SET_STATE, this.monitorState));
            }

            // write all action names
            foreach (uint actionId in this.actionIdsCfg.Ids)
            {
                ActionCfg actionCfg = dats.ActionsDat.GetItem(actionId);
                if (actionCfg != null)
                {
                    sb.AppendLine(string.Format(Resources.STR_FILTER_ACTION_CFG_FIRE_ACTION, actionCfg.Name));
                }
            }

            // write suppression if enabled
            if (suppressionEnabled)
            {
                sb.AppendLine(string.Format(Resources.STR_FILTER_ACTION_CFG_ACTION_FREQ,
                    this.suppressionValue, this.suppressionPeriod, this.suppressionPeriodUnits.ToString()));
            }

            // remove the trailing line break
            ret = sb.ToString();
            if (ret.EndsWith("\r\n"))
            {
                // AppendLine uses Environment.NewLine, which is "\r\n" on Windows. Only the final
                // break is trimmed.
                ret = ret.Remove(ret.Length - 2);
            }

            return ret;
        }

        /// <summary>
        /// Determines whether this instance is equal to the specified object.
        /// </summary>
        /// <param name="obj">object to compare</param>
        /// <returns>true is equal otherwise false</returns>
        public override bool Equals(object obj)
        {
            // This uses operator ==. With no overload in this type, it is a reference check.
            if (this == obj)
            {
                return true;
            }

            BaseFilterActionAssignmentCfg fa = obj as BaseFilterActionAssignmentCfg;

            if (fa == null)
            {
                return false;
            }

            if (this.filterId != fa.FilterId)
            {
                return false;
            }

            // The filter ID, the action list and every rule field take part, but sortValue does
            // not. Two assignments that differ only in sort order are equal.
            if (!this.actionIdsCfg.Equals(fa.actionIdsCfg))
            {
                return false;
            }

            if (this.frequencyEnabled != fa.FrequencyEnabled)
            {
                return false;
            }

            if (this.frequencyOperand != fa.frequencyOperand)
            {
                return false;
            }

            if (this.frequencyValue != fa.frequencyValue)
            {
                return false;
            }

            if (this.frequencyPeriod != fa.frequencyPeriod)
            {
                return false;
            }

            if (this.frequencyPeriodUnits != fa.frequencyPeriodUnits)
            {
                return false;
            }

            if (this.suppressionEnabled != fa.SuppressionEnabled)
            {
                return false;
            }

            if (this.suppressionValue != fa.SuppressionValue)
            {
                return false;
            }

            if (this.suppressionPeriod != fa.SuppressionPeriod)
            {
                return false;
            }

            if (this.suppressionPeriodUnits != fa.SuppressionPeriodUnits)
            {
                return false;
            }

            if (this.setMonitorState != fa.setMonitorState)
            {
                return false;
            }

            if (this.monitorState != fa.monitorState)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets this instance hash code.
        /// </summary>
        /// <returns>object hash code</returns>
        public override int GetHashCode()
        {
            // The base hash does not use the fields Equals compares, so equal instances may hash
            // differently in dictionaries or sets.
            return base.GetHashCode();
        }
    }
}
