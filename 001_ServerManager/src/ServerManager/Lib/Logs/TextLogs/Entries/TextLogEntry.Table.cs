using ServerManager.Lib.Logs.TextLogs.Filters;

namespace ServerManager.Lib.Logs.TextLogs.Entries
{
    public partial class TextLogEntry
    {
        /// <summary>
        /// Splits the message into the columns of a table filter.
        /// </summary>
        public void Parse(TableFilterCfg tableFilterCfg)
        {
            this.Parse(tableFilterCfg.Delimiter);
        }
    }
}
