using System;
using System.Collections.Generic;
using System.Linq;
using SM.IO;
using SM.DiskMonitor.Lib.Templates;

namespace SM.DiskMonitor.Lib.Dat
{
	// Version 1: count, then per template its id, type, version and the template's settings.
	public class TemplatesDat : SM.Dat.BaseDat
	{
		protected static object synchObject = new object();
		protected static TemplatesDat instance;

		static Dictionary<uint, BaseTemplateCfg> items = new Dictionary<uint, BaseTemplateCfg>();

		const string FILE_TYPE = "60BA24F7FAB44DC1B1112DD03A0A5590";
		const byte VERSION = 1;

		public static void Initialize(LegacyApplication legacyApplication)
		{
			lock (synchObject)
				instance = new TemplatesDat(legacyApplication);
		}

		TemplatesDat(LegacyApplication legacyApplication) : base("templates.dat", legacyApplication) { }

		protected override byte Version { get { return VERSION; } }
		protected override string FileType { get { return FILE_TYPE; } }

		protected override void Synchronize()
		{
			lock (synchObject)
				SerializeIn();
		}

		public static bool IsNew
		{
			get { return instance._IsNew; }
		}

		/// <summary>
		/// The templates of one type, sorted by name.
		/// </summary>
		public static List<BaseTemplateCfg> GetItems(TemplateTypes type)
		{
			lock (synchObject)
				return items.Values.Where(t => t.Type == type).OrderBy(t => t.Name).ToList();
		}

		protected override void SerializeIn()
		{
			try
			{
				BeginReadTransaction();

				if (version != VERSION)
					throw new Exception("TemplatesDat: Invalid version.");
				if (fileType != FILE_TYPE)
					throw new Exception("TemplatesDat: Invalid file type.");

				items.Clear();

				int count = br.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					uint id = br.ReadUInt32();
					TemplateTypes type = (TemplateTypes)br.ReadByte();
					byte itemVersion = br.ReadByte();
					BaseTemplateCfg cfg = TemplateFactory.CreateCfgInstance(id, type, itemVersion, br);
					// The rest of an unknown template cannot be skipped, so the read stops there.
					if (cfg == null)
						throw new Exception(string.Format("TemplatesDat: Unknown template type {0}.", type));
					items.Add(id, cfg);
				}
			}
			finally
			{
				ReleaseReadTransaction();
			}
		}
	}
}
