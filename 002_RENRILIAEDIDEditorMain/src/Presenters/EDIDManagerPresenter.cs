using RENRILIA.EDIDEditor.Main.Views;
using RENRILIA.Infrastructure.Presenters;
using System.Windows;

namespace RENRILIA.EDIDEditor.Main.Presenters
{
    /// <summary>
    /// Presenter class used to create the "left pane" EDIDEditorMainView
    /// </summary>
    internal class EDIDManagerPresenter : PresenterBase
    {
        /// <summary>
        /// Returns EDIDEditorMainView
        /// </summary>
        /// <returns>Returns EDIDEditorMainView</returns>
        protected override FrameworkElement InstantiateView()
        {
            return new EDIDEditorMainView();
        }
    }
}
