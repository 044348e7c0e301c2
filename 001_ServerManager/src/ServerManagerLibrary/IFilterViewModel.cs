/*
 * Pairs a nullable filter id, which can therefore hold no filter, with a hook for filter updates.
 */
namespace ServerManagerLibrary
{
    public interface IFilterViewModel
    {
        uint? FilterId { get; set; }

        void OnFilterUpdated();
    }
}
