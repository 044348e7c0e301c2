/*
 * Loads a single web proxy setting (host, port, user, password and domain) from webproxy.dat into
 * static fields, behind a singleton created by Initialize. Before any load, the fields hold empty
 * strings and port 80. Load and Synchronize read under the shared lock, and Initialize must run
 * before IsNew or Load.
 */
using System;
using SM.IO;
using System.Security;
using SM.Security;

namespace SM.Dat { // Version 1 

	public class WebProxyDat : BaseDat	{
		protected static WebProxyDat instance;
		/// <summary>
		/// Uses synchObject before its declaration. This works because static field initializers
		/// run before any static method.
		/// </summary>
		public static void Initialize(LegacyApplication legacyApplication) { lock(synchObject) instance = new WebProxyDat(legacyApplication); }
		protected static object synchObject = new object();

		static string host = string.Empty;
		static ushort port = 80;
		static string user = string.Empty;
		static string pswd = string.Empty;
		static string domain = string.Empty;

		const string FILE_TYPE = "136A91EA593B4479A206ADDCAC12686B";
		const byte VERSION = 1;

		WebProxyDat(LegacyApplication legacyApplication) : base("webproxy.dat", legacyApplication) { }

		protected override byte Version { get { return VERSION; } }
		protected override string FileType { get { return FILE_TYPE; } }

		protected override void Synchronize() { lock(synchObject) SerializeIn(); }

		public static bool IsNew { get { return instance._IsNew; } }

		public static string Host { get { return host; } }
		public static ushort Port { get { return port; } }
		public static string User { get { return user; } }
		public static string Pswd { get { return pswd; } }
		public static string Domain { get { return domain; } }

		public static void Load() { lock(synchObject) instance.SerializeIn(); }

		protected override void SerializeIn()	{
			try {
				BeginReadTransaction();

				if(version != VERSION) throw new Exception("Invalid version.");
				if(fileType != FILE_TYPE) throw new Exception("Invalid file type.");

				host = br.ReadString();
				port = br.ReadUInt16();
				// User and password are stored encrypted and pass through SecureData.Decrypt; host
				// and domain are read as is.
				user = SecureData.Decrypt(br.ReadString());
				pswd = SecureData.Decrypt(br.ReadString());
				domain = br.ReadString();
			}
			finally { ReleaseReadTransaction(); }
		}
	}

}
