using System.ComponentModel;

namespace ServerManager.Lib.Wmi
{
    /// <summary>
    /// Text of a Win32 error code.
    /// </summary>
    public static class PInvokeHelper
    {
        public static string GetMessageWithException(int errorCode)
        {
            return new Win32Exception(errorCode).Message;
        }
    }
}
