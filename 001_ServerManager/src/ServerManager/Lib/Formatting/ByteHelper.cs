/*
 * Turns bytes into text for display (spaced hex, or per-byte characters with nulls shown as dots)
 * and parses hex back into bytes. Its equality checks treat null and empty as the same.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ServerManager.Lib.Formatting {
	public static class ByteHelper {
		/// <summary>
		/// Writes two uppercase hex digits per byte with single spaces between them, so {0x0A,
		/// 0xFF} gives "0A FF" and an empty array gives "".
		/// </summary>
		public static string ToHexString(byte[] val)
		{
			StringBuilder sb = new StringBuilder(64);

			for(int i = 0;i < val.Length;i++)
			{
				if(i == 0)
				{
					sb.Append(String.Format("{0:X2}", val[i]));
				}
				else
				{
					sb.Append(String.Format(" {0:X2}", val[i]));
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Each of the first count bytes is decoded alone, so only single-byte characters come
		/// through as themselves. count must not exceed buf.Length. For example, {0x41, 0x00, 0x42}
		/// with count 3 gives "A.B".
		/// </summary>
		public static string ToUTF8String(byte[] buf, int count)
		{
			StringBuilder sb = new StringBuilder();

			for(int x = 0;x < count;x++) {
				byte[] utf = new byte[1];
				utf[0] = buf[x];
				string buffer = Encoding.UTF8.GetString(utf);
				if(buffer == "\0") {
					buffer = "."; // Convert nulls into dots
				}
				sb.Append(buffer);
			}
			return sb.ToString();
		}

		public static byte[] HexStringToBytes(string data)
		{
			// Expects hex pairs with no separators: "0AFF" gives {0x0A, 0xFF}. An odd length makes
			// the last Substring throw.
			byte[] val = new byte[data.Length / 2];
			int valPos = 0;

			for(int i = 0;i < data.Length;i+=2) {
				int byteVal = Convert.ToUInt16(data.Substring(i, 2), 16);
				val[valPos] = (byte)byteVal;
				valPos++;
			}
			return val;
		}

		/// <summary>
		/// Null equals an empty list, so null against {1} is false. Otherwise the counts must match
		/// and the bytes are compared position by position.
		/// </summary>
		public static bool IsEquivelent(List<byte> bt1, List<byte> bt2)
		{
			if(bt1 == null && bt2 == null) {
				return true;
			}
			if(bt1 == null && bt2 != null && bt2.Count == 0) {
				return true;
			}
			if(bt2 == null && bt1 != null && bt1.Count == 0) {
				return true;
			}

			if(bt1 != null && bt2 != null && bt1.Count == bt2.Count)
			{
				for(int x = 0;x < bt1.Count;x++) {
					if(bt1[x] != bt2[x]) {
						return false;
					}
				}
				return true;
			}
			return false;
		}

		public static bool IsEquivelent(byte[] v1, byte[] v2)
		{
			if(v1 == null && v2 == null) {
				return true;
			}
			if(v1 == null && v2 != null && v2.Length == 0) {
				return true;
			}
			if(v2 == null && v1 != null && v1.Length == 0) {
				return true;
			}

			if(v1 != null && v2 != null && v1.Length == v2.Length)
			{
				for(int x = 0;x < v1.Length;x++) {
					if(v1[x] != v2[x]) {
						return false;
					}
				}
				return true;
			}

			return false;
		}

	}
}
