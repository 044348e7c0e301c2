/*
 * Packages an auto-config run's configuration and its result as ActionData, so the generic action
 * code can read its messages, substitute tags, export it to HTML and pick a log priority. The
 * short message is copied from the result once, at construction. The long message and the priority
 * are recomputed from the stored result on every read.
 */
using ServerManager.Lib.Actions;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Export;

namespace ServerManager.Lib.AutoConfigs
{
    public class AutoConfigActionData : ActionData
    {
        public AutoConfigCfg AutoConfigCfg;
        public AutoConfigResult Result;

        public AutoConfigActionData(AutoConfigCfg autoConfigCfg, AutoConfigResult result)
            : base(autoConfigCfg.Dats)
        {
            this.AutoConfigCfg = autoConfigCfg;
            Result = result;
            shortMessage = result.Message;
        }

        public override string Message
        {
            get { return Result.LongMessage(AutoConfigCfg); }
        }

        public override string ReplaceTags(string buf)
        {
            TextMessageParser parser = new TextMessageParser(buf);
            return parser.ReplaceTags(this);
        }

        public override void Export(Html html)
        {
            html.Export(this);
        }

        public override ServerManager.Lib.Logging.Priority Priority
        {
            // The priority follows the result's AutoConfigState, mapped through the syslog
            // configuration.
            get { return ServerManager.Lib.Actions.Syslog.SyslogCfg.Map(Result.AutoConfigState); }
        }
    }
}
