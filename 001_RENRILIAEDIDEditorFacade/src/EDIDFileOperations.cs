/*
 * Loads EDID data from a file or byte buffer into an EDID library object, checks that it has data
 * and a valid 128-byte base header, and turns it into a content DTO through a builder bound to
 * that object. Edits and video-format conversion go through an editor service bound to a second,
 * separate EDID object, and SaveChanges writes that second object to disk as binary. All four
 * collaborators live in fields that are created on first property access. The open methods clear
 * some or all of these fields afterwards, so each later call rebuilds what it needs. Failures
 * surface as EDIDReadWriteException.
 */
using System;
using System.IO;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.EDIDEditor.Service;
using Lanterex.EDIDLib;
using Lanterex.Windows.Resources.Properties;

namespace RENRILIA.EDIDEditor.Facade
{
    public class EDIDFileOperations : IEDIDFileOperations
    {
        #region Private Variables
        /// <summary>
        /// File and buffer reads fill this object, and the DTO builder is constructed over it.
        /// </summary>
        private IEDID _edidLibInstance;
        /// <summary>
        /// A second EDID object, separate from the one that is read; the editor service is
        /// constructed over it, and SaveChanges writes it.
        /// </summary>
        private IEDID _editableEDIDLibInstance;
        private IEDIDContentDTOBuilder _edidContentDTOBuilder;
        private IEDIDEditorService _edidEditorService;
        #endregion

        #region Public Methods

        /// <summary>
        /// Reads the file, validates the byte count and header, then builds the DTO. The finally
        /// block clears all four fields on success and failure alike, so the next call starts from
        /// fresh objects.
        /// </summary>
        public IEDIDContentDTO OpenEDIDFile(string filePath)
        {
            try
            {
                long numberOfBytesRead = EDIDLibInstance.ReadEDIDFile(filePath);
                VerifyEDIDData(numberOfBytesRead, filePath);
                return EDIDContentDTOBuilder.Build();
            }
            catch (IOException ioException)
            {
                // Only the message of the I/O error is carried over, not the exception itself.
                throw new EDIDReadWriteException(ioException.Message);
            }
            catch (EDIDReadWriteException)
            {
                // Lets the specific no-data and invalid-header errors from VerifyEDIDData pass
                // unchanged; without this catch, the general one below would replace them with the
                // generic open message.
                throw;
            }
            catch (Exception exception)
            {
                throw new EDIDReadWriteException(
                    ResourceManagerService.Instance.GetResourceString("Fixed_OpenEDIDFileErrorMessage"), exception);
            }
            finally
            {
                ResetResources();
            }
        }

        /// <summary>
        /// Follows the same path as OpenEDIDFile but reads from memory. Unlike it, a successful
        /// open keeps both EDID objects and clears only the builder and the editor service.
        /// </summary>
        public IEDIDContentDTO OpenEDIDBuffer(byte[] edidBuffer)
        {
            try
            {
                EDIDLibInstance.CreateEDID(edidBuffer);
                VerifyEDIDData(edidBuffer);
                return EDIDContentDTOBuilder.Build();
            }
            catch (Exception exception)
            {
                // Every error, including an EDIDReadWriteException from VerifyEDIDData, is wrapped
                // under the generic open message with the specific one kept as the inner
                // exception, and both EDID objects are dropped.
                _edidLibInstance = null;
                _editableEDIDLibInstance = null;
                throw new EDIDReadWriteException(
                    ResourceManagerService.Instance.GetResourceString("Fixed_OpenEDIDFileErrorMessage"), exception);
            }
            finally
            {
                _edidContentDTOBuilder = null;
                _edidEditorService = null;
            }
        }

        public void SaveChanges(string pathToFile)
        {
            EditableEDIDLibInstance.SaveEDIDFileAs(pathToFile, FileFormatType.Binary);
        }

        public IEDIDContentDTO ConvertToDifferentVideoFormat(DetailedVideoFormat desiredVideoFormat, IEDIDContentDTO edidToBeConverted)
        {
            if (edidToBeConverted == null)
            {
                // A null argument is reported as an EDIDReadWriteException wrapping an
                // ArgumentNullException, so callers need to catch only the one type.
                throw new EDIDReadWriteException(string.Empty,
                    new ArgumentNullException("edidToBeConverted", "edidToBeConverted should never be null"));
            }

            IEDIDContentDTO convertedEDIDContentDTO = null;
            try
            {
                convertedEDIDContentDTO = EDIDEditorService.Convert(desiredVideoFormat, edidToBeConverted);
            }
            catch (Exception exception)
            {
                // The message format gets the DTO's current format as its first argument and the
                // requested format as its second.
                throw new EDIDReadWriteException(
                    string.Format(ResourceManagerService.Instance.GetResourceString("Fixed_ConvertEDIDFileErrorMessage"),
                        edidToBeConverted.SummaryInformation.DetailedVideoFormat, desiredVideoFormat), exception);
            }
            return convertedEDIDContentDTO;
        }

