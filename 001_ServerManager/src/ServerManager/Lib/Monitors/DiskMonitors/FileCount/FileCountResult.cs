using System;
using System.IO;

namespace ServerManager.Lib.Monitors.DiskMonitors.FileCount
{
    /// <summary>
    /// Result of a file count scan: one item per directory with its file and sub-directory counts.
    /// </summary>
    public class FileCountResult : BaseCollectionMonitorResult
    {
        public FileCountResult() : base() { }

        public FileCountResult(DateTime startTime) : base(startTime) { }

        public FileCountResult(BinaryReader br) : base(br) { }

        public FileCountResult(BaseResult result) : base(result)
        {
            FileCountResult other = result as FileCountResult;
            if (other != null)
            {
                foreach (BaseCollectionMonitorResultItem item in other.items)
                    items.Add(new FileCountResultItem((FileCountResultItem)item));
            }
        }

        public override MonitorResult CreateCopy()
        {
            return new FileCountResult(this);
        }

        public override ResultTypes Type
        {
            get { return ResultTypes.FileCount; }
        }

        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, Exception ex)
        {
            return new FileCountResultItem(key, ex);
        }

        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, MonitorStates monitorState, string message)
        {
            return new FileCountResultItem(key, monitorState, message);
        }

        public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br)
        {
            return new FileCountResultItem(br);
        }

        public string LongMessage(HostTemplateContainer container)
        {
            return LongMessage(container, "File Count Results");
        }
    }
}
