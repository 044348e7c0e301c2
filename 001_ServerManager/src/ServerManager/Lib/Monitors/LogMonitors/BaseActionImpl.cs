/*
 * Base class for log-monitor actions that holds the shared dependencies and decides whether an
 * action should be held back by frequency rules. When suppression is enabled, SuppressAction first
 * drops firing times older than the configured time span from lastFiredActions. It then suppresses
 * once the remaining count reaches SuppressionValue, reporting a Notice to the observer.
 */
using System;
using System.Collections.Generic;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors;

namespace ServerManager.Lib.Monitors.LogMonitors
{
    public abstract class BaseActionImpl
    {
        protected Dats dats;
        protected BaseFilterActionAssignmentCfg faaCfg;
        protected IStatus observer;
        protected bool fireCachedItems = false;
        protected DateTime oldestDT = DateTime.Now;
        /// <summary>
        /// Firing times that SuppressAction counts against SuppressionValue; entries older than the
        /// suppression span are pruned on each check.
        /// </summary>
        protected List<DateTime> lastFiredActions = new List<DateTime>();

        protected BaseActionImpl(Dats dats, BaseFilterActionAssignmentCfg faaCfg, IStatus observer)
        {
            this.dats = dats;
            this.faaCfg = faaCfg;
            this.observer = observer;
        }

        protected bool SuppressAction()
        {
            if (!faaCfg.SuppressionEnabled)
                return false;

            // Stale entries are gathered in a separate list because removing from lastFiredActions
            // inside its own foreach would invalidate the enumerator.
            List<DateTime> remove = null;
            TimeSpan ts = faaCfg.GetSuppressionTimeSpan();
            long now = DateTime.Now.Ticks;
            // Cutoff for pruning: with a 10-minute span, any firing stamped earlier than ten
            // minutes before now is removed.
            long removeTicks = now - ts.Ticks;
            foreach (DateTime dt in lastFiredActions)
            {
                if (dt.Ticks < removeTicks)
                {
                    if (remove == null)
                        remove = new List<DateTime>();
                    remove.Add(dt);
                }
            }

            if (remove != null)
            {
                foreach (DateTime i in remove)
                {
                    lastFiredActions.Remove(i);
                }
            }

            // Example: SuppressionValue 3 with three firings still inside the span returns true;
            // two firings return false.
            if (lastFiredActions.Count >= faaCfg.SuppressionValue)
            {
                observer.Status(Priority.Notice, string.Format("Suppressing action per frequency rules.  Filter: '{0}'  Action(s): '{1}'", faaCfg.FilterCfg.Name, faaCfg.ActionNames));
                return true;
            }

            return false;
        }
    }
}
