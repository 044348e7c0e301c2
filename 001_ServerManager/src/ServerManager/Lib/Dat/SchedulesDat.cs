/*
 * Keeps every schedule in one dictionary keyed by numeric id, guarded by synchObject, and reads
 * and writes it after the base group-assignment data in the same stream. Name lookups compare
 * case-insensitively. SetItem instead matches names case-sensitively when deciding whether a new
 * schedule replaces an existing one. When nothing was loaded, Initialize builds defaults: it
 * ensures the "Fixed" and "Ranges" groups and their children exist in ScheduleGroupsDat, saves
 * that dat, then adds one schedule per preset, each named from its own configuration string. Dirty
 * state is the store's own flag or any held schedule's flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Dat
{
    /// <summary>
    /// Encapsulates the loading and saving of All Schedules (schedules.dat).
    /// </summary>
    public class SchedulesDat : BaseGroupAssignmentsDat
    {
        /// <summary>
        /// The only format version; SerializeIn and SerializeOut have no version branches.
        /// </summary>
        private const byte VERSION_1 = 0x01;
        
        /// <summary>
        /// Each key must equal its schedule's Id; SetItem assigns Ids to new schedules before
        /// inserting them.
        /// </summary>
        private Dictionary<uint, ScheduleCfg> items =
            new Dictionary<uint, ScheduleCfg>();

		public SchedulesDat(IpcClient ipcClient, Dats dats) : base(ipcClient, dats)
		{
		}
		
		public SchedulesDat(Dats dats) : base(dats, "schedules.dat")
		{
		}

        /// <summary>
        /// Inserts a new ScheduleCfg built from each source schedule and bound to that schedule's
        /// Dats, so the two dictionaries hold different objects.
        /// </summary>
        public SchedulesDat(SchedulesDat schedulesDat)
            : base(schedulesDat)
        {
            foreach (ScheduleCfg cfg in schedulesDat.Items)
            {
                items.Add(cfg.Id, new ScheduleCfg(cfg.Dats, cfg));
            }
        }        
        
		protected override byte Version
		{
			get { return VERSION_1; }
		}

		public override DatFileTypes FileType
		{
			get { return DatFileTypes.SchedulesDat; }
		}  

        /// <summary>
        /// With a clear own flag and no schedules this is false; otherwise it stops at the first
        /// dirty schedule.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                lock (synchObject)
                {
                    if (isDirty) return true;
                    else
                    {
                        foreach (ScheduleCfg cfg in items.Values)
                        {
                            if (cfg.IsDirty) return true;
                        }
                    }
                    return false;
                }
            }
        }
        
		/// <summary>
		/// Clears first so a reload replaces the schedules rather than merging with them; the
		/// layout is base data, an Int32 count, then that many schedules.
		/// </summary>
		protected override void SerializeIn(BinaryReader br)
		{
            lock (synchObject)
                {
                    base.SerializeIn(br);
                    items.Clear();
                    int count = br.ReadInt32();

                    for (int i = 0; i < count; i++)
                    {
                        // A duplicate Id in the stream makes Dictionary.Add throw
                        // ArgumentException, which ends the read.
                        ScheduleCfg cfg = new ScheduleCfg(dats, br);
                        // ID SHOULD NOT CONFLICT!
                        items.Add(cfg.Id, cfg);
                    }
                }
        }
        
        /// <summary>
        /// Order must match SerializeIn: base data, count, then schedules in dictionary enumeration
        /// order.
        /// </summary>
        protected override void SerializeOut(BinaryWriter bw)
        {
            lock (synchObject)
                {
                    base.SerializeOut(bw);
                    bw.Write(items.Count);

                    foreach (ScheduleCfg cfg in items.Values) cfg.SerializeOut(bw);
                }            
        }

        /// <summary>
        /// Matches names with ignoreCase true, so "Daily" and "daily" count as the same.
        /// </summary>
        public bool Contains(string name)
        {
            lock (synchObject)
            {
                return items.Values.Where(i => string.Compare(i.Name, name, true) == 0).Count() > 0;
            }
        }

        /// <summary>
        /// Marks dirty only if the id was present; when save is true, Save runs outside the lock
        /// even if nothing was removed.
        /// </summary>
        public void DeleteItem(uint id, bool save)
        {
            lock (synchObject)
            {
                if (items.Remove(id))
                {
                    isDirty = true;
                }
            }

            if (save)
            {
                Save();
            }
        }

        /// <summary>
        /// Only each cfg's Id is used, so any objects carrying the right Ids remove the stored
        /// entries; ids not held are skipped.
        /// </summary>
        public void DeleteItems(List<ScheduleCfg> scheduleCfgs, bool save)
        {
            lock (synchObject)
            {
                foreach (ScheduleCfg cfg in scheduleCfgs)
                {
                    if (items.Remove(cfg.Id))
                    {
                        isDirty = true;
                    }
                }
            }

            if (save)
            {
                Save();
            }
        }

        /// <summary>
        /// Pairs each schedule with each of its assigned group ids and keeps the pairs equal to
        /// groupId; a schedule whose Ids list holds groupId twice is returned twice.
        /// </summary>
        public override List<BasePkIdCfg> GetGroupItems(uint groupId)
        {
            lock (synchObject)
            {
                return items.Values.SelectMany(a => a.GroupAssignmentsCfg.Ids, (a, b) => new { a, b })
                                   .Where (a => a.b == groupId)
                                   .Select(a => (BasePkIdCfg)a.a).ToList();
            }
        }

        /// <summary>
        /// Returns null when the id is not held.
        /// </summary>
        public ScheduleCfg GetItem(uint id)
        {
            lock (synchObject)
            {
                return items.ContainsKey(id) ? items[id] : null;
            }
        }

        /// <summary>
        /// Case-insensitive; returns the first match in enumeration order, or null.
        /// </summary>
        public ScheduleCfg GetItem(string name)
        {
            lock (synchObject)
            {
                IEnumerable<ScheduleCfg> range = items.Values.Where(a => string.Compare(a.Name, name, true) == 0);
                return range.Count() > 0 ? range.First() : null;
            }
        }

        /// <summary>
        /// Returns the schedules whose group assignments contain the group's Id.
        /// </summary>
        public List<ScheduleCfg> GetItems(ScheduleGroupCfg groupCfg)
        {
            lock (synchObject)
            {
                return items.Values.Where(i => i.GroupAssignmentsCfg.ContainsId(groupCfg.Id)).ToList();
            }
        }

        /// <summary>
        /// Passes a snapshot array of all schedules to BaseNameCfg.GetNextAvailableName while
        /// holding the lock.
        /// </summary>
        public string GetNextAvailableName(string name)
        {
            lock (synchObject)
                return BaseNameCfg.GetNextAvailableName(items.Values.ToArray(), name);
        }

        /// <summary>
        /// Returns a new list, so callers can enumerate it without the lock; the ScheduleCfg
        /// objects in it are the stored ones.
        /// </summary>
        public List<ScheduleCfg> Items
        {
            get
            {
                lock (synchObject) return items.Values.ToList();
            }
        }

        /// <summary>
        /// New schedules either take over the Id of a same-named schedule (case-sensitive) or get a
        /// fresh unused Id. Existing schedules are replaced only if their Id is held and no other
        /// Id uses the same name. For example, with "Nightly" stored at Id 7, a new cfg named
        /// "Nightly" gets Id 7 and replaces it. Save, when requested, runs after the lock is
        /// released.
        /// </summary>
        public void SetItem(ScheduleCfg cfg, bool save)
        {
            lock (synchObject)
            {
                if (cfg.IsNew)
                {
                    // The cap of 65535 entries applies only to adding new schedules.
                    if (items.Count == ushort.MaxValue) throw new Exception("Maximum number of schedules already in use.");

                    IEnumerable<ScheduleCfg> source = items.Where(i => i.Value.Name == cfg.Name)
                                              .Select(i => i.Value);

                    if (source.Count() > 0)
                    {
                        ScheduleCfg item = source.First();
                        cfg.Id = item.Id;
                        items[item.Id] = cfg;
                    }
                    else
                    {
                        // Keeps drawing from GetNextId until it returns an Id not already in the
                        // dictionary.
                        cfg.Id = GetNextId();
                        while (items.ContainsKey(cfg.Id))
                        {
                            cfg.Id = GetNextId();
                        }
                        items.Add(cfg.Id, cfg);
                    }

                    isDirty = true;
                }
                else if (items.ContainsKey(cfg.Id))
                {
                    // Renaming onto a name held by a different Id throws, leaving the dictionary
                    // unchanged.
                    if (items.Where(i => i.Value.Name == cfg.Name && i.Value.Id != cfg.Id).Select(i => i.Value).Count() > 0)
                    {
                        throw new Exception(string.Format(Resources.STR_SCHEDULE_NAME_INUSE_ERROR, cfg.Name));
                    }

                    items[cfg.Id] = cfg;
                    isDirty = true;
                }

                // Runs on every path, including a non-new cfg whose Id is not held, which is
                // otherwise neither stored nor marked dirty.
                cfg.Dats = dats;
            }
            
            if (save) Save();
        }

        /// <summary>
        /// Returns the first held schedule, in dictionary order, for which IsEquivelent is true, or
        /// null.
        /// </summary>
        public ScheduleCfg GetEquivelent(ScheduleCfg scheduleCfg)
        {
            lock (synchObject)
            {
                foreach (ScheduleCfg cfg in items.Values)
                {
                    if (cfg.IsEquivelent(scheduleCfg))
                    {
                        return cfg;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Reuses the parent's child of that name if one exists. Otherwise it creates the child
        /// under the parent and adds it to ScheduleGroupsDat without saving; CreateDefaultObjects
        /// saves the groups later.
        /// </summary>
        private ScheduleGroupCfg CreateGroupCfg(String name, ScheduleGroupCfg parentGroupCfg)
        {
            ScheduleGroupCfg groupCfg = parentGroupCfg.GetChild(name) as ScheduleGroupCfg;

            if (groupCfg == null)
            {
                groupCfg = new ScheduleGroupCfg(dats, name);
                groupCfg.ParentId = parentGroupCfg.Id;
                dats.ScheduleGroupsDat.AddItem(groupCfg, false);
            }

            return groupCfg;
        }

        /// <summary>
        /// Adds the schedule only when no schedule of that name exists (case-insensitive) and
        /// returns the stored one otherwise. Re-running the defaults therefore keeps existing
        /// schedules as they are, and nothing is saved here.
        /// </summary>
        private ScheduleCfg SetSchedule(ScheduleCfg scheduleCfg)
        {
            ScheduleCfg exists = GetItem(scheduleCfg.Name);

            if (exists == null)
            {
                SetItem(scheduleCfg, false);
            }
            else
            {
                scheduleCfg = exists;
            }

            return scheduleCfg;
        }

        /// <summary>
        /// Groups are found by name and schedules are skipped by name, so running this over a store
        /// that already has some defaults reuses them rather than duplicating them.
        /// </summary>
        public override void CreateDefaultObjects()
        {
            try
            {
                // A missing top-level group is created and added without setting ParentId, unlike
                // the children made by CreateGroupCfg.
                ScheduleGroupCfg frequencyGroupCfg = dats.ScheduleGroupsDat.GetItem("Fixed") as ScheduleGroupCfg;
                if (frequencyGroupCfg == null)
                {
                    frequencyGroupCfg = new ScheduleGroupCfg(dats, "Fixed");
                    dats.ScheduleGroupsDat.AddItem(frequencyGroupCfg, false);
                }

                ScheduleGroupCfg secondsGroupCfg   = CreateGroupCfg("Seconds", frequencyGroupCfg);
                ScheduleGroupCfg minutesGroupCfg   = CreateGroupCfg("Minutes", frequencyGroupCfg);
                ScheduleGroupCfg hourlyGroupCfg    = CreateGroupCfg("Hourly",  frequencyGroupCfg);
                ScheduleGroupCfg dailyGroupCfg     = CreateGroupCfg("Daily",   frequencyGroupCfg);
                ScheduleGroupCfg weeklyGroupCfg    = CreateGroupCfg("Weekly",  frequencyGroupCfg);
                ScheduleGroupCfg monthlyGroupCfg   = CreateGroupCfg("Monthly", frequencyGroupCfg);
                

                ScheduleGroupCfg rangesParentGroupCfg = dats.ScheduleGroupsDat.GetItem("Ranges") as ScheduleGroupCfg;
                if (rangesParentGroupCfg == null)
                {
                    rangesParentGroupCfg = new ScheduleGroupCfg(dats, "Ranges");
                    dats.ScheduleGroupsDat.AddItem(rangesParentGroupCfg, false);
                }

                ScheduleGroupCfg rangesMinutesGroupCfg  = CreateGroupCfg("Minutes", rangesParentGroupCfg);
                ScheduleGroupCfg rangesHourlyGroupCfg   = CreateGroupCfg("Hourly",  rangesParentGroupCfg);
                
                // Saves the groups before any schedule is added, so the group Ids that schedules
                // reference through MoveGroup are already stored.
                dats.ScheduleGroupsDat.Save();

                AddFixedSecondsScheduleCfg (secondsGroupCfg, 1);
                AddFixedSecondsScheduleCfg (secondsGroupCfg, 5);
                AddFixedSecondsScheduleCfg (secondsGroupCfg, 10);
                AddFixedSecondsScheduleCfg (secondsGroupCfg, 15);
                AddFixedSecondsScheduleCfg (secondsGroupCfg, 20);
                AddFixedSecondsScheduleCfg (secondsGroupCfg, 30);

                AddFixedMinutesScheduleCfg (minutesGroupCfg, 1);
                AddFixedMinutesScheduleCfg (minutesGroupCfg, 5);
                AddFixedMinutesScheduleCfg (minutesGroupCfg, 10);
                AddFixedMinutesScheduleCfg (minutesGroupCfg, 15);
                AddFixedMinutesScheduleCfg (minutesGroupCfg, 20);
                AddFixedMinutesScheduleCfg (minutesGroupCfg, 30);

                AddFixedHourlyScheduleCfg  (hourlyGroupCfg, 1);
                AddFixedHourlyScheduleCfg  (hourlyGroupCfg, 2);
                AddFixedHourlyScheduleCfg  (hourlyGroupCfg, 4);
                AddFixedHourlyScheduleCfg  (hourlyGroupCfg, 6);
                AddFixedHourlyScheduleCfg  (hourlyGroupCfg, 8);
                AddFixedHourlyScheduleCfg  (hourlyGroupCfg, 12);

                // Hours 0 through 23 give 24 daily schedules.
                for (byte i = 0; i < 24; i++)
                {
                    AddFixedDailyScheduleCfg (dailyGroupCfg, i);
                }

                // Enum.GetValues yields all seven DayOfWeek values, giving seven weekly schedules
                // that all share TimeOfDay(1, 0).
                foreach (DayOfWeek dayOfWeek in Enum.GetValues(typeof (DayOfWeek)))
                {
                    AddFixedWeeklyScheduleCfg (weeklyGroupCfg, dayOfWeek);
                }

                AddFixedMonthlyScheduleCfg (monthlyGroupCfg, 1);
                AddFixedMonthlyScheduleCfg (monthlyGroupCfg, 0);

                AddRangesMinutesScheduleCfg(rangesMinutesGroupCfg, 5);
                AddRangesMinutesScheduleCfg(rangesMinutesGroupCfg, 10);
                AddRangesMinutesScheduleCfg(rangesMinutesGroupCfg, 15);
                AddRangesMinutesScheduleCfg(rangesMinutesGroupCfg, 20);
                AddRangesMinutesScheduleCfg(rangesMinutesGroupCfg, 30);

                AddRangesHourlyScheduleCfg (rangesHourlyGroupCfg, 1);
                AddRangesHourlyScheduleCfg (rangesHourlyGroupCfg, 2);
                AddRangesHourlyScheduleCfg (rangesHourlyGroupCfg, 4);
                AddRangesHourlyScheduleCfg (rangesHourlyGroupCfg, 6);
                AddRangesHourlyScheduleCfg (rangesHourlyGroupCfg, 8);
                AddRangesHourlyScheduleCfg (rangesHourlyGroupCfg, 12);

                // The Daily and Weekly range schedules go directly under the Ranges parent rather
                // than a child group.
                AddRangesScheduleCfg       (rangesParentGroupCfg, FrequencyTypes.Daily);
                AddRangesScheduleCfg       (rangesParentGroupCfg, FrequencyTypes.Weekly);

                // Saves through dats.SchedulesDat and skips the save when that reference is null.
                if (dats.SchedulesDat != null) dats.SchedulesDat.Save();
            }
            catch (Exception e)
            {

                // Any failure is logged as Critical with the file type and message, then
                // swallowed; groups and schedules added before it stay in memory unsaved.
                Logger.Log(Priority.Critical, String.Format("Unable to initialize {0}.  {1}", FileType, e.Message));
            }
        }

	    /// <summary>
	    /// Defaults are built only when no schedules were loaded; a store holding even one schedule
	    /// keeps its contents unchanged.
	    /// </summary>
	    protected override void Initialize()
        {
            if (items.Count == 0) CreateDefaultObjects();
        }

        /// <summary>
        /// Each Add helper follows the same steps: set the type and frequency fields, take the name
        /// from ConfigurationString, move the schedule into the single target group, and pass it to
        /// SetSchedule.
        /// </summary>
        private void AddFixedSecondsScheduleCfg(ScheduleGroupCfg groupCfg, byte val)
        {
            ScheduleCfg scheduleCfg = new ScheduleCfg(dats);
            scheduleCfg.Type                = ScheduleTypes.Fixed;
            scheduleCfg.FixedCfg.FrequencyType = FrequencyTypes.Seconds;
            scheduleCfg.FixedCfg.EveryXSeconds = val;
            // Called only after the frequency fields are set, so the name is built from those
            // settings rather than defaults.
            scheduleCfg.Name                   = scheduleCfg.ConfigurationString();
            scheduleCfg.GroupAssignmentsCfg.MoveGroup(groupCfg.Id);
            
            SetSchedule(scheduleCfg);
        }
        
        private void AddFixedMinutesScheduleCfg(ScheduleGroupCfg groupCfg, byte val)
        {
            ScheduleCfg scheduleCfg = new ScheduleCfg(dats);
            scheduleCfg.Type                = ScheduleTypes.Fixed;
            scheduleCfg.FixedCfg.FrequencyType = FrequencyTypes.Minutes;
            scheduleCfg.FixedCfg.EveryXMinutes = val;
            scheduleCfg.Name                   = scheduleCfg.ConfigurationString();
            scheduleCfg.GroupAssignmentsCfg.MoveGroup(groupCfg.Id);
            
            SetSchedule(scheduleCfg);
        }

        private void AddFixedHourlyScheduleCfg(ScheduleGroupCfg groupCfg, byte val)
        {
            ScheduleCfg scheduleCfg = new ScheduleCfg(dats);
            scheduleCfg.Type                = ScheduleTypes.Fixed;
            scheduleCfg.FixedCfg.FrequencyType = FrequencyTypes.Hourly;
            scheduleCfg.FixedCfg.EveryXHours   = val;
            scheduleCfg.Name                   = scheduleCfg.ConfigurationString();
            scheduleCfg.GroupAssignmentsCfg.MoveGroup(groupCfg.Id);
            
            SetSchedule(scheduleCfg);
        }

        private void AddFixedDailyScheduleCfg(ScheduleGroupCfg groupCfg, byte val)
        {
            ScheduleCfg scheduleCfg = new ScheduleCfg(dats);
            scheduleCfg.Type                = ScheduleTypes.Fixed;
            scheduleCfg.FixedCfg.FrequencyType = FrequencyTypes.Daily;
            scheduleCfg.FixedCfg.TimeOfDay     = new TimeOfDay(val, 0);
            scheduleCfg.Name                   = scheduleCfg.ConfigurationString();
            scheduleCfg.GroupAssignmentsCfg.MoveGroup(groupCfg.Id);
            
            SetSchedule(scheduleCfg);
        }

        private void AddFixedWeeklyScheduleCfg(ScheduleGroupCfg groupCfg, DayOfWeek dayOfWeek)
        {
            ScheduleCfg scheduleCfg = new ScheduleCfg(dats);
            scheduleCfg.Type                = ScheduleTypes.Fixed;
            scheduleCfg.FixedCfg.FrequencyType = FrequencyTypes.Weekly;
            scheduleCfg.FixedCfg.DayOfWeek     = dayOfWeek;
            scheduleCfg.FixedCfg.TimeOfDay     = new TimeOfDay(1, 0);
            scheduleCfg.Name                   = scheduleCfg.ConfigurationString();
            scheduleCfg.GroupAssignmentsCfg.MoveGroup(groupCfg.Id);

            SetSchedule(scheduleCfg);
        }

        private void AddFixedMonthlyScheduleCfg(ScheduleGroupCfg groupCfg, byte val)
        {
            ScheduleCfg scheduleCfg = new ScheduleCfg(dats);
            scheduleCfg.Type                = ScheduleTypes.Fixed;
            scheduleCfg.FixedCfg.FrequencyType = FrequencyTypes.Monthly;
            scheduleCfg.FixedCfg.DayOfMonth    = val;
            scheduleCfg.FixedCfg.TimeOfDay     = new TimeOfDay(1, 0);
            scheduleCfg.Name                   = scheduleCfg.ConfigurationString();
            scheduleCfg.GroupAssignmentsCfg.MoveGroup(groupCfg.Id);

            SetSchedule(scheduleCfg);
        }

        
        
        private void AddRangesMinutesScheduleCfg(ScheduleGroupCfg groupCfg, byte val)
        {
            ScheduleCfg scheduleCfg = new ScheduleCfg(dats);
            scheduleCfg.Type                  = ScheduleTypes.Range;
            scheduleCfg.RangeCfg.FrequencyType = FrequencyTypes.Minutes;
            scheduleCfg.RangeCfg.EveryXMinutes = val;
            scheduleCfg.Name                   = scheduleCfg.ConfigurationString();
            scheduleCfg.GroupAssignmentsCfg.MoveGroup(groupCfg.Id);
            
            SetSchedule(scheduleCfg);
        }

        private void AddRangesHourlyScheduleCfg(ScheduleGroupCfg groupCfg, byte val)
        {
            ScheduleCfg scheduleCfg = new ScheduleCfg(dats);
            scheduleCfg.Type                = ScheduleTypes.Range;
            scheduleCfg.RangeCfg.FrequencyType = FrequencyTypes.Hourly;
            scheduleCfg.RangeCfg.EveryXHours   = val;
            scheduleCfg.Name                   = scheduleCfg.ConfigurationString();
            scheduleCfg.GroupAssignmentsCfg.MoveGroup(groupCfg.Id);
            
            SetSchedule(scheduleCfg);
        }

        /// <summary>
        /// Sets only the frequency type; every other range field keeps the value ScheduleCfg starts
        /// with.
        /// </summary>
        private void AddRangesScheduleCfg(ScheduleGroupCfg groupCfg, FrequencyTypes type)
        {
            ScheduleCfg scheduleCfg = new ScheduleCfg(dats);
            scheduleCfg.Type                = ScheduleTypes.Range;
            scheduleCfg.RangeCfg.FrequencyType = type;
            scheduleCfg.Name                   = scheduleCfg.ConfigurationString();
            scheduleCfg.GroupAssignmentsCfg.MoveGroup(groupCfg.Id);

            SetSchedule(scheduleCfg);
        }

        /// <summary>
        /// Saves even when Initialize found schedules and built nothing.
        /// </summary>
        protected override void InitializeAndSave()
        {
            Initialize();
            Save();
        }
    }
}
