/*
 * Execute reads the two library folder paths and rebuilds the factory default content when that
 * folder holds no EDID file. It then counts the library as ready only when the downloads folder
 * exists and an EDID file is found in the factory default folder or anywhere under the library
 * root. Every other outcome, including an exception, ends in one warning message box.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using RENRILIA.EDIDManager.II.Contracts.Operations;
using RENRILIA.EDIDManager.II.Helpers;
using RENRILIA.Infrastructure.Contracts.Resources;
using RENRILIA.Infrastructure.Services;

namespace RENRILIA.EDIDManager.II.Operations
{
    /// <summary>
    /// Creates the EDID library on disk: its folders, and the factory default EDID files
    /// (unpacked from the embedded archive) where the factory default folder holds none.
    /// Tells the user when the library can't be created.
    /// </summary>
    public class CreateLibraryOperation : IEDIDOperation
    {
        private IResourceLocator _resourceLocator;
        private IMessageBoxService _messageBoxService;

        public CreateLibraryOperation(IResourceLocator resourceLocator, IMessageBoxService messageBoxService)
        {
            _resourceLocator = resourceLocator;
            _messageBoxService = messageBoxService;
        }

        public void Execute()
        {
            try
            {
                // The path getters create the folders that are missing.
                string downloadsFolder = EdidManagerGlobal.Paths.DownloadsFolder;
                string factoryDefaultFolder = EdidManagerGlobal.Paths.LanterexFactoryDefaultFolder;

                if (!HasEDIDFiles(factoryDefaultFolder))
                {
                    EDIDPaths.CreateMissingFactoryDefaultFolderDirectory();
                }

                // The factory default folder is searched again here because the call above may
                // have just filled it; EDID files anywhere under the library root, such as earlier
                // downloads, also count.
                if (Directory.Exists(downloadsFolder) &&
                    (HasEDIDFiles(factoryDefaultFolder) || HasEDIDFiles(EdidManagerGlobal.Paths.EDIDLibrary)))
                {
                    return;
                }
            }
            catch (Exception e)
            {
                // The exception is only written to the console; control then falls through to the
                // warning below.
                Console.WriteLine(@"CreateLibraryOperation, Execute :" + e);
            }

            ShowCreateLibraryFailedMessage();
        }

        private void ShowCreateLibraryFailedMessage()
        {
            _messageBoxService?.Show(_resourceLocator?.GetResourceString("MsgBox_CreateEDIDLibraryFailedMessage"),
                _resourceLocator?.GetResourceString("Fixed_EDIDMinder"),
                MessageBoxButton.OK,
                MessageBoxImage.Warning);
        }

        /// <summary>
        /// A missing folder gives false without enumerating; otherwise the search goes through all
        /// subfolders and stops at the first file whose name ends in the EDID extension.
        /// </summary>
        private static bool HasEDIDFiles(string folder)
        {
            return Directory.Exists(folder) &&
                   Directory.EnumerateFiles(folder, "*" + EdidManagerGlobal.Constants.EdidFileExtension, SearchOption.AllDirectories).Any();
        }

        public void Dispose()
        {
            _resourceLocator = null;
            _messageBoxService = null;
        }
    }
}
