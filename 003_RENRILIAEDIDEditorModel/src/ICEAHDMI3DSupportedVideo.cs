/*
 * Pairs a short video descriptor with the list of 3D structures supported for it.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAHDMI3DSupportedVideo
    {
        IShortVideoDescriptor VideoDescriptor { get; }
        IList<Structure3D> Supported3DStructure { get; }
    }
}
