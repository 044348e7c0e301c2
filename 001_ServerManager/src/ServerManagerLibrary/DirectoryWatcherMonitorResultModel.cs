/*
 * Result container for the directory watcher monitor, built on the list-collection result base and
 * tagged with the DirectoryWatcherMonitor result type. CreateCopy goes through the copy
 * constructor, so a copy keeps this concrete type.
 */
using System;
using System.IO;

namespace ServerManagerLibrary {
	public class DirectoryWatcherMonitorResultModel : BaseListCollectionResultModel {
		public override ResultTypes ResultType {
			get { return ResultTypes.DirectoryWatcherMonitor; }
		}

		public DirectoryWatcherMonitorResultModel()
			: base() {
		}
		public DirectoryWatcherMonitorResultModel(DateTime startTime)
			: base(startTime) {
		}
		public DirectoryWatcherMonitorResultModel(BinaryReader br)
			: base(br) {
		}
		public DirectoryWatcherMonitorResultModel(DirectoryWatcherMonitorResultModel model)
			: base(model) {
		}

		public override ResultModel CreateCopy() {
			return new DirectoryWatcherMonitorResultModel(this);
		}
	}
}
