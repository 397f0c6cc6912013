using RENRILIA.EDIDEditor.Main.Views;
using RENRILIA.Infrastructure.Presenters;
using System.Windows;

namespace RENRILIA.EDIDEditor.Main.Presenters
{
    /// <summary>
    /// Presenter class which is used to create the EDIDEditorTabView for the "right pane"
    /// </summary>
    internal class EDIDEditorTabPresenter : PresenterBase
    {
        #region Protected InstantiateView
        protected override FrameworkElement InstantiateView()
        {
            return new EDIDEditorTabView();
        }
        #endregion
    }
}
