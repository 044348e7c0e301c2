/*
 * Contract for items with an int Id that turn themselves into an object-array row for a given
 * DataTableEx.
 */
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public interface IToRow
    {
        int Id { get; }
        object[] ToRow(DataTableEx dt);
    }
}
