/*
 * Contract with a single Select operation that takes no arguments and returns nothing.
 */
namespace ServerManagerLibrary
{
    public interface ISelectObjectsViewModel
    {
        void Select();
    }
}
