// The connection dialog as this host offers it: Ethernet by host name or address, or a device that discovery finds.
using System.Linq;
using RENRILIA.Infrastructure.Composition.ConnectionDialog;
using RENRILIA.Infrastructure.Composition.ConnectionDialog.Options;

namespace ControlConfigHost
{
    public class HostConnectionDialogVM : ConnectionDialogVMBase
    {
        public HostConnectionDialogVM()
        {
            AddConnectionOptionContentVM(Disposable(new ConnectionOptionContentVM
            {
                Header = "Ethernet",
                Presenter = Disposable(new EthernetSettingsPresenter(Disposable(new EthernetConnectionSettingsVM())))
            }));
            // Discovery is kept in a local so that its search can be started once both options
            // exist.
            var discovery = Disposable(new DiscoveryConnectionsVM());
            AddConnectionOptionContentVM(Disposable(new ConnectionOptionContentVM
            {
                Header = "Discover devices",
                Presenter = Disposable(new DeviceDiscoveryPresenter(discovery))
            }));
            // Selects the first entry of ConnectionSettingsOptions. First throws if that list is
            // empty.
            SelectedOption = ConnectionSettingsOptions.First();
            // Discovery is started last, after the options and the selection are set, so it runs
            // as soon as the dialog's view model is built.
            discovery.DiscoverDevices();
        }
    }
}
