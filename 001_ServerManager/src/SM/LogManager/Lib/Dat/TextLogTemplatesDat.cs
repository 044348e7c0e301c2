#region Using directives


using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.DirectoryServices;

using Microsoft.Win32;

using SM;
using SM.IO;
using SM.Dat;
using SM.LogManager.Lib.Logs.TextLogs;
using Templates = SM.LogManager.Lib.Logs.TextLogs.Templates;

#endregion

namespace SM.LogManager.Lib.Dat
{
	/// <summary>
	/// Singleton reader for textlogtemplates.dat, one ComputerTemplateCfg per template name, with
	/// version 7 as the current format.
	/// </summary>
	public class TextLogTemplatesDat : BaseDat
	{
		#region Class Members
		// Changes
		//	Version 7: 11.1.0
		//		Added FailoverComputers.
		//
		//	Version 6: 6.4.0
		//		Added DataManagementEnabled, DataManagementCfg.
		//		Moved User name/password up a notch to make u/p default and overriden by source cfg.
		//
		//	Version 5 : 2.4.0
		//		Converted directory and searchpattern to a list of log file source cfgs
		//		Added EncryptionEnabled to SearchPatternCfg
		//
		//	Versions 3 - 4: 1.10.0
		//	- Added types: all attributes are now varchar(max) from nvarchar(char)
		//
		//	Version 2 : 1.10.0
		//	- Added Port
		//	- Added SecureConnection
		//
		//	Version 1 : 1.8.0
		//	- Added DeleteAction
		protected static object synchObject = new object();
		protected static TextLogTemplatesDat instance;
		private static Dictionary<string, Templates.ComputerTemplateCfg> items = new Dictionary<string, Templates.ComputerTemplateCfg>();
		private static string FILE_TYPE = "F29502BF133A4C21AC7E421BA442C5EE"; // NewGuid().ToString().Replace("-", "").ToUpper()
		public static byte VERSION_4 = 4;
		public static byte VERSION_5 = 5;
		public static byte VERSION_6 = 6;
		public static byte VERSION_7 = 7;
		#endregion

		#region Constructor
		public static void Initialize(LegacyApplication legacyApplication)
		{
			lock (synchObject)
				instance = new TextLogTemplatesDat(legacyApplication);
		}

		TextLogTemplatesDat(LegacyApplication legacyApplication) : base("textlogtemplates.dat", legacyApplication)
		{
		}
		#endregion

		#region Public Methods
		public static TextLogTemplatesDat Instance
		{
			get
			{
				return instance;
			}
		}

		protected override byte Version
		{
			get
			{
				return VERSION_7;
			}
		}

		protected override string FileType
		{
			get
			{
				return FILE_TYPE;
			}
		}

		protected override void Synchronize()
		{
			lock (synchObject)
			{
				// Synchronize from lem
				SerializeIn();
			}
		}

		public static bool IsNew
		{
			get
			{
				return instance._IsNew;
			}
		}

		/// <summary>
		/// Lookup by exact key; an unknown name returns null rather than throwing.
		/// </summary>
		public static Templates.ComputerTemplateCfg Get(string name)
		{
			lock (synchObject)
				if (items.ContainsKey(name))
					return items[name];

			return null;
		}
		
		public static List<Templates.ComputerTemplateCfg> Items
		{
			get
			{
				// The sorted list is built inside the lock, so it is a snapshot of one complete
				// load.
				lock (synchObject) 
					return items.OrderBy((i) => i.Value.Name).Select((i) => i.Value).ToList();
			}
		}
		#endregion

		#region Private Methods
		protected override void SerializeIn()
		{
			try
			{
				BeginReadTransaction();

				// Verify version
				if ((version > VERSION_7) || (version == 0))
					throw new Exception("TextLogTemplatesDat: Invalid version");

				// Verify file type
				if (fileType != FILE_TYPE)
					throw new Exception("TextLogTemplatesDat: Invalid file type");

				items.Clear();
				int nRemoteLogTemplates = br.ReadInt32();
				for (int i = 0; i < nRemoteLogTemplates; i++)
				{
					string name = br.ReadString();
					// Nested reads follow the file version, so the read order here must match the
					// order used when the file was written.
					Templates.ComputerTemplateCfg cfg = new Templates.ComputerTemplateCfg(version, name, br);
					// A duplicate name throws from Add and stops the load.
					items.Add(name, cfg);
				}
			} 
			finally
			{
				ReleaseReadTransaction();
			}
		}
		#endregion
	}
}
