/*
 * Pairs a FilterModel with an enabled flag and handles copying, dirty tracking, equality and
 * binary persistence for the pair. The model counts as dirty if either its own flag or its
 * FilterModel is dirty. The stream holds the base data, a version byte, the flag and then the
 * FilterModel, and SerializeIn reads them back in that order.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
	[System.Serializable]
	public class FilterEnabledModel : BaseModel
	{
		private const byte VERSION_0 = 0;

		public FilterModel FilterModel { get; set; }
		private Boolean enabled = false;

		public FilterEnabledModel()
		{
		}

		public FilterEnabledModel(FilterTypes type)
		{
			FilterModel = new FilterModel(type);
			// Only a GenericFilterModel is switched to the Complex subtype; other filter types
			// keep the subtype FilterModel gave them.
			GenericFilterModel model = FilterModel.TypeModel as GenericFilterModel;
			if(model != null)
				model.Type = FilterSubTypes.Complex;
		}

		public FilterEnabledModel(BinaryReader br)
			: base(br)
		{
		}

		public FilterEnabledModel(FilterEnabledModel model)
		{
			Copy(model);
		}

		public override void Copy(BaseModel baseModel)
		{
			base.Copy(baseModel);
			FilterEnabledModel model = baseModel as FilterEnabledModel;
			if (model != null)
			{
				enabled = model.enabled;
				// A new FilterModel is built from the source's, so this object does not hold the
				// source's FilterModel instance.
				FilterModel = new FilterModel(model.FilterModel);
			}
		}

		public Boolean Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				if (enabled != value)
				{
					enabled = value;
					isDirty = true;
				}
			}
		}

		public override Boolean IsDirty
		{
			get
			{
				if (isDirty)
					return true;
				if (FilterModel.IsDirty)
					return true;
				return false;
			}
			set
			{
				base.IsDirty = value;
				if (value == false)
				{
					FilterModel.IsDirty = false;
				}
			}
		}

		public override void SerializeIn(BinaryReader br)
		{
			base.SerializeIn(br);
			int version = br.ReadByte();
			// Any version byte other than 0 throws VersionException before the flag or FilterModel
			// are read.
			if (version != VERSION_0) { throw new VersionException(this, version); }
			enabled = br.ReadBoolean();
			FilterModel = new FilterModel(br);
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);
			bw.Write(VERSION_0);
			bw.Write(enabled);
			FilterModel.SerializeOut(bw);
		}

		public override Boolean Equals(Object obj)
		{
			if (this == obj)
				return true;
			FilterEnabledModel model = obj as FilterEnabledModel;
			if (model == null)
				return false;

			if (enabled != model.enabled)
				return false;
			if (FilterModel.Equals(model.FilterModel) == false)
				return false;

			return true;
		}

		public override Int32 GetHashCode()
		{
			// Hashing only the flag agrees with Equals, because models that compare equal always
			// have the same flag.
			return enabled.GetHashCode();
		}
	}
}
