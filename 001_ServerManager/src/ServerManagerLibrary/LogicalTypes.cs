/*
 * Serializable byte enum choosing between And as 0 and Or as 1.
 */
using System;

namespace ServerManagerLibrary
{
    [Serializable]
    public enum LogicalTypes : byte
    {
        And,
        Or
    }
}
