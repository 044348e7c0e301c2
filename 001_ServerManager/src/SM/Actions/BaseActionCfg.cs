/*
 * Base for action settings read from a binary stream. The reader constructor takes the id and
 * version from the caller and reads the name first. Each subclass reads the rest of the record.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace SM.Actions
{
	public abstract class BaseActionCfg
	{
		uint id;
		protected string name;
		protected byte version;


		public BaseActionCfg() { SetDefaultValues(); }


		public BaseActionCfg(uint id, byte version, BinaryReader br)
		{
			this.id = id;
			this.version = version;
			name = br.ReadString();
		}


		public uint Id
		{
			get { return id; }
			set { id = value; }
		}


		public string Name
		{
			get { return name; }
			set { name = value; }
		}


		public virtual void SetDefaultValues() { }


		public override string ToString() { return name; }


		public virtual string Type
		{
			get { return null; }
		}
	}
}
