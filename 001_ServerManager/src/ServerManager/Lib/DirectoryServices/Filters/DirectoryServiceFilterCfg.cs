using System;
using System.IO;

using System.DirectoryServices;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Filters.Complex;

namespace ServerManager.Lib.DirectoryServices.Filters
{
	[Serializable]
	public class DirectoryServiceFilterCfg : BaseFilterCfg
	{
		#region Serialization Versions
		private const byte VERSION_1 = 0x01;
		#endregion

		private CriteriaGroup group;

		/// <summary>
		/// Used to create a new DirectoryServiceFilterCfg
		/// </summary>
		public DirectoryServiceFilterCfg(FilterCfg filterCfg) : base(filterCfg) 
		{
			SetDefaultValues();

			isNew = true;
			isDirty = true;
		}

		public DirectoryServiceFilterCfg(FilterCfg filterCfg, DirectoryServiceFilterCfg cfg, bool copy) : base(filterCfg, cfg)
		{
			group = new CriteriaGroup(null, cfg.Group);
		}

		/// <summary>
		/// Used to parse a binary serialized file
		/// </summary>
		/// <param name="br"></param>
		public DirectoryServiceFilterCfg(FilterCfg filterCfg, BinaryReader br) : base(filterCfg) 
		{
			// Version 1 is the only format read; any other byte aborts loading.
			byte version = br.ReadByte();
			if (version == 1)
			{
				// Version 1 initial version
			}
			else 
			{
				throw (new Exception("DirectoryServiceFilterCfg: Invalid version"));
			}

			// A zero byte must follow the version; any other value means the file is unreadable.
			if (br.ReadByte() != 0) throw (new Exception("FiltersDat is corrupt."));
	
			group = new CriteriaGroup(null, br);
		}

		/// <summary>
		/// Upgrade Constructor for legacy FiltersCfg
		/// </summary>
		/// <param name="legacyCfg"></param>
		public DirectoryServiceFilterCfg(FilterCfg filterCfg, SM.DirectoryServices.Filters.FilterCfg legacyCfg) : this(filterCfg)
		{
			// The legacy group replaces the one SetDefaultValues made, and isNew and isDirty stay
			// true, so the upgraded filter is saved again.
			group = (CriteriaGroup)legacyCfg.Group;
		}

		public override FilterTypes Type
		{
			get { return FilterTypes.ActiveDirectory; }
		}

		public BaseCriteriaGroup Group
		{
			get { return group; }
		}

		/// <summary>
		/// A filter counts as empty only when it has no name, no description and no child criteria.
		/// </summary>
		public bool IsEmpty
		{
			get 
			{
				if (!string.IsNullOrEmpty(filterCfg.Name))
					return false;

				if (!string.IsNullOrEmpty(filterCfg.Description))
					return false;

                if (group.Children != null && group.Children.Count > 0)
					return false;

				return true;
			}
		}

		/// <summary>
		/// Removes all criteria from the FCfg
		/// </summary>
		public void Clear() 
		{
			group.Children.Clear();
		}

		/// <summary>
		/// Performs the test on a Directory Entry
		/// </summary>
		/// <param name="de"></param>
		/// <returns></returns>
		public bool IsMatch(DirectoryEntry de) 
		{
			return group.IsMatch(de);
		}

		/// <summary>
		/// Serializes the DirectoryServiceFilter out to a Binary File
		/// </summary>
		/// <param name="bw"></param>
		public override void SerializeOut(BinaryWriter bw) 
		{
			bw.Write(VERSION_1);
			group.SerializeOut(bw);

			// A successful write marks the filter as saved, so later change checks start from
			// here.
			isNew = false;
			isDirty = false;
		}

		/// <summary>
		/// Sets everything to a blank value
		/// </summary>
		public override void SetDefaultValues() 
		{
			group = new CriteriaGroup();

			isDirty = true;
		}

		public override bool Equals(object obj) 
		{
			if (this == obj)
				return true;

			DirectoryServiceFilterCfg other = obj as DirectoryServiceFilterCfg;

			if (other == null)
				return false;

			// Only the criteria tree is compared; name and description from the base do not affect
			// equality.
			if (!group.Equals(other.Group))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

	}
}
