// Part of the WMI stand-in (Wmi.cs): StdRegProv over this machine's registry, the one Mono keeps
// (Microsoft.Win32.Registry).
using System.Collections.Generic;
using System.Security;
using Microsoft.Win32;

namespace System.Management
{
    /// <summary>
    /// StdRegProv's static methods (hDefKey, sSubKeyName, sValueName; sValue / uValue): EnumKey, EnumValues,
    /// Get*Value, Set*Value, CreateKey, DeleteKey, DeleteValue. ReturnValue as the provider gives it: 0, 1 where the
    /// value is missing, 2 where the key is missing, 5 where access is denied, 0x80041005 for a value of another type.
    /// </summary>
    internal sealed class StdRegProvClass : LocalClass
    {
        private const uint NotFound = 2, ValueNotFound = 1, AccessDenied = 5, TypeMismatch = 0x80041005;

        internal override IEnumerable<Dictionary<string, object>> GetInstances()
        {
            yield break;
        }

        internal override Dictionary<string, object> InvokeMethod(string methodName, Dictionary<string, object> instance, Dictionary<string, object> inParameters)
        {
            string method = methodName.ToLowerInvariant();
            if (instance != null || !(method == "enumkey" || method == "enumvalues" || method == "createkey" || method == "deletekey" || method == "deletevalue"
                || ((method.StartsWith("get") || method.StartsWith("set")) && method.EndsWith("value"))))
                return null;

            Dictionary<string, object> result = LinuxFiles.Values();
            object hive, subKey, valueName;
            inParameters.TryGetValue("hDefKey", out hive);
            inParameters.TryGetValue("sSubKeyName", out subKey);
            inParameters.TryGetValue("sValueName", out valueName);
            string path = (subKey as string ?? string.Empty).Trim('\\');
            string name = valueName as string ?? string.Empty;
            RegistryKey root = Root(hive == null ? 0x80000002u : Convert.ToUInt32(hive));
            try
            {
                if (root == null)
                {
                    result["ReturnValue"] = NotFound;
                    return result;
                }
                if (method == "createkey")
                {
                    root.CreateSubKey(path).Close();
                    result["ReturnValue"] = 0u;
                    return result;
                }
                RegistryKey key = path.Length == 0 ? root : root.OpenSubKey(path, method.StartsWith("set") || method == "deletevalue");
                if (key == null)
                {
                    result["ReturnValue"] = NotFound;
                    return result;
                }
                try
                {
                    if (method == "deletekey")
                    {
                        key.Close();
                        root.DeleteSubKey(path);
                    }
                    result["ReturnValue"] = method == "deletekey" ? 0u : Run(method, key, name, inParameters, result);
                }
                finally
                {
                    if (key != root)
                        key.Close();
                }
            }
            catch (Exception e)
            {
                result["ReturnValue"] = e is UnauthorizedAccessException || e is SecurityException ? AccessDenied : NotFound;
            }
            return result;
        }

        private static uint Run(string method, RegistryKey key, string name, Dictionary<string, object> inParameters, Dictionary<string, object> result)
        {
            object value;
            inParameters.TryGetValue(method.EndsWith("stringvalue") ? "sValue" : "uValue", out value);
            switch (method)
            {
                case "enumkey":
                    string[] keys = key.GetSubKeyNames();
                    result["sNames"] = keys.Length == 0 ? null : keys;
                    return 0;
                case "enumvalues":
                    string[] names = key.GetValueNames();
                    int[] types = new int[names.Length];
                    for (int i = 0; i < names.Length; i++)
                        types[i] = (int)key.GetValueKind(names[i]);
                    result["sNames"] = names.Length == 0 ? null : names;
                    result["Types"] = names.Length == 0 ? null : types;
                    return 0;
                case "deletevalue":
                    if (key.GetValue(name) == null)
                        return ValueNotFound;
                    key.DeleteValue(name);
                    return 0;
                case "setstringvalue":
                    key.SetValue(name, value as string ?? string.Empty, RegistryValueKind.String);
                    return 0;
                case "setexpandedstringvalue":
                    key.SetValue(name, value as string ?? string.Empty, RegistryValueKind.ExpandString);
                    return 0;
                case "setmultistringvalue":
                    key.SetValue(name, value as string[] ?? new string[0], RegistryValueKind.MultiString);
                    return 0;
                case "setdwordvalue":
                    key.SetValue(name, unchecked((int)Convert.ToUInt32(value)), RegistryValueKind.DWord);
                    return 0;
                case "setqwordvalue":
                    key.SetValue(name, unchecked((long)Convert.ToUInt64(value)), RegistryValueKind.QWord);
                    return 0;
                case "setbinaryvalue":
                    key.SetValue(name, value as byte[] ?? new byte[0], RegistryValueKind.Binary);
                    return 0;
            }

            object data = key.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
            if (data == null)
                return ValueNotFound;
            RegistryValueKind kind = key.GetValueKind(name);
            switch (method)
            {
                case "getstringvalue":
                    if (kind != RegistryValueKind.String && kind != RegistryValueKind.ExpandString)
                        return TypeMismatch;
                    result["sValue"] = (string)data;
                    return 0;
                case "getexpandedstringvalue":
                    if (kind != RegistryValueKind.String && kind != RegistryValueKind.ExpandString)
                        return TypeMismatch;
                    result["sValue"] = Environment.ExpandEnvironmentVariables((string)data);
                    return 0;
                case "getmultistringvalue":
                    if (kind != RegistryValueKind.MultiString)
                        return TypeMismatch;
                    result["sValue"] = (string[])data;
                    return 0;
                case "getdwordvalue":
                    if (kind != RegistryValueKind.DWord)
                        return TypeMismatch;
                    result["uValue"] = unchecked((uint)Convert.ToInt32(data));
                    return 0;
                case "getqwordvalue":
                    if (kind != RegistryValueKind.QWord)
                        return TypeMismatch;
                    result["uValue"] = unchecked((ulong)Convert.ToInt64(data));
                    return 0;
                case "getbinaryvalue":
                    if (kind != RegistryValueKind.Binary)
                        return TypeMismatch;
                    result["uValue"] = (byte[])data;
                    return 0;
            }
            return TypeMismatch;
        }

        private static RegistryKey Root(uint hive)
        {
            switch (hive)
            {
                case 0x80000000: return Registry.ClassesRoot;
                case 0x80000001: return Registry.CurrentUser;
                case 0x80000002: return Registry.LocalMachine;
                case 0x80000003: return Registry.Users;
                case 0x80000005: return Registry.CurrentConfig;
                default: return null;
            }
        }
    }
}
