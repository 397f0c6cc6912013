using RENRILIA.EDIDEditor.Main.Views;
using RENRILIA.Infrastructure.Presenters;
using System.Windows;

namespace RENRILIA.EDIDEditor.Main.Presenters
{
    /// <summary>
    /// EDID report tab's presenter
    /// </summary>
    class EDIDReportPresenter : PresenterBase
    {
        #region Protected InstantiateView

        /// <summary>
        /// Instantiates the EDID report tab view(EDIDReportControl).
        /// </summary>
        /// <returns>EDIDReportControl view instance</returns>
        protected override FrameworkElement InstantiateView()
        {
            return new EDIDReportControl();
        }
        #endregion

    }
}
