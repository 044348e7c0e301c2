/*
 * Exposes a ushort day count, from 0 to 65535, and a ValidateChain flag, both read-only.
 */
namespace ServerManagerLibrary
{
    public interface IExpirationDays
    {
        ushort Days { get; }
        bool ValidateChain { get; }
    }
}
