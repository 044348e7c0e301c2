/*
 * Holds only a flag, off by default, marking an item as a separator.
 */
namespace ServerManagerLibrary
{
    public class SeparatorViewModel : BaseViewModel
    {
        public bool IsSeparator { get; set; } = false;
    }
}
