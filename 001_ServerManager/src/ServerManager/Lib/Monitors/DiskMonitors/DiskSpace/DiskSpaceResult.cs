using System;
using System.IO;

namespace ServerManager.Lib.Monitors.DiskMonitors.DiskSpace
{
    /// <summary>
    /// Result of a disk space check: one item per disk with its size, used and free space.
    /// </summary>
    public class DiskSpaceResult : BaseCollectionMonitorResult
    {
        public DiskSpaceResult() : base() { }

        public DiskSpaceResult(DateTime startTime) : base(startTime) { }

        public DiskSpaceResult(BinaryReader br) : base(br) { }

        /// <summary>
        /// As written by SerializeOutRuntimeVariables: each item carries its caption.
        /// </summary>
        public DiskSpaceResult(BinaryReader br, bool readRuntimeVariables) : base(br, readRuntimeVariables) { }

        public DiskSpaceResult(BaseResult result) : base(result)
        {
            DiskSpaceResult other = result as DiskSpaceResult;
            if (other != null)
            {
                foreach (BaseCollectionMonitorResultItem item in other.items)
                    items.Add(new DiskSpaceResultItem((DiskSpaceResultItem)item));
            }
        }

        public override MonitorResult CreateCopy()
        {
            return new DiskSpaceResult(this);
        }

        public override ResultTypes Type
        {
            get { return ResultTypes.DiskSpace; }
        }

        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, Exception ex)
        {
            return new DiskSpaceResultItem(key, ex);
        }

        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, MonitorStates monitorState, string message)
        {
            return new DiskSpaceResultItem(key, monitorState, message);
        }

        public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br)
        {
            return new DiskSpaceResultItem(br);
        }

        public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br, bool readRuntimeVariables)
        {
            return new DiskSpaceResultItem(br, readRuntimeVariables);
        }

        public string LongMessage(HostTemplateContainer container)
        {
            return LongMessage(container, "Disk Space Results");
        }
    }
}
