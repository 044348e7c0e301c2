/*
 * Exception carrying only a message, raised for monitor failures.
 */
using System;

namespace ServerManager.Lib.Monitors
{
    public class MonitorException : Exception
    {
        public MonitorException(string message) : base(message)
        {
        }
    }
}
