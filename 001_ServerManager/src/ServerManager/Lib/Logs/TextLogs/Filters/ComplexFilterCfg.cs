using System;
using System.IO;

using ServerManager.Lib.Filters;
using ServerManager.Lib.Filters.Complex;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Logs.Filters;

namespace ServerManager.Lib.Logs.TextLogs.Filters
{
    /// <summary>
    /// TextLog filter built from nested criteria groups, like the event log one: the group tree
    /// lives in the base class and its nodes are CriteriaGroup instances.
    /// </summary>
    [Serializable]
    public class ComplexFilterCfg : BaseComplexFilterCfg
    {
        public ComplexFilterCfg(FilterCfg filterCfg)
            : base(filterCfg)
        {
        }

        public ComplexFilterCfg(FilterCfg filterCfg, BaseComplexFilterCfg cfg, bool copy)
            : base(filterCfg, cfg, copy)
        {
        }

        public ComplexFilterCfg(FilterCfg filterCfg, BinaryReader br)
            : base(filterCfg, br)
        {
        }

        public override FilterTypes Type
        {
            get { return FilterTypes.TextLog; }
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

        /// <summary>
        /// A group with exactly one child is flattened into this group; otherwise the whole group
        /// is nested, followed by a new end-of-group CriteriaGroup.
        /// </summary>
        public override void AppendCriteria(BaseFilterCfg baseFilterCfg)
        {
            ComplexFilterCfg c = (ComplexFilterCfg)baseFilterCfg;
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

        public override bool IsMatch(TextLogEntry e)
        {
            return group.IsMatch(e);
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
                return false;
            return obj is ComplexFilterCfg;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
