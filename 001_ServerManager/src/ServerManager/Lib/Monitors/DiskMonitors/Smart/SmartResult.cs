using System;
using System.IO;

namespace ServerManager.Lib.Monitors.DiskMonitors.Smart
{
    /// <summary>
    /// Result of a S.M.A.R.T. check: one item per physical disk with its predicted failure status.
    /// </summary>
    public class SmartResult : BaseCollectionMonitorResult
    {
        public SmartResult() : base() { }

        public SmartResult(DateTime startTime) : base(startTime) { }

        public SmartResult(BinaryReader br) : base(br) { }

        public SmartResult(BaseResult result) : base(result)
        {
            SmartResult other = result as SmartResult;
            if (other != null)
            {
                foreach (BaseCollectionMonitorResultItem item in other.items)
                    items.Add(new SmartResultItem((SmartResultItem)item));
            }
        }

        public override MonitorResult CreateCopy()
        {
            return new SmartResult(this);
        }

        public override ResultTypes Type
        {
            get { return ResultTypes.Smart; }
        }

        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, Exception ex)
        {
            return new SmartResultItem(key, ex);
        }

        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, MonitorStates monitorState, string message)
        {
            return new SmartResultItem(key, monitorState, message);
        }

        public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br)
        {
            return new SmartResultItem(br);
        }

        public string LongMessage(HostTemplateContainer container)
        {
            return LongMessage(container, "S.M.A.R.T. Results");
        }
    }
}
