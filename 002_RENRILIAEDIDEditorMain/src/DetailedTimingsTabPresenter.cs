/*
 * A presenter whose only customization is creating a new DetailedTimingsTabView each time
 * InstantiateView is called.
 */
using RENRILIA.EDIDEditor.Main.Views;
using RENRILIA.Infrastructure.Presenters;

namespace RENRILIA.EDIDEditor.Main
{
    public class DetailedTimingsTabPresenter : PresenterBase
    {
        protected override System.Windows.FrameworkElement InstantiateView()
        {
            return new DetailedTimingsTabView();
        }
    }
}
