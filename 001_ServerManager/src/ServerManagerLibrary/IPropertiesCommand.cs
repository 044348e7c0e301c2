/*
 * Exposes a read-only ICommand named PropertiesCommand.
 */
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public interface IPropertiesCommand
    {
        ICommand PropertiesCommand { get; }
    }
}
