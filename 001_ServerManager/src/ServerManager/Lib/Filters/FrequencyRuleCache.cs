/*
 * Detects bursts of log entries. HandleEntry keeps a sliding window of entries, and once more than
 * the rule's Value entries fall within its Period it stops trimming and sets a fire flag, letting
 * the window grow. The next entry that stretches the window past the Period makes HandleEntry
 * return the window's oldest entry, with its Count set to how many entries followed it, and
 * restarts the window from the newest entry. GetLast drains what remains when processing ends.
 */
using System;
using System.Collections.Generic;

namespace ServerManager.Lib.Filters
{
    /// <summary>
    /// Holds a frequency record cache type.
    /// </summary>
    public class FrequencyRuleCache
    {
        private FrequencyRuleCfg frequencyRuleCfg;

        /// <summary>
        /// Entries are kept in arrival order, oldest at index 0 and newest at the end, and both
        /// ends are used to measure the window's span.
        /// </summary>
        public List<ServerManager.Lib.Logs.Entries.BaseEntry> cachedEntries = new List<ServerManager.Lib.Logs.Entries.BaseEntry>();
        /// <summary>
        /// Set once the window has met the rule; while it is set, old entries are kept rather than
        /// dropped.
        /// </summary>
        private bool fireCachedItems;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="frequencyRuleCfg"></param>
        public FrequencyRuleCache(FrequencyRuleCfg frequencyRuleCfg)
        {
            this.frequencyRuleCfg = frequencyRuleCfg;
        }

        /// <summary>
        /// Handles the entry for the frequency rule cache.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public ServerManager.Lib.Logs.Entries.BaseEntry HandleEntry(ServerManager.Lib.Logs.Entries.BaseEntry e)
        {
            cachedEntries.Add(e);

            // If we don't have enough records...
            if (cachedEntries.Count <= frequencyRuleCfg.Value)
                return null;

            // The span is absolute, so entries arriving out of time order still give a positive
            // duration.
            long firstTicks = cachedEntries[0].DateTime.Ticks;
            long lastTicks = cachedEntries[cachedEntries.Count - 1].DateTime.Ticks;
            TimeSpan ts = new TimeSpan(Math.Abs(firstTicks - lastTicks));

            ServerManager.Lib.Logs.Entries.BaseEntry ret = null;
            // A PeriodUnits value with no case leaves ret null, so the entry is treated as outside
            // the period.
            switch (frequencyRuleCfg.PeriodUnits)
            {
                case PeriodUnits.Seconds:
                    if (ts.TotalSeconds < frequencyRuleCfg.Period)
                        ret = e;
                    break;
                case PeriodUnits.Minutes:
                    if (ts.TotalMinutes < frequencyRuleCfg.Period)
                        ret = e;
                    break;
                case PeriodUnits.Hours:
                    if (ts.TotalHours < frequencyRuleCfg.Period)
                        ret = e;
                    break;
                case PeriodUnits.Days:
                    if (ts.TotalDays < frequencyRuleCfg.Period)
                        ret = e;
                    break;
            }
            // If we met the cache criteria, fire all the cache...
            if (ret != null)
            {
                ret.Count = cachedEntries.Count - 1;
                fireCachedItems = true;
            }
            else
            {                
                // Remove the first element...
                if (!fireCachedItems)
                {
                    // Example with Value 3 and Period 10 seconds: entries at 0, 20, 40 and 60 s
                    // span 60 s, so the 0 s entry is dropped and three remain.
                    cachedEntries.RemoveAt(0);
                }
                else
                {
                    // Example: entries at 0, 2, 4 and 6 s met the rule. An entry at 15 s makes the
                    // span 15 s, so the 0 s entry is returned with Count 4 and the window restarts
                    // as just the 15 s entry.
                    return GetPending(cachedEntries);
                }
            }

            return null;
        }

        private ServerManager.Lib.Logs.Entries.BaseEntry GetPending(List<ServerManager.Lib.Logs.Entries.BaseEntry> cachedEntries)
        {
            // If we don't have to return it, don't...
            if (!fireCachedItems)
                return null;

            fireCachedItems = false;

            // Ensure there is at least one item...
            if (cachedEntries.Count <= 0)
                return null;
            ServerManager.Lib.Logs.Entries.BaseEntry setChangedBaseEntry = cachedEntries[0];
            setChangedBaseEntry.Count = cachedEntries.Count - 1;
            ServerManager.Lib.Logs.Entries.BaseEntry setChangedBaseEntryBase = cachedEntries[cachedEntries.Count - 1];

            cachedEntries.Clear();
            cachedEntries.Add(setChangedBaseEntryBase);
            return setChangedBaseEntry;
        }

        /// <summary>
        /// Gets whatever is in the cache, and resets the state in preparation for closing.
        /// </summary>
        /// <returns></returns>
        public ServerManager.Lib.Logs.Entries.BaseEntry GetLast()
        {
            ServerManager.Lib.Logs.Entries.BaseEntry ret = null;
            // && binds tighter than ||, so an entry is returned either when Value is 0 or when a
            // fire is pending, in both cases only if the window is not empty.
            if (frequencyRuleCfg.Value == 0 && cachedEntries != null && cachedEntries.Count > 0
                || fireCachedItems && cachedEntries != null && cachedEntries.Count > 0)
            {
                fireCachedItems = false;
                long firstTicks = cachedEntries[0].DateTime.Ticks;
                long lastTicks = cachedEntries[cachedEntries.Count - 1].DateTime.Ticks;
                // Picks whichever end of the window has the later timestamp, and gives it the full
                // window size as its Count.
                if (firstTicks > lastTicks)
                    ret = cachedEntries[0];
                else
                    ret = cachedEntries[cachedEntries.Count - 1];
                ret.Count = cachedEntries.Count;
            }
            return ret;
        }
    }
}
