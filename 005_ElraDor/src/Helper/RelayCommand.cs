/*
 * ICommand implementations for WPF binding that wrap delegates. One version takes no parameter and
 * one takes a typed parameter. Both tie CanExecuteChanged to CommandManager.RequerySuggested, so
 * WPF re-asks CanExecute whenever it requeries commands. RaiseCanExecuteChanged forces that
 * requery for all commands at once.
 */
using System;
using System.Windows.Input;

namespace ElraDor.Helper
{
    /// <summary>
    /// A command that runs a delegate; an optional delegate tells whether it can run.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;
        /// <summary>
        /// Optional; when null the command can always run.
        /// </summary>
        private readonly Func<bool> _canExecute;

        public RelayCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        /// <summary>
        /// Handlers are attached to the global RequerySuggested event instead of being kept here.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        public void Execute(object parameter)
        {
            _execute();
        }

        public void RaiseCanExecuteChanged()
        {
            // Makes WPF re-evaluate CanExecute on every command, not only this one.
            CommandManager.InvalidateRequerySuggested();
        }
    }

    /// <summary>
    /// A command that runs a delegate with the command parameter; an optional predicate tells whether it can run.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Predicate<T> _canExecute;

        public RelayCommand(Action<T> execute, Predicate<T> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            // A parameter that isn't a T, including null, is passed as default(T), e.g. 0 for
            // RelayCommand<int>.
            return _canExecute == null || _canExecute(parameter is T t ? t : default(T));
        }

        public void Execute(object parameter)
        {
            // The same conversion as in CanExecute, so the predicate and the action see the same
            // value.
            _execute(parameter is T t ? t : default(T));
        }

        public void RaiseCanExecuteChanged()
        {
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
