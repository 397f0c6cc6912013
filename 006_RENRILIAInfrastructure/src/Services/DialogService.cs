/*
 * Shows open and save file dialogs and message boxes, running the dialogs on the UI thread. Both
 * file dialogs go through Show, which sets the title, the default extension, a two-entry filter
 * and a starting folder. It then shows the dialog over the main window when there is one.
 * ShowMessageBox uses the IMessageBoxService from the service container when one is registered,
 * and otherwise the standard WPF MessageBox.
 */
using System.IO;
using System.Windows;
using Microsoft.Win32;
using RENRILIA.Infrastructure.Helpers;

namespace RENRILIA.Infrastructure.Services
{
    /// <summary>The file dialogs and a plain message box.</summary>
    public interface IDialogService
    {
        /// <summary>The file the user chose to open, or null.</summary>
        string ShowOpenDialog(string title, string defaultExtension, string filterDescription, string filterExtension, string initialDirectory);

        /// <summary>The file the user chose to save to, or null.</summary>
        string ShowSaveDialog(string title, string defaultExtension, string filterDescription, string filterExtension, string initialDirectory, string fileName);

        MessageBoxResult ShowMessageBox(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon);
    }

    public class DialogService : IDialogService
    {
        public string ShowOpenDialog(string title, string defaultExtension, string filterDescription, string filterExtension, string initialDirectory)
        {
            // The open dialog accepts only files that exist.
            var dialog = new OpenFileDialog { CheckFileExists = true };
            return Show(dialog, title, defaultExtension, filterDescription, filterExtension, initialDirectory);
        }

        public string ShowSaveDialog(string title, string defaultExtension, string filterDescription, string filterExtension, string initialDirectory, string fileName)
        {
            // The user is asked before an existing file is overwritten; a null fileName starts the
            // name box empty.
            var dialog = new SaveFileDialog { OverwritePrompt = true, FileName = fileName ?? string.Empty };
            return Show(dialog, title, defaultExtension, filterDescription, filterExtension, initialDirectory);
        }

        public MessageBoxResult ShowMessageBox(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            // A registered message box service takes over and the WPF fallback below is not used.
            var messageBoxService = ServiceContainer.Instance.GetService<IMessageBoxService>();
            if (messageBoxService != null)
            {
                return messageBoxService.Show(messageBoxText, caption, button, icon);
            }
            var result = MessageBoxResult.None;
            // result is read after this call, so the lambda must have run by then.
            DispatcherHelper.CheckInvokeOnUI(() => result = MessageBox.Show(messageBoxText, caption, button, icon));
            return result;
        }

        private static string Show(FileDialog dialog, string title, string defaultExtension, string filterDescription, string filterExtension, string initialDirectory)
        {
            dialog.Title = title ?? string.Empty;
            dialog.DefaultExt = defaultExtension ?? string.Empty;
            // An empty extension falls back to all files; e.g. "Project" with ".xml" gives
            // "Project (*.xml)|*.xml|All files (*.*)|*.*", and with none gives "Project
            // (*.*)|*.*|All files (*.*)|*.*".
            var extension = string.IsNullOrEmpty(filterExtension) ? ".*" : filterExtension;
            dialog.Filter = string.Format("{0} (*{1})|*{1}|All files (*.*)|*.*", filterDescription, extension);
            // A folder that does not exist is ignored, and the dialog keeps its default starting
            // folder.
            if (!string.IsNullOrEmpty(initialDirectory) && Directory.Exists(initialDirectory))
            {
                dialog.InitialDirectory = initialDirectory;
            }
            string fileName = null;
            DispatcherHelper.CheckInvokeOnUI(() =>
            {
                var owner = Application.Current?.MainWindow;
                // ShowDialog returns a nullable bool; only true gives a file name, so cancelling
                // returns null.
                if ((owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog()) == true)
                {
                    fileName = dialog.FileName;
                }
            });
            return fileName;
        }
    }
}
