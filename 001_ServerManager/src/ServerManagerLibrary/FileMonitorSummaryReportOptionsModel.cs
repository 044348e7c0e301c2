/*
 * Holds which file-specific columns a file monitor summary report includes, read from a binary
 * stream. The stream holds the base path options first, then a version byte that must be zero,
 * then six flags. The flags are private and are set only in SerializeIn, so callers see them
 * read-only.
 */
using System;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
	[Serializable]
	public class FileMonitorSummaryReportOptionsModel : BasePathSummaryReportOptionsModel
	{
		private const byte VERSION_0 = 0;

		#region Instance Variables
		private bool size;
		private bool idleTimeSpan;
		private bool lastModified;
		private bool contentsHash;
		private bool threshold;
		private bool gauge;
		#endregion


		#region Constructors
		public FileMonitorSummaryReportOptionsModel(TemplateTypes templateType, BinaryReader br)
			: base(templateType, br)
		{ }
		#endregion


		#region Properties
		public bool Size => size;
		public bool IdleTimeSpan => idleTimeSpan;
		public bool LastModified => lastModified;
		public bool ContentsHash => contentsHash;
		public bool Threshold => threshold;
		public bool Gauge => gauge;
		#endregion


		#region Methods
		public override void SerializeIn(BinaryReader br)
		{
			base.SerializeIn(br);
			byte version = br.ReadByte();

			if (version != VERSION_0)
				throw new VersionException(this, version);

			// The order of these six reads fixes the stream layout, and reordering them would
			// assign saved flags to the wrong options.
			this.size = br.ReadBoolean();
			this.idleTimeSpan = br.ReadBoolean();
			this.lastModified = br.ReadBoolean();
			this.contentsHash = br.ReadBoolean();
			this.threshold = br.ReadBoolean();
			this.gauge = br.ReadBoolean();
		}
		#endregion
	}
}
