namespace ServerManager.Lib.Reports.Summary
{
    /// <summary>
    /// How a summary report groups its monitors. Stored as one byte by the report and web output
    /// settings, so the values keep their order.
    /// </summary>
    public enum GroupBys : byte
    {
        Host,
        Template,
        TemplateType,
        /// <summary>One group per monitor (host and template).</summary>
        Monitor,
        /// <summary>One row per item of a monitor (a drive, a path, a file).</summary>
        MonInstance
    }
}
