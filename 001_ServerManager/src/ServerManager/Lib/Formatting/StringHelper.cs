/*
 * Text helpers for display: masking, short listings capped at ten entries, and a string-array
 * comparison where null equals empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;


namespace ServerManager.Lib.Formatting {
	public static class StringHelper {
		/// <summary>
		/// Shows a number with group separators and no decimals, e.g. 1234567 as "1,234,567" under
		/// an English culture.
		/// </summary>
		public const string NUMERIC_FORMAT = "{0:n0}";

		/// <summary>
		/// Gives one asterisk per character, so "abc" becomes "***".
		/// </summary>
		public static string	MaskString(string val)
		{
			StringBuilder sb = new StringBuilder();

			for(int x = 0;x < val.Length;x++) {
				sb.Append("*");
			}

			return sb.ToString();
		}

		public static string ToListString(this IEnumerable<object> objects)
		{
			// Count walks the sequence once, and the foreach below walks it a second time.
			if(objects == null || System.Linq.Enumerable.Count( objects ) == 0)
			{
				return "  (NONE)" + Environment.NewLine;
			}

			int total = 0;
			StringBuilder sb = new StringBuilder();
			foreach(object o in objects)
			{
				// The check comes before the item is added, so exactly ten items print in full,
				// while twelve print ten lines and then "  ...".
				if(total == 10)
				{
					sb.AppendLine("  ...");
					break;
				}
				// SFTP entries are listed by their full path; everything else uses ToString.
				Renci.SshNet.Sftp.SftpFile f = o as Renci.SshNet.Sftp.SftpFile;
				if(f != null) {
					sb.AppendLine("  " + f.FullName);
				}
				else {
					sb.AppendLine("  " + o.ToString());
				}
				total++;
			}
			return sb.ToString();
		}

		public static string ToListString(string title, List<Object> objects)
		{
			// Unlike the extension overload, empty input gives an empty string, with no title and
			// no "(NONE)" line.
			if(objects == null || objects.Count == 0) {
				return String.Empty;
			}
			int total = 0;
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(title);
			sb.AppendLine();
			foreach(object o in objects) {
				if(total == 10) {
					sb.AppendLine("  ...");
					break;
				}
				sb.AppendLine("  " + o.ToString());
				total++;
			}
			sb.AppendLine();
			return sb.ToString();
		}

		public static bool IsEquivelent(string[] v1, string[] v2)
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

			// String != compares values, so equal text in separate instances still matches. The
			// comparison is ordinal and case-sensitive.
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
