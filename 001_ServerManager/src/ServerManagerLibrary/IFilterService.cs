/*
 * Declares an object-typed match test plus a filter id. The generic variant adds an IsMatch that
 * takes a BaseEntry-derived T directly.
 */
namespace ServerManagerLibrary
{
    public interface IFilterService
    {
        bool IsMatch(object e);

        uint FilterId { get; }
    }

    public interface IFilterService<T> : IFilterService where T : BaseEntry
    {
        bool IsMatch(T e);
    }
}
