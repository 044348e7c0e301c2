/*
 * Describes the directory watcher monitor template, a real-time monitor of directories. It can
 * raise warning and critical triggers but offers no scan, test, report execution or error rate. It
 * extends the generic directory base with DirectoryWatcherMonitorItemModel items and supplies
 * those items through the CreateItemModel overrides. Reporting adds three columns, CHANGE_TYPE,
 * TARGET_PATH and SOURCE_PATH, after the base ones. GetCells fills them in that same order from a
 * DirectoryWatcherMonitorItemResultModel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary {
	[Serializable]
	public class DirectoryWatcherMonitorModel : DirectorySystemBaseModel<DirectoryWatcherMonitorItemModel>, IKeyMonitorModel {
		public override TemplateTypes Type {
			get { return TemplateTypes.DirectoryWatcherMonitor; }
		}

		public override TemplateSubTypes SubType {
			get { return TemplateSubTypes.DirectoryWatcherMonitor; }
		}

		public override ResultTypes ResultType {
			get { return ResultTypes.DirectoryWatcherMonitor; }
		}

		/// <summary>
		/// The parent display type is the same resource string as the display type.
		/// </summary>
		public override String DisplayParentType {
			get { return DisplayType; }
		}

		public override String DisplayType {
			get { return Resources.TEMPLATE_DIRECTORY_WATCHER_MONITOR; }
		}

		public override String Description {
			get { return Resources.TEMPLATE_DIRECTORY_WATCHER_MONITOR_DESC; }
		}

		public override Boolean SupportsScan {
			get { return false; }
		}

		public override Boolean SupportsRealTime {
			get { return true; }
		}

		public override Boolean SupportsReportExecution {
			get { return false; }
		}

		public override Boolean SupportsErrorRate {
			get { return false; }
		}

		public override Boolean SupportsWarningTrigger {
			get { return true; }
		}

		public override Boolean SupportsCriticalTrigger {
			get { return true; }
		}

		public override Boolean SupportsTest {
			get { return false; }
		}

		public override Boolean AutoSelectLocalHost {
			get { return false; }
		}

		/// <summary>
		/// Base columns come first and the three extras follow; GetCells yields its extra cells in
		/// this same order.
		/// </summary>
		public override IEnumerable<ColumnModel> SummaryReportOptions() {
			foreach (ColumnModel columnModel in base.SummaryReportOptions()) {
				yield return columnModel;
			}

			yield return new ColumnModel("CHANGE_TYPE", DataTableDataTypes.String, true);
			yield return new ColumnModel("TARGET_PATH", DataTableDataTypes.String, true);
			yield return new ColumnModel("SOURCE_PATH", DataTableDataTypes.String, true);
		}

		/// <summary>
		/// Six tags are appended after the base tags, covering the change kind, the target path and
		/// file name, the new name, and the old path and file name.
		/// </summary>
		public override IEnumerable<string> GetVariableTags() {
			foreach (String tag in base.GetVariableTags()) {
				yield return tag;
			}

			yield return "{CHANGE_TYPE}";
			yield return "{TARGET_PATH}";
			yield return "{TARGET_FILENAME}";
			yield return "{NEW_NAME}";
			yield return "{OLD_PATH}";
			yield return "{OLD_FILENAME}";
		}

		/// <summary>
		/// A cell is yielded only for each of the three columns the table actually has, so the cell
		/// count tracks the columns. For example, a table with CHANGE_TYPE and SOURCE_PATH but no
		/// TARGET_PATH gets two extra cells, ChangeType then OldPath. A cell is null when the
		/// result data is invalid or the result is not a DirectoryWatcherMonitorItemResultModel.
		/// </summary>
		public override IEnumerable<object> GetCells(DataTableEx dt, ResultModel rm) {
			foreach (var obj in base.GetCells(dt, rm)) {
				yield return obj;
			}

			DirectoryWatcherMonitorItemResultModel model = rm as DirectoryWatcherMonitorItemResultModel;
			if (dt.GetColumnFromKey("CHANGE_TYPE") != null) {
				if (rm.IsDataValid && model != null) {
					yield return model.ChangeType;
				}
				else {
					yield return null;
				}
			}
			if (dt.GetColumnFromKey("TARGET_PATH") != null) {
				if (rm.IsDataValid && model != null) {
					yield return model.TargetPath;
				}
				else {
					yield return null;
				}
			}
			if (dt.GetColumnFromKey("SOURCE_PATH") != null) {
				if (rm.IsDataValid && model != null) {
					// The SOURCE_PATH column is filled from the result's OldPath.
					yield return model.OldPath;
				}
				else {
					yield return null;
				}
			}
		}

		public DirectoryWatcherMonitorModel() { }
		public DirectoryWatcherMonitorModel(TemplateModel parent)
			: base(parent) {
		}
		public DirectoryWatcherMonitorModel(TemplateModel parent, BinaryReader br)
			: base(parent, br) {
		}
		public DirectoryWatcherMonitorModel(TemplateModel parent, DirectoryWatcherMonitorModel model)
			: base(parent, model) {
		}

		public override SResultModel CreateResult() {
			return new SResultModel(ResultTypes.DirectoryWatcherMonitor);
		}
		/// <summary>
		/// There is one factory per construction path (new by name, read from a stream, or copied),
		/// and each returns the concrete item type.
		/// </summary>
		protected override DirectoryWatcherMonitorItemModel CreateItemModel(string name) {
			return new DirectoryWatcherMonitorItemModel(name);
		}
		protected override DirectoryWatcherMonitorItemModel CreateItemModel(BinaryReader br) {
			return new DirectoryWatcherMonitorItemModel(br);
		}
		protected override DirectoryWatcherMonitorItemModel CreateItemModel(DirectoryWatcherMonitorItemModel model) {
			return new DirectoryWatcherMonitorItemModel(model);
		}

		/// <summary>
		/// The same reference returns true at once; otherwise the object must be this type or a
		/// subclass before the base comparison runs.
		/// </summary>
		public override bool Equals(object obj) {
			if (this == obj) {
				return true;
			}

			if (obj is DirectoryWatcherMonitorModel) {
				return base.Equals(obj);
			}

			return false;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}
}
