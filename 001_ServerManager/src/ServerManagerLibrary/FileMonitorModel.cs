/*
 * File monitor template built on the directory-system base, with FileMonitorItemModel entries.
 * Beyond its type and feature flags, it adds file-specific report columns and variable tags: size,
 * idle time, modified time, contents hash, threshold and gauge. GetCells fills those columns row
 * by row from a FileMonitorItemResultModel. On disk it stores the base data followed by a single
 * version byte, and reading rejects any other version.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Data;


namespace ServerManagerLibrary
{
	[Serializable]
	public class FileMonitorModel : DirectorySystemBaseModel<FileMonitorItemModel>, IKeyMonitorModel, IFileMonitorModel
	{
		/// <summary>
		/// Written after the base data; reading any other value throws VersionException.
		/// </summary>
		private const byte VERSION_0 = 0;


		#region Base Class Overrides

		public override TemplateTypes Type => TemplateTypes.FileMonitor;
		public override TemplateSubTypes SubType => TemplateSubTypes.FileMonitor;
		public override ResultTypes ResultType => ResultTypes.FileMonitor;
		public override string DisplayParentType => this.DisplayType;
		public override string DisplayType => Resources.TEMPLATE_FILE_MONITOR;
		public override string Description => Resources.TEMPLATE_FILE_MONITOR_DESC_EX;

		public override bool SupportsScan => true;
		public override bool SupportsRealTime => false;
		public override bool SupportsReportExecution => true;
		public override bool SupportsErrorRate => true;
		public override bool SupportsWarningTrigger => true;
		public override bool SupportsCriticalTrigger => true;
		public override bool SupportsTest => true;
		public override bool AutoSelectLocalHost => false;

		/// <summary>
		/// Base columns come first and the six file columns follow. GetCells emits its cells in
		/// this same order, so a new column must go at the same position in both.
		/// </summary>
		public override IEnumerable<ColumnModel> SummaryReportOptions()
		{
			foreach (var column in base.SummaryReportOptions())
				yield return column;

			yield return new ColumnModel("SIZE", DataTableDataTypes.Int64);
			yield return new ColumnModel("IDLE_TIME_SPAN", DataTableDataTypes.TimeSpan);
			yield return new ColumnModel("MODIFIED", DataTableDataTypes.DateTime);
			yield return new ColumnModel("HASH");
			yield return new ColumnModel("THRESHOLD");
			yield return new ColumnModel("GAUGE", DataTableDataTypes.Percentage);
		}
		public override IEnumerable<string> GetVariableTags()
		{
			foreach (var variable in base.GetVariableTags())
				yield return variable;

			yield return "{SIZE}";
			yield return "{IDLE_TIMESPAN}";
			yield return "{MODIFIED}";
			yield return "{HASH}";
			yield return "{THRESHOLD}";
		}
		/// <summary>
		/// After the base cells, yields exactly one value for each file column that exists in dt.
		/// It gives null when the data is invalid or the result has the wrong type, which keeps the
		/// cell count aligned. Example: a table with only SIZE and HASH gets two extra cells, the
		/// size and then the hash string.
		/// </summary>
		public override IEnumerable<object> GetCells(DataTableEx dt, ResultModel rm)
		{
			foreach (var cell in base.GetCells(dt, rm))
				yield return cell;

			// The cast is null for other result types, but rm itself is dereferenced below, so it
			// must not be null once any file column is present.
			var trm = rm as FileMonitorItemResultModel;
			if (dt.GetColumnFromKey("SIZE") != null)
			{
				if (rm.IsDataValid && trm != null)
					yield return trm.Size;
				else
					yield return null;
			}

			if (dt.GetColumnFromKey("IDLE_TIME_SPAN") != null)
			{
				if (rm.IsDataValid && trm != null)
					yield return trm.IdleTimeSpan;
				else
					yield return null;
			}

			if (dt.GetColumnFromKey("MODIFIED") != null)
			{
				if (rm.IsDataValid && trm != null)
					yield return trm.LastModified;
				else
					yield return null;
			}

			if (dt.GetColumnFromKey("HASH") != null)
			{
				if (rm.IsDataValid && trm != null)
					yield return trm.ContentsHashString;
				else
					yield return null;
			}

			if (dt.GetColumnFromKey("THRESHOLD") != null)
			{
				if (rm.IsDataValid && trm != null)
					yield return trm.Threshold;
				else
					yield return null;
			}

			if (dt.GetColumnFromKey("GAUGE") != null)
			{
				if (rm.IsDataValid && trm != null)
					yield return trm.GaugePercent;
				else
					yield return null;
			}
		}

		#endregion


		#region Constructors

		public FileMonitorModel()
		{ }
		public FileMonitorModel(TemplateModel parent) : base(parent)
		{
		}
		public FileMonitorModel(TemplateModel parent, BinaryReader br)
			: base(parent, br)
		{ }
		public FileMonitorModel(TemplateModel parent, FileMonitorModel model)
			: base(parent, model)
		{ }

		#endregion


		#region Methods and Properties

		public override string CollectionKey => Resources.FILE;
		protected override FileMonitorItemModel CreateItemModel(string name)
		{
			return new FileMonitorItemModel(name);
		}
		protected override FileMonitorItemModel CreateItemModel(BinaryReader br)
		{
			return new FileMonitorItemModel(br);
		}
		protected override FileMonitorItemModel CreateItemModel(FileMonitorItemModel model)
		{
			return new FileMonitorItemModel(model);
		}
		/// <summary>
		/// Base fields are read before the version byte, mirroring the write order in SerializeOut.
		/// </summary>
		public override void SerializeIn(BinaryReader br)
		{
			base.SerializeIn(br);
			int version = br.ReadByte();

			if (version != VERSION_0)
				throw new VersionException(this, version);
		}
		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);
			// VERSION_0 is a const byte, so the Write(byte) overload emits exactly one byte.
			bw.Write(VERSION_0);
		}
		public override bool Equals(object obj)
		{
			if (this == obj)
				return true;

			// Null and other types fail the as-cast and compare unequal.
			FileMonitorModel model = obj as FileMonitorModel;
			if (model == null)
				return false;

			return base.Equals(model);
		}
		public override int GetHashCode()
		{
			// Kept as the base hash so it stays consistent with Equals.
			return base.GetHashCode();
		}

		#endregion
	}
}
