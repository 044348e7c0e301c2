/*
 * Builds a new exception whose message is the given text, two spaces, and the kvps rendered by
 * ToLine, with the original exception kept as InnerException.
 */
using System.Collections.Generic;

using ServerManagerLibrary;

namespace System
{
    public static class ExceptionExtensionsEx
    {
        public static Exception CreateEx(string message, Dictionary<string, object> kvps, Exception ex)
        {
            // Adds only the messages the text lacks, writing them into the caller's dictionary,
            // and TryAdd keeps any value already under that key.
            if (!message.Contains(ex.Message))
            {
                kvps.TryAdd(ServerManagerLibrary.Resources.ERROR, ex.Message);
            }
            if (ex.InnerException != null && !message.Contains(ex.InnerException.Message))
            {
                kvps.TryAdd(ServerManagerLibrary.Resources.INNER_MESSAGE, ex.InnerException.Message);
            }
            return new Exception(message + "  " + kvps.ToLine(), ex);
        }
    }
}
