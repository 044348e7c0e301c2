namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// Base for template definitions; the display text is the name.
    /// </summary>
    public abstract class BaseTemplateDefinition
    {
        public abstract string Name { get; }

        public abstract TemplateTypes Type
        {
            get;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
