namespace ServerManager.Lib.Templates.LogMonitors.TextLog
{
    /// <summary>
    /// A text log mask's read method.
    /// </summary>
    public interface IReadMethodCfg
    {
        ReadMethods ReadMethod { get; set; }
    }
}
