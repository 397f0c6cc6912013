/*
 * YCbCr 4:2:0 video data block contract listing its short video descriptors.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAYCbCr420VideoDataBlock : ICEADataBlock
    {
        IList<IShortVideoDescriptor> ShortVideoDescriptors { get; }
    }
}
