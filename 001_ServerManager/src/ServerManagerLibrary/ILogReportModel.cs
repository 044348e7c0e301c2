/*
 * Exposes a log report's read-only filter settings: referenced filter ids, a filter option, day
 * and time, date criteria and user filters.
 */
namespace ServerManagerLibrary
{
    public interface ILogReportModel
    {
        FkIdsModel FilterIds { get; }
        FilterOptionTypes FilterOption { get; }
        DayTimeXModel DayTimeXModel { get; }
        DateCriteriaModel DateCriteriaModel { get; }
        UserFiltersModel UserFiltersModel { get; }
    }
}
