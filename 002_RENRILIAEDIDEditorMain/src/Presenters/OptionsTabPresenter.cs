/*
 * Supplies the options tab to PresenterBase, whose InstantiateView override returns a new
 * OptionsTabView on every call.
 */
using RENRILIA.EDIDEditor.Main.Views;
using RENRILIA.Infrastructure.Presenters;
using System.Windows;

namespace RENRILIA.EDIDEditor.Main.Presenters
{
    /// <summary>
    /// Presents the OptionsTabView
    /// </summary>
    public class OptionsTabPresenter : PresenterBase
    {
        protected override FrameworkElement InstantiateView()
        {
            return new OptionsTabView();
        }
    }
}
