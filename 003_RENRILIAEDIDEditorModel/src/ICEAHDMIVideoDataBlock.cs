/*
 * Contract for an HDMI video data block that keeps its contents as a raw integer payload list.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAHDMIVideoDataBlock : ICEADataBlock
    {
        IList<int> Payload { get; }
    }
}
