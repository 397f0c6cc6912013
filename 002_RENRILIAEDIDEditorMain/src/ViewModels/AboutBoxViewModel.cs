/*
 * Gives the About box this tool's localized application name, a window title and a fixed part
 * number. The title joins the localized About text and the application name with a spaced hyphen.
 */
using Lanterex.Windows.Controls.AboutBox;
using Lanterex.Windows.Resources.Properties;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    class AboutBoxViewModel : Lanterex.Windows.Controls.AboutBox.AboutBoxViewModel
    {
        public override string ApplicationName
        {
            get
            {
                return ResourceManagerService.Instance.GetResourceString("Fixed_EDIDEditorApplicationTitle");
            }
        }

        public override string WindowTitle
        {
            get
            {
                return ResourceManagerService.Instance.GetResourceString("Fixed_About") + " - " + ResourceManagerService.Instance.GetResourceString("Fixed_EDIDEditorApplicationTitle");
            }
        }

        public override string PartNumber { get => "79-536-01"; }
    }
}
