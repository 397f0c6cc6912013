/*
 * Contract for the HDR static metadata block: support queries per EOTF and per metadata
 * descriptor, plus luminance values keyed by Luminance.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAHDRStaticMetadataBlock : ICEADataBlock
    {
        Supported IsEOTFSupported(EOTF eotf);
        Supported IsMetadataDescriptorSupported(MetadataDescriptor metadataDescriptor);
        IDictionary<Luminance, double> LuminanceValues { get; }
    }
}
