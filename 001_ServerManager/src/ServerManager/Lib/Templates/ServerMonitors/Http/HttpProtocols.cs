namespace ServerManager.Lib.Templates.ServerMonitors.Http
{
    /// <summary>
    /// The scheme of a monitored URL; the names are the scheme as written in the URL.
    /// </summary>
    public enum HttpProtocols : byte
    {
        http,
        https
    }
}
