namespace ServerManager.Lib.Monitors
{
    /// <summary>
    /// A state whose result holds one item per file of a mask.
    /// </summary>
    public interface IFileResultItem
    {
        MonitorResult GetLastItemResult(string key, string fileName);
    }
}
