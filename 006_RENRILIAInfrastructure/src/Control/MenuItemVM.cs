/*
 * Defines menu entries as commands: a MenuItemVM holds an id, a header, sub-items, separator and
 * check flags, and shortcut bindings. Running an enabled entry flips its check state when it is
 * checkable, then runs its receiver and raises OnExecuted, in that order, so both see the new
 * state. CommandLocator is a process-wide table from names to commands, with each access guarded
 * by a lock.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace RENRILIA.Infrastructure.Control
{
    /// <summary>A menu entry: a command with a header, sub-items and an optional check state.</summary>
    public interface IMenuItem : IConcreteCommand, IDisposable
    {
        event EventHandler OnExecuted;

        string ID { get; set; }

        string Header { get; set; }

        IEnumerable<IMenuItem> MenuItems { get; set; }

        bool IsSeparator { get; set; }

        bool IsCheckable { get; set; }

        bool IsChecked { get; set; }
    }

    /// <summary>
    /// A menu entry's view model: running it toggles its check state where it is checkable, runs its
    /// receiver and tells OnExecuted.
    /// </summary>
    public class MenuItemVM : CommandControl, IMenuItem
    {
        private IEnumerable<IMenuItem> _menuItems;
        private bool _isChecked;
        private IEnumerable<InputBinding> _shortcutsList;

        public event EventHandler OnExecuted;

        public string ID { get; set; }

        /// <summary>
        /// IsSeparator and IsCheckable raise no change notification, so a later change of either
        /// isn't announced to a bound view.
        /// </summary>
        public bool IsSeparator { get; set; }

        public bool IsCheckable { get; set; }

        public IEnumerable<IMenuItem> MenuItems
        {
            get { return _menuItems; }
            set
            {
                if (_menuItems != value)
                {
                    _menuItems = value;
                    RaisePropertyChanged(() => MenuItems);
                }
            }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;
                    RaisePropertyChanged(() => IsChecked);
                }
            }
        }

        /// <summary>The keyboard shortcuts of this menu, for the window that shows it.</summary>
        public IEnumerable<InputBinding> ShortcutsList
        {
            get { return _shortcutsList; }
            set
            {
                if (_shortcutsList != value)
                {
                    _shortcutsList = value;
                    RaisePropertyChanged(() => ShortcutsList);
                }
            }
        }

        public override void Execute(object parameter)
        {
            // A disabled entry neither toggles nor runs.
            if (!CanExecute(parameter)) { return; }
            if (IsCheckable)
            {
                // Toggling comes before the receiver, so the receiver reads the new state; for
                // example, an unchecked checkable entry is already checked when its action runs.
                IsChecked = !IsChecked;
            }
            CommandReceiver?.RunAction(parameter);
            OnExecuted?.Invoke(this, EventArgs.Empty);
        }

        protected string GetResourceString(string key)
        {
            return ResourceLocator.GetResourceString(key);
        }

        protected override void CleanUp()
        {
            // Disposing an entry disposes its sub-items, so cleaning up the root releases the
            // whole menu tree; null entries are skipped.
            if (_menuItems != null)
            {
                foreach (var item in _menuItems)
                {
                    item?.Dispose();
                }
            }
            // OnExecuted handlers are dropped before the base clean-up clears the receiver and
            // conditions.
            OnExecuted = null;
            base.CleanUp();
        }
    }

    /// <summary>The commands of the program by name, so that one view model can run another's command.</summary>
    public class CommandLocator
    {
        private readonly Dictionary<string, IConcreteCommand> _items = new Dictionary<string, IConcreteCommand>();

        /// <summary>
        /// One shared instance serves the whole process.
        /// </summary>
        public static CommandLocator StaticInstance { get; } = new CommandLocator();

        public void AddItem(string key, IConcreteCommand command)
        {
            // Adding a key that already exists replaces its command.
            lock (_items)
                _items[key] = command;
        }

        public IConcreteCommand GetItem(string key)
        {
            lock (_items)
            {
                IConcreteCommand command;
                // An unknown key yields null rather than throwing, but a null key makes the
                // dictionary throw.
                return _items.TryGetValue(key, out command) ? command : null;
            }
        }
    }
}
