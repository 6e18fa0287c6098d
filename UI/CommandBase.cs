/*
 * Adapts two delegates to WPF's ICommand: CanExecute forwards the parameter to the predicate and
 * Execute forwards it to the action. Bound controls re-query CanExecute only after the owner calls
 * OnCanExecuteChanged.
 */
using UI;
using System;
using System.Windows.Input;

namespace UI
{
    public class CommandBase : ICommand
    {
        Action<object> _action;
        Func<object, bool> _canExec;

        public event EventHandler CanExecuteChanged;
        public CommandBase(Func<object, bool> canExec, Action<object> action)
        {
            _canExec = canExec;
            _action = action;
        }

        public bool CanExecute(object parameter)
        {
            return _canExec(parameter);
        }

        public void Execute(object parameter)
        {
            // A null action turns Execute into a no-op.
            _action?.Invoke(parameter);
        }

        public void OnCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
                CanExecuteChanged(this, EventArgs.Empty);
        }
    }
}
