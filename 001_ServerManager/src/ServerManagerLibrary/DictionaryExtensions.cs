/*
 * Turns a string-keyed dictionary into a two-column attribute/value table, and caches compiled
 * regular expressions by their pattern text. ToDataTable localizes each key through the resource
 * manager and formats only string, int, uint and bool values. Set returns the cached Regex for a
 * pattern or compiles and stores a new one.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using XPlatformShared;
using XPlatformShared.Data;
using XPlatformShared.Extensions;

namespace ServerManagerLibrary
{
    public static class DictionaryExtensions
    {
        public static DataTableEx ToDataTable(this Dictionary<string, object> val, string title)
        {
            string s;
            DataTableEx dt = new DataTableEx(title);

            _ = dt.AddColumn("ATTRIBUTE", Resources.ATTRIBUTE, DataTableDataTypes.String, true);
            _ = dt.AddColumn("VALUE", Resources.VALUE, DataTableDataTypes.String, true);

            foreach (KeyValuePair<string, object> kvp in val)
            {
                // A key with no matching resource string, or an empty one, is shown as the raw key
                // instead.
                s = Resources.ResourceManager.GetString(kvp.Key);

                if (string.IsNullOrEmpty(s))
                    s = kvp.Key;

                string v;
                switch (kvp.Value)
                {
                    case string sv:
                        v = sv;
                        break;
                    case int iv:
                        v = iv.ToIntegerString();
                        break;
                    case uint uiv:
                        v = uiv.ToIntegerString();
                        break;
                    case bool biv:
                        v = biv ? Resources.TRUE : Resources.FALSE;
                        break;
                    default:
                        // Any other value type, and a null value, matches no pattern case, so the
                        // entry is skipped and gets no row.
                        continue;
                }
                _ = dt.AddRow(new DataRowEx(dt, new object[] { s, v }));
            }
            return dt;
        }

        public static Regex Set(this Dictionary<string, Regex> compiledRegExs, RegExModel model)
        {
            Regex regEx;
            // The cache key is the model's actual pattern text, so two models with the same text
            // share one Regex instance.
            string k = model.GetActualValue();
            if (compiledRegExs.ContainsKey(k))
            {
                regEx = compiledRegExs[k];
            }
            else
            {
                // If the pattern does not parse, the Regex constructor throws and nothing is added
                // to the cache.
                regEx = new Regex(k);
                compiledRegExs.Add(k, regEx);
            }
            return regEx;
        }
    }
}
