/*
 * Runs an async Func<I,Task<O>> to completion on the calling thread and keeps its outcome in
 * Result. Failures are shown through Commands.DisplayException, passed to the optional error
 * handler, and leave Result at default(O).
 */
using System;
using System.Threading.Tasks;

using XPlatformShared;

namespace ServerManagerLibrary
{
    public class AsyncCommandEx<I,O>
    {
        private readonly Func<I, Task<O>> _execute;
        private readonly IErrorHandler _errorHandler;
        public O Result { get; private set; }

        public AsyncCommandEx(Func<I, Task<O>> execute, IErrorHandler errorHandler = null)
        {
            _execute = execute;
            _errorHandler = errorHandler;
        }

        public void Execute(object parameter)
        {
            // The cast runs before the try block, so a parameter of the wrong type throws
            // InvalidCastException to the caller instead of being reported.
            this.Result = this.ExecuteAsync((I)parameter).GetAwaiter().GetResult();
        }

        private async Task<O> ExecuteAsync(I parameter)
        {
            try
            {
                return await _execute(parameter);
            }
            catch (Exception ex)
            {
                Commands.DisplayException?.Invoke(ex.Message);
                _errorHandler?.HandleError(ex);
            }
            return default(O);
        }
    }
}
