    /*
     * Builds a ControlConfigVM from two boolean device parameters, the device CEC list, the device
     * status and optional view flags, then shows it in a ControlConfigView.
     */
    using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Contracts.Flags;
    using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.ViewModels;
    using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.ViewModels.Flags;
    using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Views;
    using RENRILIA.Infrastructure.DevicePart;
    using RENRILIA.Infrastructure.Presenters;
    using Lanterex.CDA.Parameter;
    using Lanterex.CDA.Subsystem;
    using System.Windows;

    namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Presenters
    {
        public class ControlConfigPresenter :
            PresenterBase
        {
            protected override FrameworkElement InstantiateView() => new ControlConfigView();

            /// <summary>
            /// When viewFlags is omitted it is null, and it is passed on unchanged; no
            /// ControlConfigViewFlags instance is created here.
            /// </summary>
            public ControlConfigPresenter(BooleanParameter cECCommunication, BooleanParameter cECPulledfromDevice, ICECList deviceCECList, IDeviceStatus deviceStatus, IControlConfigViewFlags viewFlags = default)
            {
                ViewModel = new ControlConfigVM(cECCommunication, cECPulledfromDevice, deviceCECList, deviceStatus, viewFlags);
            }
        }
    }
