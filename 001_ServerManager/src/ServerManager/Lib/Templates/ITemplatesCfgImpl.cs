using System.Collections.Generic;

namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// What SelectTemplatesCtrl edits: the templates assigned to the configurations its owner edits.
    /// </summary>
    public interface ITemplatesCfgImpl
    {
        void AddTemplate(object sender, uint id);

        void AddTemplates(object sender, List<TemplateCfg> templateCfgs);

        void RemoveTemplate(object sender, uint id);

        void ClearTemplates(object sender);

        List<TemplateCfgItem> GetTemplateCfgItems(object sender);
    }
}
