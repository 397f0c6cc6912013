using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    /// <summary>
    /// Represents a Speaker Location Data - Block Bytes 00 to 63 on Block Byte 0.
    /// </summary>
    public interface ISpeakerLocationDataBlock : ICEADataBlock
    {
        List<ISpeakerLocationDescriptor> ListOfSLD { get; }
    }
}
