/*
 * Serializable byte enum with two implicitly numbered values: Is as 0 and IsNot as 1.
 */
using System;

namespace ServerManagerLibrary
{
    [Serializable]
    public enum IsNotTypes : byte
    {
        Is,
        IsNot
    }
}
