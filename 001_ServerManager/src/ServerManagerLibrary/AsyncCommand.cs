/*
 * Adapts a parameterless Func<Task> to ICommand and reports CanExecute as always true.
 * ICommand.Execute starts the task without waiting, and failures are reported through
 * TaskExtensions.FireAndForget.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{    
    public class AsyncCommand : IAsyncCommand
    {
        /// <summary>
        /// Handlers are discarded on add, so the event never fires; nothing here ever changes
        /// CanExecute's answer.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { /* ignore - handled by MVVM frame work*/ }
            remove { /* ignore - handled by MVVM frame work*/ }
        }

        private readonly Func<Task> _execute;

        public AsyncCommand(Func<Task> execute)
        {
            _execute = execute;
        }

        public bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Awaiting this lets exceptions from the delegate reach the caller, unlike Execute and
        /// FireAndForget.
        /// </summary>
        public async Task ExecuteAsync()
        {
            if(CanExecute())
            {
                await _execute();
            }
        }

        bool ICommand.CanExecute(object parameter)
        {
#pragma warning disable CS8653 // A default expression introduces a null value for a type parameter.
            return CanExecute();
#pragma warning restore CS8653 // A default expression introduces a null value for a type parameter.
        }

        /// <summary>
        /// The parameter is ignored, and the call returns as soon as the task first yields.
        /// </summary>
        void ICommand.Execute(object parameter)
        {
#pragma warning disable CS8653 // A default expression introduces a null value for a type parameter.
            ExecuteAsync().FireAndForget();
#pragma warning restore CS8653 // A default expression introduces a null value for a type parameter.

        }

        public void FireAndForget()
        {
#pragma warning disable CS8653 // A default expression introduces a null value for a type parameter.
            ExecuteAsync().FireAndForget();
#pragma warning restore CS8653 // A default expression introduces a null value for a type parameter.
        }
    }
}
