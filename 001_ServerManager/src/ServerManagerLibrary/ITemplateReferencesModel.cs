/*
 * Contract to test whether a template is referenced and to remove those references.
 */
namespace ServerManagerLibrary
{
    public interface ITemplateReferencesModel
    {
        bool References(TemplateModel model);
        void RemoveReferences(TemplateModel model);
    }
}
