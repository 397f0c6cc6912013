/*
 * YCbCr 4:2:0 capability map contract listing short video descriptor indexes as integers.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAYCbCr420CapabilityMapDataBlock : ICEADataBlock
    {
        IList<int> ShortVideoDescriptorIndexes { get; }
    }
}
