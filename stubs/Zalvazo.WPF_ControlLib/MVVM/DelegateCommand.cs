// Stand-in for the host's control library (Zalvazo.WPF_ControlLib.MVVM), written from this project's callers.
using System;
using System.Windows.Input;

namespace Zalvazo.WPF_ControlLib.MVVM
{
    /// <summary>A command that runs the given action with the command parameter; it can always execute.</summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> m_execute;

        public DelegateCommand(Action<T> execute)
        {
            m_execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            m_execute((T)parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            EventHandler handler = CanExecuteChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action<object> execute) : base(execute)
        {
        }
    }
}
