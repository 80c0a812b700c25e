/*
 * Wraps delegates as WPF commands. The plain form runs an Action and asks an optional predicate;
 * the generic form converts the command parameter to T and always reports that it can run.
 */
using System;
using System.Globalization;
using System.Windows.Input;

namespace Autodesk.Factory.Utils.Wpf.MvvmFoundation
{
    /// <summary>A command that runs an action; CanExecute asks the optional predicate.</summary>
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public RelayCommand(Action execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            // Without a predicate CanExecute stays true, so handlers are hooked to
            // CommandManager.RequerySuggested only when there is a predicate to ask again.
            add { if (_canExecute != null) CommandManager.RequerySuggested += value; }
            remove { if (_canExecute != null) CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }

    /// <summary>A command that runs an action with the command parameter, converted to T when it is not one.</summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public RelayCommand(Action<T> execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // A T passes as it is and null becomes default(T); anything else goes through
            // Convert.ChangeType with the invariant culture, so the string 1.5 becomes 1.5 for
            // double whatever the user's culture, and a value that cannot convert throws.
            T value = parameter is T typed ? typed
                : parameter == null ? default(T)
                : (T)Convert.ChangeType(parameter, typeof(T), CultureInfo.InvariantCulture);
            _execute(value);
        }
    }
}
