/*
 * Reads a file system provider record: a path and a Unicode flag after the base name.
 * DirectoryName is a shared static value that this reader never touches.
 */
using System;
using System.IO;

namespace SM.Data.FileSystem
{
	public class FileSystemDataProviderCfg : BaseDataProviderCfg
	{
		public static string DirectoryName = "FileSystemProvider";


		string path;
		bool unicode;


		public FileSystemDataProviderCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			path = br.ReadString();
			unicode = br.ReadBoolean();
		}


		public string Path { get { return path; } }
		public bool Unicode { get { return unicode; } }
		public override string Type { get { return DataProviderFactory.FILE_SYSTEM; } }
	}
}
