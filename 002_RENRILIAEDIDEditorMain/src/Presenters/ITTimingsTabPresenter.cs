/*
 * Supplies the IT timings tab to PresenterBase, whose InstantiateView override returns a new
 * ITTimingsTabView on every call.
 */
using RENRILIA.EDIDEditor.Main.Views;
using RENRILIA.Infrastructure.Presenters;
using System.Windows;

namespace RENRILIA.EDIDEditor.Main.Presenters
{
    /// <summary>
    /// Presents the ITTimingsTabView
    /// </summary>
    public class ITTimingsTabPresenter : PresenterBase
    {
        protected override FrameworkElement InstantiateView()
        {
            return new ITTimingsTabView();
        }
    }
}
