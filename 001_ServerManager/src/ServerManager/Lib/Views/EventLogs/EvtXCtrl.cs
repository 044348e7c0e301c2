using ServerManager.Lib.Logs.Evt;

namespace ServerManager.Lib.Views.EventLogs
{
    /// <summary>
    /// View of a local .evtx file: the saved-log view over the read-only EvtXParser.
    /// </summary>
    public class EvtXCtrl : ElfMaxRowsCtrl
    {
        public void SetCfg(EvtXParser parser)
        {
            this.SetCfg(parser, parser.FullName);
        }
    }
}
