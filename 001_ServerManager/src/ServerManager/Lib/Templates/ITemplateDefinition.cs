namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// What the template type lists show of one monitor type.
    /// </summary>
    public interface ITemplateDefinition
    {
        string Name { get; }

        string Description { get; }

        TemplateTypes Type { get; }
    }
}
