/*
 * Keeps the in-memory state objects for monitors (by host Id, then template Id), reports and
 * auto-configs, all guarded by one lock. Initialize clears the maps and stores the Dats, and Load
 * then fills in an entry for each configured item that has none yet. Monitor states may be added
 * but not swapped for another instance, while report and auto-config states are simply
 * overwritten. Timer callbacks are the monitor states that implement ITimerCallback: they are
 * gathered under the lock and then run outside it, either on the caller's thread or on the thread
 * pool.
 */
using System;
using System.Collections.Generic;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.Consolidation;
using ServerManager.Lib.Reports;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Dat {
    public static class SystemStatus {
        public static void Initialize(Dats dats) {
            // The states kept belong to the stores they were read for; a new set of stores starts
            // with none (TemplateFactory.GetState hands the kept ones to the monitors).
            lock (synchObject) {
                items.Clear();
                reportItems.Clear();
                autoConfigItems.Clear();
            }
            // Set after the lock is released; until the first Initialize, dats is null and every
            // SetState overload returns without storing anything.
            SystemStatus.dats = dats;
        }
        /// <summary>
        /// Needs Initialize first, since dats is read straight away. It only adds missing entries,
        /// so a second call leaves existing states as they are and builds states only for hosts,
        /// templates, reports or auto-configs added since.
        /// </summary>
        public static void Load() {
            lock (synchObject) {
                foreach (Hosts.HostCfg hostCfg in dats.HostsDat.Items) {
                    foreach (Templates.TemplateCfg templateCfg in hostCfg.GetAssignedTemplateTree()) {
                        // The inner map for a host is created only once it has at least one
                        // template in its tree, so a host with none gets no entry here.
                        if (!items.ContainsKey(hostCfg.Id)) {
                            items.Add(hostCfg.Id, new Dictionary<uint, BaseMonitorStateDat>());
                        }
                        Dictionary<uint, BaseMonitorStateDat> stateList =
                            items[hostCfg.Id];

                        if (!stateList.ContainsKey(templateCfg.Id)) {
                            BaseMonitorStateDat state = Templates.TemplateFactory.GetState(hostCfg, templateCfg);
                            // Checked again after the factory call: C# locks are reentrant, so if
                            // that call stored a state for this key on the same thread, the stored
                            // one is kept instead of Add throwing on a duplicate key.
                            if (!stateList.ContainsKey(templateCfg.Id)) {
                                stateList.Add(templateCfg.Id, state);
                            }
                        }
                    }
                }
                foreach (Reports.ReportCfg reportCfg in dats.ReportsDat.Items) {
                    if (!reportItems.ContainsKey(reportCfg.Id)) {
                        ReportStateDat state = new ReportStateDat(reportCfg);
                        reportItems.Add(reportCfg.Id, state);
                    }
                }
                foreach (AutoConfigs.AutoConfigCfg autoConfigCfg in dats.AutoConfigsDat.Items) {
                    if (!autoConfigItems.ContainsKey(autoConfigCfg.Id)) {
                        AutoConfigStateDat state = new AutoConfigStateDat(autoConfigCfg);
                        autoConfigItems.Add(autoConfigCfg.Id, state);
                    }
                }
            }
        }
        /// <summary>
        /// Returns null when either the host or the template has no stored state, whereas the
        /// report and auto-config overloads build a new object instead.
        /// </summary>
        public static BaseMonitorStateDat GetState(Hosts.HostCfg hostCfg, Templates.TemplateCfg templateCfg) {
            lock (synchObject) {
                if (items.ContainsKey(hostCfg.Id)) {
                    Dictionary<uint, BaseMonitorStateDat> stateList =
                        items[hostCfg.Id];

                    if (stateList.ContainsKey(templateCfg.Id)) {
                        return stateList[templateCfg.Id];
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Anything that is not a BaseMonitorStateDat is ignored without error.
        /// </summary>
        public static void SetState(BaseStateDat state) {
            BaseMonitorStateDat monitorState = state as BaseMonitorStateDat;
            if (monitorState != null) {
                SetState(monitorState);
            }
        }
        /// <summary>
        /// Keys come from the state's own HostCfg.Id and TemplateCfg.Id. Passing the instance
        /// already stored is a no-op, and a different instance for an occupied key throws, so
        /// replacing one needs RemoveState first.
        /// </summary>
        static void SetState(BaseMonitorStateDat state) {
            if (dats == null) {
                return;
            }

            lock (synchObject) {
                Hosts.HostCfg hostCfg = state.HostCfg;
                Templates.TemplateCfg templateCfg = state.TemplateCfg;

                if (!items.ContainsKey(hostCfg.Id)) {
                    items.Add(hostCfg.Id, new Dictionary<uint, BaseMonitorStateDat>());
                }

                Dictionary<uint, BaseMonitorStateDat> stateList =
                    items[hostCfg.Id];
                if (!stateList.ContainsKey(templateCfg.Id)) {
                    stateList.Add(templateCfg.Id, state);
                } else {
                    if (stateList[templateCfg.Id] != state) {
                        throw new Exception("Updating state not supported.");
                    }
                }
            }
        }
        public static void RemoveState(Hosts.HostCfg hostCfg, Templates.TemplateCfg templateCfg) {
            lock (synchObject) {
                if (items.ContainsKey(hostCfg.Id)) {
                    Dictionary<uint, BaseMonitorStateDat> stateList =
                        items[hostCfg.Id];

                    if (stateList.ContainsKey(templateCfg.Id)) {
                        stateList.Remove(templateCfg.Id);
                    }
                    // A host left with no template states is dropped entirely; a later SetState or
                    // Load creates its map again.
                    if(stateList.Count == 0) {
                        items.Remove(hostCfg.Id);
                    }
                }
            }
        }
        /// <summary>
        /// Leaves the state in place and only removes the item for this mask name and log from its
        /// consolidation result, then saves the state while still holding the lock. The cast throws
        /// if the stored result is not a TextLogConsolidationResult.
        /// </summary>
        public static void RemoveState(Hosts.HostCfg hostCfg, TextLogConsolidationTemplateCfg typeCfg, Templates.IMaskCfg maskCfg, string log) {
            lock (synchObject) {
                if (items.ContainsKey(hostCfg.Id)) {
                    Dictionary<uint, BaseMonitorStateDat> stateList =
                        items[hostCfg.Id];

                    if (stateList.ContainsKey(typeCfg.TemplateCfg.Id)) {
                        StateDat state = stateList[typeCfg.TemplateCfg.Id] as StateDat;
                        if (state != null) {
                            ((TextLogConsolidationResult)state.Result).RemoveItem(maskCfg.Name, log);
                            state.Save();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Queues the work and returns at once; the caller gets no completion signal, and errors
        /// reach it only through the observer.
        /// </summary>
        public static void SynchronizeTimerCallbackStateDats(IStatus observer) {
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(SynchronizeTimerCallbackStateDats), observer);
        }
        /// <summary>
        /// The outer catch handles failures the inner one cannot, such as userData not being an
        /// IStatus or observer.Status itself throwing, so no exception leaves the pool thread.
        /// Unlike ExecuteTimerCallbacks, the first failing callback ends the loop.
        /// </summary>
        private static void SynchronizeTimerCallbackStateDats(object userData) {
            try {
                IStatus observer = (IStatus)userData;
                try {
                    List<ITimerCallback> timerCallbacks = GetTimerCallbacks();
                    if (timerCallbacks != null) {
                        foreach (ITimerCallback timerCallback in timerCallbacks) {
                            timerCallback.SynchronizeObjectPointer(observer);
                        }
                    }
                } catch (System.Exception e) {   
                    observer.Status(Priority.Error, String.Format("Errored while synchronizing log monitor less than rules.  {0}", e.Message));
                }
            } catch (System.Exception e) {
                Logger.LogUnhandledException(e);
            }
        }
        /// <summary>
        /// Runs on the caller's thread, unlike the synchronize method. Each state whose template
        /// defines an exclusion period covering dt has its callback variables reset and gets no
        /// OnTimerCallback for this tick. An exception is only reported to the observer, and the
        /// callbacks after it still run.
        /// </summary>
        public static void ExecuteTimerCallbacks(DateTime dt, IStatus observer) {
            // The list is a snapshot taken under the lock, and callbacks run without it; a state
            // removed by another thread meanwhile still gets this tick.
            List<ITimerCallback> timerCallbacks = GetTimerCallbacks();
            if (timerCallbacks != null) {
                foreach (ITimerCallback timerCallback in timerCallbacks) {
                    try {
                        BaseMonitorStateDat monitorState = timerCallback as BaseMonitorStateDat;
                        if (monitorState != null) {
                            // The exclusion period is looked up for the monitor's current
                            // MonitorState, so the same template may exclude a tick in one state
                            // and not in another.
                            DayTimeXCfg dtx = monitorState.TemplateCfg.GetDayTimeXCfg(monitorState.MonitorState);
                            if (dtx != null) {
                                if (dtx.Contains(dt)) {
                                    timerCallback.ResetCallbackVariables();
                                    monitorState.Status(Priority.Debug, "Execution exclusion period detected...Timer callback dropped.");
                                    continue;
                                }
                            }
                        }

                        timerCallback.OnTimerCallback(dt, observer);
                    } catch (System.Exception e) {
                        observer.Status(Priority.Error, String.Format("Errored while checking log monitor less than rules.  {0}", e.Message));
                    }
                }
            }
        }
        /// <summary>
        /// Returns null rather than an empty list when no stored state implements ITimerCallback,
        /// which is why both callers check for null. The order is whatever order the dictionaries
        /// enumerate in.
        /// </summary>
        static List<ITimerCallback> GetTimerCallbacks() {
            List<ITimerCallback> timerCallbacks = null;
            lock (synchObject) {
                foreach (Dictionary<uint, BaseMonitorStateDat> items in SystemStatus.items.Values) {
                    foreach (ServerManager.Lib.Monitors.BaseMonitorStateDat state in items.Values) {
                        ServerManager.Lib.Monitors.ITimerCallback timerCallback = state as ServerManager.Lib.Monitors.ITimerCallback;
                        if (timerCallback != null) {
                            if (timerCallbacks == null) {
                                timerCallbacks = new List<ITimerCallback>();
                            }
                            timerCallbacks.Add(timerCallback);
                        }
                    }
                }
            }
            return timerCallbacks;
        }
        /// <summary>
        /// For an unknown Id, each call builds a fresh ReportStateDat that is not stored; it is
        /// kept only if it is later passed to SetState.
        /// </summary>
        public static ReportStateDat GetState(ReportCfg cfg) {
            lock (synchObject) {
                if (reportItems.ContainsKey(cfg.Id)) {
                    return reportItems[cfg.Id];
                } else {
                    return new ReportStateDat(cfg);
                }
            }
        }
        /// <summary>
        /// Unlike monitor states, a different instance for an existing Id replaces the stored one.
        /// </summary>
        public static void SetState(ReportStateDat state) {
            if (dats == null) {
                return;
            }

            lock (synchObject) {
                ReportCfg cfg = state.ReportCfg;
                if (!reportItems.ContainsKey(cfg.Id)) {
                    reportItems.Add(cfg.Id, state);
                } else {
                    reportItems[cfg.Id] = state;
                }
            }
        }
        public static void RemoveState(ReportCfg cfg) {
            lock (synchObject) {
                if (reportItems.ContainsKey(cfg.Id)) {
                    reportItems.Remove(cfg.Id);
                }
            }
        }
        /// <summary>
        /// Works like the report overload: a stored state if present, otherwise a new unstored
        /// AutoConfigStateDat on each call.
        /// </summary>
        public static AutoConfigStateDat GetState(AutoConfigCfg cfg) {
            lock (synchObject) {
                if (autoConfigItems.ContainsKey(cfg.Id)) {
                    return autoConfigItems[cfg.Id];
                } else {
                    return new AutoConfigStateDat(cfg);
                }
            }
        }
        public static void SetState(AutoConfigStateDat state) {
            if (dats == null) {
                return;
            }

            lock (synchObject) {
                AutoConfigCfg cfg = state.AutoConfigCfg;
                if (!autoConfigItems.ContainsKey(cfg.Id)) {
                    autoConfigItems.Add(cfg.Id, state);
                } else {
                    autoConfigItems[cfg.Id] = state;
                }
            }
        }
        public static void RemoveState(AutoConfigCfg cfg) {
            lock (synchObject) {
                if (autoConfigItems.ContainsKey(cfg.Id)) {
                    autoConfigItems.Remove(cfg.Id);
                }
            }
        }

        /// <summary>
        /// Outer key is the host Id, inner key the template Id.
        /// </summary>
        static Dictionary<uint, Dictionary<uint, BaseMonitorStateDat>> items = new Dictionary<uint, Dictionary<uint, BaseMonitorStateDat>>();
        static Dictionary<uint, ReportStateDat> reportItems = new Dictionary<uint, ReportStateDat>();
        static Dictionary<uint, AutoConfigStateDat> autoConfigItems = new Dictionary<uint, AutoConfigStateDat>();
        static Dats dats = null;

        /// <summary>
        /// One lock covers all three maps, so a long Save inside RemoveState delays every other
        /// reader and writer here.
        /// </summary>
        static object synchObject = new object();
    }
}
