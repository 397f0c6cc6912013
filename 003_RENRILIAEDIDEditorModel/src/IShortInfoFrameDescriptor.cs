using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    /// <summary>
    /// Represents a Short Info Frame Descriptor (HF-EEODB).
    /// </summary>
    public interface IShortInfoFrameDescriptor
    {
        InfoFrameType FrameType { get; set; }
        int IEEERegistrationID { get; set; }
        int PayloadLength { get; set; }
        List<byte> Payload { get; set; }
    }
}
