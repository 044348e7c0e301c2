/*
 * Base for data provider settings read from a binary stream. The id and version come from the
 * caller, the name is read first, and subclasses read the rest.
 */
using System;
using System.IO;
using System.Data.Common;
using SM.Data.SqlServer;
using System.Management;
using SM.IO;


namespace SM.Data
{
	public abstract class BaseDataProviderCfg
	{
		readonly uint id;


		protected string name;
		protected byte version;


		public BaseDataProviderCfg(uint id, byte version, BinaryReader br)
		{
			this.id = id;
			this.version = version;
			name = br.ReadString();
		}


		public uint Id
		{
			get { return id; }
		}


		public string Name
		{
			get { return name; }
		}


		public virtual string Type
		{
			get { return null; }
		}
	}
}
