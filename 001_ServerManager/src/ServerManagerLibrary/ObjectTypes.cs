/*
 * Byte enum of object kinds, numbered implicitly: Unknown is 0, Computer 1, OrganizationalUnit 2
 * and User 3.
 */
namespace ServerManagerLibrary
{
    public enum ObjectTypes : byte
    {
        Unknown,
        Computer,
        OrganizationalUnit,
        User
    }
}
