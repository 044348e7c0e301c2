/*
 * Loads the primary and optional backup email server settings from email.dat into static fields,
 * behind a singleton created by Initialize. Load and Synchronize both read under the shared lock.
 * Version reports 2, while files of version 1 or 2 are accepted.
 */
using System;
using SM.IO;
using SM.EMail;
namespace SM.Dat
{ // Version 1: cfg
  // Version 2: cfg, backup cfg

	public class EMailDat : BaseDat
	{
		protected static EMailDat instance;
		protected static object synchObject = new object();

		static EmailServerCfg cfg, backupCfg;

		const string FILE_TYPE = "5087D367BCDE48F0BEFE2EBF20F55F35";
		const byte VERSION_1 = 1;
		const byte VERSION_2 = 2;

		public static void Initialize(LegacyApplication legacyApplication)
		{
			lock (synchObject)
				instance = new EMailDat(legacyApplication);
		}

		EMailDat(LegacyApplication legacyApplication) : base("email.dat", legacyApplication) { }

		protected override byte Version
		{
			get { return VERSION_2; }
		}


		protected override string FileType
		{
			get { return FILE_TYPE; }
		}


		protected override void Synchronize()
		{
			lock (synchObject)
				SerializeIn();
		}


		public static EmailServerCfg Cfg
		{
			get { return cfg; }
		}

		public static EmailServerCfg BackupCfg
		{
			get { return backupCfg; }
		}

		/// <summary>
		/// Throws NullReferenceException if Initialize has not run.
		/// </summary>
		public static bool IsNew
		{
			get { return instance._IsNew; }
		}


		public static void Load()
		{
			lock (synchObject)
				instance.SerializeIn();
		}


		protected override void SerializeIn()
		{
			try
			{
				BeginReadTransaction();

				if (version != VERSION_2 && version != VERSION_1)
					throw new Exception("Invalid version.");

				if (fileType != FILE_TYPE)
					throw new Exception("Invalid file type.");

				cfg = new EmailServerCfg(br);

				// Version 1 files carry no backup, so backupCfg is left unassigned here. In
				// version 2, a boolean says whether a backup record follows, and false sets
				// backupCfg to null.
				if (version >= VERSION_2)
				{
					if (br.ReadBoolean())
						backupCfg = new EmailServerCfg(br);
					else
						backupCfg = null;
				}
			}
			finally
			{
				ReleaseReadTransaction();
			}
		}
	}
}
