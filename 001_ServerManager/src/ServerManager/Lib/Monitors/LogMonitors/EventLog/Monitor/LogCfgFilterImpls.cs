/*
 * Keeps one FilterImpl per filter id for one event log configuration and keeps them in step with
 * the filter/action assignments the LogCfg currently lists. SynchronizeObjectPointer is called by
 * the constructor and again whenever configuration changes. It first drops assignments and filters
 * that no longer match the LogCfg, then adds any assignments not yet held. The timer path uses
 * ExecuteLessThanRules, which runs each filter's less-than rules and keeps the strongest status,
 * while ResetCallbackVariables and SortEntries pass straight through to every filter. Status
 * messages go to the supplied observer, prefixed with the log's name.
 */
using System.Collections.Generic;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.EventLog.Monitor;
using System.Linq;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Monitor;
using ServerManager.Lib.Templates.LogMonitors.EventLog;

namespace ServerManager.Lib.Monitors.LogMonitors.EventLog.Monitor
{
    //------------------------------------------------------------
    public class LogCfgFilterImpls
    {
        //---------------------------------------------------------------
        
        private Dats dats = null;
        /// <summary>
        /// Replaced on every SynchronizeObjectPointer call, so these fields follow the most recent
        /// configuration objects.
        /// </summary>
        private HostCfg hostCfg = null;
        private LogCfg logCfg = null;
        
        //---------------------------------------------------------------

        private Dictionary<uint, FilterImpl> filterImpls = new Dictionary<uint, FilterImpl>();

        //---------------------------------------------------------------

        public LogCfgFilterImpls(Dats dats, HostCfg hostCfg, TemplateCfg templateCfg, LogCfg logCfg, IStatus observer)
        {
            this.dats = dats;

            // The dictionary is still empty here, so the removal phase does nothing and this call
            // only creates a FilterImpl for each filter the LogCfg assigns.
            SynchronizeObjectPointer(hostCfg, templateCfg, logCfg, observer);
        }

        //---------------------------------------------------------------
        public LogCfg LogCfg
        {
            get { return logCfg; }
        }
        //---------------------------------------------------------------
        public bool SortEntries
        {
            // Sets the flag only on the filters present now; a FilterImpl created by a later sync
            // is not touched by this setter.
            set
            {
                foreach (FilterImpl filterImpl in filterImpls.Values)
                {
                    filterImpl.SortEntries = value;
                }
            }
        }
        //---------------------------------------------------------------
        public MonitorStatus ExecuteLessThanRules(System.DateTime dt, IStatus observer)
        {
            // Stays null when there are no filters or when every filter returns null.
            MonitorStatus strongMonitorStatus = null;

            foreach (FilterImpl filterImpl in filterImpls.Values)
            {
                MonitorStatus msTemp = filterImpl.ExecuteLessThanRules(dt, observer);

                if (msTemp != null)
                {
                    if (strongMonitorStatus == null)
                    {
                        strongMonitorStatus = msTemp;
                    }
                    else
                    {
                        // The strict comparison keeps the first status among equals. For example,
                        // if two filters return the same state, the one enumerated first is kept,
                        // and only a later, strictly greater state replaces it.
                        if (msTemp.MonitorState > strongMonitorStatus.MonitorState)
                        {
                            strongMonitorStatus = msTemp;
                        }
                    }
                }
            }

            return strongMonitorStatus;
        }

        //---------------------------------------------------------------
        public void ResetCallbackVariables()
        {
            foreach (FilterImpl filterImpl in filterImpls.Values)
            {
                filterImpl.ResetCallbackVariables();
            }
        }

        //---------------------------------------------------------------
        #region SynchronizeObjectPointer

