using ServerManager.Lib.Logs.Evt;

namespace ServerManager.Lib.Views.EventLogs
{
    /// <summary>
    /// View of a local legacy .evt file: the saved-log view over the read-only EvtParser.
    /// </summary>
    public class EvtCtrl : ElfMaxRowsCtrl
    {
        public void SetCfg(EvtParser parser)
        {
            this.SetCfg(parser, parser.FullName);
        }
    }
}
