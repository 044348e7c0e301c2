using ServerManager.Lib.Actions;

namespace ServerManager.Lib.Monitors.DiskMonitors.DirectoryWatcher
{
    /// <summary>
    /// Action payload of a directory watcher run. The message is built from the result on every
    /// read (one directory's notice when the result names an item).
    /// </summary>
    public class DirectoryWatcherActionData : MonitorActionData
    {
        public DirectoryWatcherResult Result;

        public DirectoryWatcherActionData(HostTemplateContainer container, DirectoryWatcherResult result)
            : base(container)
        {
            this.Result = result;
            this.MonitorState = result.MonitorState;
            this.shortMessage = result.TriggerMessage;
        }

        public override string Message
        {
            get
            {
                if (!string.IsNullOrEmpty(message))
                    return message;
                return this.Result.LongMessage(this.Container);
            }
        }

        public override string ReplaceTags(string buf)
        {
            TextMessageParser parser = new TextMessageParser(buf);
            return parser.ReplaceTags(this);
        }
    }
}
