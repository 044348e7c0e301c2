/*
 * Writes strings and arrays so that nulls never reach BinaryWriter. A null string becomes an empty
 * one, and a null array is written as Int32 count 0, the same bytes an empty array produces, so
 * readers cannot tell the two apart.
 */
namespace System.IO
{
    public static class BinaryWriterExtensions
    {
        public static void WriteString(this BinaryWriter bw, string value)
        {
            // BinaryWriter.Write(string) throws on null, so this substitution lets the
            // SerializeOut methods write unset fields; such a value reads back as an empty string
            // rather than null.
            if (value == null)
            {
                value = string.Empty;
            }

            bw.Write(value);
        }

        public static void WriteStrings(this BinaryWriter bw, string[] value)
        {
            if (value == null)
            {
                bw.Write(0);
            }
            else
            {
                bw.Write(value.Length);
                foreach (string s in value)
                {
                    WriteString(bw, s);
                }
            }
        }

        public static void WriteBytes(this BinaryWriter bw, byte[] value)
        {
            if (value == null)
            {
                bw.Write(0);
            }
            else
            {
                bw.Write(value.Length);
                // The raw bytes follow the count with no per-element prefix, so 3 bytes take 4 + 3
                // = 7 bytes on the stream.
                bw.Write(value);
            }
        }

        /// <summary>
        /// Writes an Int32 count and then each value (an SNMP object identifier's numbers, say);
        /// null is written as count 0.
        /// </summary>
        public static void WriteUInts(this BinaryWriter bw, uint[] value)
        {
            if (value == null)
            {
                bw.Write(0);
            }
            else
            {
                bw.Write(value.Length);
                foreach (uint u in value)
                {
                    bw.Write(u);
                }
            }
        }
    }
}
