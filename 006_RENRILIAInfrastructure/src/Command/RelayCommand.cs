/*
 * Wraps an Action<T> as a WPF ICommand whose CanExecute returns true for any parameter.
 */
using System;
using System.Windows.Input;

namespace RENRILIA.Infrastructure.Command
{
    /// <summary>A command that runs the given action; it can always run.</summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public RelayCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // A parameter that is null or not a T reaches the action as default(T); for example,
            // with T as int, a string parameter passes 0.
            _execute(parameter is T ? (T)parameter : default(T));
        }
    }
}
