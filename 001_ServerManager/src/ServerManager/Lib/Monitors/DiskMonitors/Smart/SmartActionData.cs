using ServerManager.Lib.Actions;

namespace ServerManager.Lib.Monitors.DiskMonitors.Smart
{
    /// <summary>Action payload of a SMART status run: the result with one item per disk.</summary>
    public class SmartActionData : MonitorActionData
    {
        public SmartResult Result;

        public SmartActionData(HostTemplateContainer container, SmartResult result)
            : base(container, result)
        {
            this.Result = result;
        }

        public override string ReplaceTags(string buf)
        {
            TextMessageParser parser = new TextMessageParser(buf);
            return parser.ReplaceTags(this);
        }
    }
}
