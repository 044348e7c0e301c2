/*
 * Formats objects as lines indented by two spaces, capped at ten. When an eleventh item exists,
 * the list ends with "  ...". The untitled form returns a localized "none" line for null or empty
 * input. The titled form returns an empty string in that case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using XPlatformShared;

namespace ServerManagerLibrary {
    public class StringUtil {

        /// <summary>
        /// Composite format for whole numbers with group separators; e.g. 12345 gives "12,345"
        /// under an English culture.
        /// </summary>
        public const string NUMERIC_FORMAT = "{0:n0}";

        /// <summary>
        /// Count() can enumerate the sequence once before the loop enumerates it again. Exactly ten
        /// items print no "...", because the marker is added only when an eleventh is reached.
        /// </summary>
        public static string ToListString(IEnumerable<object> objects) {
            if(objects == null || objects.Count() == 0) {
                return "  " + Resources.NONE + "\r\n";
            }
            int items = 0;
            StringBuilder sb = new StringBuilder();
            foreach(var model in objects) {
                if(items == 10) {
                    sb.AppendLine("  ...");
                    break;
                }
                sb.AppendLine("  " + model.ToString());
                items++;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Output is the title, a blank line, up to ten items, then a trailing blank line.
        /// </summary>
        public static string ToListString(string title, List<object> objects) {
            if(objects == null || objects.Count == 0) {
                return String.Empty;
            }
            int items = 0;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(title);
            sb.AppendLine();
            foreach(var model in objects) {
                if(items == 10) {
                    sb.AppendLine("  ...");
                    break;
                }
                sb.AppendLine("  " + model.ToString());
                items++;
            }
            sb.AppendLine();
            return sb.ToString();
        }
    }
}
