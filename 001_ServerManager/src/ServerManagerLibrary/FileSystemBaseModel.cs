/*
 * Keeps a list of file or path items of type T, plus a flag for ignoring file-system not-found
 * errors, and offers add, lookup, remove and display-name helpers over that list. Items are built
 * through the virtual CreateItemModel overloads, which subclasses replace when T is a richer item
 * type. Lookups also match an item's LogicalFileName when the item is a
 * TextLogMonitorBaseItemModel. Dirty tracking combines this model's own flag with each item's
 * flag, and serialization writes a version byte, the item count, each item, then the flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
	/// <summary>Summary description for FileSystemBaseModel.</summary>
	[Serializable]
	public class FileSystemBaseModel<T> : BaseModel,
		IFileSystemBaseModel<T>
		where T : NameItemModel
	{
		#region Construction

		public FileSystemBaseModel()
		{
			ignoreFileSystemNotFoundErrors = false;
		}

		public FileSystemBaseModel(BinaryReader br) : base(br)
		{
		}

		public FileSystemBaseModel(FileSystemBaseModel<T> model)
		{
			Copy(model);
		}

		/// <summary>
		/// Appends a copy of each source item made through CreateItemModel, so both models hold
		/// separate item instances; items already in this list are kept.
		/// </summary>
		public override void Copy(BaseModel baseModel)
		{
			base.Copy(baseModel);

			FileSystemBaseModel<T> om = baseModel as FileSystemBaseModel<T>;
			if (om != null)
			{
				foreach (T item in om.itemModels)
				{
					itemModels.Add(CreateItemModel(item));
				}

				ignoreFileSystemNotFoundErrors = om.ignoreFileSystemNotFoundErrors;
			}
		}

		/// <summary>
		/// Builds a short label from the last path segment of each item, preferring LogicalFileName
		/// when set, e.g. items C:\logs\a.log and /var/log/b.log give (a.log, b.log); an empty list
		/// gives an empty string.
		/// </summary>
		public override string GenerateNameFromValues()
		{
			StringBuilder sb = new StringBuilder();

			for (int i = 0; i < itemModels.Count; i++)
			{
				if (i == 0)
				{
					sb.Append("(");
				}
				else
				{
					sb.Append(", ");
				}

				T item = itemModels[i];
				string fileName = null;
				TextLogMonitorBaseItemModel tlmi = item as TextLogMonitorBaseItemModel;
				if (tlmi != null)
				{
					fileName = tlmi.LogicalFileName;
				}
				if (string.IsNullOrEmpty(fileName))
				{
					fileName = item.Name;
				}
				// A backslash wins over a forward slash, so a\b/c yields b/c, and a name ending in
				// its separator is kept whole.
				int index = fileName.LastIndexOf("\\");
				if (index == -1)
				{
					index = fileName.LastIndexOf("/");
				}
				if(index > -1 && index+1 < fileName.Length)
				{
					// skip past the slash
					index++;
					fileName = fileName.Substring(index, fileName.Length - index);
				}
				sb.Append(fileName);

				if (i + 1 == itemModels.Count)
				{
					sb.Append(")");
				}
			}

			return sb.ToString();
		}

		#endregion Construction

		#region Variables

		private bool ignoreFileSystemNotFoundErrors;
		public bool IgnoreFileSystemNotFoundErrors
		{
			get { return ignoreFileSystemNotFoundErrors; }
			set
			{
				if (ignoreFileSystemNotFoundErrors != value)
				{
					ignoreFileSystemNotFoundErrors = value;
					isDirty = true;
				}
			}
		}

		public virtual string CollectionKey
		{
			get { return Resources.KEY; }
		}

		#endregion Variables

		#region Item Methods

		/// <summary>
		/// The default builders cast a NameItemModel to T, which only succeeds when T is
		/// NameItemModel itself, so a model with a derived T must override all three.
		/// </summary>
		protected virtual T CreateItemModel(string name)
		{
			return (T)new NameItemModel(name);
		}
		protected virtual T CreateItemModel(BinaryReader br)
		{
			return (T)new NameItemModel(br);
		}
		protected virtual T CreateItemModel(T model)
		{
			return (T)new NameItemModel((NameItemModel)(object)model);
		}

		public void AddItemModel(string name, bool isSftp)
		{
			AddItemModelEx(name, isSftp);
		}

		/// <summary>
		/// Unix names get their backslashes turned into forward slashes, and other names go through
		/// GetGenericFromPath. A name already present returns default(T) and leaves the list and
		/// dirty flag untouched.
		/// </summary>
		public T AddItemModelEx(string name, bool isUnix)
		{
			if (isUnix)
			{
				name = name.Replace('\\', '/');
			}
			else
			{
				name = XPlatformShared.Share.GetGenericFromPath(name);
			}

			if (!ContainsItemModel(name))
			{
				var item = CreateItemModel(name);
				itemModels.Add(item);
				isDirty = true;
				return item;
			}
			return default(T);
		}

		/// <summary>
		/// Matches the generic form of name against item names, then the raw name against each
		/// LogicalFileName.
		/// </summary>
		public bool ContainsItemModel(string name)
		{
			string genericName = XPlatformShared.Share.GetGenericFromPath(name);

			foreach (var item in itemModels)
			{
				if (item.Name == genericName) return true;
			}

			foreach (var item in itemModels)
			{
				TextLogMonitorBaseItemModel tlmi = item as TextLogMonitorBaseItemModel;
				if (tlmi != null && tlmi.LogicalFileName == name)
				{
					return true;
				}
			}

			return false;
		}

		public bool ContainsItemModel(T itemModel)
		{
			return itemModels.Find(i => i == itemModel) != null;
		}

		/// <summary>
		/// Tries an exact name match over all items first, and only then the generic form or a
		/// LogicalFileName match, so an exact name wins even when an earlier item matches the other
		/// way.
		/// </summary>
		public T GetItemModel(string name)
		{
			foreach (var item in itemModels)
			{
				if (item.Name == name) return item;
			}

			string genericName = XPlatformShared.Share.GetGenericFromPath(name);

			foreach (var item in itemModels)
			{
				if (item.Name == genericName) return item;

				TextLogMonitorBaseItemModel tlmi = item as TextLogMonitorBaseItemModel;
				if (tlmi != null && tlmi.LogicalFileName == name)
				{
					return item;
				}
			}

			return default(T);
		}

		/// <summary>
		/// Matches the raw name against Name or LogicalFileName without the generic conversion;
		/// each branch returns right after Remove, so enumeration never resumes over the changed
		/// list.
		/// </summary>
		public bool RemoveItemModel(string name)
		{
			foreach (var item in itemModels)
			{
				if (item.Name == name)
				{
					itemModels.Remove(item);
					isDirty = true;
					return true;
				}
				TextLogMonitorBaseItemModel tlmi = item as TextLogMonitorBaseItemModel;
				if (tlmi != null && tlmi.LogicalFileName == name)
				{
					itemModels.Remove(item);
					isDirty = true;
					return true;
				}
			}
			return false;
		}

		public void ClearItemModels()
		{
			if (itemModels.Count > 0)
			{
				itemModels.Clear();
				isDirty = true;
			}
		}

		public virtual System.Collections.Generic.IEnumerable<ColumnModel> SummaryReportOptions()
		{
			yield return new ColumnModel(@"KEY", @"MASK", DataTableDataTypes.STRING, false);
			yield return new ColumnModel("PATH", DataTableDataTypes.STRING, true);
		}

		public virtual IEnumerable<string> GetVariableTags()
		{
			yield return "{KEY}";
			yield return "{MASK}";
			yield return "{LOG}";
			yield return "{FILENAME}";
		}

		#endregion Item Methods

		#region Properties

		/// <summary>
		/// Kept in insertion order, which serialization and Equals use; ItemModels and Names hand
		/// out views sorted by name instead.
		/// </summary>
		private readonly List<T> itemModels = new List<T>();
		public T[] ItemModels
		{
			get { return itemModels.OrderBy(i => i.Name).ToArray(); }
		}

		public string Names
		{
			get { return string.Join(", ", itemModels.OrderBy(i => i.Name)); }
		}

		/// <summary>
		/// Dirty when this model or any item is dirty; clearing also clears every item, while
		/// setting true marks only this model.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				if (isDirty) return true;

				foreach (var item in itemModels)
				{
					if (item.IsDirty) return true;
				}

				return false;
			}

			set
			{
				if (!value) // if we are clearing the dirty flag, also clear for the item models
				{
					foreach (var item in itemModels)
					{
						item.IsDirty = value;
					}
				}

				base.IsDirty = value;
			}
		}

		#endregion Properties

		#region Methods

		#region Methods (Serialization)

		private const byte VERSION_0 = 0;

		/// <summary>
		/// This method reads the state of the model from a buffer
		/// </summary>
		/// <param name="br">BinaryReader instance with data.</param>
		public override void SerializeIn(BinaryReader br)
		{
			base.SerializeIn(br);

			int version = br.ReadByte();
			if (version != VERSION_0) throw new VersionException(this, version);

			// Items are appended to the existing list after the count, each built by
			// CreateItemModel so subclasses read their own item format.
			ushort size = br.ReadUInt16();
			for (ushort i = 0; i < size; i++)
			{
				itemModels.Add((T)CreateItemModel(br));
			}

			ignoreFileSystemNotFoundErrors = br.ReadBoolean();
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write(VERSION_0);

			bw.Write((ushort)itemModels.Count);

			foreach (T itemModel in itemModels)
			{
				itemModel.SerializeOut(bw);
			}

			bw.Write(ignoreFileSystemNotFoundErrors);
		}

		#endregion Methods (Serialization)

		#region IDataErrorInfo Members (Validation)

		/// <summary>
		/// Reports the validation message only for the ItemModels column when the list is empty;
		/// every other column, and a non-empty list, give null.
		/// </summary>
		public override string this[string columnName]
		{
			get
			{
				// check that the file list is a mimimum of one
				if (columnName == "ItemModels" && itemModels.Count == 0)
				{
					return Resources.VALIDATION_ERROR_LOG;
				}

				return null;
			}
		}

		public string Error
		{
			get { return null; }
		}

		#endregion

		#region Methods (Equality)

		/// <summary>
		/// Items are compared pairwise in stored order, so the same items added in a different
		/// order are not equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (Object.ReferenceEquals(this, obj)) return true;

			FileSystemBaseModel<T> osm = obj as FileSystemBaseModel<T>;
			if (osm == null) return false;

			if (ignoreFileSystemNotFoundErrors != osm.ignoreFileSystemNotFoundErrors) return false;

			if (itemModels.Count != osm.itemModels.Count) return false;

			for (int i = 0; i < itemModels.Count; i++)
			{
				if (!itemModels[i].Equals(osm.itemModels[i])) return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion Methods (Equality)

		#endregion Methods
	}
}
