using System;

using System.IO;

using ServerManager.Lib.Logging;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.LogRepository.Entities;
using ServerManager.Lib.LogRepository.FileSystem;

namespace ServerManager.Lib.Data.FileSystem
{
	/// <summary>
	/// This class is the implementation of a log repository util as a file system.  Log entries are
	/// written to files, which are written to directories.  Each directory represents a single seat 
	/// (unless configured for another data scheme) and each file represents all the messages for a
	/// single calendar day.
	/// 
	/// The file structure is:
	///     <ROOT DIR>\<SEAT>\YYYY-MM-DD.log
	///     
	/// So if we are storing messages for 2004-06-14 from seat "OPERATOR", than all entries would be stored
	/// in: 
	///     <ROOT DIR>\OPERATOR\2004-06-14.log
	/// </summary>
	[Serializable()]
	public class FileSystemDataProviderCfg : BaseDataProviderCfg
	{
		#region Fields (7)

		[PersistSetting(Name = "FileSystemDataProvider.Path", DefaultValue = "")]
		private string path;

		/// <summary>
		/// Excluded from [Serializable] serialization.
		/// </summary>
		[NonSerialized]
		private TextLogFile logFile;

		[PersistSetting(Name = "FileSystemDataProvider.Unicode", DefaultValue = false)]
		private bool unicode;

		private const byte VERSION_1 = 1;
		private const byte VERSION_2 = 2;
		#endregion Fields

		#region CTor (3)

		/// <summary>
		/// A new config gets the default path and encoding and is flagged new and dirty, so it gets
		/// saved.
		/// </summary>
		public FileSystemDataProviderCfg(DataProviderCfg dataProviderCfg)
			: base(dataProviderCfg)
		{
			SetDefaultValues();
			isNew = true;
			isDirty = true;
		}

		public FileSystemDataProviderCfg(DataProviderCfg dataProviderCfg, FileSystemDataProviderCfg cfg, bool copy)
			: base(dataProviderCfg, cfg, copy)
		{
			this.path = cfg.Path;
			this.unicode = cfg.Unicode;
		}

		/// <summary>
		/// Deserializing constructor. Reconstructs a serialized object
		/// from its binary representation.
		/// </summary>
		/// <param name="dataProviderCfg">The containing data provider for this instance</param>
		/// <param name="br">The binary</param>
		public FileSystemDataProviderCfg(DataProviderCfg dataProviderCfg, BinaryReader br)
			:
			base(dataProviderCfg, br)
		{
			// The binary form after the base data is a version byte, then the path, then (from
			// version 2) the encoding flag. This must stay in step with SerializeOut.
			byte major = br.ReadByte();
			if (major > VERSION_2 || major == 0)
				throw new Exception("FileSystemDataProviderCfg: Invalid version");

			path = br.ReadString();
			if (major >= VERSION_2)
				unicode = br.ReadBoolean();
		}

		/// <summary>
		/// Converts a legacy serialized data provider into this.
		/// </summary>
		/// <param name="dataProviderCfg">The containing data provider for this instance</param>
		/// <param name="legacyCfg">The legacy data provider being converted</param>
		public FileSystemDataProviderCfg(DataProviderCfg dataProviderCfg, SM.Data.FileSystem.FileSystemDataProviderCfg legacyCfg)
			: this(dataProviderCfg)
		{
			// The defaults from this(dataProviderCfg) run first, with isNew and isDirty set. The
			// legacy values then overwrite the fields directly.
			path = legacyCfg.Path;
			unicode = legacyCfg.Unicode;
		}
		#endregion CTor

		#region Properties (3)

		public string Path
		{
			get { return path; }
			set
			{
				if (path != value)
				{
					path = value;
					isDirty = true;
				}
			}
		}

		public override string ConnectionString
		{
			get
			{
				return "File Repository: " + path;
			}
		}

		public TextLogFile LogFile
		{
			get { return logFile; }
		}

