using System;
using System.Collections.Generic;
using System.IO;

using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Groups {
	[Serializable]
	public abstract class BaseGroupCfg : BasePkIdCfg {
		#region	MEMBERS
		protected Byte baseVersion;

		private String name;
		private UInt32 parentId;

		private const Byte VERSION_1 = 1;
		private const Byte VERSION_2 = 2;
		#endregion	MEMBERS

		#region	CONSTRUCTORS
		protected BaseGroupCfg(Dats dats) : base(dats) {}

		protected BaseGroupCfg(Dats dats, String name) : base(dats)
		{
			this.name	= name;

			// Override base property for new persisted cfgs
			this.isDirty = true;
			this.isNew = true;
		}

		protected BaseGroupCfg(Dats dats, String name, BaseGroupCfg parent)
			: base(dats)
		{
			this.name = name;
			// A null parent makes the new group a root.
			this.parentId = parent == null ? 0 : parent.Id;
			this.isNew = true;
			this.isDirty = true;
		}


		/// <summary>
		/// Accepts version 1 or 2, and both are read with the same layout: name, then parent id.
		/// </summary>
		protected BaseGroupCfg(Dats dats, BinaryReader br) : base(dats, br)
		{
			this.baseVersion = br.ReadByte();
			if(this.baseVersion > VERSION_2 || this.baseVersion < VERSION_1) throw new Exception("BaseGroupCfg: Invalid version");
			
			this.name	= br.ReadString();
			this.parentId = br.ReadUInt32();
		}

		protected BaseGroupCfg(Dats dats, BaseGroupCfg cfg, bool copy) : base(dats, cfg, copy)
		{
			this.name = cfg.Name;
			this.parentId = cfg.ParentId;
		}

		

		#endregion	CONSTRUCTORS

		///////////////////////////////////////////////////////////////////////////////
		// Properties
		///
		public String Name {
			get { return name; }
			set
			{
				// Marks dirty only on an actual change. Assigning the same value leaves IsDirty
				// unchanged, which the assign dialog checks before saving.
				if(name != value)
				{
					name = value;
					isDirty = true;
				}
			}
		}

		public Boolean IsRoot
		{
			get { return this.parentId == 0; }
		}

		public UInt32 ParentId {
			get { return parentId; }
			set
			{
				if(parentId != value)
				{
					parentId = value;
					isDirty = true;
				}
			}
		}

      public abstract List<BaseGroupCfg> Children { get; }

		/// <summary>
		/// Matches names case-insensitively and returns the first child found, or null.
		/// </summary>
		public BaseGroupCfg GetChild(String name) {
         foreach (BaseGroupCfg bCfg in this.Children)
         {
				if(String.Compare(bCfg.Name, name, true) == 0) return bCfg;
			}
			return null;
		}

		/// <summary>
		/// Serialize config into a byte stream in the format of version 2.
		/// </summary>
		/// <param name="bw">The serialized configuration bytes are to be written to here.</param>
		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			// Always writes version 2, and the field order must match the reading constructor.
			// Writing clears isNew and isDirty.
			bw.Write(VERSION_2);
			bw.Write(name);
			bw.Write(parentId);
			isNew = false;
			isDirty = false;
		}

		/// <summary>
		/// Trim this down so we can have better display in DropDownLists and other places
		/// where these are used.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return name;
		}
	}
}
