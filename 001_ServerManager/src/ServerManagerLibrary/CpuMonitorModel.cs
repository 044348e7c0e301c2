/*
 * Describes a CPU monitor template and how it reports and stores its settings. It lists the report
 * columns and variable tags it offers, and turns a result into row cells. It also holds a warning
 * threshold, a critical threshold and two display flags, tracks whether they changed, and saves
 * them in a versioned binary format. Both GetCells and the serialize methods handle the base
 * class's data first and then this class's own, so reading must consume bytes in the same order
 * SerializeOut writes them.
 */
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
	[System.Serializable]
	public class CpuMonitorModel : BaseTemplateTypeModel, IKeyMonitorModel
	{
		#region Versioning
		/// <summary>
		/// SerializeOut always writes VERSION_2, while SerializeIn accepts version bytes 0 through
		/// 2 and throws VersionException for anything higher.
		/// </summary>
		private const byte VERSION_0 = 0;
		private const byte VERSION_1 = 1;
		private const byte VERSION_2 = 2;
		#endregion Versioning

		/// <summary>
		/// Percent values that SetDefaultValues gives the warning and critical thresholds when a
		/// model is created from a parent.
		/// </summary>
		public const int DEFAULT_WARNING_THESHOLD = 70;
		public const int DEFAULT_CRITICAL_THESHOLD = 90;
		public const int MAX_PROCESSES = 10;

		#region Fields
		/// <summary>
		/// Both flags are serialized; changing them through their properties marks the model dirty,
		/// while assigning the fields directly does not.
		/// </summary>
		private bool showDetail;
		private bool showProcessDetail;
		#endregion Fields

		#region Properties
		public override TemplateTypes Type { get { return TemplateTypes.CpuMonitor; } }
		public override TemplateSubTypes SubType { get { return TemplateSubTypes.CpuMonitor; } }

		public override ResultTypes ResultType { get { return ResultTypes.KeyCollection; } }

		public override string DisplayParentType { get { return DisplayType; } }

		public override string DisplayType { get { return Resources.TEMPLATE_CPU_MONITOR; } }
		public override string Description { get { return Resources.TEMPLATE_CPU_MONITOR_DESC; } }

		public override bool SupportsScan { get { return true; } }
		public override bool SupportsRealTime { get { return false; } }
		public override bool SupportsReportExecution { get { return true; } }

		public override bool SupportsErrorRate { get { return true; } }

		public override bool SupportsWarningTrigger { get { return true; } }
		public override bool SupportsCriticalTrigger { get { return true; } }

		public override bool SupportsTest { get { return true; } }

		public override bool AutoSelectLocalHost { get { return false; } }

		public string CollectionKey { get { return Resources.INSTANCE; } }

		public override IEnumerable<ColumnModel> SummaryReportOptions()
		{
			yield return new ColumnModel("KEY", "INSTANCE");
			yield return new ColumnModel("DESCRIPTION");
			yield return new ColumnModel("ARCHITECTURE");
			yield return new ColumnModel("CLOCK_SPEED", dataType:DataTableDataTypes.String, aggregatorEnable:true);
			yield return new ColumnModel("CORES", dataType:DataTableDataTypes.Int, aggregatorEnable:true);
			yield return new ColumnModel("LOAD", dataType:DataTableDataTypes.Percent, aggregatorEnable:true);
			yield return new ColumnModel("USED", dataType:DataTableDataTypes.Percent);
			yield return new ColumnModel("FREE", dataType:DataTableDataTypes.Percent);
			yield return new ColumnModel("GAUGE", dataType:DataTableDataTypes.Gauge, aggregatorEnable:true);
			yield return new ColumnModel("GRAPH", dataType:DataTableDataTypes.Image, aggregatorEnable:true);
		}

		public override IEnumerable<string> GetVariableTags()
		{
			yield return "{KEY}";
			yield return "{DESCRIPTION}";
			yield return "{ARCHITECTURE}";
			yield return "{CLOCK_SPEED}";
			yield return "{CORES}";
			yield return "{LOAD}";
			yield return "{USED}";
			yield return "{FREE}";
		}

		/// <summary>
		/// Yields the base cells first, then one cell for each of these keys the table actually
		/// has, in the fixed order checked below. If the result is not a CpuMonitorResultModel,
		/// every added cell is null.
		/// </summary>
		public override IEnumerable<object> GetCells(DataTableEx dt, ResultModel rm)
		{
			foreach (var cell in base.GetCells(dt, rm))
				yield return cell;

			var trm = rm as CpuMonitorResultModel;

			if (dt.GetColumnFromKey("DESCRIPTION") != null)
				yield return trm?.Name;

			if (dt.GetColumnFromKey("ARCHITECTURE") != null)
				yield return trm?.Architecture;

			if (dt.GetColumnFromKey("CLOCK_SPEED") != null)
				yield return trm?.MaxClockSpeedString;

			if (dt.GetColumnFromKey("CORES") != null)
				yield return trm?.NumberOfCores;

			// LOAD, USED, GAUGE, AVERAGE and MAXIMUM all take the same Value, and only when the
			// data is valid; otherwise the cell is null.
			if (dt.GetColumnFromKey("LOAD") != null)
				yield return rm.IsDataValid && trm != null ? (int)trm.Value : (int?)null;

			if (dt.GetColumnFromKey("USED") != null)
				yield return rm.IsDataValid && trm != null ? (int)trm.Value : (int?)null;

			if (dt.GetColumnFromKey("FREE") != null)
				yield return rm.IsDataValid && trm != null ? (int)trm.Free : (int?)null;

			if (dt.GetColumnFromKey("GAUGE") != null)
				yield return rm.IsDataValid && trm != null ? (int)trm.Value : (int?)null;

			if (dt.GetColumnFromKey("GRAPH") != null)
				yield return rm.IsDataValid && trm != null ? trm.GetMetaDataValue(Resources.GRAPH) : null;

			if (dt.GetColumnFromKey("AVERAGE") != null)
				yield return rm.IsDataValid && trm != null ? (int)trm.Value : (int?)null;

			if (dt.GetColumnFromKey("MAXIMUM") != null)
				yield return rm.IsDataValid && trm != null ? (int)trm.Value : (int?)null;
		}
		#endregion Properties

		public ThresholdPercentModel WarningThresholdModel { get; private set; }
		public ThresholdPercentModel CritcalThresholdModel { get; private set; }

		#region Constructor
		/// <summary>
		/// Leaves both thresholds unassigned until Copy or SerializeIn sets them.
		/// </summary>
		public CpuMonitorModel()
		{
		}

		public CpuMonitorModel(TemplateModel parent)
			: base(parent)
		{
			SetDefaultValues();
		}

		public CpuMonitorModel(TemplateModel parent, BinaryReader br)
			: base(parent, br)
		{
		}

		public CpuMonitorModel(TemplateModel parent, CpuMonitorModel model)
			: base(parent, model)
		{
			// Calls Copy so the new model gets its own threshold objects and the same flags as the
			// source.
			Copy(model);
		}
		#endregion Constructor

		#region Functions
		public override void Copy(BaseModel baseModel)
		{
			base.Copy(baseModel);

			if (baseModel is CpuMonitorModel model)
			{
				// Builds new threshold instances from the source's, so the two models never share
				// threshold objects.
				WarningThresholdModel = new ThresholdPercentModel(model.WarningThresholdModel);
				CritcalThresholdModel = new ThresholdPercentModel(model.CritcalThresholdModel);

				// Assigns the fields directly, so copying the flags does not mark this model
				// dirty.
				showProcessDetail = model.showProcessDetail;
				showDetail = model.showDetail;
			}
		}

		private void SetDefaultValues()
		{
			WarningThresholdModel = new ThresholdPercentModel {Value = DEFAULT_WARNING_THESHOLD};
			CritcalThresholdModel = new ThresholdPercentModel {Value = DEFAULT_CRITICAL_THESHOLD};

			// The fields start out false, so setting them through the properties here also sets
			// isDirty.
			ShowDetail = true;
			ShowProcessDetail = true;
		}
		#endregion Functions

		public bool ShowDetail
		{
			get => showDetail;
			set { if (showDetail != value) { showDetail = value; isDirty = true; } }
		}
		public bool ShowProcessDetail
		{
			get => showProcessDetail;
			set { if (showProcessDetail != value) { showProcessDetail = value; isDirty = true; } }
		}

		/// <summary>
		/// The model is dirty if the base or either threshold is dirty. The setter only handles
		/// clearing: assigning true does nothing.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				if (base.IsDirty) return true;
				if (WarningThresholdModel.IsDirty) return true;
				if (CritcalThresholdModel.IsDirty) return true;
				return false;
			}
			set
			{
				if (!value)
				{
					base.IsDirty = false;
					WarningThresholdModel.IsDirty = false;
					CritcalThresholdModel.IsDirty = false;
				}
			}
		}

		/// <summary>
		/// Reads the base data, then one version byte. Version 2 reads both thresholds and then the
		/// two flags. Versions 0 and 1 read a single trigger byte, an ignored boolean, the two
		/// flags, and for version 1 only an operand byte.
		/// </summary>
		public override void SerializeIn(BinaryReader br)
		{
			base.SerializeIn(br);
			var version = br.ReadByte();

			if (version < VERSION_0 || version > VERSION_2)
				throw new VersionException(this, version);

			if (version > VERSION_1)
			{
				WarningThresholdModel = new ThresholdPercentModel(br);
				CritcalThresholdModel = new ThresholdPercentModel(br);

				showDetail = br.ReadBoolean();
				showProcessDetail = br.ReadBoolean();
			}
			else
			{
				var triggerLevel = br.ReadByte();
				var enableWarning = br.ReadBoolean(); // unused
				showDetail = br.ReadBoolean();
				showProcessDetail = br.ReadBoolean();

				// Version 0 has no stored operand, so GreaterThan is assumed.
				var operandType = version > VERSION_0 ? (OperandTypes)br.ReadByte() : OperandTypes.GreaterThan;

				// Older data holds one trigger level, so both thresholds get the same value and
				// start disabled. For example, version 0 data with trigger 80 gives two disabled
				// thresholds, each 80 with GreaterThan.
				WarningThresholdModel = new ThresholdPercentModel {Enabled = false, Value = triggerLevel, OperandType = operandType};
				CritcalThresholdModel = new ThresholdPercentModel {Enabled = false, Value = triggerLevel, OperandType = operandType};
			}
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			// Always writes the newest layout, so data read in an older version is saved back in
			// version 2 form.
			bw.Write(VERSION_2);

			WarningThresholdModel.SerializeOut(bw);
			CritcalThresholdModel.SerializeOut(bw);

			bw.Write(showDetail);
			bw.Write(showProcessDetail);
		}

		/// <summary>
		/// Compares only the two thresholds and the two flags, not base-class state.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is CpuMonitorModel model
			       && WarningThresholdModel.Equals(model.WarningThresholdModel)
			       && CritcalThresholdModel.Equals(model.CritcalThresholdModel)
			       && showDetail == model.showDetail
			       && showProcessDetail == model.showProcessDetail;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// When the warning threshold is enabled, its threshold is used even if critical is also
		/// enabled. The critical threshold is used only when warning is off, and with neither
		/// enabled the base naming applies.
		/// </summary>
		public override string GenerateNameFromValues()
		{
			if (WarningThresholdModel.Enabled)
				return DisplayType+" (" + WarningThresholdModel.Threshold + ")";

			if (CritcalThresholdModel.Enabled)
				return DisplayType+" (" + CritcalThresholdModel.Threshold + ")";

			return base.GenerateNameFromValues();
		}
	}
}
