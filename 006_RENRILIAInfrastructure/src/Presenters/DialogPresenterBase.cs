/*
 * Runs a modal WPF dialog for a view model: the subclass supplies the view model and the window,
 * ShowDialog builds and shows the window on the UI thread, and CloseDialog ends it. The view model
 * is created on first read and passed through the base class's Disposable before it is stored.
 * While the window is open it is kept in _window, which IsOpen reports and to whose DataContext
 * later ViewModel assignments are pushed. Closing events are forwarded through OnDialogClosing,
 * and CleanUp closes a window that is still open.
 */
using System;
using System.ComponentModel;
using System.Windows;
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.Infrastructure.Presenters
{
    /// <summary>
    /// Shows its view model in a modal window on the UI thread, over the main window, and closes it.
    /// </summary>
    public abstract class DialogPresenterBase<T> : ViewModel, IDialogPresenter<T>
        where T : IViewModel
    {
        private T _viewModel;
        // Held as object so that the paths that show no window touch no WPF type.
        private object _window;

        /// <summary>Raised when the window is about to close; setting Cancel keeps it open.</summary>
        public event EventHandler<CancelEventArgs> OnDialogClosing;

        protected abstract T InstantiateViewModel();

        protected abstract Window InstantiateWindow();

        public T ViewModel
        {
            get
            {
                // Created once, on first read; after disposal has started no new view model is
                // made, so the getter can return null.
                if (_viewModel == null && !IsDisposing && !IsDisposed)
                {
                    var viewModel = InstantiateViewModel();
                    if (viewModel != null)
                    {
                        // Going through the setter rather than the field updates an open window's
                        // DataContext and raises the change.
                        ViewModel = Disposable(viewModel);
                    }
                }
                return _viewModel;
            }
            set
            {
                if (ReferenceEquals(_viewModel, value)) { return; }
                _viewModel = value;
                if (_window != null)
                {
                    // The setter can run off the UI thread, so the DataContext change is sent
                    // there.
                    DispatcherHelper.CheckInvokeOnUI(SetWindowDataContext);
                }
                // No change notification is raised while or after disposing.
                if (IsDisposing || IsDisposed) { return; }
                RaisePropertyChanged(() => ViewModel);
            }
        }

        public bool IsOpen => _window != null;

        public bool? ShowDialog()
        {
            bool? result = null;
            DispatcherHelper.CheckInvokeOnUI(() =>
            {
                // A second call while the window is open returns null at once and shows no other
                // window.
                if (_window != null) { return; }
                var window = InstantiateWindow();
                window.DataContext = ViewModel;
                var owner = Application.Current?.MainWindow;
                // WPF throws when the owner is the window itself or has not been shown yet, hence
                // both checks.
                if (owner != null && owner != window && owner.IsVisible)
                {
                    window.Owner = owner;
                }
                window.Closing += Window_Closing;
                // _window is set before ShowDialog blocks, so IsOpen is true and CloseDialog can
                // reach the window for as long as it is open.
                _window = window;
                RaisePropertyChanged(() => IsOpen);
                try
                {
                    result = window.ShowDialog();
                }
                finally
                {
                    // Runs even when the dialog throws: it unhooks the handler, detaches the view
                    // model and clears _window, so a new window can be shown later.
                    window.Closing -= Window_Closing;
                    window.DataContext = null;
                    _window = null;
                    RaisePropertyChanged(() => IsOpen);
                }
            });
            return result;
        }

        public void CloseDialog(bool? dialogResult = null)
        {
            DispatcherHelper.CheckInvokeOnUI(() =>
            {
                var window = _window as Window;
                if (window == null) { return; }
                // Setting DialogResult on the modal window closes it and becomes the result
                // ShowDialog returns; with no value the window is just closed.
                if (dialogResult.HasValue)
                {
                    window.DialogResult = dialogResult;
                }
                else
                {
                    window.Close();
                }
            });
        }

        private void SetWindowDataContext()
        {
            var window = _window as Window;
            if (window != null) { window.DataContext = _viewModel; }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Handlers can set e.Cancel to keep the window open; the sender is the presenter, not
            // the window.
            OnDialogClosing?.Invoke(this, e);
        }

        protected override void CleanUp()
        {
            // Closing the window ends the blocked ShowDialog call, whose finally block clears
            // _window.
            if (_window != null)
            {
                CloseDialog();
            }
            // Drops the subscribers so the presenter no longer references them.
            OnDialogClosing = null;
            base.CleanUp();
        }
    }

    public abstract class DialogPresenterBase : DialogPresenterBase<IViewModel>
    {
    }
}
