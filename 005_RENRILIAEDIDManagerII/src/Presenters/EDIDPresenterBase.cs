/*
 * Binds one lazily built WPF view to one view model. Subclasses supply the view through
 * InstantiateView. The view model becomes the view's DataContext only once the view is loaded: at
 * once if it already is, or else from its Loaded handler. Being a ViewModel itself, the presenter
 * raises PropertyChanged for View and ViewModel, except while disposing or disposed.
 */
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Presenters;
using RENRILIA.Infrastructure.ViewModels;
using System;
using System.Windows;

namespace RENRILIA.EDIDManager.II.Presenters
{
    public abstract class EDIDPresenterBase : EDIDPresenterBase<IViewModel>
    {
        public EDIDPresenterBase() : base() { }
        public EDIDPresenterBase(Guid activityID) : base(activityID) { }
    }

    public abstract class EDIDPresenterBase<T> : ViewModel, IPresenter<T>
    where T : IViewModel
    {
        #region Fields
        private FrameworkElement _view;
        private T _viewModel;
        #endregion
        #region Construction

        public EDIDPresenterBase(Guid activityID) : base(activityID) { }
        public EDIDPresenterBase() : base() { }
        #endregion

        #region Methods

        /// <summary>
        /// Called on the first read of View while no view exists. The result must not be null,
        /// since Loaded is hooked on it at once.
        /// </summary>
        protected abstract FrameworkElement InstantiateView();

        #endregion

        #region Properties
        public FrameworkElement View
        {
            get
            {
                // The view is created inside the dispatcher callback with its DataContext cleared,
                // so nothing is bound until _view_Loaded assigns the view model.
                if (_view == null)
                {
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        _view = InstantiateView();
                        _view.DataContext = null;
                        _view.Loaded += _view_Loaded;
                    });
                }
                return _view;
            }
            set
            {
                if (_view != value)
                {
                    // Detach from the outgoing view so its later Loaded events no longer rebind
                    // it.
                    if (_view != null)
                    {
                        _view.Loaded -= _view_Loaded;
                    }
                    _view = value;

                    if (_view != null)
                    {
                        _view.Loaded += _view_Loaded;
                        // An already loaded view gets its DataContext now instead of waiting for a
                        // Loaded event.
                        if (_view.IsLoaded)
                        {
                            _view.DataContext = ViewModel;
                        }
                    }

                    if (IsDisposing || IsDisposed)
                    {
                        return;
                    }
                    RaisePropertyChanged(() => View);
                }
            }
        }

        private void _view_Loaded(object sender, RoutedEventArgs e)
        {
            // Reads the field rather than the property, so a Loaded event never starts lazy view
            // model creation.
            if (_view == null || _viewModel == null) // Nothing to do here
            {
                return;
            }

            _view.DataContext = ViewModel;
            RaisePropertyChanged(() => View);
        }

        public T ViewModel
        {
            get
            {
                // If InstantiateViewModel returns null, the setter treats null over null as no
                // change. Nothing is stored, and the next read tries again.
                if (_viewModel == null)
                {
                    ViewModel = Disposable(InstantiateViewModel());
                }
                return _viewModel;
            }
            set
            {
                // Assigns only on a real change. Null over null, or a value Equal to the current
                // one, is ignored.
                if (value == null && _viewModel != null ||
                    value != null && (_viewModel == null || !_viewModel.Equals(value)))
                {
                    _viewModel = value;
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        if (_view != null && _view.IsLoaded)
                        {
                            _view.DataContext = _viewModel;
                        }
                    }, true);

                    if (IsDisposing || IsDisposed)
                    {
                        return;
                    }
                    RaisePropertyChanged(() => ViewModel);
                }
            }
        }

        /// <summary>
        /// Instantiates the view model.
        /// </summary>
        /// <returns>The view model.</returns>
        protected virtual T InstantiateViewModel() => default(T);

        #endregion

        #region Overrides

        protected override void CleanUp()
        {
            // Detached before base cleanup so a late Loaded event cannot rebind the view during
            // teardown.
            if (_view != null)
            {
                _view.Loaded -= _view_Loaded;
            }
            base.CleanUp();
            // Fields are reset directly, bypassing the setters, so no PropertyChanged is raised
            // for View or ViewModel.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                if (_view != null)
                {
                    _view.DataContext = null;
                    _view = null;
                }
                if (_viewModel != null)
                {
                    _viewModel = default(T);
                }
            }, true);
        }
        #endregion
    }
}
