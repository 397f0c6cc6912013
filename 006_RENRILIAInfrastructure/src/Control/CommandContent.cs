/*
 * Models selectable content for views: an item pairs a header with the presenter that shows it,
 * and a group holds the items along with the selected one. Changing a group's selection first
 * raises OnSelectionChanging with the old and new items, and a handler can set Cancel to keep the
 * current item. Each property change is announced so that bound views refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Presenters;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.Infrastructure.Control
{
    /// <summary>A titled piece of content (a tab, say): its header and the presenter that shows it.</summary>
    public interface ICommandContentItem : IViewModel
    {
        string Header { get; set; }

        IPresenter Presenter { get; set; }
    }

    public class CommandContentItemVM : ViewModelBase, ICommandContentItem
    {
        private string _header;
        private IPresenter _presenter;

        public string Header
        {
            get { return _header; }
            set
            {
                // PropertyChanged is raised only on a real change, and strings compare by value.
                if (_header != value)
                {
                    _header = value;
                    RaisePropertyChanged(() => Header);
                }
            }
        }

        public IPresenter Presenter
        {
            get { return _presenter; }
            set
            {
                // Presenters compare by reference, since the interface type has no equality
                // operator.
                if (_presenter != value)
                {
                    _presenter = value;
                    RaisePropertyChanged(() => Presenter);
                }
            }
        }
    }

    /// <summary>Asks to select another option; setting Cancel keeps the current one.</summary>
    public class CommandContentOptionChangingEventArgs : EventArgs
    {
        public CommandContentOptionChangingEventArgs(ICommandContentItem oldOptionItem, ICommandContentItem newOptionItem)
        {
            OldOptionItem = oldOptionItem;
            NewOptionItem = newOptionItem;
        }

        public ICommandContentItem OldOptionItem { get; private set; }

        public ICommandContentItem NewOptionItem { get; private set; }

        public bool Cancel { get; set; }
    }

    /// <summary>A group of content items of which one is selected.</summary>
    public interface ICommandContentGroup : IViewModel
    {
        event EventHandler<CommandContentOptionChangingEventArgs> OnSelectionChanging;

        string Header { get; }

        ObservableCollection<ICommandContentItem> Options { get; }

        ICommandContentItem SelectedOption { get; set; }
    }

    public class CommandContentGroupVM : ViewModelBase, ICommandContentGroup
    {
        private ICommandContentItem _selectedOption;

        /// <summary>
        /// The options are copied into a new collection; selectedOption isn't checked against them
        /// and is stored without raising any event.
        /// </summary>
        public CommandContentGroupVM(string header, IEnumerable<ICommandContentItem> options, ICommandContentItem selectedOption)
        {
            Header = header;
            Options = new ObservableCollection<ICommandContentItem>(options);
            _selectedOption = selectedOption;
        }

        public event EventHandler<CommandContentOptionChangingEventArgs> OnSelectionChanging;

        public string Header { get; private set; }

        public ObservableCollection<ICommandContentItem> Options { get; private set; }

        /// <summary>Selects another option unless a handler of OnSelectionChanging cancels.</summary>
        public ICommandContentItem SelectedOption
        {
            get { return _selectedOption; }
            set
            {
                // Setting the item already selected does nothing: no OnSelectionChanging and no
                // PropertyChanged.
                if (_selectedOption == value) { return; }
                var args = new CommandContentOptionChangingEventArgs(_selectedOption, value);
                OnSelectionChanging?.Invoke(this, args);
                if (!args.Cancel)
                {
                    _selectedOption = value;
                }
                // PropertyChanged is raised even after a cancel, so bindings re-read the value;
                // for example, if a handler cancels a move from A to B, SelectedOption stays A and
                // the view is told to read A again.
                RaisePropertyChanged(() => SelectedOption);
            }
        }

        protected override void CleanUp()
        {
            // Clearing the event drops every selection handler, so the group no longer keeps its
            // listeners alive after clean-up.
            OnSelectionChanging = null;
            base.CleanUp();
        }
    }
}
