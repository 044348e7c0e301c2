/*
 * Exposes one read-only BaseModel named TypeModel.
 */
namespace ServerManagerLibrary
{
    public interface IItemModelsTemplate
    {
        BaseModel TypeModel { get; }
    }
}
