/*
 * Int enum with explicit values from 1 to 4, so default(OperationClass) is 0, which names no
 * member.
 */
namespace ServerManagerLibrary
{
    public enum OperationClass
    {
        IN = 1,
        CS = 2,
        CH = 3,
        HS = 4
    }
}
