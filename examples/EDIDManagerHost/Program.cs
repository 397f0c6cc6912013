// Example host for EDID Manager II (005): the part a device-configuration program plays. It registers the
// services the manager looks up, creates EDIDManagerVM for a stand-in device and shows EDIDManagerView.
using System;
using System.Windows;
using Lanterex.Windows.Resources.Properties;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Services;
using RENRILIA.EDIDManager.II.Services;
using RENRILIA.EDIDManager.II.Views;
using RENRILIA.EDIDManager.II.VMs;
using RENRILIA.EDIDManager.II.VMs.Flags;
using RENRILIA.Infrastructure.Services;

namespace EDIDManagerHost
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var app = new Application();
            RegisterServices();
            var device = new StandInDevice();
            var manager = new HostEDIDManagerVM(device);
            app.Run(new Window
            {
                Title = "EDID Manager II",
                Width = 1200,
                Height = 800,
                Content = new EDIDManagerView { DataContext = manager }
            });
            manager.Dispose();
        }

        /// <summary>The services the manager looks up. The library's EDIDs read their texts from the editor's strings
        /// (which the manager registers as well), so these are registered before the library is read.</summary>
        public static void RegisterServices()
        {
            ResourceManagerService.Instance.RegisterManager("RENRILIA.EDIDEditor.Main",
                RENRILIA.EDIDEditor.Main.Properties.Resources.ResourceManager);
            ServiceContainer.Instance.AddService<IEDIDLibraryService>(new EDIDLibraryService());
            ServiceContainer.Instance.AddService<IMessageBoxService>(new MessageBoxService());
            ServiceContainer.Instance.AddService<IDialogService>(new DialogService());
        }
    }

    /// <summary>The manager with the report and editor tabs of the selected EDID shown (a host's choice).</summary>
    public class HostEDIDManagerVM : EDIDManagerVM
    {
        public HostEDIDManagerVM(StandInDevice device)
            : base(device.Connected, device.Table, device.Inputs, device.Outputs, EDIDLibraryFolders.All)
        {
        }

        protected override IEDIDEditorTabsVM GetEDIDEditorTabsInstance()
        {
            return Disposable(new EDIDEditorTabsVM(EDIDData, GetMatchOutputPresenter(), GetInputsBoxPresenter(),
                new EDIDEditorTabsViewFlags(true, true)));
        }
    }
}
