/*
 * Reads and changes a Windows registry through the WMI StdRegProv class in the given
 * ManagementScope, so the same calls work on whatever machine the scope connects to. Callers pass
 * a full key string, and Parse splits it into a RegistryRootKeys member, sent as the uint hDefKey,
 * and a subkey path, sent as sSubKeyName. Each public method taking a key string, apart from
 * Parse, binds a fresh ManagementClass. The overloads taking a ManagementClass let loops and
 * recursions reuse one binding. Every provider call goes through WmiHelper.InvokeMethod, and key
 * and value listings come back sorted by name.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using System.Management;
using ServerManager.Lib.Wmi;

namespace ServerManager.Lib.Registry
{
    public static class RegistryHelper
    {
        /// <summary>
        /// WMI path of the StdRegProv class with a DEFAULT namespace prefix; every ManagementClass
        /// here is built from it against the caller's scope.
        /// </summary>
        public const string MGMT_PATH = "DEFAULT:StdRegProv";
        /// <summary>
        /// Names of StdRegProv methods, parameters and output properties. ManagementBaseObject
        /// properties are indexed by these strings, so a misspelling fails only at run time.
        /// </summary>
        private const string SNAMES = "sNames";
        private const string ENUMVALUES = "EnumValues";
        private const string ENUMKEY = "EnumKey";
        private const string HDEFKEY = "hDefKey";
        private const string SSUBKEYNAME = "sSubKeyName";
        private const string RETURNVALUE = "ReturnValue";
        private const string TYPES = "Types";
        private const string SVALUENAME = "sValueName";
        private const string SVALUE = "sValue";
        private const string UVALUE = "uValue";

        /// <summary>
        /// Provider method names. Each one is passed both to GetMethodParameters and to
        /// InvokeMethod, and both calls must name the same method for the parameter object to fit
        /// it.
        /// </summary>
        private const string CREATEKEY = "CreateKey";
        private const string DELETEKEY = "DeleteKey";
        private const string GETSTRINGVALUE = "GetStringValue";
        private const string GETEXPANDEDSTRINGVALUE = "GetExpandedStringValue";
        private const string GETMULTISTRINGVALUE = "GetMultiStringValue";
        private const string GETDWORDVALUE = "GetDWORDValue";
        private const string GETQWORDVALUE = "GetQWORDValue";
        private const string GETBINARYVALUE = "GetBinaryValue";
        private const string SETSTRINGVALUE = "SetStringValue";
        private const string SETBINARYVALUE = "SetBinaryValue";
        private const string SETDWORDVALUE = "SetDWORDValue";
        private const string SETQWORDVALUE = "SetQWORDValue";
        private const string SETEXPANDEDSTRINGVALUE = "SetExpandedStringValue";
        private const string SETMULTISTRINGVALUE = "SetMultiStringValue";
        private const string DELETEVALUE = "DeleteValue";

        /// <summary>
        /// The root part goes into hDefKey and the rest into sSubKeyName; a key with no backslash
        /// sends an empty sSubKeyName.
        /// </summary>
        public static void CreateKey(ManagementScope ms, string key)
        {
            string path;
            RegistryRootKeys root = Parse(key, out path);
            ManagementClass mc = new ManagementClass(ms, new ManagementPath(MGMT_PATH), new ObjectGetOptions());
            ManagementBaseObject parameters = mc.GetMethodParameters(CREATEKEY);
            parameters[HDEFKEY] = (uint)root;
            parameters[SSUBKEYNAME] = path;
            WmiHelper.InvokeMethod(ms, mc, CREATEKEY, parameters);
        }

        /// <summary>
        /// Subkeys are deleted recursively before the key itself, because the provider's DeleteKey does
        /// not remove a key that still has subkeys.
        /// </summary>
        public static void DeleteKey(ManagementScope ms, string key)
        {
            // One ManagementClass is bound here and shared by every recursive call below.
            DeleteKey(ms, new ManagementClass(ms, new ManagementPath(MGMT_PATH), new ObjectGetOptions()), key);
        }

        /// <summary>
        /// Deletes depth-first. For X\A whose subkey B holds C, the calls delete X\A\B\C, then
        /// X\A\B, then X\A, each key only after all of its children.
        /// </summary>
        private static void DeleteKey(ManagementScope ms, ManagementClass mo, string key)
        {
            string path;
            RegistryRootKeys root = Parse(key, out path);
            foreach (string subKey in EnumerateKeys(ms, mo, root, path))
            {
                // The child's full key is rebuilt as a string so this overload can parse it
                // again into a root and a path, and delete its own subkeys first.
                DeleteKey(ms, mo, key + @"\" + subKey);
            }
            // Runs only after the loop, so every subkey enumerated above has already been removed.
            ManagementBaseObject parameters = mo.GetMethodParameters(DELETEKEY);
            parameters[HDEFKEY] = (uint)root;
            parameters[SSUBKEYNAME] = path;
            WmiHelper.InvokeMethod(ms, mo, DELETEKEY, parameters);
        }

        public static string[] EnumerateKeys(ManagementScope ms, string key)
        {
            string path;
            RegistryRootKeys root = Parse(key, out path);
            ManagementClass mo = new ManagementClass(ms, new ManagementPath(MGMT_PATH), new ObjectGetOptions());
            return EnumerateKeys(ms, mo, root, path);
        }

        /// <summary>
        /// Returns the subkey names of root plus path, or an empty array when sNames comes back
        /// null. Names are sorted with the default string comparer, which is culture-sensitive.
        /// </summary>
        public static string[] EnumerateKeys(ManagementScope ms, ManagementClass mo, RegistryRootKeys root, string path)
        {
            ManagementBaseObject parameters = mo.GetMethodParameters(ENUMKEY);
            parameters[HDEFKEY] = (uint)root;
            parameters[SSUBKEYNAME] = path;
            string[] outParameter = (string[])WmiHelper.InvokeMethod(ms, mo, ENUMKEY, parameters).Properties[SNAMES].Value;
            return ((outParameter == null) ? new string[0] : (from i in outParameter
                                                              select i).OrderBy<string, string>(i => i).ToArray<string>());
        }

        public static RegistryAttribute[] EnumerateValues(ManagementScope ms, string key)
        {
            string path;
            RegistryRootKeys root = Parse(key, out path);
            ManagementClass mo = new ManagementClass(ms, new ManagementPath(MGMT_PATH), new ObjectGetOptions());
            return EnumerateValues(ms, mo, root, path);
        }

        /// <summary>
        /// sNames and Types come back as parallel arrays: Types[i] is the type code of sNames[i].
        /// The code is cast straight to RegistryValueKind, whose numbers match the registry's type
        /// codes. If either array is null, the key is treated as having no values.
        /// </summary>
        public static RegistryAttribute[] EnumerateValues(ManagementScope ms, ManagementClass mo, RegistryRootKeys root, string path)
        {
            ManagementBaseObject parameters = mo.GetMethodParameters(ENUMVALUES);
            parameters[HDEFKEY] = (uint)root;
            parameters[SSUBKEYNAME] = path;
            ManagementBaseObject result = WmiHelper.InvokeMethod(ms, mo, ENUMVALUES, parameters);
            string[] names = (string[])result[SNAMES];
            int[] types = (int[])result[TYPES];
            if ((names == null) || (types == null))
            {
                return new RegistryAttribute[0];
            }
            RegistryAttribute[] attributes = new RegistryAttribute[names.Length];
            for (int i = 0; i < attributes.Length; i++)
            {
                attributes[i] = new RegistryAttribute(names[i], (RegistryValueKind)types[i]);
            }
            // Sorting runs after each name is paired with its type, so every pair stays intact
            // when the order changes.
            return (from i in attributes
                    select i).OrderBy<RegistryAttribute, string>(i => i.Name).ToArray<RegistryAttribute>();
        }

        /// <summary>
        /// Wraps the typed read below. A failure whose message contains 0x80070001 is replaced with
        /// a plain not-found message, and any other failure is rethrown with a bare throw so its
        /// stack trace is kept.
        /// </summary>
        public static RegistryAttributeValue GetValue(ManagementScope ms, string key, RegistryAttribute attribute)
        {
            try
            {
                string path;
                RegistryRootKeys root = Parse(key, out path);
                ManagementClass mo = new ManagementClass(ms, new ManagementPath(MGMT_PATH), new ObjectGetOptions());
                return GetValue(ms, mo, root, path, attribute);
            }
            catch (Exception exception)
            {
                if (exception.Message.Contains("0x80070001"))
                {
                    throw new Exception("Registry key attribute not found.");
                }
                throw;
            }
        }

        /// <summary>
        /// The attribute's DataType chooses the Get method. The string kinds read the sValue
        /// output, while DWord, QWord and Binary read uValue. Each output is cast straight to
        /// string, string[], uint, ulong or byte[], so the provider must return exactly that shape.
        /// </summary>
        private static RegistryAttributeValue GetValue(ManagementScope ms, ManagementClass mo, RegistryRootKeys root, string path, RegistryAttribute registryAttribute)
        {
            switch (registryAttribute.DataType)
            {
                case RegistryValueKind.String:
                    {
                        ManagementBaseObject parameters = mo.GetMethodParameters(GETSTRINGVALUE);
                        parameters[HDEFKEY] = (uint)root;
                        parameters[SSUBKEYNAME] = path;
                        parameters[SVALUENAME] = registryAttribute.Name;
                        return new RegistryAttributeValue(registryAttribute, (string)WmiHelper.InvokeMethod(ms, mo, GETSTRINGVALUE, parameters)[SVALUE]);
                    }
                case RegistryValueKind.ExpandString:
                    {
                        ManagementBaseObject parameters = mo.GetMethodParameters(GETEXPANDEDSTRINGVALUE);
                        parameters[HDEFKEY] = (uint)root;
                        parameters[SSUBKEYNAME] = path;
                        parameters[SVALUENAME] = registryAttribute.Name;
                        return new RegistryAttributeValue(registryAttribute, (string)WmiHelper.InvokeMethod(ms, mo, GETEXPANDEDSTRINGVALUE, parameters)[SVALUE]);
                    }
                case RegistryValueKind.MultiString:
                    {
                        ManagementBaseObject parameters = mo.GetMethodParameters(GETMULTISTRINGVALUE);
                        parameters[HDEFKEY] = (uint)root;
                        parameters[SSUBKEYNAME] = path;
                        parameters[SVALUENAME] = registryAttribute.Name;
                        return new RegistryAttributeValue(registryAttribute, (string[])WmiHelper.InvokeMethod(ms, mo, GETMULTISTRINGVALUE, parameters)[SVALUE]);
                    }
                case RegistryValueKind.DWord:
                    {
                        ManagementBaseObject parameters = mo.GetMethodParameters(GETDWORDVALUE);
                        parameters[HDEFKEY] = (uint)root;
                        parameters[SSUBKEYNAME] = path;
                        parameters[SVALUENAME] = registryAttribute.Name;
                        uint dwordValue = (uint)WmiHelper.InvokeMethod(ms, mo, GETDWORDVALUE, parameters)[UVALUE];
                        return new RegistryAttributeValue(registryAttribute, dwordValue);
                    }
                case RegistryValueKind.QWord:
                    {
                        ManagementBaseObject parameters = mo.GetMethodParameters(GETQWORDVALUE);
                        parameters[HDEFKEY] = (uint)root;
                        parameters[SSUBKEYNAME] = path;
                        parameters[SVALUENAME] = registryAttribute.Name;
                        ulong qwordValue = (ulong)WmiHelper.InvokeMethod(ms, mo, GETQWORDVALUE, parameters)[UVALUE];
                        return new RegistryAttributeValue(registryAttribute, qwordValue);
                    }
                case RegistryValueKind.Binary:
                    {
                        ManagementBaseObject parameters = mo.GetMethodParameters(GETBINARYVALUE);
                        parameters[HDEFKEY] = (uint)root;
                        parameters[SSUBKEYNAME] = path;
                        parameters[SVALUENAME] = registryAttribute.Name;
                        return new RegistryAttributeValue(registryAttribute, (byte[])WmiHelper.InvokeMethod(ms, mo, GETBINARYVALUE, parameters)[UVALUE]);
                    }
            }
            // Kinds with no case above, such as Unknown or None, are never read from the provider;
            // the value is built from the attribute alone.
            return new RegistryAttributeValue(registryAttribute);
        }

        public static RegistryAttributeValue[] GetValues(ManagementScope ms, string key)
        {
            try
            {
                string path;
                RegistryRootKeys root = Parse(key, out path);
                ManagementClass mo = new ManagementClass(ms, new ManagementPath(MGMT_PATH), new ObjectGetOptions());
                return GetValues(ms, mo, root, path);
            }
            catch (Exception exception)
            {
                if (exception.Message.Contains("0x80070001"))
                {
                    throw new Exception("Registry key attribute not found.");
                }
                throw;
            }
        }

        /// <summary>
        /// Makes one enumeration call plus one read per value, all on the same ManagementClass, and
        /// the result keeps EnumerateValues' name order. A single failing read ends the whole call
        /// and returns no partial array.
        /// </summary>
        public static RegistryAttributeValue[] GetValues(ManagementScope ms, ManagementClass mo, RegistryRootKeys root, string path)
        {
            RegistryAttribute[] attributes = EnumerateValues(ms, mo, root, path);
            RegistryAttributeValue[] values = new RegistryAttributeValue[attributes.Length];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = GetValue(ms, mo, root, path, attributes[i]);
            }
            return values;
        }

        /// <summary>
        /// Mirrors GetValue for writing. DataType picks the Set method and the member that is sent:
        /// StrValue, StrValues, UInt32Value, UInt64Value or BinaryValue. Unlike GetValue, a kind
        /// not listed throws NotImplementedException, and provider failures are not rewritten.
        /// </summary>
        public static void SetValue(ManagementScope ms, string key, RegistryAttributeValue value)
        {
            string path;
            RegistryRootKeys root = Parse(key, out path);
            ManagementClass mo = new ManagementClass(ms, new ManagementPath(MGMT_PATH), new ObjectGetOptions());
            switch (value.Attribute.DataType)
            {
                case RegistryValueKind.String:
                    {
                        ManagementBaseObject parameters = mo.GetMethodParameters(SETSTRINGVALUE);
                        parameters[HDEFKEY] = (uint)root;
                        parameters[SSUBKEYNAME] = path;
                        parameters[SVALUENAME] = value.Attribute.Name;
                        parameters[SVALUE] = value.StrValue;
                        WmiHelper.InvokeMethod(ms, mo, SETSTRINGVALUE, parameters);
                        break;
                    }
                case RegistryValueKind.ExpandString:
                    {
                        ManagementBaseObject parameters = mo.GetMethodParameters(SETEXPANDEDSTRINGVALUE);
                        parameters[HDEFKEY] = (uint)root;
                        parameters[SSUBKEYNAME] = path;
                        parameters[SVALUENAME] = value.Attribute.Name;
                        parameters[SVALUE] = value.StrValue;
                        WmiHelper.InvokeMethod(ms, mo, SETEXPANDEDSTRINGVALUE, parameters);
                        break;
                    }
                case RegistryValueKind.MultiString:
                    {
                        ManagementBaseObject parameters = mo.GetMethodParameters(SETMULTISTRINGVALUE);
                        parameters[HDEFKEY] = (uint)root;
                        parameters[SSUBKEYNAME] = path;
                        parameters[SVALUENAME] = value.Attribute.Name;
                        parameters[SVALUE] = value.StrValues;
                        WmiHelper.InvokeMethod(ms, mo, SETMULTISTRINGVALUE, parameters);
                        break;
                    }
                case RegistryValueKind.DWord:
                    {
                        ManagementBaseObject parameters = mo.GetMethodParameters(SETDWORDVALUE);
                        parameters[HDEFKEY] = (uint)root;
                        parameters[SSUBKEYNAME] = path;
                        parameters[SVALUENAME] = value.Attribute.Name;
                        parameters[UVALUE] = value.UInt32Value;
                        WmiHelper.InvokeMethod(ms, mo, SETDWORDVALUE, parameters);
                        break;
                    }
                case RegistryValueKind.QWord:
                    {
                        ManagementBaseObject parameters = mo.GetMethodParameters(SETQWORDVALUE);
                        parameters[HDEFKEY] = (uint)root;
                        parameters[SSUBKEYNAME] = path;
                        parameters[SVALUENAME] = value.Attribute.Name;
                        parameters[UVALUE] = value.UInt64Value;
                        WmiHelper.InvokeMethod(ms, mo, SETQWORDVALUE, parameters);
                        break;
                    }
                case RegistryValueKind.Binary:
                    {
                        ManagementBaseObject parameters = mo.GetMethodParameters(SETBINARYVALUE);
                        parameters[HDEFKEY] = (uint)root;
                        parameters[SSUBKEYNAME] = path;
                        parameters[SVALUENAME] = value.Attribute.Name;
                        parameters[UVALUE] = value.BinaryValue;
                        WmiHelper.InvokeMethod(ms, mo, SETBINARYVALUE, parameters);
                        break;
                    }
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Uses one parameter object for all deletes: hDefKey and sSubKeyName are set once and only
        /// sValueName changes per call. An empty array makes no provider call, and if a call
        /// throws, the values earlier in the array stay deleted.
        /// </summary>
        public static void DeleteValues(ManagementScope ms, string key, string[] values)
        {
            string path;
            RegistryRootKeys root = Parse(key, out path);
            ManagementClass mo = new ManagementClass(ms, new ManagementPath(MGMT_PATH), new ObjectGetOptions());
            ManagementBaseObject parameters = mo.GetMethodParameters(DELETEVALUE);
            parameters[HDEFKEY] = (uint)root;
            parameters[SSUBKEYNAME] = path;
            foreach (string valueName in values)
            {
                parameters[SVALUENAME] = valueName;
                WmiHelper.InvokeMethod(ms, mo, DELETEVALUE, parameters);
            }
        }

        public static RegistryTree GetRegistryTree(ManagementScope ms, string key)
        {
            string path;
            RegistryRootKeys root = Parse(key, out path);
            ManagementClass mo = new ManagementClass(ms, new ManagementPath(MGMT_PATH), new ObjectGetOptions());
            return GetRegistryTree(ms, mo, root, path);
        }

        /// <summary>
        /// Builds a tree that lists the children of every key along path but expands only the nodes
        /// on that path.
        /// </summary>
        public static RegistryTree GetRegistryTree(ManagementScope ms, ManagementClass mo, RegistryRootKeys root, string path)
        {
            RegistryTree parent = new RegistryTree();
            Recurse(ms, mo, root, parent, path);
            return parent;
        }

        /// <summary>
        /// Lists the subkeys of parent.Path, taken from the node and not from remainder, and adds a
        /// child for each. It then recurses only into the child whose name matches remainder's
        /// first segment. Example: for A\B, the first call finds A and recurses with B; that call
        /// lists A's subkeys, finds B and stops, because B has no backslash after it, so B's own
        /// subkeys are never listed. If a segment matches no subkey, the descent stops, but the
        /// listed siblings stay in the tree.
        /// </summary>
        private static void Recurse(ManagementScope ms, ManagementClass mo, RegistryRootKeys root, RegistryTree parent, string remainder)
        {
            string[] parts = remainder.Split(new char[] { '\\' });
            if (parts.Length != 0)
            {
                string[] subKeyNames = EnumerateKeys(ms, mo, root, parent.Path);
                // Replaces any subKeys already on the node, so each level holds exactly the names
                // just enumerated.
                parent.subKeys = new RegistryTree[subKeyNames.Length];
                for (int i = 0; i < subKeyNames.Length; i++)
                {
                    RegistryTree child = new RegistryTree(subKeyNames[i], parent);
                    parent.subKeys[i] = child;
                    // Key names compare case-insensitively, as the registry does, so a path typed
                    // in another case (or a registry that keeps names in lower case) still expands.
                    if (string.Equals(child.node, parts[0], StringComparison.OrdinalIgnoreCase))
                    {
                        // Searches the full remainder, not parts[0]; -1 means the matched child is
                        // the last segment and the walk stops there.
                        int separator = remainder.IndexOf('\\');
                        if (separator != -1)
                        {
                            Recurse(ms, mo, root, child, remainder.Substring(separator + 1));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits at the first backslash. The part before it must spell a RegistryRootKeys member
        /// in the case Enum.Parse expects, or Enum.Parse throws ArgumentException. Example: X\A\B,
        /// with X a member, gives index 1, rootName X and path A\B. With no backslash, or only a
        /// trailing one, path is empty, and an empty key also throws.
        /// </summary>
        public static RegistryRootKeys Parse(string key, out string path)
        {
            int index = key.IndexOf('\\');
            if (index < 0)
            {
                index = key.Length;
            }
            // index++ steps past the backslash so the path starts after it. With no backslash it
            // moves past the end, and the length test below then yields an empty path.
            string rootName = key.Substring(0, index++);
            RegistryRootKeys root = (RegistryRootKeys)Enum.Parse(typeof(RegistryRootKeys), rootName);
            if (key.Length > index)
            {
                path = key.Substring(index);
                return root;
            }
            path = string.Empty;
            return root;
        }
    }
}
