/*
 * Keeps one FilterImpl per filter of a single mask configuration, keyed by filter id, and keeps
 * those FilterImpls matched to the mask's filter/action assignments and to the set of log files
 * being watched. File names are stored here and passed on to every FilterImpl, so a FilterImpl
 * created later still gets every file already known. SynchronizeObjectPointer does the matching:
 * the constructor calls it to build the first set, and it can be called again with new host,
 * template or mask objects to update, drop or add FilterImpls and assignments in place.
 * ExecuteLessThanRules asks each FilterImpl for a status and keeps the most severe one, and every
 * change is reported to the observer with the mask name as prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.TextLog;
using ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation;

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog.Consolidation
{
    public class MaskCfgFilterImpls
    {
        /// <summary>
        /// Set before SynchronizeObjectPointer runs, because the add phase there passes it to each
        /// new FilterImpl.
        /// </summary>
        private Dats dats;
        private HostCfg hostCfg;
        private TemplateCfg templateCfg;
        private MaskCfg maskCfg;

        /// <summary>
        /// FilterImpls keyed by FilterCfg.Id, so each filter has at most one entry however many
        /// assignments point at it.
        /// </summary>
        private Dictionary<uint, FilterImpl> filterImpls = new Dictionary<uint, FilterImpl>();
        /// <summary>
        /// Names of the files to watch; each FilterImpl holds the same files, and a FilterImpl
        /// created later gets this list passed on.
        /// </summary>
        private List<string> fileNames = new List<string>();

        /// <summary>
        /// At this point the dictionary is empty, so only the add phase of SynchronizeObjectPointer
        /// does any work.
        /// </summary>
        public MaskCfgFilterImpls(Dats dats, HostCfg hostCfg, TemplateCfg templateCfg, MaskCfg maskCfg, IStatus observer)
        {
            this.dats = dats;
            SynchronizeObjectPointer(hostCfg, templateCfg, maskCfg, observer);
        }

        /// <summary>
        /// List.Add does not check for duplicates, so adding the same name twice stores it twice
        /// here and passes it twice to each FilterImpl.
        /// </summary>
        public void AddFile(string fileName)
        {
            fileNames.Add(fileName);
            foreach (FilterImpl filterImpl in filterImpls.Values)
            {
                filterImpl.AddFile(fileName);
            }
        }

        /// <summary>
        /// List.Remove drops only the first match, so a name added twice must be removed twice.
        /// </summary>
        public void RemoveFile(string fileName)
        {
            fileNames.Remove(fileName);
            foreach (FilterImpl filterImpl in filterImpls.Values)
            {
                filterImpl.RemoveFile(fileName);
            }
        }

        public bool ContainsFile(string fileName)
        {
            return fileNames.Contains(fileName);
        }

        /// <summary>
        /// Returns the list itself, not a copy; changing it directly skips AddFile and RemoveFile,
        /// so the FilterImpls do not see the change.
        /// </summary>
        public List<string> FileNames
        {
            get { return fileNames; }
        }

        public TemplateCfg TemplateCfg
        {
            get { return templateCfg; }
        }

        public MaskCfg MaskCfg
        {
            get { return maskCfg; }
        }

        /// <summary>
        /// Returns the status with the highest MonitorState among the non-null answers, or null if
        /// every FilterImpl returns null. On a tie the first one found is kept, because only a
        /// strictly greater state replaces it.
        /// </summary>
        public MonitorStatus ExecuteLessThanRules(DateTime dt, IStatus observer)
        {
            MonitorStatus monitorStatus = null;
            foreach (FilterImpl filterImpl in filterImpls.Values)
            {
                MonitorStatus ms = filterImpl.ExecuteLessThanRules(dt, observer);
                if (ms != null)
                {
                    if (monitorStatus == null || ms.MonitorState > monitorStatus.MonitorState)
                    {
                        monitorStatus = ms;
                    }
                }
            }
            return monitorStatus;
        }

        public void ResetCallbackVariables()
        {
            foreach (FilterImpl filterImpl in filterImpls.Values)
            {
                filterImpl.ResetCallbackVariables();
            }
        }

        /// <summary>
        /// The fields must be set first: Status reads maskCfg.Name, and the new FilterImpls and
        /// re-pointed containers use hostCfg and templateCfg.
        /// </summary>
        public void SynchronizeObjectPointer(HostCfg hostCfg, TemplateCfg templateCfg, MaskCfg maskCfg, IStatus observer)
        {
            this.hostCfg = hostCfg;
            this.templateCfg = templateCfg;
            this.maskCfg = maskCfg;

            // Removals are gathered and done after the loop, because changing a Dictionary or List
            // while enumerating it throws InvalidOperationException.
            List<FilterImpl> removeList = null;
            foreach (FilterImpl filterImpl in filterImpls.Values)
            {
                List<TextLogFilterActionAssignmentCfg> taacfgs = maskCfg.GetFilterActionAssignmentCfgs(filterImpl.FilterCfg);
                // The mask no longer assigns anything to this filter, so the whole FilterImpl is
                // dropped.
                if (taacfgs == null || taacfgs.Count == 0)
                {
                    if (removeList == null)
                    {
                        removeList = new List<FilterImpl>();
                    }
                    removeList.Add(filterImpl);
                    continue;
                }
                List<TextLogFilterActionAssignmentCfg> removeItems = null;
                foreach (TextLogFilterActionAssignmentCfg taacfg in filterImpl.FilterActionAssignmentCfgs)
                {
                    // An assignment with no actions that also does not set the monitor state has
                    // nothing to do, so it is removed.
                    if (taacfg.ActionCfgs.Count == 0 && !taacfg.SetMonitorState)
                    {
                        if (removeItems == null)
                        {
                            removeItems = new List<TextLogFilterActionAssignmentCfg>();
                        }
                        removeItems.Add(taacfg);
                        continue;
                    }
                    // The current assignment is looked up again by filter and action ids; the
                    // result decides whether to remove the assignment, re-point it to the new
                    // configuration, or re-point only the host/template container.
                    TextLogFilterActionAssignmentCfg newtaacfg = maskCfg.GetFilterActionAssignmentCfg(filterImpl.FilterCfg, taacfg.ActionIdsCfg);
                    if (newtaacfg == null)
                    {
                        if (removeItems == null)
                        {
                            removeItems = new List<TextLogFilterActionAssignmentCfg>();
                        }
                        removeItems.Add(taacfg);
                    }
                    else if (!taacfg.Equals(newtaacfg) || !filterImpl.FilterCfg.Equals(newtaacfg.FilterCfg))
                    {
                        filterImpl.SynchronizeObjectPointer(new HostTemplateContainer(hostCfg, templateCfg), maskCfg, newtaacfg);
                        this.Status(observer, Priority.Debug, string.Format("Updated filter/action configuration.  Filter: '{0}'  Action(s): '{1}'", filterImpl.FilterCfg, newtaacfg.ActionNames));
                    }
                    else if (!filterImpl.Container.TemplateCfg.Equals(templateCfg) || !filterImpl.Container.HostCfg.Equals(hostCfg))
                    {
                        filterImpl.SynchronizeObjectPointer(new HostTemplateContainer(hostCfg, templateCfg), maskCfg, newtaacfg);
                        this.Status(observer, Priority.Debug, string.Format("Updated filter/action template pointer.  Filter: '{0}'  Action(s): '{1}'", filterImpl.FilterCfg, newtaacfg.ActionNames));
                    }
                }
                if (removeItems != null)
                {
                    foreach (TextLogFilterActionAssignmentCfg taacfg in removeItems)
                    {
                        filterImpl.RemoveFilterActionAssignmentCfg(taacfg);
                        this.Status(observer, Priority.Debug, string.Format("Removed filter/action from list.  Filter: '{0}'  Action(s): '{1}'", taacfg.FilterCfg, taacfg.ActionNames));
                    }
                }
            }
            // Remove FilterImpls that are no longer needed
            if (removeList != null)
            {
                foreach (FilterImpl fi in removeList)
                {
                    filterImpls.Remove(fi.FilterCfg.Id);
                    this.Status(observer, Priority.Info, string.Format("Removed filter from list.  Filter: '{0}'  Filter Count: '{1}'", fi.ToString(), filterImpls.Count));
                }
            }
            // Add new FilterImpls if needed
            foreach (TextLogFilterActionAssignmentCfg taacfg in maskCfg.FilterActionAssignmentCfgCollection.Items)
            {
                FilterCfg filterCfg = taacfg.FilterCfg;
                // An assignment with no FilterCfg cannot be keyed, so it is skipped.
                if (filterCfg != null)
                {
                    FilterImpl filterImpl = null;
                    if (!filterImpls.ContainsKey(filterCfg.Id))
                    {
                        filterImpl = new FilterImpl(dats, new HostTemplateContainer(hostCfg, templateCfg), maskCfg, filterCfg, observer);
                        filterImpls.Add(filterCfg.Id, filterImpl);
                        // The new FilterImpl gets every file already known, so it watches the same
                        // files as the FilterImpls created earlier.
                        foreach (string fileName in fileNames)
                        {
                            filterImpl.AddFile(fileName);
                        }
                    }
                    else
                    {
                        filterImpl = filterImpls[filterCfg.Id];
                    }
                    if (!filterImpl.ContainsFilterActionAssignmentCfg(taacfg))
                    {
                        try
                        {
                            filterImpl.AddFilterActionAssignmentCfg(taacfg);
                            this.Status(observer, Priority.Info, string.Format("Added filter/action to list.  Filter: '{0}'  Action(s): '{1}'  Filter Count: '{2}'", taacfg.FilterCfg, taacfg.ActionNames, filterImpls.Count));
                        }
                        catch (Exception e)
                        {
                            this.Status(observer, Priority.Error, string.Format("Unable to add filter/action to list.  Filter: '{0}'  Filter Count: '{1}'  Error: {2}", filterImpl.FilterCfg, filterImpls.Count, e.Message));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ToArray returns a new array, so callers can loop over it while SynchronizeObjectPointer
        /// adds or removes entries.
        /// </summary>
        public FilterImpl[] FilterImpls
        {
            get { return filterImpls.Values.ToArray(); }
        }

        private void Status(IStatus observer, Priority pri, string msg)
        {
            observer.Status(pri, string.Format("'{0}': {1}", maskCfg.Name, msg));
        }
    }
}
