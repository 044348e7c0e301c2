/*
 * Wraps a single name as a serializable model whose equality and string form both come from that
 * name; it is the item type the default CreateItemModel builders in FileSystemBaseModel produce.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
	/// <summary>Summary description for NameItemModel.</summary>
	[Serializable]
	public class NameItemModel : BaseModel,
		INameItemModel
	{
		#region Construction

		public NameItemModel()
		{
		}

		public NameItemModel(string name)
		{
			Name = name;
		}

		public NameItemModel(NameItemModel model)
		{
			Name = model.Name;
		}

		public NameItemModel(BinaryReader br) : base(br)
		{
		}

		#endregion Construction

		#region Variables

		public string Name { get; private set; }

		#endregion Variables

		#region Methods

		#region Methods (Serialization)

		private const byte VERSION_0 = 0;

		/// <summary>
		/// Reads the base data, a version byte that must be 0, then the name, in the same order
		/// SerializeOut writes them.
		/// </summary>
		public override void SerializeIn(BinaryReader br)
		{
			base.SerializeIn(br);

			int version = br.ReadByte();
			if (version < VERSION_0 || version > VERSION_0)
			{
				throw new VersionException(this, version);
			}

			Name = br.ReadString();
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write(VERSION_0);

			bw.WriteString(Name);
		}

		#endregion Methods (Serialization)

		#region Methods (Equality)

		/// <summary>
		/// Two items are equal when their names match exactly, case included.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (Object.ReferenceEquals(this, obj)) return true;

			NameItemModel nim = obj as NameItemModel;
			if (nim == null) return false;

			// Do comparison
			if (Name != nim.Name) return false;

			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion Methods (Equality)

		/// <summary>
		/// The Names property of FileSystemBaseModel joins items through this.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}

		#endregion Methods

		public string TriggerImageStyle
		{
			get { return "LevelNoticeStyle"; }
		}
	}
}
