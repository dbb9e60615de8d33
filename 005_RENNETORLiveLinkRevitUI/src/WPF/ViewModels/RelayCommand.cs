/*
 * Runs a button's action when its condition allows it, and can always run when there is no
 * condition. Bound controls re-check only when RaiseCanExecuteChanged is called.
 */
using System;
using System.Windows.Input;

namespace RENNETOR.LiveLink.Revit.WPF.ViewModels
{
    /// <summary>A button's command: runs an action when the condition allows it.</summary>
    public class RelayCommand : ICommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public RelayCommand(Action execute, Func<bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute();
        }

        public void Execute(object parameter)
        {
            // Re-checks the condition, so a direct call does nothing while the command is not
            // allowed.
            if (CanExecute(parameter))
            {
                execute();
            }
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
