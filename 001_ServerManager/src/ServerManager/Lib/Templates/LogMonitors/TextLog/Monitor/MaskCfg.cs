/*
 * Holds the settings for one monitored text log mask: an entry pattern, a read method, an optional
 * logical file name and up to 255 filter-action assignments. It is built from a copy, a binary
 * stream or one of four older configurations. The older ones keep only those assignments whose
 * filter and action ids both appear in the supplied mappings. SerializeOut and the stream
 * constructor share one field order. IsDirty also reports changes made inside the entry pattern
 * and the assignment collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor
{
	[Serializable]
	public class MaskCfg : BaseMaskCfg, IEntryPatternCfg, IMaskCfg, IKeyCaptionPair, IReadMethodCfg
	{
		/// <summary>
		/// Owned by this object: the copy constructor clones each entry, and Set, Remove and
		/// ReplaceFilterActionAssignmentCfg change it in place.
		/// </summary>
		private BaseFilterActionAssignmentCfgCollection faaCfgCollection = new BaseFilterActionAssignmentCfgCollection();

		private EntryPatternCfg entryPatternCfg;
		private ReadMethods readMethod;
		private bool useLogicalFileName;
		private string logicalFileName;

		private const byte VERSION_1 = 1;

		#region Constructors
		
		public MaskCfg(Dats dats, string mask) : base(dats, mask)
		{}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="cfg">MaskCfg instance to be copied.</param>
		public MaskCfg(MaskCfg cfg)
			: base(cfg)
		{
			// The entry pattern and the assignments are copied, so editing them does not affect
			// the original.
			this.entryPatternCfg = new EntryPatternCfg(this.dats, cfg.entryPatternCfg);
			this.readMethod = cfg.readMethod;
			this.useLogicalFileName = cfg.useLogicalFileName;
			this.logicalFileName = cfg.logicalFileName;

			// The foreach casts each item to TextLogFilterActionAssignmentCfg, so an assignment of
			// another type would raise InvalidCastException.
			foreach (TextLogFilterActionAssignmentCfg faaCfg in cfg.faaCfgCollection.Items)
			{
				this.faaCfgCollection.add(new TextLogFilterActionAssignmentCfg(faaCfg));
			}
		}

		public MaskCfg(Dats dats, BinaryReader br)
			: base(dats, br)
        {
            byte version = br.ReadByte();

            // Only version 1 is accepted; zero or any higher byte aborts loading.
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("TextLogCfg: Invalid version");
            }

            // Fields are read in the order SerializeOut writes them: base data through
            // SerializeIn, then the entry pattern, the read method byte, the logical name flag and
            // string, and finally the assignments.
            this.SerializeIn(br);

            this.entryPatternCfg = new EntryPatternCfg(dats, br);
            this.readMethod = (ReadMethods)br.ReadByte();
            this.useLogicalFileName = br.ReadBoolean();
            this.logicalFileName = br.ReadString();

            // The assignment count is a single byte, so at most 255 can be read back, which
            // matches the limit Set enforces.
            byte count = br.ReadByte();

            for (byte i = 0; i < count; i++)
            {
                this.faaCfgCollection.add(new TextLogFilterActionAssignmentCfg(dats, br));
            }
        }

		public MaskCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.TextLogs.LogCfg legacyCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
			: base(templateCfg.Dats, FileSystemHelper.GetGenericUncPath(legacyCfg.FullName))
        {
            this.FriendlyName = legacyCfg.FriendlyName;
			this.entryPatternCfg = new EntryPatternCfg(dats, legacyCfg);
			this.readMethod = legacyCfg.ReadMethod;
			// Older configurations have no logical file name, so the option starts off with an
			// empty name.
			this.useLogicalFileName = false;
			this.logicalFileName = String.Empty;

			// A legacy assignment is kept only if both its ActionId and FilterId are found in the
			// mappings. For example, if filter 5 is mapped but action 9 is missing, that
			// assignment is dropped without error.
			foreach (SM.LogManager.Lib.Logs.RealTimeFACfg legacyFaCfg in legacyCfg.FAAssignmentCfg.FACfgs)
			{
				ActionCfg action = null;
				FilterCfg filter = null;

				if (actionMappings.ContainsKey(legacyFaCfg.ActionId))
				{
					action = actionMappings[legacyFaCfg.ActionId];
				}

				if (filterMappings.ContainsKey(legacyFaCfg.FilterId))
				{
					filter = filterMappings[legacyFaCfg.FilterId];
				}

				if (action != null && filter != null)
				{
					this.faaCfgCollection.add(new TextLogFilterActionAssignmentCfg(action, filter, legacyFaCfg));
				}
			}
        }

		public MaskCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.TextLogs.Templates.LogTemplateCfg legacyCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
			: base(templateCfg.Dats, FileSystemHelper.GetGenericUncPath(legacyCfg.FullName))
		{
			this.FriendlyName = legacyCfg.FriendlyName;
			this.entryPatternCfg = new EntryPatternCfg(dats, legacyCfg);
			this.readMethod = legacyCfg.ReadMethod;
			this.useLogicalFileName = false;
			this.logicalFileName = String.Empty;

			foreach (SM.LogManager.Lib.Logs.RealTimeFACfg legacyFaCfg in legacyCfg.FAAssignmentCfg.FACfgs)
			{
				ActionCfg action = null;
				FilterCfg filter = null;

				if (actionMappings.ContainsKey(legacyFaCfg.ActionId))
				{
					action = actionMappings[legacyFaCfg.ActionId];
				}

				if (filterMappings.ContainsKey(legacyFaCfg.FilterId))
				{
					filter = filterMappings[legacyFaCfg.FilterId];
				}

				if (action != null && filter != null)
				{
					this.faaCfgCollection.add(new TextLogFilterActionAssignmentCfg(action, filter, legacyFaCfg));
				}
			}
		}

		/// <summary>
		/// As in the other directory-based constructor, the legacy directory and mask are joined
		/// with a backslash before the generic UNC path is made.
		/// </summary>
		public MaskCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.TextLogDirectories.DirectoryCfg legacyDirCfg, SM.LogManager.Lib.Logs.TextLogDirectories.MaskCfg legacyCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
			: base(templateCfg.Dats, FileSystemHelper.GetGenericUncPath(legacyDirCfg.Directory + @"\" + legacyCfg.Mask))
		{
			this.FriendlyName = legacyDirCfg.FriendlyName;
			this.entryPatternCfg = new EntryPatternCfg(dats, legacyCfg);
			this.readMethod = legacyCfg.ReadMethod;
			this.useLogicalFileName = false;
			this.logicalFileName = String.Empty;

			foreach (SM.LogManager.Lib.Logs.RealTimeFACfg legacyFaCfg in legacyCfg.FAAssignmentCfg.FACfgs)
			{
				ActionCfg action = null;
				FilterCfg filter = null;

				if (actionMappings.ContainsKey(legacyFaCfg.ActionId))
				{
					action = actionMappings[legacyFaCfg.ActionId];
				}

				if (filterMappings.ContainsKey(legacyFaCfg.FilterId))
				{
					filter = filterMappings[legacyFaCfg.FilterId];
				}

				if (action != null && filter != null)
				{
					this.faaCfgCollection.add(new TextLogFilterActionAssignmentCfg(action, filter, legacyFaCfg));
				}
			}
		}

		public MaskCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.TextLogDirectories.Templates.DirectoryTemplateCfg legacyDirCfg, SM.LogManager.Lib.Logs.TextLogDirectories.Templates.MaskTemplateCfg legacyCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
			: base(templateCfg.Dats, FileSystemHelper.GetGenericUncPath(legacyDirCfg.Directory + @"\" + legacyCfg.Mask))
		{
			this.FriendlyName = legacyDirCfg.FriendlyName;
			this.entryPatternCfg = new EntryPatternCfg(dats, legacyCfg);
			this.readMethod = legacyCfg.ReadMethod;
			this.useLogicalFileName = false;
			this.logicalFileName = String.Empty;

			foreach (SM.LogManager.Lib.Logs.RealTimeFACfg legacyFaCfg in legacyCfg.FAAssignmentCfg.FACfgs)
			{
				ActionCfg action = null;
				FilterCfg filter = null;

				if (actionMappings.ContainsKey(legacyFaCfg.ActionId))
				{
					action = actionMappings[legacyFaCfg.ActionId];
				}

				if (filterMappings.ContainsKey(legacyFaCfg.FilterId))
				{
					filter = filterMappings[legacyFaCfg.FilterId];
				}

				if (action != null && filter != null)
				{
					this.faaCfgCollection.add(new TextLogFilterActionAssignmentCfg(action, filter, legacyFaCfg));
				}
			}
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Reports dirty if this object, its entry pattern or its assignment collection has
		/// changed, so edits made directly on the nested objects are still seen.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				if (base.IsDirty) return true;

				if (entryPatternCfg.IsDirty) return true;
				if (faaCfgCollection.IsDirty) return true;

				return false;
			}
		}

		public EntryPatternCfg EntryPatternCfg
		{
			get { return entryPatternCfg; }
			set
			{
                if (this.entryPatternCfg != value)
                {
                    this.entryPatternCfg = value;
                    this.isDirty = true;
                }
			}
		}

        public ReadMethods ReadMethod
        {
            get { return readMethod; }
            set
            {
                if (this.readMethod != value)
                {
					this.readMethod = value;
					this.isDirty = true;
                }
            }
        }

		public bool UseLogicalFileName
		{
			get { return useLogicalFileName; }
			set
			{
				if (this.useLogicalFileName != value)
				{
					this.useLogicalFileName = value;
					this.isDirty = true;
				}
			}
		}

		public string LogicalFileName
		{
			get { return logicalFileName; }
			set
			{
				if (this.logicalFileName != value)
				{
					this.logicalFileName = value;
					this.isDirty = true;
				}
			}
		}		
		
		/// <summary>
		/// Returns the collection field itself, so callers can change assignments without going
		/// through Set or its 255 limit.
		/// </summary>
		public BaseFilterActionAssignmentCfgCollection FilterActionAssignmentCfgCollection
		{
			get { return this.faaCfgCollection; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Replaces any assignment with the same filter and action ids, and otherwise adds a new
		/// one unless 255 are already held. When 255 entries are held, setting one that matches an
		/// existing filter and actions still succeeds, because the old one is removed first.
		/// </summary>
		public void Set(BaseFilterActionAssignmentCfg cfg)
		{
			BaseFilterActionAssignmentCfg old = GetFilterActionAssignmentCfg(cfg.FilterCfg, cfg.ActionIdsCfg);

			if (old != null)
			{
				faaCfgCollection.Remove(old);
			}
			else if (faaCfgCollection.Count == 255)
			{
				throw (new Exception("Maximum number of filters already assigned."));
			}

			faaCfgCollection.Add(cfg);
		}

		public bool Remove(BaseFilterActionAssignmentCfg cfg)
		{
			return faaCfgCollection.Remove(cfg);
		}

		public bool Contains(BaseFilterActionAssignmentCfg faaCfg)
		{
			return faaCfgCollection.Contains(faaCfg);
		}

		public bool ContainsFilterActionAssignementCfgs
		{
			get { return faaCfgCollection.Items.Count > 0; }
		}

		/// <summary>
		/// Checks to see if any configured action has a rate filter that
		/// specifies a "less than" threshold.  This is important when determining
		/// how long to wait after a new log file is rolled before processing
		/// the file. 
		/// </summary>
		public bool ContainsLessThanFilterActionAssignementCfg
		{
			get
			{
				foreach (TextLogFilterActionAssignmentCfg faaCfg in this.faaCfgCollection.Items)
				{
					// Only an enabled frequency check whose operand is exactly "<" counts.
					if (faaCfg.FrequencyEnabled && faaCfg.FrequencyOperand == "<")
					{
						return true;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Removes all Filter-Action Assignements.
		/// </summary>
		public void ClearFilterActionAssignementCfgs()
		{
			faaCfgCollection.Clear();
		}
		
		/// <summary>
		/// Retrieves all Filter-Action Assignements for the specified filter.
		/// </summary>
		public List<TextLogFilterActionAssignmentCfg> GetFilterActionAssignmentCfgs(FilterCfg filterCfg)
		{
			// Matches by filter id and casts each match to the text log type; no match gives an
			// empty list.
			var cfgs = new List<TextLogFilterActionAssignmentCfg>();

			foreach (BaseFilterActionAssignmentCfg cfg in faaCfgCollection.Items)
			{
				if (cfg.FilterId == filterCfg.Id)
				{
					cfgs.Add((TextLogFilterActionAssignmentCfg)cfg);
				}
			}

			return cfgs;
		}


		public TextLogFilterActionAssignmentCfg GetFilterActionAssignmentCfg(FilterCfg filterCfg, FkIdsCfg actionCfgs)
		{
			// Matching is on filter id plus equal action ids. The query runs once to count and
			// again to take the first match, and the as cast gives null for an item of another
			// type.
			var count =
				faaCfgCollection.Items.Where(a => a.FilterId == filterCfg.Id && a.ActionIdsCfg.Equals(actionCfgs))
					.Select(a => a as TextLogFilterActionAssignmentCfg)
					.Count();

			if (count > 0)
			{
				return faaCfgCollection.Items.Where(a => a.FilterId == filterCfg.Id && a.ActionIdsCfg.Equals(actionCfgs))
					.Select(a => a as TextLogFilterActionAssignmentCfg).First();
			}

			return null;
		}


		/// <summary>
		/// The Remove result is ignored, so newCfg is added even when oldCfg was not in the
		/// collection.
		/// </summary>
		public void ReplaceFilterActionAssignmentCfg(BaseFilterActionAssignmentCfg newCfg, BaseFilterActionAssignmentCfg oldCfg)
		{
			faaCfgCollection.Remove(oldCfg);
			faaCfgCollection.Add(newCfg);
		}

		/// <summary>
		/// Both References overloads and both RemoveReferences overloads hand the work to the
		/// assignment collection.
		/// </summary>
		public bool References(ActionCfg cfg)
		{
			return this.faaCfgCollection.References(cfg);
		}

		public bool References(FilterCfg cfg)
		{
			return this.faaCfgCollection.References(cfg);
		}

		public void RemoveReferences(ActionCfg cfg)
		{
			this.faaCfgCollection.RemoveReferences(cfg);
		}

		public void RemoveReferences(FilterCfg cfg)
		{
			this.faaCfgCollection.RemoveReferences(cfg);
		}

		#endregion

		#region Public Overrides

		/// <summary>
		/// The version byte comes first, followed by the fields in the order the stream constructor
		/// reads them. Afterwards only this object's new and dirty flags are cleared here.
		/// </summary>
		public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);

            base.SerializeOut(bw);
            this.entryPatternCfg.SerializeOut(bw);
            bw.Write((byte)readMethod);
            bw.Write(this.useLogicalFileName);
            bw.WriteString(this.logicalFileName);
            this.faaCfgCollection.SerializeOut(bw);

            this.isNew = false;
            this.isDirty = false;
        }

		public override void SetDefaultValues()
		{
			base.SetDefaultValues();

			// Defaults go through the setters, so the object is marked dirty on change; the
			// logical file name settings are left as they are.
			this.EntryPatternCfg = new EntryPatternCfg(this.dats);
			this.ReadMethod = ReadMethods.BOF;
		}

		/// <summary>
		/// The logical name check runs before the entry pattern check, and whichever fails first
		/// throws.
		/// </summary>
		public override void ValidateConfiguration()
		{
			ValidateLogicalFileName();

			this.entryPatternCfg.ValidateConfiguration();
		}

		public void ValidateLogicalFileName()
		{
			// Throws only when the option is on and the name is null or empty; a name made of
			// spaces passes.
			if (useLogicalFileName && String.IsNullOrEmpty(logicalFileName))
			{
			throw new Exception("Please either disable the logical filename option or specify a logical filename.");
			}
		}

        /// <summary>
        /// After the base comparison, the entry pattern, read method, logical name settings and
        /// assignment collection must all be equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;

            MaskCfg that = obj as MaskCfg;

            if (that == null) return false;

            if (!this.entryPatternCfg.Equals(that.entryPatternCfg)) return false;
            if (this.readMethod != that.readMethod) return false;
			if (this.useLogicalFileName != that.useLogicalFileName) return false;
			if (this.logicalFileName != that.logicalFileName) return false;
            if (!this.faaCfgCollection.Equals(that.faaCfgCollection)) return false;

            return true;
        }

        /// <summary>
        /// Only base state feeds the hash; the fields compared in Equals here do not change it.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

		#endregion
	}
}
