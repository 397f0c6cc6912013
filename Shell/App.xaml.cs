using System.Windows;

namespace RENRILIA.EDIDEditor.Shell
{
    /// <summary>
    /// The EDID editor program: starts the bootstrapper, which shows the shell and loads the editor's module into it.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            new Bootstrapper().Run();
        }
    }
}
