/*
 * Pairs a nullable proximity filter id with a hook for proximity filter updates.
 */
namespace ServerManagerLibrary
{
    public interface IProximityFilterViewModel
    {
        uint? ProximityFilterId { get; set; }

        void OnProximityFilterUpdated();
    }
}
