/*
 * Contract exposing a read-only flag saying whether the previous day is used.
 */
namespace ServerManagerLibrary
{
    public interface IUsePreviousDayModel
    {
        bool UsePreviousDay { get; }
    }
}
