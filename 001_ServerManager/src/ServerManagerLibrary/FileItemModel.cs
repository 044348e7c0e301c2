using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace ServerManagerLibrary
{
	/// <summary>
	/// The data model for the file system file list.
	/// </summary>
	[Serializable]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public class FileItemModel : NameItemModel
	{
		/// <summary>
		/// Version byte written after the name data. SerializeIn accepts only this value.
		/// </summary>
		private const byte VERSION_0 = 0;

		/// <summary>
		/// Gets the list of desired filter file paths.
		/// </summary>
		/// <value>The list of desired filter file paths.</value>
		/// <created>2014-12-10</created>
		public StringListModel IncludeFiles { get; private set; }

		/// <summary>
		/// Gets the list of desired filter ignore file paths.
		/// </summary>
		/// <value>The list of desired filter ignore file paths.</value>
		/// <created>2014-12-10</created>
		public StringListModel ExcludeFiles { get; private set; }

		public FileItemModel(string name) : base(name)
		{
			SetDefaultValues();
		}

		/// <summary>
		/// Fields are filled through SerializeIn, presumably called by the base constructor.
		/// Nothing here sets defaults.
		/// </summary>
		public FileItemModel(BinaryReader br) : base(br)
		{
		}

		/// <summary>
		/// Only the name goes to the base constructor. Copy then replaces both lists with new lists
		/// and copies the flag, so the copy shares no list with the source.
		/// </summary>
		public FileItemModel(FileItemModel model) : base(model.Name)
		{
			Copy(model);
		}

		/// <inheritdoc />
		public override void Copy(BaseModel baseModel)
		{
			base.Copy(baseModel);

			var model = baseModel as FileItemModel;
			if (model != null)
			{
				IncludeFiles = new StringListModel(model.IncludeFiles);
				ExcludeFiles = new StringListModel(model.ExcludeFiles);
				// The field is set directly so copying does not mark the model dirty.
				usePreviousDay = model.usePreviousDay;
			}
		}

		/// <summary>
		/// Sets the default values for the model.
		/// </summary>
		/// <created>2014-12-10</created>
		private void SetDefaultValues()
		{
			IncludeFiles = new StringListModel();
			ExcludeFiles = new StringListModel();
			UsePreviousDay = false;
		}

		private bool usePreviousDay;

		/// <inheritdoc />
		public bool UsePreviousDay
		{
			get { return usePreviousDay; }
			set
			{
				if (usePreviousDay != value)
				{
					usePreviousDay = value;
					// Only a real change marks the model dirty. Setting the same value leaves the
					// state alone.
					isDirty = true;
				}
			}
		}

		public override bool IsDirty
		{
			get
			{
				if (base.IsDirty)
					return true;

				// Edits inside either list count as unsaved changes of this model.
				if (IncludeFiles.IsDirty)
					return true;

				if (ExcludeFiles.IsDirty)
					return true;

				return false;
			}
			set
			{
				// Setting true does nothing here. Only clearing is passed to the base and both
				// lists.
				if (!value)
				{
					base.IsDirty = false;
					IncludeFiles.IsDirty = false;
					ExcludeFiles.IsDirty = false;
				}
			}
		}

		/// <inheritdoc />
		public override void SerializeIn(BinaryReader br)
		{
			base.SerializeIn(br);

			int version = br.ReadByte();
			// Both bounds test the single known version, so any other byte throws.
			if (version < VERSION_0 || version > VERSION_0)
				throw new VersionException(this, version);

			// Read order must match SerializeOut: include list, exclude list, then the flag.
			IncludeFiles = new StringListModel(br);
			ExcludeFiles = new StringListModel(br);

			// The field is set directly so loading does not mark the model dirty.
			usePreviousDay = br.ReadBoolean();
		}

		/// <inheritdoc />
		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write(VERSION_0);

			IncludeFiles.SerializeOut(bw);
			ExcludeFiles.SerializeOut(bw);

			bw.Write(usePreviousDay);
		}

		public override bool Equals(object obj)
		{
			if (object.ReferenceEquals(this, obj))
				return true;

			var model = obj as FileItemModel;
			if (model != null)
			{
				// The base part is compared first, so items with different names are not equal.
				if (!base.Equals(model))
					return false;

				if (usePreviousDay != model.usePreviousDay)
					return false;

				if (!IncludeFiles.Equals(model.IncludeFiles))
					return false;
				if (!ExcludeFiles.Equals(model.ExcludeFiles))
					return false;

				return true;
			}

			return false;
		}

		/// <inheritdoc />
		public override int GetHashCode()
		{
			return Name == null ? 0 : Name.GetHashCode();
		}
	}
}
