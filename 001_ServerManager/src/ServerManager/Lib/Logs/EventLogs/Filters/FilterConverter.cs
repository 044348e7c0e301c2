using System;
using System.Collections.Generic;
using System.Diagnostics;

using ServerManager.Lib.Filters;
using ServerManager.Lib.Filters.Complex;
using ServerManager.Lib.Logs.Filters;

namespace ServerManager.Lib.Logs.EventLogs.Filters
{
    /// <summary>
    /// Turns the criteria of a simple event log filter into the groups of a complex one. Each
    /// simple criterion becomes a group of its conditions joined by AND; includes are joined by OR
    /// (inside one group of their own when excludes follow), and each exclude is added as AND NOT.
    /// </summary>
    public static class FilterConverter
    {
        private const EventLogEntryType AllLevels = EventLogEntryType.Error | EventLogEntryType.Warning
            | EventLogEntryType.Information | EventLogEntryType.FailureAudit | EventLogEntryType.SuccessAudit;

        /// <summary>
        /// The filter that holds the simple settings gets complex settings with the same criteria
        /// and is stored; it is returned.
        /// </summary>
        public static FilterCfg ConvertSimpleFilterToComplexFilter(SimpleFilterCfg simpleFilterCfg)
        {
            FilterCfg filterCfg = simpleFilterCfg.FilterCfg;
            ComplexFilterCfg complexFilterCfg = new ComplexFilterCfg(filterCfg);

            List<SimpleFilterCriteriaCfg> includes = simpleFilterCfg.IncludeCriteria;
            List<SimpleFilterCriteriaCfg> excludes = simpleFilterCfg.ExcludeCriteria;

            BaseCriteriaGroup includeGroup = complexFilterCfg.Group;
            if (includes.Count > 1 && excludes.Count > 0)
            {
                includeGroup = new CriteriaGroup(complexFilterCfg.Group, false);
                complexFilterCfg.Group.AddChild(includeGroup);
                complexFilterCfg.Group.AddChild(new CriteriaGroup(complexFilterCfg.Group, true));
            }
            foreach (SimpleFilterCriteriaCfg include in includes)
            {
                AddCriteriaToCriteriaGroup(includeGroup, include, false);
            }
            foreach (SimpleFilterCriteriaCfg exclude in excludes)
            {
                AddCriteriaToCriteriaGroup(complexFilterCfg.Group, exclude, true);
            }

            filterCfg.BaseCfg = complexFilterCfg;
            filterCfg.Dats.FiltersDat.SetItem(filterCfg, true);
            return filterCfg;
        }

        /// <summary>
        /// Adds the conditions of one simple criterion to the group as a group of their own: OR
        /// when it widens the filter, AND NOT when negate is set.
        /// </summary>
        public static void AddCriteriaToCriteriaGroup(BaseCriteriaGroup group, SimpleFilterCriteriaCfg criteria, bool negate)
        {
            CriteriaGroup start = new CriteriaGroup(group, false);
            start.Not = negate;
            start.Logical = negate ? BaseCriteria.AND : BaseCriteria.OR;

            if (criteria.EventLogEntryTypes != AllLevels)
            {
                Criteria level = NewCriteria(start, CriteriaType.Level, "=");
                level.IntValue = (int)criteria.EventLogEntryTypes;
                start.AddChild(level);
            }
            if (!String.IsNullOrEmpty(criteria.Event))
            {
                Criteria eventId = NewCriteria(start, CriteriaType.Event, "=");
                eventId.Value = criteria.Event;
                start.AddChild(eventId);
            }
            if (!String.IsNullOrEmpty(criteria.Message))
            {
                Criteria message = NewCriteria(start, CriteriaType.Message, Criteria.CONTAINS);
                message.Value = criteria.Message;
                message.MatchCase = criteria.MatchCase;
                message.UseRegEx = criteria.UseRegEx;
                start.AddChild(message);
            }
            AddMask(start, CriteriaType.Host, criteria.Host);
            AddMask(start, CriteriaType.Log, criteria.Log);
            AddMask(start, CriteriaType.Source, criteria.Source);
            AddMask(start, CriteriaType.Category, criteria.Category);
            AddMask(start, CriteriaType.User, criteria.User);
            if (criteria.Flag != CriteriaFlag.Ignore)
            {
                Criteria flag = NewCriteria(start, CriteriaType.Flag, "=");
                flag.IntValue = (int)criteria.Flag;
                start.AddChild(flag);
            }

            group.AddChild(start);
            group.AddChild(new CriteriaGroup(group, true));
        }

        /// <summary>
        /// A wildcard mask list ("web*,srv?") matches as the simple criterion does: through the
        /// same regular expression, case-insensitively.
        /// </summary>
        private static void AddMask(BaseCriteriaGroup group, CriteriaType type, string mask)
        {
            if (String.IsNullOrEmpty(mask))
            {
                return;
            }
            Criteria criteria = NewCriteria(group, type, "=");
            criteria.Value = SimpleFilterCriteriaCfg.CreateRegEx(mask.Split(','));
            criteria.UseRegEx = true;
            group.AddChild(criteria);
        }

        private static Criteria NewCriteria(BaseCriteriaGroup group, CriteriaType type, string operand)
        {
            Criteria criteria = new Criteria(group);
            criteria.CriteriaType = type;
            criteria.Operand = operand;
            criteria.Value = String.Empty;
            return criteria;
        }
    }
}
