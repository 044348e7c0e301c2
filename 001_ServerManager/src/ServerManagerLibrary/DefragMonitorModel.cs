/*
 * Serializable defragmentation monitor template that plugs into the disk-monitor base. It declares
 * its template type, subtype, result kind and display strings. It turns on scan, report execution
 * and test, and turns off real-time, error rate and both trigger levels. Its three factory
 * overrides build plain DiskMonitorBaseItemModel items from a name, a binary stream or an existing
 * item, and the constructors pass straight to the base. Equality first checks that the other
 * object is a DefragMonitorModel and then defers to the base comparison.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
	[Serializable]
	public class DefragMonitorModel : DiskMonitorBaseModel<DiskMonitorBaseItemModel>
	{
		#region Base Class Overrides

		public override TemplateTypes Type => TemplateTypes.DefragFunction;
		public override TemplateSubTypes SubType => TemplateSubTypes.DefragFunction;
		public override ResultTypes ResultType => ResultTypes.Monitor;
		/// <summary>
		/// Returns DisplayType, so the parent and own display names are the same resource string.
		/// </summary>
		public override string DisplayParentType => this.DisplayType;
		public override string DisplayType => Resources.TEMPLATE_DEFRAG_MONITOR;
		public override string Description => Resources.TEMPLATE_DEFRAG_MONITOR_DESC;

		public override bool SupportsScan => true;
		public override bool SupportsRealTime => false;
		public override bool SupportsReportExecution => true;
		public override bool SupportsErrorRate => false;
		public override bool SupportsWarningTrigger => false;
		public override bool SupportsCriticalTrigger => false;
		public override bool SupportsTest => true;
		public override bool AutoSelectLocalHost => false;

		#endregion


		#region Constructors

		public DefragMonitorModel()
		{ }
		public DefragMonitorModel(TemplateModel parent) : base(parent)
		{
		}
		public DefragMonitorModel(TemplateModel parent, BinaryReader br) : base(parent, br)
		{ }
		public DefragMonitorModel(TemplateModel parent, DefragMonitorModel model)
			: base(parent, model)
		{ }

		#endregion


		#region Methods and Properties

		/// <summary>
		/// No item subclass is needed here, so each factory builds the shared base item type.
		/// </summary>
		protected override DiskMonitorBaseItemModel CreateItemModel(string name)
		{
			return new DiskMonitorBaseItemModel(name);
		}
		protected override DiskMonitorBaseItemModel CreateItemModel(BinaryReader br)
		{
			return new DiskMonitorBaseItemModel(br);
		}
		protected override DiskMonitorBaseItemModel CreateItemModel(DiskMonitorBaseItemModel model)
		{
			return new DiskMonitorBaseItemModel(model);
		}
		public override bool Equals(object obj)
		{
			if (this == obj)
				return true;

			// The as-cast yields null for null and for unrelated types, so both compare unequal.
			DefragMonitorModel model = obj as DefragMonitorModel;
			if (model == null)
				return false;

			return base.Equals(model);
		}
		public override int GetHashCode()
		{
			// Uses the base hash so that objects the base Equals treats as equal also hash alike.
			return base.GetHashCode();
		}

		#endregion
	}
}
