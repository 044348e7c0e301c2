/*
 * Declares one method returning key parameters as a uint array.
 */
namespace ServerManagerLibrary
{
    public interface IKeyParameters
    {
        uint[] GetKeyParameters();
    }
}
