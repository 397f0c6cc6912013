namespace RENRILIA.EDIDEditor.Main.Presenters
{
    using RENRILIA.EDIDEditor.Main.Views;
    using RENRILIA.Infrastructure.Presenters;
    using System.Windows;

    /// <summary>
    /// Presenter class that will create and invoke the EDIDEditorView. This presenter handles the UI for "right pane" (where the tabs that contain editors are)
    /// It does not mean the main window.
    /// </summary>
    internal class EDIDEditorPresenter : PresenterBase
    {
        /// <summary>
        /// Returns EDIDEditorView
        /// </summary>
        /// <returns>Returns EDIDEditorView</returns>
        protected override FrameworkElement InstantiateView()
        {
            return new EDIDEditorView();
        }
    }
}
