/*
 * Wraps a plain string as a selectable item whose Id is the string's hash code, or 0 for null.
 * Because string hashes can differ between processes, Ids can only be compared within one run.
 */
using XPlatformShared;

namespace ServerManagerLibrary
{
    public class StringListItem : IPolymorphicType
    {
        public int Id { get; private set; }
        public string Name { get; private set; }
        public string ImageStyle { get; private set; }

        public StringListItem(string name)
        {
            Name = name;
            Id = Name?.GetHashCode() ?? 0;
        }

        public StringListItem(string name, string imageStyle)
        {
            Name = name;
            Id = Name?.GetHashCode() ?? 0;
            ImageStyle = imageStyle;
        }
    }
}
