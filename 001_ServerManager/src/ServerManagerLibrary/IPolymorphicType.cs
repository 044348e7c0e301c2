/*
 * Exposes a read-only int id, a name and an image style string.
 */
namespace ServerManagerLibrary
{
    public interface IPolymorphicType
    {
        int Id { get; }
        string Name { get; }
        string ImageStyle { get; }
    }
}
