/*
 * Reads the count-prefixed arrays that BinaryWriterExtensions writes: an Int32 length, then that
 * many elements, so a null array written as count 0 comes back as an empty array.
 */
namespace System.IO
{
    public static class BinaryReaderExtensions
    {
        public static string[] ReadStrings(this BinaryReader br)
        {
            // A negative count makes the array allocation throw OverflowException; a count of 0
            // yields an empty array without reading further.
            int len = br.ReadInt32();
            string[] value = new string[len];
            for (int i=0; i<len; i++)
            {
                value[i] = br.ReadString();
            }

            return value;
        }

        /// <summary>
        /// Reads the layout WriteUInts produces: an Int32 count, then that many UInt32 values.
        /// </summary>
        public static uint[] ReadUInts(this BinaryReader br)
        {
            int len = br.ReadInt32();
            uint[] value = new uint[len];
            for (int i = 0; i < len; i++)
            {
                value[i] = br.ReadUInt32();
            }

            return value;
        }
    }

}
