using RENRILIA.EDIDEditor.Main.Views;
using RENRILIA.Infrastructure.Presenters;
using System.Windows;

namespace RENRILIA.EDIDEditor.Main.Presenters
{
    /// <summary>
    /// Presenter class which is used to invoke VideoFormatSelectionView
    /// </summary>
    internal class VideoFormatSelectionPresenter: PresenterBase
    {
        #region Protected InstantiateView

        /// <summary>
        /// Instantiates the VideoFormatSelectionView.
        /// </summary>
        /// <returns>VideoFormatSelectionView view instance</returns>
        protected override FrameworkElement InstantiateView()
        {
            return new VideoFormatSelectionView();
        }
        #endregion
    }
}
