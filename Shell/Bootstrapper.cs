/*
 * Starts the editor through Prism's MEF bootstrapper, whose Run calls these overrides in a fixed
 * order: the catalog, then the container, then creating the shell, then initialising it, and only
 * after that the modules. ShellWindow's constructor looks up the message event service. That
 * service therefore has to be in ServiceContainer before CreateShell runs, and ConfigureContainer
 * puts it there.
 */
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using Lanterex.Windows.Resources.Properties;
using Microsoft.Practices.Prism.MefExtensions;
using RENRILIA.EDIDEditor.Main;
using RENRILIA.Infrastructure.Contracts.Resources;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.Services;

namespace RENRILIA.EDIDEditor.Shell
{
    /// <summary>
    /// Builds the MEF catalog over the editor's module, puts the shell services into the <see cref="ServiceContainer"/>,
    /// shows the shell and then lets the module initialise into its regions.
    /// </summary>
    internal class Bootstrapper : MefBootstrapper
    {
        protected override void ConfigureAggregateCatalog()
        {
            // Adds the Main module's assembly to the catalog, so MEF can find the module and its
            // parts there.
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(MainModule).Assembly));
        }

        protected override void ConfigureContainer()
        {
            // The base call sets up the MEF container first. The services below go into the
            // separate ServiceContainer singleton, not into MEF.
            base.ConfigureContainer();
            ServiceContainer.Instance.AddService<IMessageBoxService>(new MessageBoxService());
            ServiceContainer.Instance.AddService<IDialogService>(new DialogService());
            ServiceContainer.Instance.AddService<IMessageEventService>(new MessageEventService());
            ResourceManagerService.Instance.RegisterManager("RENRILIA.EDIDEditor.Main",
                RENRILIA.EDIDEditor.Main.Properties.Resources.ResourceManager);
            ServiceContainer.Instance.AddService<IResourceLocator>(ResourceLocatorDefault.Instance);
        }

        protected override DependencyObject CreateShell()
        {
            return new ShellWindow();
        }

        protected override void InitializeShell()
        {
            ShellWindow shell = (ShellWindow)Shell;
            // The window is registered here rather than in ConfigureContainer because it exists
            // only after CreateShell. Modules initialise after this method, so they can already
            // find it.
            ServiceContainer.Instance.AddService<IShellStateService>(shell);
            Application.Current.MainWindow = shell;
            shell.Show();
        }
    }
}
