/*
 * HDR dynamic metadata block contract: a list of segments, each with a length, type, flag and a
 * list of optional integer fields.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface IHDRDynamicMetaDataBlock : ICEADataBlock
    {
        List<IHDRDynamicMetaDataBlockSegments> HDRDynamicMetaDataBlockSegments { get; }
    }

    public interface IHDRDynamicMetaDataBlockSegments
    {
        int LengthOfHDRTypeSegment { get; set; }
        int Type { get; set; }
        int Flag { get; set; }
        List<int> OptionalFields { get; set; }
    }
}
