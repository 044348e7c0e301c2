/*
 * Declares next, previous and find-all search commands for a data grid, all parameterless and
 * void.
 */
namespace ServerManagerLibrary
{
    public interface IFindDataGrid
    {
        void FindNext();
        void FindPrevious();
        void FindAll();
    }
}
