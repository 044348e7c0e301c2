namespace ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation
{
	using System;
	using System.IO;
	using System.Security;
	using System.Collections.Generic;
	using System.Linq;

	using CommonLogs = SM.LogManager.Lib.Logs;

	using Lib;
	using Lib.Cfgs;
	using LibActions = Lib.Actions;
	using Lib.Dat;
	using LibFilters = Lib.Filters;
	using Lib.IO;
	using Lib.Properties;
	using Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy;
	
	#region MaskCfg

	/// <summary>
	/// Configuration for one file mask (a UNC path with wildcards) in a text log consolidation
	/// template: how entries are recognised and read, the consolidation filter, filter-action
	/// assignments and retention policy template ids.
	/// </summary>
	[Serializable]
	
	public class MaskCfg : BaseMaskCfg, IEntryPatternCfg, IMaskCfg, IKeyCaptionPair, IReadMethodCfg
	{
		#region Private Data Members		

		private EntryPatternCfg entryPatternCfg;
		private ReadMethods readMethod;
		private bool useLogicalFileName;
		private string logicalFileName;
		private uint consolidationFilterId;

		private BaseFilterActionAssignmentCfgCollection faaCfgCollection = new BaseFilterActionAssignmentCfgCollection();

		//Added 1.1
		private FkIdsCfg logRepositoryRetentionPolicyTemplateIdsCfg = new FkIdsCfg();

		/// <summary>
		/// Version 1 stored a single retention policy template id as a uint; version 2 stores a
		/// full id list. Only version 2 is written, but both are read.
		/// </summary>
		private const byte VERSION_1 = 1;
		private const byte VERSION_2 = 2;

		#endregion Private Data Members

		#region Constructors

		/// <summary>
		/// Constructor, used by UI tier to create empty instance of this configuration class.
		/// </summary>
		/// <param name="dats">Object store.</param>
		/// <param name="mask">Unc path of the Mask cfg.  Ex. \\servername\LogFiles\*.log.</param>
		public MaskCfg(Dats dats, string mask)
			: base(dats, mask)
		{
		}
		/// <summary>
		/// Copy constructor.
		/// </summary>
		public MaskCfg(MaskCfg cfg)
			: base(cfg)
		{
			// The entry pattern is cloned, so edits through the copy leave the source as it was.
			entryPatternCfg = new EntryPatternCfg(dats, cfg.entryPatternCfg);
			readMethod = cfg.readMethod;
			useLogicalFileName = cfg.useLogicalFileName;
			logicalFileName = cfg.logicalFileName;
			consolidationFilterId = cfg.consolidationFilterId;

			// Assignments are cloned one by one so the copy can change its collection without
			// touching the source's.
			foreach (TextLogFilterActionAssignmentCfg faaCfg in cfg.faaCfgCollection.Items)
				faaCfgCollection.add(new TextLogFilterActionAssignmentCfg(faaCfg));

			//Added 1.1
			logRepositoryRetentionPolicyTemplateIdsCfg = new FkIdsCfg(cfg.logRepositoryRetentionPolicyTemplateIdsCfg);
		}
		/// <summary>
		/// Deserialization Constructor.  Constructor used to create an instance from the disk
		/// readers.
		/// </summary>
		/// <param name="dats">Object store.</param>
		/// <param name="br">binary reader to fill values of the object from.</param>
		public MaskCfg(Dats dats, BinaryReader br)
			: base(dats, br)
		{
			// The version byte comes after the base class data, matching SerializeOut, which
			// writes it before calling base.SerializeOut; the deserialization base constructor
			// must therefore leave the stream positioned at this byte.
			byte version = br.ReadByte();
			// Zero is never written, so it and anything above VERSION_2 mean a corrupt or newer
			// file.
			if (version > VERSION_2 || version == 0)
				throw new Exception("MaskCfg: Invalid version");

			//This must be called right after reading the version
			SerializeIn(br);

			// Field reads must stay in exactly the order SerializeOut writes them; any reordering
			// breaks every stored file.
			entryPatternCfg = new EntryPatternCfg(dats, br);
			readMethod = (ReadMethods)br.ReadByte();
			useLogicalFileName = br.ReadBoolean();
			logicalFileName = br.ReadString();
			consolidationFilterId = br.ReadUInt32();

			// Count is a single byte, which is why Set refuses a 256th assignment.
			byte faaCount = br.ReadByte();
			for (byte i = 0; i < faaCount; i++)
				faaCfgCollection.add(new TextLogFilterActionAssignmentCfg(dats, br));

			//Added 1.1
			if (version == VERSION_1)
				logRepositoryRetentionPolicyTemplateIdsCfg.AddId(br.ReadUInt32());
			else if (version > VERSION_1)
				logRepositoryRetentionPolicyTemplateIdsCfg = new FkIdsCfg(br);
		}
		/// <summary>
		/// Constructor to use when migrating legacy log configuration files.
		/// </summary>
		/// <param name="templateCfg"></param>
		/// <param name="legacyCfg"></param>
		/// <param name="filterMappings"></param>
		/// <param name="actionMappings"></param>
		public MaskCfg(TemplateCfg templateCfg, CommonLogs.TextLogs.LogCfg legacyCfg, Dictionary<uint, LibFilters.FilterCfg> filterMappings, Dictionary<uint, LibActions.ActionCfg> actionMappings)
			: base(templateCfg.Dats, FileSystemHelper.GetGenericUncPath(legacyCfg.FullName))
		{
			// Legacy ids are translated through the mapping dictionaries; entries whose filter or
			// action has no mapping are dropped rather than failing the migration.
			FriendlyName = legacyCfg.FriendlyName;
			entryPatternCfg = new EntryPatternCfg(dats, legacyCfg);
			readMethod = legacyCfg.ReadMethod;
			useLogicalFileName = false;
			logicalFileName = String.Empty;
			// Zero means no consolidation filter; an unmapped legacy filter also leaves the id at
			// its default of zero.
			if (legacyCfg.ConsolidationCfg.FilterId > 0 && filterMappings.ContainsKey(legacyCfg.ConsolidationCfg.FilterId))
			  consolidationFilterId = filterMappings[legacyCfg.ConsolidationCfg.FilterId].Id;

			foreach(CommonLogs.RealTimeFACfg faCfg in legacyCfg.FAAssignmentCfg.FACfgs)
			{
				LibActions.ActionCfg actionCfg = null;
				LibFilters.FilterCfg filterCfg = null;
				if(actionMappings.ContainsKey(faCfg.ActionId))
					actionCfg = actionMappings[faCfg.ActionId];
				if(filterMappings.ContainsKey(faCfg.FilterId))
					filterCfg = filterMappings[faCfg.FilterId];

				// An assignment is kept only when both its action and filter were migrated.
				if (actionCfg != null && filterCfg != null)
					faaCfgCollection.add(new TextLogFilterActionAssignmentCfg(actionCfg, filterCfg, faCfg));
			}
		}
		/// <summary>
		/// Constructor to use when migrating legacy scheduled log configuration files.
		/// </summary>
		/// <param name="templateCfg"></param>
		/// <param name="legacyCfg"></param>
		/// <param name="filterMappings"></param>
		/// <param name="actionMappings"></param>
		public MaskCfg(TemplateCfg templateCfg, CommonLogs.TextLogs.Templates.LogTemplateCfg legacyCfg, Dictionary<uint, LibFilters.FilterCfg> filterMappings, Dictionary<uint, LibActions.ActionCfg> actionMappings)
			: base(templateCfg.Dats, FileSystemHelper.GetGenericUncPath(legacyCfg.FullName))
		{
			FriendlyName = legacyCfg.FriendlyName;
			entryPatternCfg = new EntryPatternCfg(dats, legacyCfg);
			readMethod = legacyCfg.ReadMethod;
			useLogicalFileName = false;
			logicalFileName = String.Empty;
			if(legacyCfg.ConsolidationCfg.FilterId > 0 && filterMappings.ContainsKey(legacyCfg.ConsolidationCfg.FilterId))
			  consolidationFilterId = filterMappings[legacyCfg.ConsolidationCfg.FilterId].Id;

			foreach (CommonLogs.RealTimeFACfg faCfg in legacyCfg.FAAssignmentCfg.FACfgs)
			{
				LibActions.ActionCfg actionCfg = null;
				LibFilters.FilterCfg filterCfg = null;

				if (actionMappings.ContainsKey(faCfg.ActionId))
					actionCfg = actionMappings[faCfg.ActionId];
				if (filterMappings.ContainsKey(faCfg.FilterId))
					filterCfg = filterMappings[faCfg.FilterId];

				if (actionCfg != null && filterCfg != null)
					faaCfgCollection.add(new TextLogFilterActionAssignmentCfg(actionCfg, filterCfg, faCfg));
			}
		}
		/// <summary>
		/// Constructor to use when migrating legacy log in directory configuration files.
		/// </summary>
		/// <param name="templateCfg"></param>
		/// <param name="legacyDirCfg"></param>
		/// <param name="legacyCfg"></param>
		/// <param name="filterMappings"></param>
		/// <param name="actionMappings"></param>
		public MaskCfg(TemplateCfg templateCfg, CommonLogs.TextLogDirectories.DirectoryCfg legacyDirCfg, CommonLogs.TextLogDirectories.MaskCfg legacyCfg, Dictionary<uint, LibFilters.FilterCfg> filterMappings, Dictionary<uint, LibActions.ActionCfg> actionMappings)
			: base(templateCfg.Dats, FileSystemHelper.GetGenericUncPath(legacyDirCfg.Directory + "\\" + legacyCfg.Mask))
		{
			FriendlyName = legacyDirCfg.FriendlyName;
			entryPatternCfg = new EntryPatternCfg(dats, legacyCfg);
			readMethod = legacyCfg.ReadMethod;
			useLogicalFileName = false;
			logicalFileName = String.Empty;
			if(legacyCfg.ConsolidationCfg.FilterId > 0 && filterMappings.ContainsKey(legacyCfg.ConsolidationCfg.FilterId))
			  consolidationFilterId = filterMappings[legacyCfg.ConsolidationCfg.FilterId].Id;

			foreach (CommonLogs.RealTimeFACfg faCfg in legacyCfg.FAAssignmentCfg.FACfgs)
			{
				LibActions.ActionCfg actionCfg = null;
				LibFilters.FilterCfg filterCfg = null;

				if (actionMappings.ContainsKey(faCfg.ActionId))
					actionCfg = actionMappings[faCfg.ActionId];
				if (filterMappings.ContainsKey(faCfg.FilterId))
					filterCfg = filterMappings[faCfg.FilterId];

				if (actionCfg != null && filterCfg != null)
					faaCfgCollection.add(new TextLogFilterActionAssignmentCfg(actionCfg, filterCfg, faCfg));
			}
		}
		/// <summary>
		/// Constructor to use when migrating legacy log/history in directory configuration files.
		/// </summary>
		/// <param name="templateCfg"></param>
		/// <param name="legacyDirCfg"></param>
		/// <param name="legacyCfg"></param>
		/// <param name="filterMappings"></param>
		/// <param name="actionMappings"></param>
		public MaskCfg(TemplateCfg templateCfg, CommonLogs.TextLogDirectories.Templates.DirectoryTemplateCfg legacyDirCfg, CommonLogs.TextLogDirectories.Templates.MaskTemplateCfg legacyCfg, Dictionary<uint, LibFilters.FilterCfg> filterMappings, Dictionary<uint, LibActions.ActionCfg> actionMappings)
			: base(templateCfg.Dats, FileSystemHelper.GetGenericUncPath(legacyDirCfg.Directory + "\\" + legacyCfg.Mask))
		{
			FriendlyName = legacyDirCfg.FriendlyName;
			entryPatternCfg = new EntryPatternCfg(dats, legacyCfg);
			readMethod = legacyCfg.ReadMethod;
			useLogicalFileName = false;
			logicalFileName = String.Empty;
			if (legacyCfg.ConsolidationCfg.FilterId > 0 && filterMappings.ContainsKey(legacyCfg.ConsolidationCfg.FilterId))
			  consolidationFilterId = filterMappings[legacyCfg.ConsolidationCfg.FilterId].Id;

			foreach (CommonLogs.RealTimeFACfg faCfg in legacyCfg.FAAssignmentCfg.FACfgs)
			{
				LibActions.ActionCfg actionCfg = null;
				LibFilters.FilterCfg filterCfg = null;

				if (actionMappings.ContainsKey(faCfg.ActionId))
					actionCfg = actionMappings[faCfg.ActionId];
				if (filterMappings.ContainsKey(faCfg.FilterId))
					filterCfg = filterMappings[faCfg.FilterId];

				if (actionCfg != null && filterCfg != null)
					faaCfgCollection.add(new TextLogFilterActionAssignmentCfg(actionCfg, filterCfg, faCfg));
			}
		}
		#endregion Constructors

		#region Properties
		
		/// <summary>
		/// Only the entry pattern and assignment collection are checked beyond the base; changes to
		/// the retention id list are seen only through the isDirty flag set by this class's
		/// setters.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				if (base.IsDirty)
					return true;

				if (entryPatternCfg.IsDirty)
					return true;

				if (faaCfgCollection.IsDirty)
					return true;

				return false;
			}
		}

		public EntryPatternCfg EntryPatternCfg
		{
			get
			{
				return entryPatternCfg;
			}
			set
			{
				// Reference comparison: assigning the same instance does not mark the cfg dirty.
				if (entryPatternCfg != value)
				{
					entryPatternCfg = value;
					isDirty = true;
				}
			}
		}

		public ReadMethods ReadMethod
		{
			get
			{
				return readMethod;
			}
			set
			{
				if (readMethod != value)
				{
					readMethod = value;
					isDirty = true;
				}
			}
		}

		public bool UseLogicalFileName
		{
			get
			{
				return useLogicalFileName;
			}
			set
			{
				if(useLogicalFileName != value)
				{
					useLogicalFileName = value;
					isDirty = true;
				}
			}
		}
		
		public string LogicalFileName
		{
			get
			{
				return logicalFileName;
			}
			set
			{
				if(logicalFileName != value)
				{
					logicalFileName = value;
					isDirty = true;
				}
			}
		}
		
		public uint ConsolidationFilterId
		{
			get
			{
				return consolidationFilterId;
			}
			set
			{
				if (consolidationFilterId != value)
				{
					consolidationFilterId = value;
					isDirty = true;
				}
			}
		}

		public LibFilters.FilterCfg ConsolidationFilterCfg
		{
			get
			{
				// Zero is the "no filter" value; uint cannot be negative.
				if (consolidationFilterId <= 0)
					return null;
				return dats.FiltersDat.GetItem(consolidationFilterId);
			}
		}

		//Log Repository Retention Policy [v1.1]
		public FkIdsCfg LogRepositoryRetentionPolicyTemplateIdsCfg
		{
			get { return logRepositoryRetentionPolicyTemplateIdsCfg; }
			set { logRepositoryRetentionPolicyTemplateIdsCfg = value; isDirty = true; }
		}
		/// <summary>
		/// Replaces any existing policies so that exactly one retention policy template is
		/// referenced.
		/// </summary>
		public void SetRetentionPolicy(TemplateCfg cfg)
		{
			logRepositoryRetentionPolicyTemplateIdsCfg.Clear();
			logRepositoryRetentionPolicyTemplateIdsCfg.Ids.Add(cfg.Id);
			isDirty = true;
		}
		public List<LogRepositoryRetentionPolicyTemplateCfg> LogRepositoryRetentionPolicyTemplateCfgs
		{
			get
			{
				List<LogRepositoryRetentionPolicyTemplateCfg> lrrpTemplateCfgs = new List<LogRepositoryRetentionPolicyTemplateCfg>();
				// Ids whose template is missing or is not a retention policy are skipped silently.
				foreach (uint templateId in logRepositoryRetentionPolicyTemplateIdsCfg.Ids)
				{
					TemplateCfg templateCfg = dats.TemplatesDat.GetItem(templateId);
					if (templateCfg != null)
					{
						LogRepositoryRetentionPolicyTemplateCfg tmplCfg = templateCfg.BaseCfg as LogRepositoryRetentionPolicyTemplateCfg;
						if (tmplCfg != null) lrrpTemplateCfgs.Add(tmplCfg);
					}
				}
				return lrrpTemplateCfgs;
			}
		}

		/// <summary>
		/// Gets the filter action assignment collection for this template.
		/// </summary>
		public BaseFilterActionAssignmentCfgCollection FilterActionAssignmentCfgCollection
		{
		    get { return faaCfgCollection; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Adds or updates (filter-action assignment configuration collection) for this template.
		/// </summary>
		/// <param name="cfg"></param>
		public void Set(BaseFilterActionAssignmentCfg cfg)
		{
			// An assignment with the same filter and the same action ids is replaced rather than
			// duplicated; the replacement is added at the end, not in the old position.
			BaseFilterActionAssignmentCfg existingFaa = GetFilterActionAssignmentCfg(cfg.FilterCfg, cfg.ActionIdsCfg);
			if (existingFaa != null)
				faaCfgCollection.Remove(existingFaa);
			else
			{
				// 255 is the largest count the single-byte serialized count can hold; replacing an
				// existing entry is still allowed at the limit.
				if (faaCfgCollection.Count == 255)
					throw new Exception("Maximum number of filters already assigned.");
			}

			faaCfgCollection.Add(cfg);
		}
		/// <summary>
		/// Removes a filter-action assignment configuration from the collection for this template.
		/// </summary>
		/// <param name="cfg">The filter-action assignment configuration to remove.</param>
		/// <returns></returns>
		public bool Remove(BaseFilterActionAssignmentCfg cfg)
		{
			return faaCfgCollection.Remove(cfg);
		}
		/// <summary>
		/// Is a filter-action assignment configuration object contained in the filter action assignment
		/// configuration collection?
		/// </summary>
		/// <param name="faaCfg">The cfg to check.</param>
		/// <returns>returns true if contains otherwise false.</returns>
		public bool Contains(BaseFilterActionAssignmentCfg faaCfg)
		{
			return faaCfgCollection.Contains(faaCfg);
		}
		/// <summary>
		/// Has filter action assignment configuration(s).
		/// </summary>
		public bool ContainsFilterActionAssignementCfgs
		{
			get
			{
				return faaCfgCollection.Items.Count > 0;
			}
		}
		/// <summary>
		/// Does this template contain a filter action assignment that uses the
		/// less than operand?
		/// </summary>
		public bool ContainsLessThanFilterActionAssignementCfg
		{
			get
			{
				foreach (TextLogFilterActionAssignmentCfg cfg in faaCfgCollection.Items)
					if (cfg.FrequencyEnabled && cfg.FrequencyOperand == "<")
						return true;
				return false;
			}
		}

		/// <summary>
		/// Clears the filter action assignment cfg collection.
		/// </summary>
		public void ClearFilterActionAssignementCfgs()
		{
			faaCfgCollection.Clear();
		}
		/// <summary>
		/// Gets all the filter action assignment cfgs for the specified filter.
		/// </summary>
		/// <param name="filterCfg">The filter to get the cfg(s) for.</param>
		/// <returns>A list of cfgs.</returns>
		public List<TextLogFilterActionAssignmentCfg> GetFilterActionAssignmentCfgs(LibFilters.FilterCfg filterCfg)
		{
			List<TextLogFilterActionAssignmentCfg> cfgs = new List<TextLogFilterActionAssignmentCfg>();
			foreach (BaseFilterActionAssignmentCfg cfg in faaCfgCollection.Items)
			{
				// The cast throws if the collection holds a non-text-log assignment for this
				// filter.
				if (cfg.FilterId == filterCfg.Id)
					cfgs.Add((TextLogFilterActionAssignmentCfg)cfg);
			}
			return cfgs;
		}
		/// <summary>
		/// Returns the specific filter action assignment cfg for requested input.
		/// </summary>
		/// <param name="filterCfg">The filter to get the cfg(s) for.</param>
		/// <param name="actionCfgs">The action cfg collection to get the cfg(s) for.</param>
		/// <returns></returns>
		public TextLogFilterActionAssignmentCfg GetFilterActionAssignmentCfg(LibFilters.FilterCfg filterCfg, FkIdsCfg actionCfgs)
		{
			IEnumerable<TextLogFilterActionAssignmentCfg> cfgs =
				  from a in faaCfgCollection.Items
				  where a.FilterId == filterCfg.Id && a.ActionIdsCfg.Equals(actionCfgs)
				  select a as TextLogFilterActionAssignmentCfg;
			// Count runs the whole query, then First runs it again.
			if (cfgs.Count<TextLogFilterActionAssignmentCfg>() <= 0) return null;
			return cfgs.First<TextLogFilterActionAssignmentCfg>();
		}
		/// <summary>
		/// Replaces the specified filter action assignment configuration with the new filter
		/// action assignment configuration.
		/// </summary>
		public void ReplaceFilterActionAssignmentCfg(BaseFilterActionAssignmentCfg newCfg, BaseFilterActionAssignmentCfg oldCfg)
		{
			// No count check, unlike Set; if oldCfg is absent, this simply adds, so the 255 limit
			// can be exceeded.
			faaCfgCollection.Remove(oldCfg);
			faaCfgCollection.Add(newCfg);
		}
		/// <summary>
		/// Does this configuration contain an action configuration with a matching id?
		/// </summary>
		/// <param name="cfg">The cfg to check.</param>
		/// <returns>true if found, otherwise false.</returns>
		public bool References(LibActions.ActionCfg cfg)
		{
			return faaCfgCollection.References(cfg);
		}
		/// <summary>
		/// Does this configuration contain a filter configuration with a matching id?
		/// </summary>
		/// <param name="cfg">The cfg to check.</param>
		/// <returns>true if found, otherwise false.</returns>
		public bool References(LibFilters.FilterCfg cfg)
		{
			// A filter counts as referenced through the consolidation filter, any assignment, or
			// any retention policy template that uses it.
			if (consolidationFilterId == cfg.Id)
				return true;

			if (faaCfgCollection.References(cfg))
				return true;

		    return LogRepositoryRetentionPolicyTemplateCfgs.Where(
		             p => p.FilterId == cfg.Id).Count() > 0;
		}
		/// <summary>
		/// Removes an action configuration id reference from this cfg.
		/// </summary>
		/// <param name="cfg">The cfg to remove.</param>
		public void RemoveReferences(LibActions.ActionCfg cfg)
		{
			faaCfgCollection.RemoveReferences(cfg);
		}
		/// <summary>
		/// Removes a filter configuration id reference from this cfg.
		/// </summary>
		/// <param name="cfg">The cfg to remove.</param>
		public void RemoveReferences(Lib.Filters.FilterCfg cfg)
		{
			if (consolidationFilterId == cfg.Id)
			{
				// The property setter already sets isDirty.
				ConsolidationFilterId = 0;
				isDirty = true;
			}

			faaCfgCollection.RemoveReferences(cfg);

			//Log Repository Retention Policy [v1.1]
			foreach (LogRepositoryRetentionPolicyTemplateCfg lrrpCfg in LogRepositoryRetentionPolicyTemplateCfgs.Where(p => p.FilterId == cfg.Id).ToList())
			{
				LogRepositoryRetentionPolicyTemplateIdsCfg.RemoveId(lrrpCfg.TemplateCfg.Id);
				isDirty = true;
			}
		}

		#endregion Methods
		
		#region Serialization/Deserialization Methods

		/// <summary>
		/// Serialize Out
		/// </summary>
		/// <param name="bw">binary writer to write values out to.</param>
		public override void SerializeOut(BinaryWriter bw)
		{
			//version(byte)
			bw.Write(VERSION_2);

			base.SerializeOut(bw);

			entryPatternCfg.SerializeOut(bw);
			bw.Write((byte)readMethod);
			bw.Write(useLogicalFileName);
			// Must mirror the constructor's ReadString; WriteString is an extension that this
			// class does not define.
			bw.WriteString(logicalFileName);
			bw.Write(consolidationFilterId);

			faaCfgCollection.SerializeOut(bw);

			//Log Repository Retention Policy [v1.1]
			logRepositoryRetentionPolicyTemplateIdsCfg.SerializeOut(bw);

			// Writing clears the new and dirty flags, so only call this when the data is actually
			// persisted.
			isNew = false;
			isDirty = false;
		}

		#endregion Serialization/Deserialization Methods
		
		public override void SetDefaultValues()
		{
			base.SetDefaultValues();

			this.EntryPatternCfg = new EntryPatternCfg(dats);
			this.ReadMethod = ReadMethods.BOF;

			// Each enabled template replaces the previous one, so the last enabled retention
			// policy in enumeration order wins; if none is enabled, the list is left unchanged.
			foreach(TemplateCfg templateCfg in dats.TemplatesDat.GetItems(TemplateTypes.LogRepositoryRetentionPolicy))
			{
				if (templateCfg.EnableDisableCfg.Enabled && !templateCfg.EnableDisableCfg.Disabled)
				{
					logRepositoryRetentionPolicyTemplateIdsCfg.Clear();
					logRepositoryRetentionPolicyTemplateIdsCfg.AddId(templateCfg.Id);
				}
			}
		}
		/// <summary>
		/// Validates this configuration.
		/// </summary>
		/// <exception cref="System.Exception">Throws an exception if configuration values are invalid.</exception>
		public override void ValidateConfiguration()
		{
			//Validate Object Specific Configuration
			ValidateLogicalFileName();
			
			//Validate Entry Pattern
			entryPatternCfg.ValidateConfiguration();
		}
		public void ValidateLogicalFileName()
		{
			// A logical filename is required only when the option is on; an empty name with the
			// option off is accepted.
			if (useLogicalFileName && String.IsNullOrEmpty(logicalFileName))
				throw new Exception("Please either disable the logical filename option or specify a logical filename.");
		}

		// override object.Equals
		public override bool Equals(object obj)
		{
			//should cover base classes
			if (!base.Equals(obj))
				return false;

			MaskCfg cfg = obj as MaskCfg;
			if (cfg == null)
				return false;

			// Entry pattern is compared by value here, whereas its setter uses reference
			// inequality.
			if (!this.entryPatternCfg.Equals(cfg.entryPatternCfg))
				return false;
			if (this.readMethod != cfg.readMethod)
				return false;
			if (this.useLogicalFileName != cfg.useLogicalFileName)
				return false;
			if (this.logicalFileName != cfg.logicalFileName)
				return false;
			if (this.consolidationFilterId != cfg.consolidationFilterId)
				return false;

			if (!this.faaCfgCollection.Equals(cfg.faaCfgCollection))
				return false;

			//Log Repository Retention Policy [v1.1]
			if (!this.logRepositoryRetentionPolicyTemplateIdsCfg.Equals(cfg.logRepositoryRetentionPolicyTemplateIdsCfg))
				return false;
			
			return true;
		}

		// override object.GetHashCode
		public override int GetHashCode()
		{
			// Uses only base state, which stays consistent with Equals because equal objects must
			// first be equal in the base.
			return base.GetHashCode();
		}
	}

	#endregion MaskCfg

}
