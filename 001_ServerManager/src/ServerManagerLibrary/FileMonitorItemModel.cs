using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace ServerManagerLibrary
{
	/// <summary>
	/// The user's data model for a File Monitor.
	/// </summary>
	[Serializable]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public class FileMonitorItemModel : DirectoryItemModel, IUsePreviousDayModel
	{
		/// <summary>
		/// Version byte written after the directory data. SerializeIn accepts only this value.
		/// </summary>
		private const byte VERSION_0 = 0;

		/// <summary>
		/// Gets the <see cref="DiskMonitorSizeModel"/> for the warning size trigger.
		/// </summary>
		/// <value>The <see cref="DiskMonitorSizeModel"/> for the warning size trigger.</value>
		/// <created>2015-01-13</created>
		public DiskMonitorSizeModel WarningSizeModel { get; private set; }

		/// <summary>
		/// Gets the <see cref="DiskMonitorSizeModel"/> for the critical size trigger.
		/// </summary>
		/// <value>The <see cref="DiskMonitorSizeModel"/> for the critical size trigger.</value>
		/// <created>2015-01-13</created>
		public DiskMonitorSizeModel CriticalSizeModel { get; private set; }

		/// <summary>
		/// Gets the <see cref="IdleRulesModel"/> for the warning idle trigger.
		/// </summary>
		/// <value>The <see cref="IdleRulesModel"/> for the warning idle trigger.</value>
		/// <created>2015-01-13</created>
		public IdleRulesModel WarningIdleRulesModel { get; private set; }

		/// <summary>
		/// Gets the <see cref="IdleRulesModel"/> for the critical idle trigger.
		/// </summary>
		/// <value>The <see cref="IdleRulesModel"/> for the critical idle trigger.</value>
		/// <created>2015-01-13</created>
		public IdleRulesModel CriticalIdleRulesModel { get; private set; }

		/// <summary>
		/// Each trigger level gets its own size rule and idle rule, all tagged as FileMonitor.
		/// </summary>
		public FileMonitorItemModel(string name) : base(name)
		{
			WarningSizeModel = new DiskMonitorSizeModel(TriggerLevelTypes.Warning, TemplateTypes.FileMonitor);
			CriticalSizeModel = new DiskMonitorSizeModel(TriggerLevelTypes.Critical, TemplateTypes.FileMonitor);

			WarningIdleRulesModel = new IdleRulesModel(TriggerLevelTypes.Warning, TemplateTypes.FileMonitor);
			CriticalIdleRulesModel = new IdleRulesModel(TriggerLevelTypes.Critical, TemplateTypes.FileMonitor);
		}

		public FileMonitorItemModel(BinaryReader br) : base(br)
		{
		}

		/// <summary>
		/// The base copy constructor presumably calls the virtual Copy, which builds new trigger
		/// models. The copy then shares no trigger object with the source.
		/// </summary>
		public FileMonitorItemModel(FileMonitorItemModel model) : base(model)
		{
		}

		/// <inheritdoc />
		public override void Copy(BaseModel baseModel)
		{
			base.Copy(baseModel);

			var model = baseModel as FileMonitorItemModel;
			if (model != null)
			{
				WarningSizeModel = new DiskMonitorSizeModel(model.WarningSizeModel);
				CriticalSizeModel = new DiskMonitorSizeModel(model.CriticalSizeModel);
				WarningIdleRulesModel = new IdleRulesModel(model.WarningIdleRulesModel);
				CriticalIdleRulesModel = new IdleRulesModel(model.CriticalIdleRulesModel);
			}
		}

		/// <inheritdoc />
		public override bool IsDirty
		{
			get
			{
				if (base.IsDirty)
					return true;

				if (WarningSizeModel.IsDirty)
					return true;

				if (CriticalSizeModel.IsDirty)
					return true;

				if (WarningIdleRulesModel.IsDirty)
					return true;

				if (CriticalIdleRulesModel.IsDirty)
					return true;

				// Reached only when every child is clean. It then reports this model's own flag.
				return isDirty;
			}
			set
			{
				if (!value)
				{
					// Children are cleared only when the value is false. Setting true leaves them
					// as they were.
					WarningSizeModel.IsDirty = false;
					CriticalSizeModel.IsDirty = false;
					WarningIdleRulesModel.IsDirty = false;
					CriticalIdleRulesModel.IsDirty = false;
				}

				// The base setter runs after the children, so the getter sees the state just
				// assigned.
				base.IsDirty = value; // this line must be last for the getter
			}
		}

		/// <summary>
		/// The item counts as an idle monitor if either the warning or the critical idle rule is
		/// enabled.
		/// </summary>
		public bool IsIdleMonitor => WarningIdleRulesModel.Enabled || CriticalIdleRulesModel.Enabled;

		/// <inheritdoc />
		public override void SerializeIn(BinaryReader br)
		{
			base.SerializeIn(br);

			int version = br.ReadByte();
			if (version < VERSION_0 || version > VERSION_0)
				throw new VersionException(this, version);

			// The four triggers are read in the order they are written: warning size, critical
			// size, warning idle, critical idle.
			WarningSizeModel = new DiskMonitorSizeModel(br);
			CriticalSizeModel = new DiskMonitorSizeModel(br);

			WarningIdleRulesModel = new IdleRulesModel(br);
			CriticalIdleRulesModel = new IdleRulesModel(br);
		}

		/// <inheritdoc />
		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write(VERSION_0);

			WarningSizeModel.SerializeOut(bw);
			CriticalSizeModel.SerializeOut(bw);

			WarningIdleRulesModel.SerializeOut(bw);
			CriticalIdleRulesModel.SerializeOut(bw);
		}

		public override bool Equals(object obj)
		{
			// The base comparison runs first. The trigger models are compared only when the base
			// parts match.
			if (!base.Equals(obj))
				return false;

			var model = obj as FileMonitorItemModel;
			if (model == null)
				return false;

			if (!WarningSizeModel.Equals(model.WarningSizeModel))
				return false;
			if (!CriticalSizeModel.Equals(model.CriticalSizeModel))
				return false;

			if (!WarningIdleRulesModel.Equals(model.WarningIdleRulesModel))
				return false;
			if (!CriticalIdleRulesModel.Equals(model.CriticalIdleRulesModel))
				return false;

			return true;
		}

		/// <inheritdoc />
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
