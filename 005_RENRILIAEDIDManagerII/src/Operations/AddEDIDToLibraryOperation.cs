using System;
using System.Linq;
using System.Windows;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Filters;
using RENRILIA.EDIDManager.II.Contracts.Operations;
using RENRILIA.EDIDManager.II.Contracts.Services;
using RENRILIA.EDIDManager.II.Factory;
using RENRILIA.EDIDManager.II.Helpers;
using RENRILIA.EDIDManager.II.VMs.EDID_File;
using RENRILIA.Infrastructure.Contracts.Resources;
using RENRILIA.Infrastructure.Services;

namespace RENRILIA.EDIDManager.II.Operations
{
    /// <summary>
    /// Adds an EDID file that the user browses to into the library (a copy in the Downloads folder)
    /// and brings it into view; an EDID the library already holds is only brought into view.
    /// </summary>
    public class AddEDIDToLibraryOperation : IEDIDOperation
    {
        private IEDIDDataRepositoryVM _edidData;
        private IEDIDFilterVM _edidFilterVM;

        public AddEDIDToLibraryOperation(IEDIDDataRepositoryVM edidData, IEDIDFilterVM edidFilterVM)
        {
            _edidData = edidData;
            _edidFilterVM = edidFilterVM;
        }

        public void Execute()
        {
            var resourceLocator = ServiceContainer.Instance.GetService<IResourceLocator>();
            string fileName = ServiceContainer.Instance.GetService<IDialogService>().ShowOpenDialog(
                resourceLocator.GetResourceString("Fixed_AddEDIDToLibrary"),
                EdidManagerGlobal.Constants.EdidFileExtension,
                EdidManagerGlobal.Constants.EdidDialogFilter,
                EdidManagerGlobal.Constants.EdidFileExtension,
                Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));

            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            AddToLibrary(EDIDVMFactory.CreateEDIDVM(fileName));
        }

        /// <summary>
        /// Copies the EDID file into the Downloads folder unless the library holds it,
        /// and asks the library to bring it into view (clearing the filters that would hide it).
        /// </summary>
        private void AddToLibrary(IEDIDFileVM edidFile)
        {
            var libraryService = ServiceContainer.Instance.GetService<IEDIDLibraryService>();

            IEDIDVM libraryEDID = _edidData?.AvailableEDIDCollection.ToList().FirstOrDefault(edid => edid.Equals(edidFile));

            if (libraryEDID == null && !(edidFile is EmptyEDIDFileVM))
            {
                libraryEDID = edidFile.CopyGetFile(EdidManagerGlobal.Paths.DownloadsFolder);
            }

            if (libraryEDID == null || libraryEDID is EmptyEDIDFileVM)
            {
                ShowAddFailedMessage();
                return;
            }

            if (_edidFilterVM != null && !_edidFilterVM.ShouldFilter(libraryEDID))
            {
                _edidFilterVM.ClearCommand?.Execute(null);
            }

            libraryService.TriggerOnSearchAndBringEDIDIntoViewEvent(libraryEDID);
        }

        private static void ShowAddFailedMessage()
        {
            var resourceLocator = ServiceContainer.Instance.GetService<IResourceLocator>();
            ServiceContainer.Instance.GetService<IMessageBoxService>().Show(
                resourceLocator.GetResourceString("MsgBox_AddEDIDToLocalLibraryFailedMessage"),
                resourceLocator.GetResourceString("Fixed_EDIDMinder"),
                MessageBoxButton.OK,
                MessageBoxImage.Error);
        }

        public void Dispose()
        {
            _edidData = null;
            _edidFilterVM = null;
        }
    }
}
