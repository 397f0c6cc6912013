using System;
using System.IO;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Operations;
using RENRILIA.EDIDManager.II.Factory;
using RENRILIA.EDIDManager.II.Helpers;
using RENRILIA.EDIDManager.II.VMs.EDID_File;

namespace RENRILIA.EDIDManager.II.Operations
{
    /// <summary>
    /// Saves the EDID of a device slot as an EDID file in a library folder,
    /// under the name the slot makes (a free name beside any file already there),
    /// and reports the outcome with the saved file.
    /// </summary>
    internal class SaveEDIDOperation : ISaveEDIDOperation
    {
        private IEDIDTableNodeVM _edidTableNode;
        private string _folder;
        private Action<bool, IEDIDFileVM> _saveCompletedAction;

        public SaveEDIDOperation(IEDIDTableNodeVM edidTableNode, string folder, Action<bool, IEDIDFileVM> saveCompletedAction)
        {
            _edidTableNode = edidTableNode;
            _folder = folder;
            _saveCompletedAction = saveCompletedAction;
        }

        /// <summary>
        /// The EDID file saved by the last Execute; an empty EDID file when nothing was saved.
        /// </summary>
        public IEDIDFileVM SavedEDIDFile { get; private set; }

        public void Execute()
        {
            bool success = false;
            SavedEDIDFile = new EmptyEDIDFileVM();

            try
            {
                byte[] edidBuffer = _edidTableNode?.EDIDData?.Value;

                if (EDIDVMFactory.ContainsValidEDIDHeader(edidBuffer) && !string.IsNullOrEmpty(_folder))
                {
                    string filePath = EDIDPaths.GenerateFilePathWithFileName(
                        Path.Combine(_folder, _edidTableNode.MakeFileName() + EdidManagerGlobal.Constants.EdidFileExtension));

                    SavedEDIDFile = EDIDVMFactory.CreateEDIDVM(edidBuffer, filePath);
                    success = !(SavedEDIDFile is EmptyEDIDFileVM);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(@"SaveEDIDOperation, Execute :" + e);
                success = false;
            }

            _saveCompletedAction?.Invoke(success, success ? SavedEDIDFile : null);
        }

        public void Dispose()
        {
            _edidTableNode = null;
            _saveCompletedAction = null;
            _folder = null;
        }
    }
}
