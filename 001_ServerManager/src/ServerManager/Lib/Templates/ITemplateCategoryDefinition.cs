using System.Collections.Generic;

namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// A group of template types in the template type lists, with its sub-groups.
    /// </summary>
    public interface ITemplateCategoryDefinition
    {
        string Name { get; }

        string Description { get; }

        bool IsAvailable { get; }

        List<ITemplateCategoryDefinition> SubCategoryDefinitions { get; }

        List<ITemplateDefinition> MonitorDefinitions { get; }
    }
}
