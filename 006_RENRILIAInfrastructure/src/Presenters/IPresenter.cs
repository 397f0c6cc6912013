using System.Windows;
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.Infrastructure.Presenters
{
    /// <summary>Joins a view model to the view that shows it.</summary>
    public interface IPresenter : IViewModel
    {
        IViewModel ViewModel { get; set; }

        FrameworkElement View { get; set; }
    }

    public interface IPresenter<T> : IPresenter
        where T : IViewModel
    {
        new T ViewModel { get; set; }

        IViewModel IPresenter.ViewModel
        {
            get { return ViewModel; }
            set { ViewModel = (T)value; }
        }
    }

    /// <summary>Shows a view model in a modal window.</summary>
    public interface IDialogPresenter<T> : IViewModel
        where T : IViewModel
    {
        T ViewModel { get; set; }

        bool IsOpen { get; }

        bool? ShowDialog();

        void CloseDialog(bool? dialogResult = null);
    }
}
