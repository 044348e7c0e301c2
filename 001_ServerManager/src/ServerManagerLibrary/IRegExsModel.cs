/*
 * Adds a list of RegExModel items to the columns model contract.
 */
namespace ServerManagerLibrary
{
    public interface IRegExsModel: IColumnsModel
    {
        ListModel<RegExModel> RegExsModel { get; }
    }
}
