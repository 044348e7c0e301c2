/*
 * Holds the settings of a text-log consolidation monitor template: a list of file masks and a flag
 * for ignoring file-not-found errors, on top of the base template settings. An instance is built
 * in one of four ways: fresh with defaults (marked new and dirty), as a deep copy, from a
 * versioned binary stream, or from one of four legacy log configurations. The matching AddMask
 * overloads append further legacy masks. Mask edits set the dirty flag, and SerializeOut writes
 * the base data, a version byte, the masks and the flag, then marks the template saved. The
 * template also creates the monitor, its state, results, tree node and views, and maps a file name
 * back to the mask that found it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServerManager.Lib;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.Consolidation;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Security;
using ServerManager.Lib.TreeNodes;
using SM.LogManager.Lib.Logs.TextLogDirectories;
using SM.LogManager.Lib.Logs.TextLogDirectories.Templates;
using SM.LogManager.Lib.Logs.TextLogs;
using SM.LogManager.Lib.Logs.TextLogs.Templates;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation
{
	[Serializable]
	public class TextLogConsolidationTemplateCfg : BaseTemplateTypeCfg, IEntryPatternsCfg, IMasksCfg
	{
		/// <summary>
		/// Masks in insertion order. SerializeOut and Equals use this order, while MaskCfgs hands
		/// out a copy sorted by name.
		/// </summary>
		private List<MaskCfg> maskCfgs						= new List<MaskCfg>();
		/// <summary>
		/// Stored, serialized and compared here. It is changed through IgnoreFileNotFoundErrors,
		/// which sets the dirty flag only when the value actually changes.
		/// </summary>
		private bool ignoreFileNotFoundErrors;
		//--------------------------------------------------------------------------
		private const byte VERSION_1 = 1;
		//--------------------------------------------------------------------------
		public TextLogConsolidationTemplateCfg( TemplateCfg templateCfg ) : base( templateCfg )
		{
			// SetDefaultValues assigns through the IgnoreFileNotFoundErrors setter, which may or
			// may not set isDirty. The two assignments after it make a fresh template new and
			// dirty in every case.
			SetDefaultValues();

			this.isNew	= true;
			this.isDirty	= true;
		}
		//--------------------------------------------------------------------------
		public	TextLogConsolidationTemplateCfg( TemplateCfg templateCfg, TextLogConsolidationTemplateCfg cfg ) : base( templateCfg, cfg )
		{
			// Builds a new MaskCfg for each source mask, so the copy gets its own list and its own
			// mask objects.
			foreach( MaskCfg checkCfg in cfg.maskCfgs )
			{
				maskCfgs.Add( new MaskCfg( checkCfg ) );
			}

			this.ignoreFileNotFoundErrors	= cfg.ignoreFileNotFoundErrors;
		}
		//--------------------------------------------------------------------------
		public	TextLogConsolidationTemplateCfg( TemplateCfg templateCfg, BinaryReader br ) : base( templateCfg, br )
		{
			// The base constructor has already read the base data. The rest is read in the same
			// order SerializeOut writes it: version byte, UInt16 mask count, each mask, then the
			// flag.
			byte version			= br.ReadByte();

			// Only version 1 is accepted. A 0, or anything above VERSION_1, throws before any
			// further bytes are read.
			if( version > VERSION_1 || version == 0 )
			{
				throw new Exception( "TextLogConsolidationTemplateCfg: Invalid version" );
			}

			// The count is 16 bits wide, matching the ushort that SerializeOut writes.
			ushort maskCount		= br.ReadUInt16();
			for( ushort count = 0 ; count < maskCount ; ++count )
			{
				maskCfgs.Add( new MaskCfg( templateCfg.Dats, br ) );
			}

			this.ignoreFileNotFoundErrors	= br.ReadBoolean();
		}
		//--------------------------------------------------------------------------
		public TextLogConsolidationTemplateCfg( TemplateCfg templateCfg, SM.LogManager.Lib.Logs.TextLogs.LogCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings )
			: base( templateCfg, legacyCfg.PollFile, legacyCfg.PollSchedule, legacyCfg.RealTimeScheduleCfg.DayTimeXCfg, schedulesDat, scheduleGroupCfg, legacyCfg.ErrorCfg, actionMappings )
		{
			// For a single legacy log, the base takes the poll, schedule, error and action
			// settings, and the log itself becomes the first mask. Both mapping dictionaries are
			// passed on to MaskCfg.
			maskCfgs.Add( new MaskCfg( templateCfg, legacyCfg, filterMappings, actionMappings ) );
		}
		//--------------------------------------------------------------------------
		public	void	AddMask( TemplateCfg templateCfg, SM.LogManager.Lib.Logs.TextLogs.LogCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings )
		{
			// Appends one more legacy log as a mask. Unlike AddMask(string), it neither checks for
			// an existing name nor sets isDirty.
			maskCfgs.Add( new MaskCfg( templateCfg, legacyCfg, filterMappings, actionMappings ) );
		}
		//--------------------------------------------------------------------------
		public TextLogConsolidationTemplateCfg( TemplateCfg templateCfg, LogTemplateCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings )
			: base( templateCfg, legacyCfg.PollFile, legacyCfg.PollSchedule, legacyCfg.RealTimeScheduleCfg.DayTimeXCfg, schedulesDat, scheduleGroupCfg, legacyCfg.ErrorCfg, actionMappings )
		{
			maskCfgs.Add( new MaskCfg( templateCfg, legacyCfg, filterMappings, actionMappings ) );
		}
		//--------------------------------------------------------------------------
		public	void	AddMask( TemplateCfg templateCfg, LogTemplateCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings )
		{
			maskCfgs.Add( new MaskCfg( templateCfg, legacyCfg, filterMappings, actionMappings ) );
		}
		//--------------------------------------------------------------------------
		public TextLogConsolidationTemplateCfg( TemplateCfg templateCfg, DirectoryCfg legacyDirCfg, SM.LogManager.Lib.Logs.TextLogDirectories.MaskCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings )
			: base( templateCfg, legacyCfg.PollFile, legacyCfg.PollSchedule, legacyCfg.RealTimeScheduleCfg.DayTimeXCfg, schedulesDat, scheduleGroupCfg, legacyCfg.ErrorCfg, actionMappings )
		{
			// For a legacy directory source, both the directory settings and its mask settings go
			// into the new MaskCfg.
			maskCfgs.Add( new MaskCfg( templateCfg, legacyDirCfg, legacyCfg, filterMappings, actionMappings ) );
		}
		//--------------------------------------------------------------------------
		public	void	AddMask( TemplateCfg templateCfg, DirectoryCfg legacyDirCfg, SM.LogManager.Lib.Logs.TextLogDirectories.MaskCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings )
		{
			maskCfgs.Add( new MaskCfg( templateCfg, legacyDirCfg, legacyCfg, filterMappings, actionMappings ) );
		}
		//--------------------------------------------------------------------------
		public TextLogConsolidationTemplateCfg( TemplateCfg templateCfg, DirectoryTemplateCfg legacyDirCfg, MaskTemplateCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings )
			: base( templateCfg, legacyCfg.PollFile, legacyCfg.PollSchedule, legacyCfg.RealTimeScheduleCfg.DayTimeXCfg, schedulesDat, scheduleGroupCfg, legacyCfg.ErrorCfg, actionMappings )
		{
			maskCfgs.Add( new MaskCfg( templateCfg, legacyDirCfg, legacyCfg, filterMappings, actionMappings ) );
		}
		//--------------------------------------------------------------------------
		public	void	AddMask( TemplateCfg templateCfg, DirectoryTemplateCfg legacyDirCfg, MaskTemplateCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings )
		{
			maskCfgs.Add( new MaskCfg( templateCfg, legacyDirCfg, legacyCfg, filterMappings, actionMappings ) );
		}
		//--------------------------------------------------------------------------
		#region BaseTemplateCfg Members
		//--------------------------------------------------------------------------
		public	override TemplateTypes	Type									{ get { return TemplateTypes.TextLogConsolidation; } }
		/// <summary>
		/// Each access creates a new definition object.
		/// </summary>
		public	override	ITemplateDefinition	Definition{ get { return new TextLogConsolidationDefinition(); } }
		//--------------------------------------------------------------------------
		public override bool IsDirty
		{
			get
			{
				// Reports dirty if the base settings or any single mask is dirty. Mask-level
				// changes therefore show up even when this class's own isDirty is false.
				if( base.IsDirty )
				{
					return true;
				}

				foreach( MaskCfg checkCfg in maskCfgs )
				{
					if( checkCfg.IsDirty )
					{
						return true;
					}
				}

				return false;
			}
		}
		//--------------------------------------------------------------------------
		#endregion
		//--------------------------------------------------------------------------
		#region IMasksCfg Members
		//--------------------------------------------------------------------------
		public List<IMaskCfg>	IMaskCfgs
		{
			get
			{
				// A fresh list is built on every call, so adding to or removing from it leaves the
				// template's masks unchanged.
				List<IMaskCfg> cfgs	= new List<IMaskCfg>();

				foreach( MaskCfg checkCfg in maskCfgs )
				{
					cfgs.Add( checkCfg );
				}

				return cfgs;
			}
		}
		//--------------------------------------------------------------------------
		public bool IgnoreFileNotFoundErrors
		{
			get
			{
				return this.ignoreFileNotFoundErrors;
			}
			set
			{
				if( this.ignoreFileNotFoundErrors != value )
				{
					this.ignoreFileNotFoundErrors	= value;
					isDirty								= true;
				}
			}
		}
		//--------------------------------------------------------------------------
		public bool	AddMask( string name )
		{
			// Names are matched with String.Compare, which is case-sensitive, so "App.log" and
			// "app.log" count as different masks. On a match, nothing is added and false is
			// returned.
			if( !ContainsMask( name ) )
			{
				maskCfgs.Add( new MaskCfg( templateCfg.Dats, name ) );

				isDirty	= true;

				return true;
			}

			return false;
		}
		//--------------------------------------------------------------------------
		public bool	ContainsMask( string name )
		{
			foreach( MaskCfg checkCfg in maskCfgs )
			{
				// The first mask whose name compares equal wins.
				if( String.Compare( checkCfg.Name, name ) == 0 )
				{
					return true;
				}
			}

			return false;
		}
		//--------------------------------------------------------------------------
		public	IMaskCfg	GetMask( string name )
		{
			foreach( MaskCfg checkCfg in maskCfgs )
			{
				if( String.Compare( checkCfg.Name, name ) == 0 )
				{
					return checkCfg;
				}
			}

			// Returns null when no mask has that name.
			return null;
		}
		//--------------------------------------------------------------------------
		public bool RemoveMask( string name )
		{
			bool	removed	= false;

			// Loops over a ToList snapshot, so removing from maskCfgs inside the loop does not
			// break the enumeration. Every mask with the name is removed, not only the first.
			foreach( MaskCfg checkCfg in maskCfgs.ToList() )
			{
				if( String.Compare( checkCfg.Name, name ) == 0 )
				{
					maskCfgs.Remove( checkCfg );

					isDirty	= true;
					removed	= true;
				}
			}

			return removed;
		}
		//--------------------------------------------------------------------------
		public bool ClearMasks()
		{
			// When the list is already empty, returns false and leaves isDirty as it was.
			if( maskCfgs.Count > 0 )
			{
				maskCfgs.Clear();

				isDirty	= true;

				return true;
			}

			return false;
		}
		//--------------------------------------------------------------------------
		public MaskCfg[] MaskCfgs
		{
			get
			{
				// Sorts on every call. Callers get a name-ordered array, while the stored list
				// keeps insertion order.
				return maskCfgs.OrderBy( i => i.Name ).ToArray();
			}
		}
		//--------------------------------------------------------------------------
		public override bool References( FilterCfg cfg )
		{
			// True as soon as any mask refers to the filter.
			return maskCfgs.Where( i => i.References( cfg ) ).Count() > 0;
		}
		//--------------------------------------------------------------------------
		public override void RemoveReferences( FilterCfg cfg )
		{
			// Hands the removal to every mask. This method does not touch isDirty itself.
			foreach( MaskCfg checkCfg in maskCfgs )
			{
				checkCfg.RemoveReferences( cfg );
			}
		}
		//--------------------------------------------------------------------------
		public override bool References( ActionCfg cfg )
		{
			// True as soon as any mask refers to the action.
			return maskCfgs.Where( i => i.References( cfg ) ).Count() > 0;
		}
		//--------------------------------------------------------------------------
		public override void RemoveReferences( ActionCfg cfg )
		{
			// Hands the removal to every mask, as the FilterCfg overload does.
			foreach( MaskCfg checkCfg in maskCfgs )
			{
				checkCfg.RemoveReferences( cfg );
			}
		}
		//--------------------------------------------------------------------------
		public override BaseTemplateCfgCtrl CreateCfgCtrl()
		{
			return new TemplateCfgCtrl();
		}
		//--------------------------------------------------------------------------
		public override BaseMonitorStateDat	GetState( HostCfg hostCfg )
		{
			// Builds state for this host and template. The overload below restores it from a
			// stream at the given version.
			return new StateDat( hostCfg, templateCfg );
		}
		//--------------------------------------------------------------------------
		public override BaseMonitorStateDat	GetState( HostCfg hostCfg, byte version, BinaryReader br )
		{
			return new StateDat( hostCfg, templateCfg, version, br );
		}
		//--------------------------------------------------------------------------
		public override MonitorResult ReadResult( BinaryReader br )
		{
			return new TextLogConsolidationResult( br );
		}
		//--------------------------------------------------------------------------
		public override BaseMonitor CreateMonitor( HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer )
		{
			// The monitor receives templateCfg rather than this object, and reaches the mask
			// settings through it.
			return new TextLogConsolidationMonitor( hostCfg, templateCfg, startDateTime, observer );
		}
		//--------------------------------------------------------------------------
		public override BaseDocumentViewCtrl CreateMonitorDetailCtrl()
		{
			return new TextLogConsolidationDocumentViewCtrl();
		}
		//--------------------------------------------------------------------------
		public override MonitorResult CreateResult()
		{
			return new TextLogConsolidationResult();
		}
		//--------------------------------------------------------------------------
		public override MonitorTreeNode CreateTreeNode( IMainForm mainForm, HostCfg cfg )
		{
			// The tree node wraps the host together with this template.
			return new TextLogMonitorTreeNode( mainForm, new HostTemplateContainer( cfg, templateCfg ) );
		}
		//--------------------------------------------------------------------------
		public override AsciiTable CreateSummaryHeader()
		{
			// Nine columns. The three counters and From are right-aligned; the text columns are
			// left-aligned.
			AsciiTable	table	= new AsciiTable();

			table.AddColumn( "Status",		Alignment.LEFT	);
			table.AddColumn( "Host",		Alignment.LEFT	);

			table.AddColumn( "Log",			Alignment.LEFT	);

			table.AddColumn( "Downloaded",	Alignment.RIGHT	);
			table.AddColumn( "Filtered",	Alignment.RIGHT	);
			table.AddColumn( "Saved",		Alignment.RIGHT	);

			table.AddColumn( "From",		Alignment.RIGHT	);

			table.AddColumn( "Message",		Alignment.LEFT	);
			table.AddColumn( "Time",		Alignment.LEFT	);

			return table;
		}
		//--------------------------------------------------------------------------
		#endregion
		//--------------------------------------------------------------------------
		#region ITemplateCfg Members
		//--------------------------------------------------------------------------
		public IEntryPatternCfg GetIEntryPatternCfg( HostCfg hostCfg, string fileName )
		{
			// Returns null when no mask matches, because the cast lets null through.
			return (IEntryPatternCfg)GetMaskFromFileName( hostCfg, fileName );
		}
		//--------------------------------------------------------------------------
		public IMaskCfg	GetMaskFromFileName( HostCfg hostCfg, string fileName )
		{
			// Uses the saved state for this host first. Each result item pairs a file name with
			// the name of the mask that produced it (item.Key). For example, an item with FileName
			// "x.log" and Key "*.log" leads to GetMask("*.log").
			StateDat state	= TemplateFactory.GetState( hostCfg, templateCfg ) as StateDat;

			if( state != null )
			{
				TextLogConsolidationResult result	= state.Result as TextLogConsolidationResult;

				if( result != null )
				{
					foreach( TextLogConsolidationResultItem item in result.Items )
					{
						if( item.FileName == fileName )
						{
							MaskCfg mask	= GetMask( item.Key ) as MaskCfg;

							// If the key no longer names a mask, later items are still checked.
							// When state exists but nothing matches, the result is null and no
							// live search is made.
							if( mask != null )
							{
								return mask;
							}
						}
					}
				}
			}
			else
			{
				// With no saved state, matching files are listed inside an Impersonation scope for
				// the host. The scope is disposed when the search ends, including on an early
				// return. Masks are tried in insertion order, and the first one whose file list
				// holds exactly fileName is returned.
				using( Impersonation i = new Impersonation( hostCfg ) )
				{
					foreach( MaskCfg checkCfg in maskCfgs )
					{
						foreach( string file in checkCfg.GetMatchingFiles( hostCfg, true ) )
						{
							if( file == fileName )
							{
								return checkCfg;
							}
						}
					}
				}
			}

			return null;
		}
		//--------------------------------------------------------------------------
		#endregion
		//--------------------------------------------------------------------------
		#region SerializeOut
		//--------------------------------------------------------------------------
		public override void SerializeOut( BinaryWriter bw )
		{
			// This write order must stay in step with the BinaryReader constructor, or reading
			// will fail or misread the data.
			base.SerializeOut( bw );

			bw.Write( VERSION_1 );

			// The count is written as a ushort, the width the reader expects.
			bw.Write( (ushort)maskCfgs.Count );
			foreach( MaskCfg checkCfg in maskCfgs )
			{
				checkCfg.SerializeOut( bw );
			}

			bw.Write( ignoreFileNotFoundErrors );

			// After writing, the template counts as saved: neither new nor dirty.
			this.isNew	= false;
			this.isDirty	= false;
		}
		//--------------------------------------------------------------------------
		#endregion
		//--------------------------------------------------------------------------
		public override void SetDefaultValues()
		{
			base.SetDefaultValues();

			// Looks up the schedule by this name. If none exists, the base default schedule stays
			// in place.
			ScheduleCfg	cfg	= templateCfg.Dats.SchedulesDat.GetItem( "Every 01 Minutes" );
			if( cfg != null )
			{
				SchedulesCfg.ScheduleId	= cfg.Id;
			}

			// Assigned through the setter, so changing it from true marks the template dirty.
			this.IgnoreFileNotFoundErrors	= false;
		}
		//--------------------------------------------------------------------------
		public	void	ValidateMasks()
		{
			// Checks only that at least one mask exists. ValidateMonitor checks each mask's
			// contents.
			if( maskCfgs.Count == 0 )
			{
				throw new Exception( "Please select at least one file or search mask (e.g. <yyyyMMdd>.log or *.txt)." );
			}
		}
		//--------------------------------------------------------------------------
		public	override void	ValidateMonitor()
		{
			foreach( MaskCfg checkCfg in maskCfgs )
			{
				try
				{
					// Adds the mask's string form to the error message so the user can see which
					// log failed. The first failing mask stops the loop.
					checkCfg.ValidateConfiguration();
				}
				catch( Exception e )
				{
					throw new Exception( String.Format( "{0}\r\n\r\n  Log:  {1}", e.Message, checkCfg ) );
				}
			}
		}
		//--------------------------------------------------------------------------
		public override bool Equals( Object obj )
		{
			if( !base.Equals( obj ) )
			{
				return false;
			}

			TextLogConsolidationTemplateCfg	cfg	= obj as TextLogConsolidationTemplateCfg;
			if( cfg == null )
			{
				return false;
			}

			// Masks are compared position by position, so the same masks in a different order are
			// not equal.
			if( maskCfgs.Count != cfg.maskCfgs.Count )
			{
				return false;
			}
			for( int i = 0 ; i < maskCfgs.Count ; ++i )
			{
				if( !maskCfgs[i].Equals( cfg.maskCfgs[i] ) )
				{
					return false;
				}
			}

			if( ignoreFileNotFoundErrors != cfg.ignoreFileNotFoundErrors )
			{
				return false;
			}

			return true;
		}
		//--------------------------------------------------------------------------
		public override int GetHashCode()
		{
			// The masks and the flag are left out of the hash. Objects equal here have already
			// passed base.Equals, so this stays consistent as long as the base hash agrees with
			// base.Equals.
			return base.GetHashCode();
		}
}
}
