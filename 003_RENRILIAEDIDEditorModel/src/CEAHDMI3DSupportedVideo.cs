/*
 * Pairs one short video descriptor, fixed at construction and exposed read-only, with a list of
 * supported 3D structures that is created empty on first read and filled by callers.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using System.Collections.Generic;

    public class CEAHDMI3DSupportedVideo : ICEAHDMI3DSupportedVideo
    {
        private readonly IShortVideoDescriptor _shortVideoDescriptor;
        private IList<Structure3D> _supported3DStructure;

        public CEAHDMI3DSupportedVideo(IShortVideoDescriptor shortVideoDescriptor)
        {
            _shortVideoDescriptor = shortVideoDescriptor;
        }

        public IList<Structure3D> Supported3DStructure => _supported3DStructure ?? (_supported3DStructure = new List<Structure3D>());
        public IShortVideoDescriptor VideoDescriptor => _shortVideoDescriptor;
    }
}
