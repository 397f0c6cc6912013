/*
 * Pairs a short video descriptor with the 3D structure string that is supported for that format.
 */
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ICEAHDMI3DSupportedVideoVM : IViewModel
    {
        ICEAShortVideoDescriptorVM ShortVideoDescriptorVM{ get; }
        string Supported3DStructure { get;  }

    }
}
