using System.Windows;
using RENRILIA.Infrastructure.Presenters;

namespace RENRILIA.Infrastructure.Composition.ConnectionDialog.Options
{
    public class EthernetSettingsPresenter : ConnectionOptionPresenterBase
    {
        /// <summary>
        /// Creates a new instance of EthernetSettingsPresenter
        /// </summary>
        /// <param name="vm"></param>
        public EthernetSettingsPresenter(EthernetConnectionSettingsVM vm)
        {
            this.ViewModel = vm;
        }
        /// <summary>
        /// Presenters are required to return a FrameworkElement that is useful for
        /// presentation of the View Model.
        /// </summary>
        /// <returns>
        /// Returns the appropriate FrameworkElement for representiong the 
        /// provided view model.
        /// </returns>
        protected override FrameworkElement InstantiateView()
        {
            return new EthernetSettingsView();
        }
    }
}
