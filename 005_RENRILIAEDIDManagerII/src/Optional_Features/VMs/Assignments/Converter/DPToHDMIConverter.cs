/*
 * Converts a DisplayPort EDID to its HDMI counterpart by opening the buffer with
 * EDIDFileOperations and asking it for the other video format. Version 1.1 becomes HDMI 1.4, and
 * version 1.2 becomes HDMI 2.0.
 */
using RENRILIA.EDIDEditor.Facade;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Enums;
using RENRILIA.EDIDManager.II.Optional_Features.Contracts;
using System;
using System.Linq;

namespace RENRILIA.EDIDManager.II.Optional_Features.VMs.Assignments.Converter
{
    public class DPToHDMIConverter : IEDIDConverter
    {
        public byte[] Convert(IEDIDFileVM edid)
        {
            byte[] edidBuffer = null;
            EDIDVideoFormat vidFormat = edid.VideoFormat;

            if (vidFormat == EDIDVideoFormat.DisplayPortVersion11 || vidFormat == EDIDVideoFormat.DisplayPortVersion12)
            {
                DetailedVideoFormat outputFormat = (vidFormat == EDIDVideoFormat.DisplayPortVersion11) ?
                DetailedVideoFormat.HDMIv14 : DetailedVideoFormat.HDMIv20;

                try
                {
                    EDIDFileOperations eDIDFileOp = new EDIDFileOperations();
                    IEDIDContentDTO eDIDFileContent =
                        eDIDFileOp.OpenEDIDBuffer(edid.EDIDBuffer);

                    edidBuffer = eDIDFileOp.ConvertToDifferentVideoFormat(outputFormat, eDIDFileContent).EDIDBuffer.ToArray<byte>();
                }
                catch (Exception)
                {
                    // Any exception during opening or conversion is swallowed, and the input
                    // buffer comes back unchanged, as it does for formats other than DisplayPort
                    // 1.1 and 1.2.
                    edidBuffer = edid.EDIDBuffer;
                }
            }
            else
            {
                edidBuffer = edid.EDIDBuffer;
            }
            return edidBuffer;
        }
    }
}
