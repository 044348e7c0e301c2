/*
 * Byte-backed option enums for file encoding, SQL Server authentication and SQL Server encoding;
 * only authentication pins explicit values.
 */
using System;

namespace ServerManagerLibrary.Data
{
    public enum FileSystemEncodingTypes : byte
    {
        utf8,
        utf16
    }

    public enum SqlServerAuthTypes : byte
    {
        windows = 0,
        sqlserver = 1
    }

    [Serializable]
    public enum SqlServerEncodingTypes : byte
    {
        Ascii,
        Unicode,
    }
}
