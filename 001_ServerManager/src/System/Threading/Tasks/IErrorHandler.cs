/*
 * Declares a single-method contract for receiving an exception to handle.
 */
using System;

namespace System.Threading.Tasks
{
    public interface IErrorHandler
    {
        void HandleError(Exception ex);
    }
}
