/*
 * Specializes the shared criteria-group tree for directory filters by overriding the factory
 * methods. Each constructor passes its arguments straight to the base class. Each factory override
 * builds a Criteria or CriteriaGroup, so nodes read from a BinaryReader or copied from another
 * node keep these directory-specific types.
 */
using System;
using System.IO;

namespace ServerManager.Lib.DirectoryServices.Filters
{
	[Serializable]
	public class CriteriaGroup : ServerManager.Lib.Filters.Complex.BaseCriteriaGroup
	{
		public CriteriaGroup()
			: base()
		{
		}

		public CriteriaGroup(ServerManager.Lib.Filters.Complex.BaseCriteriaGroup parent, bool isEndOfGroup)
			: base(parent, isEndOfGroup)
		{
		}

		public CriteriaGroup(ServerManager.Lib.Filters.Complex.BaseCriteriaGroup parent, BinaryReader br)
			: base(parent, br)
		{
		}

		public CriteriaGroup(ServerManager.Lib.Filters.Complex.BaseCriteriaGroup parent, ServerManager.Lib.Filters.Complex.BaseCriteriaGroup src)
			: base(parent, src)
		{
		}

		public override ServerManager.Lib.Filters.Complex.BaseCriteria CreateCriteria(ServerManager.Lib.Filters.Complex.BaseCriteriaGroup parent, BinaryReader br)
		{
			return new Criteria(parent, br);
		}

		public override ServerManager.Lib.Filters.Complex.BaseCriteria CreateCriteria(ServerManager.Lib.Filters.Complex.BaseCriteriaGroup parent, ServerManager.Lib.Filters.Complex.BaseCriteria cfg)
		{
			// The cast requires cfg to be a Criteria; any other BaseCriteria subtype throws
			// InvalidCastException here.
			return new Criteria(parent, (Criteria)cfg);
		}

		public override ServerManager.Lib.Filters.Complex.BaseCriteriaGroup CreateCriteriaGroup(ServerManager.Lib.Filters.Complex.BaseCriteriaGroup parent, BinaryReader br)
		{
			return new CriteriaGroup(parent, br);
		}

		public override ServerManager.Lib.Filters.Complex.BaseCriteriaGroup CreateCriteriaGroup(ServerManager.Lib.Filters.Complex.BaseCriteriaGroup parent, ServerManager.Lib.Filters.Complex.BaseCriteriaGroup cfg)
		{
			return new CriteriaGroup(parent, cfg);
		}

		/// <summary>
		/// Unlike the other factories this one is protected, so only this class hierarchy can ask
		/// for a node marked as an end of group.
		/// </summary>
		protected override ServerManager.Lib.Filters.Complex.BaseCriteriaGroup CreateCriteriaGroup(ServerManager.Lib.Filters.Complex.BaseCriteriaGroup parent, bool isEndOfGroup)
		{
			return new CriteriaGroup(parent, isEndOfGroup);
		}
	}
}