		public bool Unicode
		{
			get
			{
				return unicode;
			}
			set
			{
				if (unicode != value)
				{
					unicode = value;
					isDirty = true;
				}
			}
		}

		public override DataProviderTypes Type
		{
			get { return DataProviderTypes.FileSystem; }
		}

		// A file system has no command timeout setting: the client's requests wait without limit.
		public override int CommandTimeout { get; set; } = int.MaxValue;

		#endregion Properties

		#region Methods (15)

		// Public Methods (13) 

		public override System.Collections.Generic.Dictionary<string, string> GetAttributes()
		{
			return new System.Collections.Generic.Dictionary<string, string>
            {
                { "Path", path },
                { "Unicode", unicode.ToString() }
            };
		}

		public override bool GetStatus(out string message)
		{
			// Status depends only on whether the directory exists. An empty or null path makes
			// DirectoryInfo throw instead of returning false.
			message = string.Format("Saving data to directories as files\r\n  Path: {0}\r\n  Unicode: {1}\r\n",
				path, unicode);

			DirectoryInfo dir = new DirectoryInfo(path);
			if (dir.Exists)
			{
				message += "  Status:  Running";
				return true;
			}

			message += string.Format("  Status:  Directory ({0}) inaccessible", path);

			// Only the failure path pauses, for 500 ms, before returning false.
			System.Threading.Thread.Sleep(500);

			return false;
		}

		public override void Initialize(DataProviderRoles role, ushort commandId, IClientObserver observer)
		{
			observer.RequestSent(commandId, string.Format("Initializing '{0}' data provider ...", path));

			// Any failure is rethrown as a plain Exception carrying only the original message,
			// prefixed with "Unable to connect to database: ".
			try
			{
				EnsurePathExists();
			}
			catch (Exception ex)
			{
				throw new Exception("Unable to connect to database: " + ex.Message);
			}

			observer.RequestSent(commandId, "Initialized");
		}

		public override bool IsAlive()
		{
			// An empty or null path throws here rather than returning false.
			DirectoryInfo dir = new DirectoryInfo(path);
			return dir.Exists;
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write(VERSION_2);
			bw.Write(path);
			bw.Write(unicode);

			isDirty = false;
			isNew = false;
		}

		public override void SetDefaultValues()
		{
			base.SetDefaultValues();

			// Fields are assigned directly, so isDirty is untouched here. The constructor sets it.
			path = string.Empty;
			unicode = false;
		}

		public override void Test(ushort commandId, IClientObserver observer)
		{
			// Unlike Initialize, exceptions from EnsurePathExists propagate unwrapped, and "Done"
			// is not sent.
			observer.RequestSent(commandId, string.Format("Testing '{0}' data provider ...", path));
			EnsurePathExists();
			observer.RequestSent(commandId, "Done");
		}

		public override void ValidateConfiguration()
		{
			if (string.IsNullOrEmpty(path))
			{
				throw new Exception("Please specify a path.");
			}
		}

		/// <summary>
		/// Compares path and encoding. IsTargetEquivelent compares only the path, so configs
		/// differing only in encoding are target-equivalent.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Quick test
			if (this == obj)
				return true;

			FileSystemDataProviderCfg fso = obj as FileSystemDataProviderCfg;
			if (fso == null)
				return false;

			if (path != fso.path)
				return false;

			if (unicode != fso.unicode)
				return false;

			return true;
		}

		// Public Methods (2) 

		public override bool IsTargetEquivelent(BaseDataProviderCfg obj)
		{
			// Quick test
			if (this == obj)
				return true;

			FileSystemDataProviderCfg fso = obj as FileSystemDataProviderCfg;
			if (fso == null)
				return false;

			if (path != fso.path)
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		// Private Methods (1) 

		private void EnsurePathExists()
		{
			// Create also makes any missing parent directories and does nothing if the directory
			// already exists.
			DirectoryInfo dir = new DirectoryInfo(path);
			if (!dir.Exists)
				dir.Create();
		}
		#endregion Methods
	}
}