        public void SynchronizeObjectPointer(HostCfg hostCfg, TemplateCfg templateCfg, Templates.LogMonitors.EventLog.Monitor.LogCfg logCfg, IStatus observer)
        {
            this.hostCfg = hostCfg;
            this.logCfg = logCfg;

            #region Remove the deleted filterActionAssignmentCfgs and filters

            // Removals are collected here and applied after the loop, because a Dictionary may not
            // be changed while its Values are being enumerated.
            List<FilterImpl> filterImplsToBeRemoved = null;

            foreach (FilterImpl filterImpl in filterImpls.Values)
            {
                List<EventLogFilterActionAssignmentCfg> filterActionAssignmentCfgs = logCfg.GetFilterActionAssignmentCfgs(filterImpl.FilterCfg);

                // A filter that the LogCfg no longer assigns to any action is removed as a whole,
                // and its individual assignments are not examined.
                if (filterActionAssignmentCfgs == null || filterActionAssignmentCfgs.Count == 0)
                {
                    if (filterImplsToBeRemoved == null)
                    {
                        filterImplsToBeRemoved = new List<FilterImpl>();
                    }

                    filterImplsToBeRemoved.Add(filterImpl);
                    continue;
                }

                List<EventLogFilterActionAssignmentCfg> filterActionAssignmentCfgstoBeRemoved = null;

                foreach (EventLogFilterActionAssignmentCfg filterActionAssignmentCfg in filterImpl.FilterActionAssignmentCfgs)
                {
                    // An assignment with no actions that also does not set the monitor state has
                    // nothing to do, so it is dropped.
                    if (filterActionAssignmentCfg.ActionCfgs.Count == 0 && !filterActionAssignmentCfg.SetMonitorState)
                    {
                        if (filterActionAssignmentCfgstoBeRemoved == null)
                        {
                            filterActionAssignmentCfgstoBeRemoved = new List<EventLogFilterActionAssignmentCfg>();
                        }
                        filterActionAssignmentCfgstoBeRemoved.Add(filterActionAssignmentCfg);
                        continue;
                    }

                    // Looked up by filter and by the assignment's action ids; a null result means
                    // the LogCfg no longer has that pairing.
                    EventLogFilterActionAssignmentCfg logCfgFilterActionAssignmentCfg = logCfg.GetFilterActionAssignmentCfg(filterImpl.FilterCfg, filterActionAssignmentCfg.ActionIdsCfg);

                    if (logCfgFilterActionAssignmentCfg == null)
                    {
                        if (filterActionAssignmentCfgstoBeRemoved == null)
                        {
                            filterActionAssignmentCfgstoBeRemoved = new List<EventLogFilterActionAssignmentCfg>();
                        }
                        filterActionAssignmentCfgstoBeRemoved.Add(filterActionAssignmentCfg);
                    }
                    else if (!filterActionAssignmentCfg.Equals(logCfgFilterActionAssignmentCfg) || !filterImpl.FilterCfg.Equals(logCfgFilterActionAssignmentCfg.FilterCfg))
                    {
                        // The LogCfg holds a different version of this assignment or filter, so
                        // the FilterImpl is repointed at the LogCfg's objects.
                        filterImpl.SynchronizeObjectPointer(new HostTemplateContainer(hostCfg, templateCfg), logCfg, logCfgFilterActionAssignmentCfg);
                        Status(observer, Priority.Debug,
                                        string.Format("Updated filter/action configuration.  Filter: '{0}'  Action(s): '{1}'",
                                                       filterImpl.FilterCfg, logCfgFilterActionAssignmentCfg.ActionNames));
                    }
                    else if (!filterImpl.Container.TemplateCfg.Equals(templateCfg) || !filterImpl.Container.HostCfg.Equals(hostCfg))
                    {
                        // Only the template or host object changed; the filter is pointed at the new one.
                        filterImpl.SynchronizeObjectPointer(new HostTemplateContainer(hostCfg, templateCfg), logCfg, logCfgFilterActionAssignmentCfg);
                        Status(observer, Priority.Debug,
                                        string.Format("Updated filter/action template pointer.  Filter: '{0}'  Action(s): '{1}'",
                                                       filterImpl.FilterCfg, logCfgFilterActionAssignmentCfg.ActionNames));
                    }
                }

                if (filterActionAssignmentCfgstoBeRemoved != null)
                {
                    foreach (EventLogFilterActionAssignmentCfg filterActionAssignmentCfgToBeRemoved in filterActionAssignmentCfgstoBeRemoved)
                    {
                        // Runs only after the enumeration of filterImpl.FilterActionAssignmentCfgs
                        // has finished.
                        filterImpl.RemoveFilterActionAssignmentCfg(filterActionAssignmentCfgToBeRemoved);                        
                        Status(observer, Priority.Debug,
                                        string.Format("Removed filter/action from list.  Filter: '{0}'  Action(s): '{1}'",
                                                       filterActionAssignmentCfgToBeRemoved.FilterCfg, filterActionAssignmentCfgToBeRemoved.ActionNames));
                    }
                }
            }

            if (filterImplsToBeRemoved != null)
            {
                foreach (FilterImpl filterImplToBeRemoved in filterImplsToBeRemoved)
                {
                    // Uses FilterCfg.Id, the same key under which the filter is added below.
                    filterImpls.Remove(filterImplToBeRemoved.FilterCfg.Id);
                    // Logged at Info level, unlike the Debug messages for single assignments; the
                    // count shown is taken after the removal.
                    Status(observer, Priority.Info, string.Format("Removed filter from list.  Filter: '{0}'  Filter Count: '{1}'", filterImplToBeRemoved.ToString(), filterImpls.Count));
                }
            }

            #endregion
            #region Add/synchronize the filterActionAssignmentCfgs and filters

            // Second phase: each assignment in the LogCfg that has a filter gets a FilterImpl for
            // that filter id, created on first sight. Several assignments that share a filter
            // therefore share one FilterImpl.
            foreach (EventLogFilterActionAssignmentCfg filterActionAssignmentCfg in logCfg.FilterActionAssignmentCfgCollection.Items)
            {
                FilterCfg filterCfg = filterActionAssignmentCfg.FilterCfg;
                if (filterCfg != null)
                {
                    FilterImpl filterImpl = null;
                    if (!filterImpls.ContainsKey(filterCfg.Id))
                    {
                        filterImpl = new FilterImpl(dats,
                                                    new HostTemplateContainer(hostCfg, templateCfg),
                                                    logCfg,
                                                    filterCfg,
                                                    observer);

                        filterImpls.Add(filterCfg.Id, filterImpl);
                    }
                    else
                    {
                        filterImpl = filterImpls[filterCfg.Id];
                    }

                    // Assignments the FilterImpl already holds were handled in the first phase and
                    // are not added twice.
                    if (false == filterImpl.ContainsFilterActionAssignmentCfg(filterActionAssignmentCfg))
                    {
                        try
                        {
                            filterImpl.AddFilterActionAssignmentCfg(filterActionAssignmentCfg);

                            Status(observer, Priority.Info,
                                             string.Format("Added filter/action to list.  Filter: '{0}'  Action(s): '{1}'  Filter Count: '{2}'",
                                                            filterActionAssignmentCfg.FilterCfg, filterActionAssignmentCfg.ActionNames, filterImpls.Count));
                        }
                        catch (System.Exception e)
                        {
                            // A failed add is reported at Error level and the loop moves on to the
                            // next assignment; a FilterImpl created for it stays in the
                            // dictionary.
                            Status(observer, Priority.Error,
                                            string.Format("Unable to add filter/action to list.  Filter: '{0}'  Filter Count: '{1}'  Error: {2}",
                                                           filterImpl.FilterCfg, filterImpls.Count, e.Message));
                        }
                    }
                }
            }
            #endregion
        }

        //---------------------------------------------------------------
        public FilterImpl[] FilterImpls
        {
            // Returns a new array on each call, so callers can iterate it while the dictionary
            // changes.
            get { return filterImpls.Values.ToArray<FilterImpl>(); }
        }
        //---------------------------------------------------------------
        private void Status(IStatus observer, Priority pri, string msg)
        {
            // Prefixes the current logCfg's name, so a log named System gives "'System': "
            // followed by the message.
            observer.Status(pri, string.Format("'{0}': {1}", logCfg.Name, msg));
        }
        #endregion
    }

}
