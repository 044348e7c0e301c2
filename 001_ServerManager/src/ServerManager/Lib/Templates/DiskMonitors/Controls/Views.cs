namespace ServerManager.Lib.Templates.DiskMonitors.Controls
{
    /// <summary>
    /// Where a directory control is shown: in a template's editor.
    /// </summary>
    public enum Views : byte
    {
        Template
    }
}
