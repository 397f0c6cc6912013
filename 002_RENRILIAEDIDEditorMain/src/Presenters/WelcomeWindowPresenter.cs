/*
 * Shows the welcome screen through DialogPresenterBase: InstantiateWindow creates a new
 * WelcomeWindow, while InstantiateViewModel returns null, so the presenter supplies no view model
 * for that window.
 */
using RENRILIA.EDIDEditor.Main.Views;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Presenters;
using System.Windows;

namespace RENRILIA.EDIDEditor.Main.Presenters
{
    /// <summary>
    /// Presents the WelcomeWindow
    /// </summary>
    internal class WelcomeWindowPresenter : DialogPresenterBase
    {
        protected override IViewModel InstantiateViewModel()
        {
            return null;
        }

        #region Private InstantiateWindow
        protected override Window InstantiateWindow()
        {
            return new WelcomeWindow();
        }
        #endregion
    }
}
