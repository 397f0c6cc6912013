/*
 * Pairs a WPF view with a view model and keeps the view's DataContext on the current view model.
 * The view is built on the UI thread on the first read of View. The view model is built on the
 * first read of ViewModel, if the subclass supplies one. Assigning either one reapplies the
 * DataContext. CleanUp runs the base cleanup first, then drops both references and clears the old
 * view's DataContext on the UI thread.
 */
using System.Windows;
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.Infrastructure.Presenters
{
    /// <summary>
    /// Creates its view on first use, on the UI thread, and keeps the view's data context on its view model.
    /// </summary>
    public abstract class PresenterBase<T> : ViewModel, IPresenter<T>
        where T : IViewModel
    {
        // Held as object so that the paths that create no view touch no WPF type.
        private object _view;
        private T _viewModel;

        protected abstract FrameworkElement InstantiateView();

        /// <summary>
        /// By default no view model is created, so ViewModel stays null until one is assigned.
        /// </summary>
        protected virtual T InstantiateViewModel() => default(T);

        public FrameworkElement View
        {
            get
            {
                if (_view == null && !IsDisposing && !IsDisposed)
                {
                    // The view is built on the UI thread even when View is read from another
                    // thread, and going through the setter sets its DataContext and raises the
                    // change.
                    DispatcherHelper.CheckInvokeOnUI(() => View = InstantiateView());
                }
                return (FrameworkElement)_view;
            }
            set
            {
                // This compares references, so assigning the same view again does nothing.
                if (_view != value)
                {
                    _view = value;
                    if (_view != null)
                    {
                        SetViewDataContext();
                    }
                    if (IsDisposing || IsDisposed) { return; }
                    RaisePropertyChanged(() => View);
                }
            }
        }

        public T ViewModel
        {
            get
            {
                if (_viewModel == null && !IsDisposing && !IsDisposed)
                {
                    var viewModel = InstantiateViewModel();
                    if (viewModel != null)
                    {
                        ViewModel = Disposable(viewModel);
                    }
                }
                return _viewModel;
            }
            set
            {
                if (ReferenceEquals(_viewModel, value)) { return; }
                _viewModel = value;
                if (_view != null)
                {
                    // DataContext belongs to a UI element, so it is set through the UI thread.
                    DispatcherHelper.CheckInvokeOnUI(SetViewDataContext);
                }
                if (IsDisposing || IsDisposed) { return; }
                RaisePropertyChanged(() => ViewModel);
            }
        }

        private void SetViewDataContext()
        {
            var view = _view as FrameworkElement;
            if (view != null) { view.DataContext = _viewModel; }
        }

        private void ClearViewDataContext(object view)
        {
            // The view is passed in because CleanUp has already set _view to null when this runs.
            DispatcherHelper.CheckBeginInvokeOnUI(() => ((FrameworkElement)view).DataContext = null);
        }

        protected override void CleanUp()
        {
            // The getters check IsDisposing and IsDisposed, so they do not rebuild the view or the
            // view model cleared below.
            base.CleanUp();
            var view = _view;
            _view = null;
            _viewModel = default(T);
            if (view != null)
            {
                ClearViewDataContext(view);
            }
        }
    }

    public abstract class PresenterBase : PresenterBase<IViewModel>
    {
    }
}
