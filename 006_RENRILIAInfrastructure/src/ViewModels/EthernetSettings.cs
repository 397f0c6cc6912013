using System.Net;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;

namespace RENRILIA.Infrastructure.ViewModels
{
    /// <summary>What a connection to a device needs; each kind of link has its own settings.</summary>
    public interface IConnectionSettings : IViewModel
    {
    }

    /// <summary>
    /// The settings of a connection over Ethernet: host name or address, port and password, and the
    /// host addresses used before.
    /// </summary>
    public class EthernetSettings : ViewModelBase, IConnectionSettings
    {
        public const int DefaultPort = 23;

        private static IMostRecentProjectsXmlService _mostRecentHostAddressService;

        public EthernetSettings()
        {
            Hostname = Disposable(new ParameterVM<string>(string.Empty, this));
            Port = DefaultPort;
        }

        public ParameterVM<string> Hostname { get; private set; }

        public int Port { get; set; }

        public string Password { get; set; }

        public DnsEndPoint DnsPoint
        {
            get { return new DnsEndPoint(string.IsNullOrEmpty(Hostname.Value) ? "127.0.0.1" : Hostname.Value, Port); }
            set
            {
                Hostname.Value = value.Host;
                Port = value.Port;
            }
        }

        /// <summary>True while the host name fails its validation.</summary>
        public bool HasValidationErrors => Hostname.Validation.Validate() == false;

        /// <summary>The host addresses used before.</summary>
        public IMostRecentProjectsXmlService MostRecentHostAddressService =>
            _mostRecentHostAddressService ?? (_mostRecentHostAddressService = new MostRecentProjectsXmlService(10, "MostRecentHosts.xml"));
    }
}
