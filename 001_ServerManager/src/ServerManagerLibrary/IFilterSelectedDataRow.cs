/*
 * Declares a single parameterless, void method for filtering the selected entries.
 */
namespace ServerManagerLibrary
{
    public interface IFilterSelectedDataRow
    {
        void FilterSelectedEntries();
    }
}
