/*
 * Supplies the audio tab to PresenterBase: InstantiateView returns a new AudioTabView each time it
 * is called.
 */
using RENRILIA.EDIDEditor.Main.Views;
using RENRILIA.Infrastructure.Presenters;
using System.Windows;

namespace RENRILIA.EDIDEditor.Main.Presenters
{
    /// <summary>
    /// Presents the AudioTabView
    /// </summary>
    public class AudioTabPresenter : PresenterBase
    {
        protected override FrameworkElement InstantiateView()
        {
            return new AudioTabView();
        }
    }
}
