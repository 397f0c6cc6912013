/*
 * Connection option presenter for device discovery that shows a DeviceDiscoveryView; the base
 * constructor has already set up the event wiring for ViewModel changes before the assignment
 * here.
 */
using System.Windows;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.Infrastructure.Composition.ConnectionDialog.Options
{
    public class DeviceDiscoveryPresenter : ConnectionOptionPresenterBase
    {
        public DeviceDiscoveryPresenter(IDiscoveryConnectionsVM vm)
        {
            ViewModel = vm;
        }


        protected override FrameworkElement InstantiateView()
        {
            return new DeviceDiscoveryView();
        }
    }
}
