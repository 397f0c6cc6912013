using System;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.DevicePart;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.EventArguments;

namespace RENRILIA.Infrastructure.Composition.ConnectionDialog.Options
{
    /// <summary>
    /// Interface presented by the Discovers View Model.
    /// </summary>
    public interface IDiscoveryConnectionsVM : IConnectionOptionVM
    {
        /// <summary>
        /// Returns or sets the selected item in the list of discovered options.
        /// </summary>
        Tuple<IDeviceMetadata, IConnectionSettings> SelectedConnection { get; set; }

        /// <summary>
        /// Turns the process on to listen for devices
        /// </summary>
        void DiscoverDevices(bool startAutomatically = true);

        /// <summary>
        /// Turns the process off to listen for devices.
        /// </summary>
        void StopDiscoverDevices();


        /// <summary>
        /// Gets or sets the IsDiscovery flag
        /// </summary>
        bool IsDiscoveryStopped { get; set; }

        /// <summary>
        /// Gets or sets the IsDiscovery Enabled flag
        /// </summary>
        bool IsDiscoveryEnabled { get; set; }

        CommandControl ConnectToDevice { get; set; }
        CommandControl CancelCommand { get; set; }
    }
}
