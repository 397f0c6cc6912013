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
        private FrameworkElement _view;
        private T _viewModel;

        protected abstract FrameworkElement InstantiateView();

        protected virtual T InstantiateViewModel() => default(T);

        public FrameworkElement View
        {
            get
            {
                if (_view == null && !IsDisposing && !IsDisposed)
                {
                    DispatcherHelper.CheckInvokeOnUI(() => View = InstantiateView());
                }
                return _view;
            }
            set
            {
                if (_view != value)
                {
                    _view = value;
                    if (_view != null)
                    {
                        _view.DataContext = ViewModel;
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
                    DispatcherHelper.CheckInvokeOnUI(() =>
                    {
                        if (_view != null) { _view.DataContext = _viewModel; }
                    });
                }
                if (IsDisposing || IsDisposed) { return; }
                RaisePropertyChanged(() => ViewModel);
            }
        }

        protected override void CleanUp()
        {
            base.CleanUp();
            var view = _view;
            _view = null;
            _viewModel = default(T);
            if (view != null)
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() => view.DataContext = null);
            }
        }
    }

    public abstract class PresenterBase : PresenterBase<IViewModel>
    {
    }
}
