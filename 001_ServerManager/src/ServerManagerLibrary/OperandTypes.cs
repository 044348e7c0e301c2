/*
 * Serializable byte enum of comparison operators, numbered implicitly in declared order from
 * GreaterThan at 0 to DoesNotContain at 7.
 */
using System;

namespace ServerManagerLibrary
{
    [Serializable]
    public enum OperandTypes : byte
    {
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual,
        Equal,
        NotEqual,
        Contains,
        DoesNotContain
    }
}
