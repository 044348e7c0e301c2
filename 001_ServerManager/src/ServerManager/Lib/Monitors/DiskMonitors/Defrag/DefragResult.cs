using System;
using System.IO;

namespace ServerManager.Lib.Monitors.DiskMonitors.Defrag
{
    /// <summary>
    /// Result of a defragmentation run: one item per volume.
    /// </summary>
    public class DefragResult : BaseCollectionMonitorResult
    {
        public DefragResult() : base() { }

        public DefragResult(DateTime startTime) : base(startTime) { }

        public DefragResult(BinaryReader br) : base(br) { }

        public DefragResult(BaseResult result) : base(result)
        {
            DefragResult other = result as DefragResult;
            if (other != null)
            {
                foreach (BaseCollectionMonitorResultItem item in other.items)
                    items.Add(new DefragResultItem((DefragResultItem)item));
            }
        }

        public override MonitorResult CreateCopy()
        {
            return new DefragResult(this);
        }

        public override ResultTypes Type
        {
            get { return ResultTypes.Defrag; }
        }

        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, Exception ex)
        {
            return new DefragResultItem(key, ex);
        }

        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, MonitorStates monitorState, string message)
        {
            return new DefragResultItem(key, monitorState, message);
        }

        public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br)
        {
            return new DefragResultItem(br);
        }

        public string LongMessage(HostTemplateContainer container)
        {
            return LongMessage(container, "Defrag Results");
        }
    }
}
