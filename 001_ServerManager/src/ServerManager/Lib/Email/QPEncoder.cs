using System;
using System.IO;
using System.Text;

namespace ServerManager.Lib.Email
{
    /// <summary>Quoted-printable encoding (RFC 2045) of bodies, and RFC 2047 "Q" encoded words for headers.</summary>
    public class QPEncoder : IEncoder
    {
        private const int MAX_LINE = 76;
        private static readonly QPEncoder instance = new QPEncoder();

        private QPEncoder() { }

        public static QPEncoder GetInstance()
        {
            return instance;
        }

        public string ContentTransferEncodingString { get { return "quoted-printable"; } }

        public void Encode(StringReader source, StringWriter destination, Encoding charset)
        {
            string line;
            bool first = true;
            while ((line = source.ReadLine()) != null)
            {
                if (!first) destination.Write("\r\n");
                first = false;
                EncodeLine(charset.GetBytes(line), destination);
            }
        }

        public void Encode(FileStream filestream, StringWriter destination, Encoding charset)
        {
            using (StreamReader reader = new StreamReader(filestream, charset))
            {
                Encode(new StringReader(reader.ReadToEnd()), destination, charset);
            }
        }

        /// <summary>Binary data keeps its bytes as they are: CR and LF are encoded too.</summary>
        public void Encode(BinaryReader binaryreader, StringWriter destination)
        {
            MemoryStream ms = new MemoryStream();
            byte[] buffer = new byte[4096];
            int n;
            while ((n = binaryreader.Read(buffer, 0, buffer.Length)) > 0) ms.Write(buffer, 0, n);
            EncodeLine(ms.ToArray(), destination);
        }

        /// <summary>
        /// Printable ASCII is returned as it is unless forceencoding; otherwise the value becomes
        /// encoded words "=?charset?Q?...?=", each at most 75 characters.
        /// </summary>
        public string EncodeHeaderString(string name, string val, Encoding charset, bool forceencoding)
        {
            if (val == null) return string.Empty;
            if (!forceencoding && IsPlainAscii(val)) return val;

            string prefix = "=?" + charset.WebName + "?Q?";
            StringBuilder result = new StringBuilder();
            StringBuilder word = new StringBuilder();
            foreach (char c in val)
            {
                string encoded = EncodeHeaderChar(c, charset);
                if (prefix.Length + word.Length + encoded.Length + 2 > 75)
                {
                    result.Append(prefix).Append(word).Append("?=").Append("\r\n ");
                    word.Length = 0;
                }
                word.Append(encoded);
            }
            result.Append(prefix).Append(word).Append("?=");
            return result.ToString();
        }

        private static string EncodeHeaderChar(char c, Encoding charset)
        {
            if (c == ' ') return "_";
            if (c > 32 && c < 127 && c != '=' && c != '?' && c != '_' && c != '"') return c.ToString();
            StringBuilder sb = new StringBuilder();
            foreach (byte b in charset.GetBytes(c.ToString())) sb.AppendFormat("={0:X2}", b);
            return sb.ToString();
        }

        private static bool IsPlainAscii(string val)
        {
            foreach (char c in val)
                if (c < 32 || c > 126) return false;
            return true;
        }

        /// <summary>Writes one line, with soft line breaks ("=" at the end) to keep lines at most 76 characters.</summary>
        private static void EncodeLine(byte[] bytes, StringWriter destination)
        {
            int lineLength = 0;
            for (int i = 0; i < bytes.Length; i++)
            {
                byte b = bytes[i];
                bool last = i == bytes.Length - 1;
                string s;
                // Space and tab stay literal except at the end of a line, where they would be lost.
                if ((b >= 33 && b <= 126 && b != (byte)'=') || ((b == 32 || b == 9) && !last))
                    s = ((char)b).ToString();
                else
                    s = string.Format("={0:X2}", b);

                if (lineLength + s.Length > MAX_LINE - 1)
                {
                    destination.Write("=\r\n");
                    lineLength = 0;
                }
                destination.Write(s);
                lineLength += s.Length;
            }
        }
    }
}