        public IEDIDContentDTO ApplyChanges(IEDIDContentDTO editedEDIDContentDTO)
        {
            IEDIDContentDTO updatedEDIDContentDTO = null;
            try
            {
                updatedEDIDContentDTO = EDIDEditorService.ApplyChanges(editedEDIDContentDTO);
            }
            catch (Exception exception)
            {
                throw new EDIDReadWriteException(
                    ResourceManagerService.Instance.GetResourceString("Fixed_EditEDIDFileErrorMessage"), exception);
            }
            return updatedEDIDContentDTO;
        }

        /// <summary>
        /// Prefers the in-memory buffer of the editable object when one exists and reloads it
        /// through OpenEDIDBuffer into the read object; otherwise it rereads the file. Checking
        /// _editableEDIDLibInstance directly avoids the property creating an empty object just for
        /// the test.
        /// </summary>
        public IEDIDContentDTO RecoverFromException(string fileName)
        {
            if (_editableEDIDLibInstance != null && _editableEDIDLibInstance.EDIDBinBuffer != null)
            {
                return OpenEDIDBuffer(EditableEDIDLibInstance.EDIDBinBuffer);
            }
            return OpenEDIDFile(fileName);
        }

        #endregion

        #region Private Methods

        private void ResetResources()
        {
            _edidLibInstance = null;
            _edidContentDTOBuilder = null;
            _edidEditorService = null;
            _editableEDIDLibInstance = null;
        }

        private void VerifyEDIDData(long numberOfBytesRead, string filePath)
        {
            // Only the bare name reaches the message; for example, a path ending in panel.bin
            // yields panel.
            string fileName = Path.GetFileNameWithoutExtension(filePath);
            // A zero count is reported before the header check, which would otherwise fail with
            // the invalid-file message instead.
            if (numberOfBytesRead == 0)
            {
                throw new EDIDReadWriteException(
                    string.Format(ResourceManagerService.Instance.GetResourceString("Fixed_NoDataErrorMessage"), fileName));
            }
            if (!IsValidEDIDFile())
            {
                throw new EDIDReadWriteException(
                    string.Format(ResourceManagerService.Instance.GetResourceString("Fixed_InvalidEDIDFile"), fileName));
            }
        }

        private void VerifyEDIDData(byte[] edidData)
        {
            // Mirrors the file check but passes an empty name, since a buffer has no file name.
            if (edidData.Length == 0)
            {
                throw new EDIDReadWriteException(
                    string.Format(ResourceManagerService.Instance.GetResourceString("Fixed_NoDataErrorMessage"), string.Empty));
            }
            if (!IsValidEDIDFile())
            {
                throw new EDIDReadWriteException(
                    string.Format(ResourceManagerService.Instance.GetResourceString("Fixed_InvalidEDIDFile"), string.Empty));
            }
        }

        //Checks the buffer length and the fixed 8 byte EDID header 00 FF FF FF FF FF FF 00
        private bool IsValidEDIDFile()
        {
            // Anything shorter than 128 bytes fails before the header is read, so indexes 0 to 7
            // are in range. For example, a 127-byte buffer with a correct header still returns
            // false.
            if (EDIDLibInstance.EDIDBinBuffer.Length == 0 || EDIDLibInstance.EDIDBinBuffer.Length < 128)
            {
                return false;
            }

            return EDIDLibInstance.EDIDBinBuffer[0] == 0
                   && EDIDLibInstance.EDIDBinBuffer[1] == 255
                   && EDIDLibInstance.EDIDBinBuffer[2] == 255
                   && EDIDLibInstance.EDIDBinBuffer[3] == 255
                   && EDIDLibInstance.EDIDBinBuffer[4] == 255
                   && EDIDLibInstance.EDIDBinBuffer[5] == 255
                   && EDIDLibInstance.EDIDBinBuffer[6] == 255
                   && EDIDLibInstance.EDIDBinBuffer[7] == 0;
        }

        #endregion

        #region Internal Properties

        internal IEDID EDIDLibInstance
        {
            get
            {
                // Created on first read with EDIDSource.File, also for buffer opens; the setters
                // let other code in the assembly inject substitutes.
                return _edidLibInstance ?? (_edidLibInstance = new EDID(EDIDSource.File));
            }
            set
            {
                _edidLibInstance = value;
            }
        }

        internal IEDID EditableEDIDLibInstance
        {
            get
            {
                return _editableEDIDLibInstance ?? (_editableEDIDLibInstance = new EDID(EDIDSource.File));
            }
            set
            {
                _editableEDIDLibInstance = value;
            }
        }

        internal IEDIDContentDTOBuilder EDIDContentDTOBuilder
        {
            get
            {
                // The builder binds to whatever EDIDLibInstance holds at creation time, so it has
                // to be recreated after that object changes; the open methods null it afterwards.
                return _edidContentDTOBuilder ?? (_edidContentDTOBuilder = new EDIDContentDTOBuilder(EDIDLibInstance));
            }
            set
            {
                _edidContentDTOBuilder = value;
            }
        }

        internal IEDIDEditorService EDIDEditorService
        {
            get
            {
                // Bound to the editable object, not the read one, so ApplyChanges and Convert work
                // on data kept apart from the last opened EDID.
                return _edidEditorService ?? (_edidEditorService = new EDIDEditorService(EditableEDIDLibInstance));
            }
            set
            {
                _edidEditorService = value;
            }
        }

        #endregion
    }
}
