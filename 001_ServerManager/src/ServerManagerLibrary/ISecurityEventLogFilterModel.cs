/*
 * Interface contract exposing user filters and filter ids, plus a filter option that callers can
 * both read and set.
 */
namespace ServerManagerLibrary
{
    public interface ISecurityEventLogFilterModel
    {
        UserFiltersModel UserFiltersModel { get; }
        FkIdsModel FilterIds { get; }
        FilterOptionTypes FilterOption { get; set; }
    }
}
