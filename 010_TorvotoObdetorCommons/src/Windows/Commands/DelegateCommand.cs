namespace Torvoto.Obdetor.Commons.Windows.Commands
{
    using System;
    using System.Windows.Input;

    /// <summary>
    ///     A command that runs a delegate; WPF asks again whether it can run whenever the input state changes.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public DelegateCommand(Action execute, Func<bool> canExecute = null)
        {
            ArgumentCheck.IsNotNull(execute, "execute");

            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return this.canExecute == null || this.canExecute();
        }

        public void Execute(object parameter)
        {
            this.execute();
        }
    }

    /// <summary>
    ///     A command that runs a delegate with the command parameter.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            ArgumentCheck.IsNotNull(execute, "execute");

            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return this.canExecute == null || this.canExecute(Cast(parameter));
        }

        public void Execute(object parameter)
        {
            this.execute(Cast(parameter));
        }

        private static T Cast(object parameter)
        {
            // A binding hands in null before its source is there; for a value type that is its default.
            return parameter == null ? default(T) : (T)parameter;
        }
    }
}
