using System;
using System.IO;
using System.Linq;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Helpers;
using RENRILIA.EDIDManager.II.VMs.EDID_File;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDManager.II.Factory
{
    /// <summary>
    /// Creates EDID file view models from EDID bytes or EDID files.
    /// An input that holds no readable EDID gives an <see cref="EmptyEDIDFileVM"/>.
    /// </summary>
    public static class EDIDVMFactory
    {
        /// <summary>The fixed 8-byte header every EDID starts with.</summary>
        private static readonly byte[] EDIDHeader = { 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00 };

        /// <summary>The size of one EDID block.</summary>
        private const int EDIDBlockSize = 128;

        /// <summary>
        /// Creates the view model of the EDID held in the buffer (an EDID read from a device).
        /// </summary>
        /// <param name="edidBuffer">The EDID bytes.</param>
        /// <returns>The EDID file view model, or an empty one when the buffer holds no EDID.</returns>
        public static IEDIDFileVM CreateEDIDVM(byte[] edidBuffer)
        {
            if (!ContainsValidEDIDHeader(edidBuffer))
            {
                return new EmptyEDIDFileVM();
            }

            try
            {
                var edid = new EDID(EDIDSource.Device);
                edid.CreateEDID(edidBuffer);
                return new EDIDFileVM(edid);
            }
            catch (Exception e)
            {
                Console.WriteLine(@"EDIDVMFactory, CreateEDIDVM :" + e);
                return new EmptyEDIDFileVM();
            }
        }

        /// <summary>
        /// Creates the view model of the EDID file at the path.
        /// </summary>
        /// <param name="filePath">The path of the EDID file.</param>
        /// <returns>The EDID file view model, or an empty one when the file is missing or holds no EDID.</returns>
        public static IEDIDFileVM CreateEDIDVM(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                return new EmptyEDIDFileVM();
            }

            try
            {
                var edid = new EDID(EDIDSource.File);
                edid.ReadEDIDFile(filePath);

                if (!ContainsValidEDIDHeader(edid.EDIDBinBuffer))
                {
                    return new EmptyEDIDFileVM();
                }

                return new EDIDFileVM(edid);
            }
            catch (Exception e)
            {
                Console.WriteLine(@"EDIDVMFactory, CreateEDIDVM :" + e);
                return new EmptyEDIDFileVM();
            }
        }

        /// <summary>
        /// Copies the EDID bytes to an EDID file at the path and creates the view model of that file.
        /// Where another EDID already stands at the path, the copy gets a free name beside it.
        /// </summary>
        /// <param name="edidBuffer">The EDID bytes.</param>
        /// <param name="filePath">The path of the EDID file to write.</param>
        /// <returns>The view model of the written file, or an empty one when the bytes hold no EDID or can't be written.</returns>
        public static IEDIDFileVM CreateEDIDVM(byte[] edidBuffer, string filePath)
        {
            if (!ContainsValidEDIDHeader(edidBuffer) || string.IsNullOrEmpty(filePath))
            {
                return new EmptyEDIDFileVM();
            }

            try
            {
                if (File.Exists(filePath))
                {
                    if (File.ReadAllBytes(filePath).SequenceEqual(edidBuffer))
                    {
                        return CreateEDIDVM(filePath);
                    }

                    filePath = EDIDPaths.GenerateFilePathWithFileName(filePath);
                }

                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                File.WriteAllBytes(filePath, edidBuffer);

                return CreateEDIDVM(filePath);
            }
            catch (Exception e)
            {
                Console.WriteLine(@"EDIDVMFactory, CreateEDIDVM :" + e);
                return new EmptyEDIDFileVM();
            }
        }

        /// <summary>
        /// Whether the buffer holds at least one EDID block that starts with the EDID header.
        /// </summary>
        /// <param name="edidBuffer">The EDID bytes.</param>
        /// <returns>True when the buffer starts with the EDID header.</returns>
        public static bool ContainsValidEDIDHeader(byte[] edidBuffer)
        {
            return edidBuffer != null &&
                   edidBuffer.Length >= EDIDBlockSize &&
                   edidBuffer.Take(EDIDHeader.Length).SequenceEqual(EDIDHeader);
        }
    }
}
