/*
 * Describes one table column: a lookup key, a resource name resolved to display text, a data type,
 * a maximum length, and index, enabled and read-only flags. Property setters raise the inherited
 * dirty flag only when the value actually changes, except Name, which always does. Serialization
 * writes format 2 after the base version byte and reads formats 0 to 2, filling in what older
 * formats lacked. A column can also be built from a DataColumnEx and turned back into one.
 */
using ServerManagerLibrary;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary {
	/// <summary>
	/// Item used for table columns.
	/// </summary>
	[Serializable]
	public class ColumnModel:BaseModel {
		/// <summary>
		/// Format 0 had no key, stored an older type enum and lacked length and index; format 1
		/// added those; format 2 added the read-only flag.
		/// </summary>
		private const byte VERSION_0 = 0;
		private const byte VERSION_1 = 1;
		private const byte VERSION_2 = 2;

		/// <summary>
		/// Default length for the key and resource constructors; columns built from a DataColumnEx
		/// get the larger 4000.
		/// </summary>
		private static readonly ushort MAX_LENGTH = 64;
		private static readonly ushort MAX_LENGTH_FROM_DATA_ROW = 4000;

		private string key;
		private string stringResource;
		private DataTableDataTypes dataType;
		private ushort maxLength;
		private bool index;
		private bool enabled;
		private bool readOnly;

		public ColumnModel() {
		}

		/// <summary>
		/// Uses the resource name as key too and defaults to read-only.
		/// </summary>
		public ColumnModel(string stringResource, DataTableDataTypes dataType, bool enabled) :
			this(stringResource, stringResource, dataType, enabled, true) {
		}

		public ColumnModel(string stringResource, DataTableDataTypes dataType, bool enabled, bool readOnly) :
			this(stringResource, stringResource, dataType, enabled, readOnly) {
		}

		/// <summary>
		/// Key equals the resource name; readOnly is left false and the length comes from the
		/// caller rather than MAX_LENGTH.
		/// </summary>
		public ColumnModel(string stringResource, DataTableDataTypes dataType, ushort maxLength, bool index, bool enabled) {
			this.key = stringResource ?? string.Empty;
			this.stringResource = stringResource ?? string.Empty;
			this.dataType = dataType;
			this.maxLength = maxLength;
			this.index = index;
			this.enabled = enabled;
		}

		public ColumnModel(string key, string stringResource, DataTableDataTypes dataType, bool enabled) :
			this(key, stringResource, dataType, enabled, true) {
		}

		public ColumnModel(string key, string stringResource, DataTableDataTypes dataType, bool enabled, bool readOnly) {
			this.key = key ?? string.Empty;
			this.stringResource = stringResource ?? string.Empty;
			this.dataType = dataType;
			this.enabled = enabled;
			this.maxLength = MAX_LENGTH;
			this.readOnly = readOnly;
		}

		/// <summary>
		/// Takes key, name and type from the data column; length is 4000 and index and read-only
		/// stay false.
		/// </summary>
		public ColumnModel(DataColumnEx dataColumnEx) {
			this.key = dataColumnEx.Key ?? string.Empty;
			this.stringResource = dataColumnEx.ColumnName ?? string.Empty;
			this.dataType = dataColumnEx.DataType;
			this.maxLength = MAX_LENGTH_FROM_DATA_ROW;
			this.enabled = true;
		}

		public ColumnModel(BinaryReader br):base(br) {
		}

		public ColumnModel(ColumnModel model) {
			Copy(model);
		}

		public override void Copy(BaseModel baseModel) {
			base.Copy(baseModel);
			if(baseModel is ColumnModel model) {
				key = model.key;
				stringResource = model.stringResource;
				dataType = model.dataType;
				maxLength = model.maxLength;
				index = model.index;
				enabled = model.enabled;
				readOnly = model.readOnly;
			}
		}

		public string Key {
			get => key;
			set {
				if(key != value) {
					key = value;
					isDirty = true;
				}
			}
		}

		public string StringResource {
			get => stringResource;
			set {
				if(stringResource != value) {
					stringResource = value;
					isDirty = true;
				}
			}
		}

		public string Name {
			get {
				if(string.IsNullOrEmpty(stringResource)) {
					return null;
				}
				// If no resource matches, the raw stringResource is returned, so an untranslated
				// name still displays.
				string v = Resources.ResourceManager.GetString(stringResource);
				return string.IsNullOrEmpty(v) ? stringResource : v;
			}
			// Unlike the other setters, this marks the model dirty even when the value is
			// unchanged.
			set {
				stringResource = value;
				isDirty = true;
			}
		}

		public DataTableDataTypes DataType {
			get => dataType;
			set {
				if(dataType != value) {
					dataType = value;
					isDirty = true;
				}
			}
		}

		public ushort MaxLength {
			get => maxLength;
			set {
				if(maxLength != value) {
					maxLength = value;
					isDirty = true;
				}
			}
		}

		public bool Enabled {
			get => enabled;
			set {
				if(enabled != value) {
					enabled = value;
					isDirty = true;
				}
			}
		}

		public bool Index {
			get => index;
			set {
				if(index != value) {
					index = value;
					isDirty = true;
				}
			}
		}

		public bool ReadOnly {
			get => readOnly;
			set {
				if(readOnly != value) {
					readOnly = value;
					isDirty = true;
				}
			}
		}

		public override void SerializeIn(BinaryReader br) {
			base.SerializeIn(br);
			int version = br.ReadByte();
			if(version < VERSION_0 || version > VERSION_2) {
				throw new VersionException(this, version);
			}

			if(version > 0) {
				key = br.ReadString();
			}
			stringResource = br.ReadString();
			// Format 0 stored no key, so the resource name doubles as the key.
			if(version == 0) {
				key = stringResource;
			}
			if(version > 0) {
				dataType = (DataTableDataTypes)br.ReadByte();
			} else {
				// Format 0 used the older DataTypes enum; each listed value maps to its
				// DataTableDataTypes counterpart through the property, which also sets the dirty
				// flag when the type changes. An unlisted value leaves the type unchanged.
				DataTypes oldType = (DataTypes)br.ReadByte();
				switch(oldType) {
					case DataTypes.Boolean:
						DataType = DataTableDataTypes.Boolean;
						break;
					case DataTypes.DateTime:
						DataType = DataTableDataTypes.DateTime;
						break;
					case DataTypes.Integer:
						DataType = DataTableDataTypes.Int32;
						break;
					case DataTypes.String:
						DataType = DataTableDataTypes.String;
						break;
					case DataTypes.UInt16:
						DataType = DataTableDataTypes.UInt16;
						break;
					case DataTypes.UInt32:
						DataType = DataTableDataTypes.UInt32;
						break;
					case DataTypes.UInt64:
						DataType = DataTableDataTypes.UInt64;
						break;
					case DataTypes.Double:
						DataType = DataTableDataTypes.Double;
						break;
					case DataTypes.TimeSpan:
						DataType = DataTableDataTypes.TimeSpan;
						break;
					case DataTypes.FileSystemSize:
						DataType = DataTableDataTypes.FileSystemSize;
						break;
				}
			}
			enabled = br.ReadBoolean();
			// Length and index exist from format 1 and read-only from format 2; older data leaves
			// them at their current values, zero or false for a reader-built column.
			if(version > 0) {
				maxLength = br.ReadUInt16();
				index = br.ReadBoolean();
			}
			if(version > 1) {
				readOnly = br.ReadBoolean();
			}
		}

		/// <summary>
		/// Always writes format 2, in the order SerializeIn reads it: key, resource, type byte,
		/// enabled, length, index, read-only.
		/// </summary>
		public override void SerializeOut(BinaryWriter bw) {
			base.SerializeOut(bw);
			bw.Write(VERSION_2);
			bw.WriteString(key);
			bw.WriteString(stringResource);
			bw.Write((byte)dataType);
			bw.Write(enabled);
			bw.Write(maxLength);
			bw.Write(index);
			bw.Write(readOnly);
		}

		/// <summary>
		/// Compares all seven column fields by value, not the inherited localId.
		/// </summary>
		public override bool Equals(object obj) {
			if(this == obj) {
				return true;
			}
			if(obj is ColumnModel model) {
				return key == model.Key &&
					stringResource == model.stringResource &&
					dataType == model.dataType &&
					maxLength == model.maxLength &&
					index == model.index &&
					enabled == model.enabled &&
					readOnly == model.readOnly;
			}
			return false;
		}

		/// <summary>
		/// Multiply-add hash over the same seven fields Equals compares, so equal columns give
		/// equal hashes.
		/// </summary>
		public override int GetHashCode() =>
			((((((unchecked(-1539224033 * -1521134295) + EqualityComparer<string>.Default.GetHashCode(key)) *
			-1521134295 + EqualityComparer<string>.Default.GetHashCode(stringResource)) *
			-1521134295 + dataType.GetHashCode()) *
			-1521134295 + maxLength.GetHashCode()) *
			-1521134295 + index.GetHashCode()) *
			-1521134295 + enabled.GetHashCode()) *
			-1521134295 + readOnly.GetHashCode();

		public override string ToString() => $"{key}/{Name}/{dataType}";

		/// <summary>
		/// Passes the resolved display name, not the resource key, and drops length, index and
		/// read-only.
		/// </summary>
		public DataColumnEx ToDataColumn() {
			return new DataColumnEx(key, Name, dataType, enabled);
		}
	}
}
