/*
 * Observer for a function run: it receives batches of log messages, a completion call and errors
 * as Exceptions.
 */
using System;

namespace ServerManager.Lib.Logging
{
    public interface IFunctionObserver
    {
        void MessagesReceivied(FunctionLogMessage[] msgs);

        void OnComplete();

        void OnError(Exception ex);
    }
}
