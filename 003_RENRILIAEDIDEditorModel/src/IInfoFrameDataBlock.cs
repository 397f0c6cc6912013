/*
 * InfoFrame data block contract: the processing descriptor header length, a supported VSIF count
 * and a list of short InfoFrame descriptors.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface IInfoFrameDataBlock : ICEADataBlock
    {
        int InfoFrameProcessingDescHeaderLength { get; set; }
        int SupportedVSIFs { get; set; }

        List<IShortInfoFrameDescriptor> ShortInfoFrameDescriptors { get; }
    }
}
