using System;
using System.Collections.Generic;
using System.IO;
using SM.IO;

namespace SM.Dat
{
	/// <summary>
	/// Reads one configuration file of an older product. A file starts with its file type (32
	/// characters) and its version byte; the subclass reads the fields that follow in SerializeIn.
	/// </summary>
	public abstract class BaseDat
	{
		static Dictionary<LegacyApplication, string> directories = new Dictionary<LegacyApplication, string>();

		protected BinaryReader br;
		protected byte version;
		protected string fileType;

		readonly string path;
		bool isNew;

		/// <summary>
		/// Loads the file at once. A missing file leaves the store empty and marks it new.
		/// </summary>
		protected BaseDat(string fileName, LegacyApplication legacyApplication)
		{
			path = System.IO.Path.Combine(GetDirectory(legacyApplication), fileName);
			isNew = !File.Exists(path);
			if (!isNew)
				Synchronize();
		}

		/// <summary>
		/// The folder that holds the configuration files of an older product. It defaults to the
		/// product's folder under the common application data and can be set to another folder.
		/// </summary>
		static string GetDirectory(LegacyApplication legacyApplication)
		{
			lock (directories)
			{
				string directory;
				if (directories.TryGetValue(legacyApplication, out directory))
					return directory;
			}
			return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
				ProductName(legacyApplication));
		}

		public static void SetDirectory(LegacyApplication legacyApplication, string directory)
		{
			lock (directories)
				directories[legacyApplication] = directory;
		}

		static string ProductName(LegacyApplication legacyApplication)
		{
			switch (legacyApplication)
			{
				case LegacyApplication.ISM: return "Internet Server Monitor";
				case LegacyApplication.DM: return "Disk Monitor";
				case LegacyApplication.LM: return "Log Manager";
				default: throw new NotImplementedException();
			}
		}

		protected bool _IsNew
		{
			get { return isNew; }
		}

		protected abstract byte Version { get; }
		protected abstract string FileType { get; }
		protected abstract void Synchronize();
		protected abstract void SerializeIn();

		protected void BeginReadTransaction()
		{
			br = new BinaryReader(CBFile.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
			fileType = new string(br.ReadChars(32));
			version = br.ReadByte();
		}

		protected void ReleaseReadTransaction()
		{
			if (br != null)
				br.Close();
			br = null;
		}
	}
}
