/*
 * Result container for file monitor runs that reports the FileMonitor result type and leaves
 * storage to the list-collection base. CreateCopy uses the copy constructor, so copies keep this
 * concrete type.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
	public class FileMonitorResultModel : BaseListCollectionResultModel
	{
		public override ResultTypes ResultType => ResultTypes.FileMonitor;

		public FileMonitorResultModel()
		{ }
		public FileMonitorResultModel(DateTime startTime) : base(startTime)
		{ }
		public FileMonitorResultModel(BinaryReader br) : base(br)
		{ }
		public FileMonitorResultModel(FileMonitorResultModel model) : base(model)
		{ }

		public override ResultModel CreateCopy()
		{
			return new FileMonitorResultModel(this);
		}
	}
}
