/*
 * Dialog presenter for connection dialogs, exposing settable chosen connection settings and the
 * selected option's view model.
 */
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Presenters;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.Infrastructure.Composition.ConnectionDialog
{
    public interface IConnectionDialogPresenter<T> : IDialogPresenter<T>
        where T : IViewModel
    {
        IConnectionSettings SelectedConnectionSettings { get; set; }

        IConnectionOptionVM SelectedOptionVM { get; }
    }
}
