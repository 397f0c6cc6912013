using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using RENRILIA.Infrastructure.Contracts.Resources;
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Logging;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.Services;

namespace RENRILIA.Infrastructure.ViewModels
{
    /// <summary>
    /// Base of the view models: raises property changes by expression, keeps the disposables it is
    /// handed and disposes them, in reverse order, when it is disposed.
    /// </summary>
    public abstract class ViewModelBase : IViewModel
    {
        private readonly List<IDisposable> _disposables = new List<IDisposable>();

        protected ViewModelBase()
            : this(ResourceLocatorDefault.Instance)
        {
        }

        protected ViewModelBase(IResourceLocator resourceLocator)
        {
            ResourceLocator = resourceLocator;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IResourceLocator ResourceLocator { get; set; }

        public ILoggerService LoggerInstance => LoggerService.Instance;

        public bool IsDisposing { get; private set; }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (IsDisposing || IsDisposed) { return; }
            IsDisposing = true;
            try
            {
                CleanUp();
            }
            finally
            {
                IsDisposing = false;
                IsDisposed = true;
                PropertyChanged = null;
            }
        }

        /// <summary>Keeps the item to dispose it with this view model; returns the item.</summary>
        protected T Disposable<T>(T item)
        {
            var disposable = item as IDisposable;
            if (disposable != null && !_disposables.Contains(disposable))
            {
                _disposables.Add(disposable);
            }
            return item;
        }

        protected T GetService<T>()
        {
            return ServiceContainer.Instance.GetService<T>();
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            RaisePropertyChanged(PropertyHelper.GetPropertyName(property));
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void HandlePropertyException(Exception ex)
        {
            LoggerInstance.WriteError(ex, Category.Exception);
        }

        /// <summary>Releases what the view model holds; overrides call the base last.</summary>
        protected virtual void CleanUp()
        {
            for (int i = _disposables.Count - 1; i >= 0; i--)
            {
                _disposables[i].Dispose();
            }
            _disposables.Clear();
        }
    }

    /// <summary>
    /// The view model base that the EDID editor's view models take their resources from.
    /// </summary>
    public abstract class ViewModel : ViewModelBase
    {
        protected ViewModel()
        {
        }

        protected ViewModel(IResourceLocator resourceLocator)
            : base(resourceLocator)
        {
        }

        protected ViewModel(Guid activityID)
            : this(activityID, ResourceLocatorDefault.Instance)
        {
        }

        protected ViewModel(Guid activityID, IResourceLocator resourceLocator)
            : base(resourceLocator)
        {
            ActivityID = activityID;
        }

        /// <summary>Tells apart the activities (a module's content, a presenter) that view models belong to.</summary>
        public Guid ActivityID { get; private set; }
    }
}
