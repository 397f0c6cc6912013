/*
 * Top-level EDID model: the raw buffer, the VESA base block, the CEA block, extension blocks kept
 * as unsupported, and summary information.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface IEDIDContentDTO
    {
        #region Properties

        IList<byte> EDIDBuffer { get; }
        IVESABlock VESABlock { get; set; }
        ICEABlock CEABlock { get; set; }
        IList<IExtensionBlock> UnsupportedExtensionBlocks { get; }
        ISummaryInformation SummaryInformation { get; set; }
        #endregion
    }
}
