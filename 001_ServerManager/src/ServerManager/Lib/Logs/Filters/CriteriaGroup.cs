/*
 * Concrete criteria group whose factory overrides create Criteria and CriteriaGroup instances:
 * read from a binary reader, copied from a source object, or made as a new group that may mark an
 * end of group. Children built through these methods are therefore always of these two types.
 */
using System.IO;

using ServerManager.Lib.Filters.Complex;

namespace ServerManager.Lib.Logs.Filters
{
    [System.Serializable()]
    public class CriteriaGroup : BaseCriteriaGroup
    {
        public CriteriaGroup(){}

        public CriteriaGroup(BaseCriteriaGroup parent, bool isEndOfGroup) : base(parent, isEndOfGroup){}

        public CriteriaGroup(BaseCriteriaGroup parent, BinaryReader br) : base(parent, br){}

        public CriteriaGroup(BaseCriteriaGroup parent, BaseCriteriaGroup src) : base(parent, src){}

        public override BaseCriteria CreateCriteria(BaseCriteriaGroup parent, BinaryReader br)
        {
            return new Criteria(parent, br);
        }

        public override BaseCriteria CreateCriteria(BaseCriteriaGroup parent, BaseCriteria cfg)
        {
            // The source must be a Criteria; any other BaseCriteria makes this cast throw
            // InvalidCastException.
            return new Criteria(parent, (Criteria) cfg);
        }

        public override BaseCriteriaGroup CreateCriteriaGroup(BaseCriteriaGroup parent, BinaryReader br)
        {
            return new CriteriaGroup(parent, br);
        }

        public override BaseCriteriaGroup CreateCriteriaGroup(BaseCriteriaGroup parent, BaseCriteriaGroup cfg)
        {
            return new CriteriaGroup(parent, cfg);
        }
        protected override BaseCriteriaGroup CreateCriteriaGroup(BaseCriteriaGroup parent, bool isEndOfGroup)
        {
            return new CriteriaGroup(parent, isEndOfGroup);
        }
    }
}
