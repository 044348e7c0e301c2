/*
 * Synchronous ICommand around an Action<object> that is always executable and never lets an
 * exception leave Execute.
 */
using System;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class Command : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        private readonly Action<object> executedMethod;

        public Command(Action<object> execute)
        {
            this.executedMethod = execute;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            try
            {
                executedMethod(parameter);
            }
            catch (Exception ex)
            {
                // Only the message is shown, and nothing reports the exception when
                // DisplayException is unassigned.
                Commands.DisplayException?.Invoke(ex.Message);
            }
        }
    }
}
