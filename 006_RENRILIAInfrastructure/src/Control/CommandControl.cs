/*
 * Builds the program's commands: a receiver wraps the action to run, and
 * ExtensionCommandControlBase pairs it with a ConditionCollection, allowing it to run only while
 * every condition is met and the command isn't disposed. When its conditions change, it raises
 * CanExecuteChanged and a change of IsEnabled so that bound controls refresh. CommandControl is
 * the plain form, and CommandControlSelectable adds a selected flag that raises change
 * notification.
 */
using System;
using System.Windows.Input;
using RENRILIA.Infrastructure.Conditions;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.Infrastructure.Control
{
    /// <summary>What a command does when it runs; the argument is the command parameter.</summary>
    public class CommandReceiverDelegate
    {
        private readonly Action<object> _action;

        public CommandReceiverDelegate(Action<object> action)
        {
            _action = action;
        }

        public void RunAction(object parameter)
        {
            // A receiver built with a null action does nothing.
            _action?.Invoke(parameter);
        }
    }

    /// <summary>A command that a view model offers: what it runs and the conditions it needs.</summary>
    public interface IConcreteCommand : ICommand
    {
        ConditionCollection EnableConditions { get; }

        CommandReceiverDelegate CommandReceiver { get; set; }
    }

    /// <summary>
    /// A command view model: it can run while all its enable conditions are met and runs its receiver.
    /// </summary>
    public class ExtensionCommandControlBase : ViewModelBase, IConcreteCommand
    {
        private string _header;

        public ExtensionCommandControlBase()
        {
            EnableConditions = new ConditionCollection();
            // The command watches its own conditions until CleanUp unhooks them.
            EnableConditions.ConditionsChanged += EnableConditions_ConditionsChanged;
        }

        public event EventHandler CanExecuteChanged;

        public ConditionCollection EnableConditions { get; private set; }

        public CommandReceiverDelegate CommandReceiver { get; set; }

        public string Header
        {
            get { return _header; }
            set
            {
                if (_header != value)
                {
                    _header = value;
                    RaisePropertyChanged(() => Header);
                }
            }
        }

        /// <summary>
        /// IsEnabled mirrors CanExecute with no parameter, for bindings that read a property rather
        /// than the command.
        /// </summary>
        public bool IsEnabled => CanExecute(null);

        public virtual bool CanExecute(object parameter)
        {
            // A disposed command is disabled whatever its conditions, and an undisposed command
            // with no conditions is enabled.
            return !IsDisposed && EnableConditions.ConditionsMet;
        }

        public virtual void Execute(object parameter)
        {
            // Execute checks again, so a call that skips the UI's CanExecute still does nothing
            // while the command is disabled.
            if (!CanExecute(parameter)) { return; }
            CommandReceiver?.RunAction(parameter);
        }

        protected override void CleanUp()
        {
            // The handler is unhooked before Clear, because ClearItems raises ConditionsChanged,
            // which would otherwise reach this command during disposal.
            EnableConditions.ConditionsChanged -= EnableConditions_ConditionsChanged;
            EnableConditions.Clear();
            CommandReceiver = null;
            base.CleanUp();
        }

        private void EnableConditions_ConditionsChanged(object sender, EventArgs e)
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            RaisePropertyChanged(nameof(IsEnabled));
        }
    }

    public class CommandControl : ExtensionCommandControlBase
    {
    }

    /// <summary>A command that is also an option that can be selected.</summary>
    public interface ICommandControlSelectable : IConcreteCommand, RENRILIA.Infrastructure.Interfaces.IViewModel
    {
        string Header { get; set; }

        bool IsSelected { get; set; }
    }

    public class CommandControlSelectable : CommandControl, ICommandControlSelectable
    {
        private bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    RaisePropertyChanged(() => IsSelected);
                }
            }
        }
    }
}
