/*
 * Exposes a read-only help topic string.
 */
namespace ServerManagerLibrary
{
    public interface IHelpTopic
    {
        string HelpTopic { get; }
    }
}
