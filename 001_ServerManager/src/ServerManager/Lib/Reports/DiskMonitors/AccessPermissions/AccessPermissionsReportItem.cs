/*
 * Holds one report row: a path and a user, plus the optional Flags, Access and Permissions texts
 * kept in the columns list. Which texts exist, and at which index, is fixed at construction from
 * the owning configuration's options. Update then rewrites them in place as more ACEs for the same
 * key are ORed in. Columns lists them in the same order as the configuration's ColumnHeaders, and
 * an owner-only row is built by the three-argument constructor.
 */
using System;
using System.Collections.Generic;
//
using ServerManager.Lib.Formatting;
namespace ServerManager.Lib.Reports.DiskMonitors.AccessPermissions
{
	//====================================================================================
	// Represents a report item.  This will get serialized with the report action.
	//
	public class AccessPermissionsReportItem : IComparable
	{
		private const string OWNER = "Owner";
		//
		public List<string> columns 					= new List<string>();
		/// <summary>
		/// The distinct ACE types seen, in arrival order, joined for the Access text.
		/// </summary>
		private List<AccessType> accessTypes			= new List<AccessType>();
		//
		private string path, user;
		private AccessPermissionsReportCfg cfg;
		//
		private AccessMask	accessMask;
		private AccessFlags accessFlags;
		//
		private int clmAceFlagsIndex, clmAceTypeIndex, clmRightsIndex;
		private bool isOwner;
		//
		// --------------------------------------------------------
		public AccessPermissionsReportItem(	string path, 
											string user, 
											AccessPermissionsReportCfg cfg, 
											AccessMask accessMask, 
											AccessFlags accessFlags, 
											AccessType accessType)
		{
			this.user = user;
			this.path = path;
			this.cfg = cfg;
			this.accessMask = accessMask;
			this.accessFlags = accessFlags;
			accessTypes.Add(accessType);
			//
			if (cfg.OptionsCfg.AccessFlags)
			{
				clmAceFlagsIndex = columns.Count;
				// Enum "g" formatting lists the set flag names separated by commas.
				columns.Add(Enum.Format(typeof(AccessFlags), accessFlags, "g"));
			}
			//
			if (cfg.OptionsCfg.AccessType)
			{
				clmAceTypeIndex = columns.Count;
				columns.Add(accessType.ToString());
			}
			//
			if (cfg.OptionsCfg.AccessMask)
			{
				clmRightsIndex = columns.Count;
				columns.Add(Enum.Format(typeof(AccessMask), accessMask, "g"));
			}
		}
		//
		// --------------------------------------------------------
		public AccessPermissionsReportItem(	string path, 
											string user, 
											AccessPermissionsReportCfg cfg)
		{
			this.path = path;
			this.user = user;
			this.cfg = cfg;
			// An owner-only row has empty Flags and Access texts and Owner as its Permissions
			// text.
			isOwner = true;
			//
			if (cfg.OptionsCfg.AccessFlags)
			{
				clmAceFlagsIndex = columns.Count;
				columns.Add(string.Empty);
			}
			//
			if (cfg.OptionsCfg.AccessType)
			{
				clmAceTypeIndex = columns.Count;
				columns.Add(string.Empty);
			}
			//
			if (cfg.OptionsCfg.AccessMask)
			{
				clmRightsIndex = columns.Count;
				columns.Add(OWNER);
			}
		}
		//
		// ========================================================
		// PROPERTIES
		//
		// --------------------------------------------------------
		public string[] Columns
		{
			get
			{
				// Path and user come first, then the optional texts read through their stored
				// indices; anything appended to columns beyond those indices does not appear here.
				List<string> temp = new List<string>();
				temp.Add(path);
				temp.Add(user);
				//
				if (cfg.OptionsCfg.AccessFlags) temp.Add(columns[clmAceFlagsIndex]);
				if (cfg.OptionsCfg.AccessType) temp.Add(columns[clmAceTypeIndex]);
				if (cfg.OptionsCfg.AccessMask) temp.Add(columns[clmRightsIndex]);
				//
				return temp.ToArray();
			}
		}
		//
		// --------------------------------------------------------
		public string User
		{
			get { return user; }
		}
		//
		// --------------------------------------------------------
		public string Path
		{
			get { return path; }
		}
		//
		// --------------------------------------------------------
		public bool IsOwner
		{
			get 
			{ 
				return isOwner; 
			}
			set
			{
				// Setting true appends an Owner entry if none exists. Setting false removes the
				// last Owner entry unless it is the Permissions column itself.
				isOwner = value;
				//
				if (isOwner == true)
				{
					// Add new column if not already present
					if(!columns.Contains(OWNER)) columns.Add(OWNER);
				}
				else
				{
					// Remove the marker column if present, leaving the rights column in place
					int ownerIndex = columns.LastIndexOf(OWNER);
					if(ownerIndex >= 0 && !(cfg.OptionsCfg.AccessMask && ownerIndex == clmRightsIndex)) columns.RemoveAt(ownerIndex);
				}
			}
		}
		//
		// --------------------------------------------------------
		public string AceFlags
		{
			get
			{
				if (cfg.OptionsCfg.AccessFlags) return columns[clmAceFlagsIndex];
				else return string.Empty;
			}
		}
		//
		// --------------------------------------------------------
		public string AceType
		{
			get
			{
				if (cfg.OptionsCfg.AccessType) return columns[clmAceTypeIndex];
				else return string.Empty;
			}
		}
		//
		// --------------------------------------------------------
		public string AccessMask
		{
			get
			{
				if (cfg.OptionsCfg.AccessMask)
				{
					// Owner rows report Owner here and hide any merged rights; ToString and
					// CompareTo read this value, whereas Columns reads the stored rights text.
					if (isOwner) return OWNER;
					else return columns[clmRightsIndex];
				}
				else
					return string.Empty;
			}
		}
		//
		// ========================================================
		// PUBLIC METHODS
		//
		// --------------------------------------------------------
		public void Update(AccessFlags aceFlags, AccessType aceType, AccessMask accessMask)
		{
			// The flags are ORed, so flags A and then B give the text "A, B".
			if (cfg.OptionsCfg.AccessFlags)
			{
				this.accessFlags |= aceFlags;
				string temp = Enum.Format(typeof(AccessFlags), this.accessFlags, "g");
				if (columns[clmAceFlagsIndex] != temp) columns[clmAceFlagsIndex] = temp;
			}
			//
			if (cfg.OptionsCfg.AccessType && !accessTypes.Contains(aceType))
			{
				// A type is appended only when it is new, so types T1 and then T2 show as "T1,
				// T2".
				accessTypes.Add(aceType);
				string temp2 = null;
				foreach (AccessType at in accessTypes)
				{
					if (temp2 == null) temp2 = at.ToString();
					else temp2 += (", " + at.ToString());
				}
				//
				if (columns[clmAceTypeIndex] != temp2) columns[clmAceTypeIndex] = temp2;
			}
			//
			if (cfg.OptionsCfg.AccessMask)
			{
				// The rights accumulate by OR, so no merge ever removes a permission already
				// shown.
				this.accessMask |= accessMask; 
				string temp3 = Enum.Format(typeof(AccessMask), this.accessMask, "g");
				if (columns[clmRightsIndex] != temp3) columns[clmRightsIndex] = temp3;
			}
		}
		//
		// --------------------------------------------------------
		// Methods sorting, etc.
		public int CompareTo(object obj)
		{
			// A null or non-item argument sorts after this item. The string comparisons are
			// culture-sensitive and case-sensitive, unlike the case-insensitive matching that
			// merges records.
			AccessPermissionsReportItem item = obj as AccessPermissionsReportItem;
			//
			if (this == item) return 0;
			if (item == null) return -1;
			//
			int x = string.Compare(this.Path, item.Path);
			if (x != 0) return x;
			//
			x = string.Compare(this.User, item.User);
			if (x != 0) return x;
			//
			x = string.Compare(this.AceFlags, item.AceFlags);
			if (x != 0) return x;
			//
			x = string.Compare(this.AceType, item.AceType);
			if (x != 0) return x;
			//
			x = string.Compare(this.AccessMask, item.AccessMask);
			if (x != 0) return x;
			//
			return 0;
		}
		//
		// --------------------------------------------------------
		public override string ToString()
		{
			// All five attributes are printed whatever the options, and disabled ones come out
			// empty.
			AsciiTable table = new AsciiTable();
			table.AddColumn("Attribute", Alignment.LEFT);
			table.AddColumn("Value", Alignment.LEFT);
			table.ShowHeader	= false;
			table.ShowBoarders	= false;
			//
			table.AddRow(new string[] { "Path:", this.Path });
			table.AddRow(new string[] { "User:", this.User });
			table.AddRow(new string[] { "Flags:", this.AceFlags });
			table.AddRow(new string[] { "Access:", this.AceType });
			table.AddRow(new string[] { "Permissions:", this.AccessMask});
			return table.Generate();
		}
	}
}
