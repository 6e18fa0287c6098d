/*
 * Adapts a pair of delegates to ICommand so a command can be bound without writing a dedicated
 * class.
 */
using System;
using System.Windows.Input;

namespace CadOperate
{
    public class CommandBase : ICommand
    {
        private Action<Object> _action;
        private Func<object, bool> _canExec;

        public event EventHandler CanExecuteChanged;

        public CommandBase(Func<object, bool> canExec, Action<object> action)
        {
            _canExec = canExec;
            _action = action;
        }

        public bool CanExecute(object parameter)
        {
            // The canExec delegate is called directly, while Execute tolerates a null action.
            return _canExec(parameter);
        }

        public void Execute(object parameter)
        {
            _action?.Invoke(parameter);
        }

        /// <summary>
        /// Call after the condition behind canExec changes so bound controls query CanExecute
        /// again.
        /// </summary>
        public void OnCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }
    }
}
