using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace ServerManagerLibrary
{
	/// <summary>
	/// Template model for scanning folders for file changes. All item handling and folder data come
	/// from the base class; this class adds only a version byte after the base data and fixes the
	/// template, subtype and result types.
	/// </summary>
	[Serializable]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public class FileIntegrityMonitorModel : DirectorySystemBaseModel<FileIntegrityMonitorItemModel>, IKeyMonitorModel
	{
		/// <summary>
		/// Version byte written after the base data. Reading fails on any other value, so changing
		/// the layout needs a new constant and a branch in SerializeIn.
		/// </summary>
		private const byte VERSION_0 = 0;

		/// <inheritdoc />
		public override TemplateTypes Type => TemplateTypes.FileIntegrityMonitor;

		/// <inheritdoc />
		public override TemplateSubTypes SubType => TemplateSubTypes.FileIntegrityMonitor;

		/// <inheritdoc />
		public override ResultTypes ResultType => ResultTypes.FileIntegrityMonitor;

		/// <inheritdoc />
		public override string DisplayParentType => DisplayType;

		/// <inheritdoc />
		public override string DisplayType => Resources.TEMPLATE_FILE_INTEGRITY_MONITOR;
		/// <inheritdoc />
		public override string Description => Resources.TEMPLATE_FILE_INTEGRITY_MONITOR_DESC_EX;

		/// <inheritdoc />
		public override bool SupportsScan => true;

		/// <inheritdoc />
		public override bool SupportsRealTime => false;

		/// <inheritdoc />
		public override bool SupportsReportExecution => true;

		/// <inheritdoc />
		public override bool SupportsErrorRate => false;

		/// <inheritdoc />
		public override bool SupportsWarningTrigger => true;

		/// <inheritdoc />
		public override bool SupportsCriticalTrigger => false;

		/// <inheritdoc />
		public override bool SupportsTest => true;

		/// <inheritdoc />
		public override bool AutoSelectLocalHost => false;

		/// <inheritdoc />
		public override bool UsesManagementScope => true;

		/// <summary>
		/// Initializes a new instance of the <see cref="FileIntegrityMonitorModel" /> class.
		/// </summary>
		/// <created>05/11/2014</created>
		public FileIntegrityMonitorModel()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FileIntegrityMonitorModel" /> class.
		/// </summary>
		/// <created>2014-12-02</created>
		public FileIntegrityMonitorModel(TemplateModel parent)
			: base(parent)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FileIntegrityMonitorModel" /> class.
		/// </summary>
		/// <created>05/11/2014</created>
		public FileIntegrityMonitorModel(TemplateModel parent, BinaryReader br)
			: base(parent, br)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FileIntegrityMonitorModel" /> class.
		/// </summary>
		/// <created>05/11/2014</created>
		public FileIntegrityMonitorModel(TemplateModel parent, FileIntegrityMonitorModel model)
			: base(parent, model)
		{
		}

		/// <inheritdoc />
		protected override FileIntegrityMonitorItemModel CreateItemModel(string name)
		{
			// Each factory builds the item type this template holds, so the base class never
			// creates items of another type.
			return new FileIntegrityMonitorItemModel(name);
		}

		/// <inheritdoc />
		protected override FileIntegrityMonitorItemModel CreateItemModel(BinaryReader br)
		{
			return new FileIntegrityMonitorItemModel(br);
		}

		/// <inheritdoc />
		protected override FileIntegrityMonitorItemModel CreateItemModel(FileIntegrityMonitorItemModel model)
		{
			return new FileIntegrityMonitorItemModel(model);
		}

		/// <inheritdoc />
		public override void SerializeIn(BinaryReader br)
		{
			// Base data must be read first because SerializeOut writes it before this class's
			// version byte.
			base.SerializeIn(br);

			// Any byte other than VERSION_0 throws, so a stream from a newer layout is refused
			// rather than misread.
			int version = br.ReadByte();
			if (version != VERSION_0)
				throw new VersionException(this, version);
		}

		/// <inheritdoc />
		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write(VERSION_0);
		}

		/// <inheritdoc />
		public override bool Equals(object obj)
		{
			if (object.ReferenceEquals(this, obj))
				return true;

			// A different model type with the same base data still compares unequal.
			if (!(obj is FileIntegrityMonitorModel))
				return false;

			return base.Equals(obj);
		}

		/// <inheritdoc />
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
