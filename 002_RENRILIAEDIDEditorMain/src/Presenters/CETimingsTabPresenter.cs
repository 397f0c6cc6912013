/*
 * Supplies the CE timings tab to PresenterBase, whose InstantiateView override returns a new
 * CETimingsTabView on every call.
 */
using RENRILIA.EDIDEditor.Main.Views;
using RENRILIA.Infrastructure.Presenters;
using System.Windows;

namespace RENRILIA.EDIDEditor.Main.Presenters
{
    /// <summary>
    /// Presents the CETimingsTabView
    /// </summary>
    public class CETimingsTabPresenter : PresenterBase
    {
        protected override FrameworkElement InstantiateView()
        {
            return new CETimingsTabView();
        }
    }
}
