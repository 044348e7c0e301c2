namespace ServerManager.Lib.Templates.LogMonitors.TextLog
{
    /// <summary>
    /// A text log mask with the pattern its entries follow and the logical file name its files
    /// are shown under.
    /// </summary>
    public interface IEntryPatternCfg
    {
        EntryPatternCfg EntryPatternCfg { get; set; }

        bool UseLogicalFileName { get; set; }

        string LogicalFileName { get; set; }
    }
}
