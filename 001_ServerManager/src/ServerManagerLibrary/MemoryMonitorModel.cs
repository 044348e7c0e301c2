/*
 * Describes a memory-monitor template that holds a warning and a critical percent threshold and
 * two detail flags, and turns memory results into summary-report cells. SummaryReportOptions names
 * the report columns, and GetCells fills them in the same order for each result. The property
 * setters and the threshold models feed the combined IsDirty flag. SerializeOut always writes the
 * version 1 layout, while SerializeIn also accepts the version 0 layout with a single shared
 * trigger byte.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
	[Serializable]
	public class MemoryMonitorModel : BaseTemplateTypeModel, IKeyMonitorModel
	{
		private const byte VERSION_0 = 0;

		private const byte VERSION_1 = 1;

		public const int DEFAULT_WARNING_THESHOLD = 70;

		public const int DEFAULT_CRITICAL_THESHOLD = 90;

		public const int MAX_PROCESSES = 10;

		public override TemplateTypes Type => TemplateTypes.MemoryMonitor;

		public override TemplateSubTypes SubType => TemplateSubTypes.MemoryMonitor;

		public override ResultTypes ResultType => ResultTypes.KeyCollection;

		public override string DisplayParentType => DisplayType;

		public override string DisplayType => Resources.TEMPLATE_MEMORY_MONITOR;

		public override string Description => Resources.TEMPLATE_MEMORY_MONITOR_DESC;

		public override bool SupportsScan => true;

		public override bool SupportsRealTime => false;

		public override bool SupportsReportExecution => true;

		public override bool SupportsErrorRate => true;

		public override bool SupportsWarningTrigger => true;

		public override bool SupportsCriticalTrigger => true;

		public override bool SupportsTest => true;

		public override bool AutoSelectLocalHost => false;

		public string CollectionKey => Resources.INSTANCE;

		public override IEnumerable<ColumnModel> SummaryReportOptions()
		{
			yield return new ColumnModel("KEY", "INSTANCE", default(DataTableDataTypes), false);
			yield return new ColumnModel("USED", DataTableDataTypes.NumberMemory, true);
			yield return new ColumnModel("USED_PERCENT", DataTableDataTypes.NumberPercentConditioned, true);
			yield return new ColumnModel("GAUGE", DataTableDataTypes.NumberGauge, true);
			yield return new ColumnModel("FREE", DataTableDataTypes.NumberMemory, true);
			yield return new ColumnModel("FREE_PERCENT", DataTableDataTypes.NumberPercentConditioned, true);
			yield return new ColumnModel("GRAPH", DataTableDataTypes.ImageUrlList, true);
		}

		public ThresholdPercentModel WarningThresholdModel { get; private set; }

		public ThresholdPercentModel CritcalThresholdModel { get; private set; }

		private bool showDetail = false;

		private bool showProcessDetail = false;

		public override IEnumerable<string> GetVariableTags()
		{
			yield return "{KEY}";
			yield return "{MEMORY_FREE}";
			yield return "{MEMORY_USED}";
		}

		/// <summary>
		/// Base cells come first, then one value for each of these columns found in the table, in
		/// the order SummaryReportOptions lists them. A null is yielded when the data is invalid or
		/// the result is not a MemoryMonitorResultModel, so every present column still gets a cell.
		/// </summary>
		public override IEnumerable<object> GetCells(DataTableEx dt, ResultModel rm)
		{
			foreach (var obj in base.GetCells(dt, rm)) 
			{
				yield return obj;
			}

			var trm = rm as MemoryMonitorResultModel;

			if (dt.GetColumnFromKey("USED") != null)
			{
				if (rm.IsDataValid && trm != null)
				{
					yield return trm.Used;
				}
				else
				{
					yield return null;
				}
			}

			if (dt.GetColumnFromKey("USED_PERCENT") != null)
			{
				if (rm.IsDataValid && trm != null)
				{
					yield return trm.PercentUsed;
				}
				else
				{
					yield return null;
				}
			}

			if (dt.GetColumnFromKey("GAUGE") != null)
			{
				if (rm.IsDataValid && trm != null)
				{
					// The gauge column shows the same used-percent value as USED_PERCENT.
					yield return trm.PercentUsed;
				}
				else
				{
					yield return null;
				}
			}

			if (dt.GetColumnFromKey("FREE") != null)
			{
				if (rm.IsDataValid && trm != null)
				{
					yield return trm.Free;
				}
				else
				{
					yield return null;
				}
			}

			if (dt.GetColumnFromKey("FREE_PERCENT") != null)
			{
				if (rm.IsDataValid && trm != null)
				{
					yield return trm.PercentFree;
				}
				else
				{
					yield return null;
				}
			}

			if (dt.GetColumnFromKey("GRAPH") != null)
			{
				if (rm.IsDataValid && trm != null)
				{
					yield return trm.GetMetaDataValue(Resources.GRAPH);
				}
				else
				{
					yield return null;
				}
			}
		}

		/// <summary>
		/// Leaves both thresholds null until Copy or SerializeIn assigns them, and IsDirty, Equals
		/// and SerializeOut read them without checks.
		/// </summary>
		public MemoryMonitorModel() : base()
		{
		}

		/// <summary>
		/// A new template starts with thresholds of 70 and 90 and both detail flags on.
		/// </summary>
		public MemoryMonitorModel(TemplateModel parent) : base(parent)
		{
			SetDefaultValues();
		}

		public MemoryMonitorModel(TemplateModel parent, BinaryReader br) : base(parent, br)
		{ }

		public MemoryMonitorModel(TemplateModel parent, MemoryMonitorModel model) : base(parent, model)
		{
			Copy(model);
		}

		public override void Copy(BaseModel baseModel)
		{
			base.Copy(baseModel);

			var mtModel = baseModel as MemoryMonitorModel;

			if (mtModel != null)
			{
				// New threshold models are built from the source's, so this model does not take
				// over the source's instances.
				WarningThresholdModel = new ThresholdPercentModel(mtModel.WarningThresholdModel);
				CritcalThresholdModel = new ThresholdPercentModel(mtModel.CritcalThresholdModel);
				// The fields are written directly, so copying does not mark the model dirty
				// through the setters.
				showProcessDetail = mtModel.showProcessDetail;
				showDetail = mtModel.showDetail;
			}
		}

		private void SetDefaultValues()
		{
			WarningThresholdModel = new ThresholdPercentModel()
			{
				Value = (uint)DEFAULT_WARNING_THESHOLD
			};

			CritcalThresholdModel = new ThresholdPercentModel()
			{
				Value = (uint)DEFAULT_CRITICAL_THESHOLD
			};

			// The setters are used here, and both fields start false, so a model created this way
			// starts out dirty.
			ShowDetail = true;
			ShowProcessDetail = true;
		}

		public bool ShowDetail
		{
			get
			{
				return showDetail;
			}
			set
			{
				// Setting the current value again does not raise the dirty flag.
				if (showDetail != value)
				{
					showDetail = value;
					isDirty = true;
				}
			}
		}

		public bool ShowProcessDetail
		{
			get
			{
				return showProcessDetail;
			}
			set
			{
				if (showProcessDetail != value)
				{
					showProcessDetail = value;
					isDirty = true;
				}
			}
		}

		/// <summary>
		/// Reports dirty if the base model or either threshold has changed.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				if (base.IsDirty)
				{
					return true;
				}

				if (WarningThresholdModel.IsDirty)
				{
					return true;
				}

				if (CritcalThresholdModel.IsDirty)
				{
					return true;
				}

				return false;
			}

			set
			{
				// Assigning true does nothing, and assigning false clears the base flag and both
				// thresholds.
				if (value == false)
				{
					base.IsDirty = false;
					WarningThresholdModel.IsDirty = false;
					CritcalThresholdModel.IsDirty = false;
				}
			}
		}

		public override void SerializeIn(BinaryReader br)
		{
			base.SerializeIn(br);

			// The version byte follows the base data, and SerializeOut writes it in the same
			// place.
			int version = br.ReadByte();

			if (version < VERSION_0 || version > VERSION_1)
			{
				throw new VersionException(this, version);
			}


			// Version 1 stores two full threshold models, and version 0 stores one byte that seeds
			// both thresholds. For example, a version 0 trigger of 80 gives warning and critical
			// values of 80, both disabled.
			if (version > VERSION_0)
			{
				WarningThresholdModel = new ThresholdPercentModel(br);
				CritcalThresholdModel = new ThresholdPercentModel(br);
			}
			else
			{
				byte trigger = br.ReadByte();

				WarningThresholdModel = new ThresholdPercentModel()
				{
					Enabled = false,
					Value = trigger
				};

				CritcalThresholdModel = new ThresholdPercentModel()
				{
					Enabled = false,
					Value = trigger
				};
			}

			// The detail flags come last in both layouts.
			showDetail = br.ReadBoolean();
			showProcessDetail = br.ReadBoolean();
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			// Always writes version 1, so data saved in version 0 is upgraded the next time it is
			// written.
			bw.Write((byte)VERSION_1);

			WarningThresholdModel.SerializeOut(bw);
			CritcalThresholdModel.SerializeOut(bw);

			bw.Write(showDetail);
			bw.Write(showProcessDetail);
		}

		// Only the guts - don't want name and description to count for equality
		public override bool Equals(object obj)
		{
			// Base state is not compared, so two monitors with equal thresholds and flags are
			// equal even if their base data differs.
			if (this == obj)
				return true;

			var model = obj as MemoryMonitorModel;

			if (model == null
				|| !WarningThresholdModel.Equals(model.WarningThresholdModel)
				|| !CritcalThresholdModel.Equals(model.CritcalThresholdModel)
				|| showDetail != model.showDetail
				|| showProcessDetail != model.showProcessDetail
				)
			{
				return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string GenerateNameFromValues()
		{
			// The warning threshold wins when both are enabled. If neither is enabled, the base
			// name is used.
			if (WarningThresholdModel.Enabled)
			{
				return DisplayType + " (" + WarningThresholdModel.Threshold + ")";
			}
			else if (CritcalThresholdModel.Enabled)
			{
				return DisplayType + " (" + CritcalThresholdModel.Threshold + ")";
			}

			return base.GenerateNameFromValues();
		}
	}
}
