using System;
using SM.IO;

namespace SM.ISM.Lib.Dat
{
	// Version 1: whether the monitor status is exported as HTML, and the folder it goes to.
	public class HtmlOutputDat : SM.Dat.BaseDat
	{
		protected static HtmlOutputDat instance;
		protected static object synchObject = new object();

		static bool exportToHtml;
		static string htmlOutputPath = string.Empty;

		const string FILE_TYPE = "5E6C81F8228F453A99732BF8311C8C8A";
		const byte VERSION = 1;

		public static void Initialize(LegacyApplication legacyApplication)
		{
			lock (synchObject)
				instance = new HtmlOutputDat(legacyApplication);
		}

		HtmlOutputDat(LegacyApplication legacyApplication) : base("htmloutput.dat", legacyApplication) { }

		protected override byte Version { get { return VERSION; } }
		protected override string FileType { get { return FILE_TYPE; } }

		protected override void Synchronize()
		{
			lock (synchObject)
				SerializeIn();
		}

		public static bool IsNew { get { return instance._IsNew; } }
		public static bool ExportToHtml { get { return exportToHtml; } }
		public static string HtmlOutputPath { get { return htmlOutputPath; } }

		protected override void SerializeIn()
		{
			try
			{
				BeginReadTransaction();

				if (version != VERSION)
					throw new Exception("Invalid version.");
				if (fileType != FILE_TYPE)
					throw new Exception("Invalid file type.");

				exportToHtml = br.ReadBoolean();
				htmlOutputPath = br.ReadString();
			}
			finally
			{
				ReleaseReadTransaction();
			}
		}
	}
}
