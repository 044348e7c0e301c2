/*
 * Typed counterpart of AsyncCommand: the parameter passes to a Func<T,Task>, CanExecute is always
 * true, and ICommand.Execute starts the work without waiting.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class AsyncCommand<T> : IAsyncCommand<T>
    {
        private readonly Func<T,Task> _execute;

        public event EventHandler CanExecuteChanged
        {
            add { /* ignore - handled by MVVM frame work*/ }
            remove { /* ignore - handled by MVVM frame work*/ }
        }

        public AsyncCommand(Func<T,Task> execute)
        {
            _execute = execute;
        }

        public bool CanExecute(T parameter)
        {
            return true;
        }

        public async Task ExecuteAsync(T parameter)
        {
            if (CanExecute(parameter))
            {
                await _execute(parameter);
            }
        }

        bool ICommand.CanExecute(object parameter)
        {
            // The cast from object can throw, and unboxing null into a non-nullable value-type T
            // throws NullReferenceException.
            return CanExecute((T)parameter);
        }

        void ICommand.Execute(object parameter)
        {
            // The cast happens before FireAndForget is attached, so a cast failure escapes to the
            // caller instead of reaching Commands.DisplayException.
            ExecuteAsync((T)parameter).FireAndForget();
        }

        public void FireAndForget(T parameter)
        {
            ExecuteAsync(parameter).FireAndForget();
        }
    }
}
