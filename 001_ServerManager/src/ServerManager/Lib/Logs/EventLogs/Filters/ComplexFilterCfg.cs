/*
 * Filters event log entries using a tree of criteria groups held in the inherited group field, and
 * hands all matching to that tree. The constructors and the three CreateCriteriaGroup overloads
 * let the base class build the tree empty, read it from a stream, or copy it, always with
 * event-log CriteriaGroup nodes. AppendCriteria merges another filter of this type into this one.
 */
using System;
using System.IO;

using ServerManager.Lib.Filters;
using ServerManager.Lib.Filters.Complex;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.Filters;

using BinaryComponents.SuperList;

using ServerManager.Lib.Logs.EventLogs.Entries.Security;


namespace ServerManager.Lib.Logs.EventLogs.Filters
{
	[Serializable]
	public class ComplexFilterCfg : BaseComplexFilterCfg
    {

        public ComplexFilterCfg(FilterCfg filterCfg)
            :base(filterCfg)
        {
        }
        public ComplexFilterCfg(FilterCfg filterCfg, BaseComplexFilterCfg cfg, bool copy)
            : base(filterCfg, cfg, copy)
        {
        }
        //-----------------------Deserialize
        public ComplexFilterCfg(FilterCfg filterCfg, BinaryReader br)
            : base(filterCfg, br)
        {
        }

        // for importing version 4 filters
        public ComplexFilterCfg(FilterCfg filterCfg, SM.LogManager.Lib.Filters.EventLog.ComplexFilterCfg legacyCfg) : this(filterCfg)
        {
            // Chains to the plain constructor first, then replaces the group it set up with the
            // legacy filter's group object as is.
            group = legacyCfg.Group;
        }

        public override FilterTypes Type
        {
            get
            {
                return FilterTypes.EventLogComplex;
            }
        }

        public override BaseCriteriaGroup CreateCriteriaGroup()
        {
            return new CriteriaGroup();
        }
        public override BaseCriteriaGroup CreateCriteriaGroup(BaseCriteriaGroup parent, BinaryReader br)
        {
            return new CriteriaGroup(parent, br);
        }
        public override BaseCriteriaGroup CreateCriteriaGroup(BaseCriteriaGroup parent, BaseCriteriaGroup src)
        {
            return new CriteriaGroup(parent, src);
        }
        public override void AppendCriteria(BaseFilterCfg baseFilterCfg)
        {
            // The cast throws InvalidCastException when given any other filter type.
            ComplexFilterCfg c = (ComplexFilterCfg)baseFilterCfg;
            // With exactly one child in the other filter's root, that child is copied straight
            // into this root: a subgroup through CreateCriteriaGroup, a criterion through
            // CreateCriteria. With any other count, the whole other root is nested as one
            // subgroup, followed by a new CriteriaGroup built with true.
            if (c.group.Children.Count == 1)
            {
                foreach (BaseCriteria child in c.Group.Children.Values)
                    this.group.AddChild(child is BaseCriteriaGroup ? CreateCriteriaGroup(this.group, (BaseCriteriaGroup)child) : this.group.CreateCriteria(this.group, child));
            }
            else
            {
                this.group.AddChild(CreateCriteriaGroup(this.group, c.Group));
                BaseCriteriaGroup newGroup = new CriteriaGroup(this.group, true);
                this.group.AddChild(newGroup);
            }
        }

        public override bool IsMatch(CBEventLogEntry e)
        {
            // An entry matches only when the root criteria group matches it.
            return group.IsMatch(e);
        }

        public override bool Equals(object obj)
        {
            // Base equality is checked first; once it passes, the only extra condition is that obj
            // is also a ComplexFilterCfg.
            if (!base.Equals(obj))
                return false;
            if (obj == this)
                return true;
            if (!(obj is ComplexFilterCfg))
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
