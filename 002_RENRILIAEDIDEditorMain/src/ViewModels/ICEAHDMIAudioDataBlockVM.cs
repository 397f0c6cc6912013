/*
 * Declares the HDMI audio data block view model: stream count and mixing text, a list of 3D audio
 * descriptors and a speaker allocation descriptor, with report-row generation.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.Generic;
    using RENRILIA.Infrastructure.Interfaces;

    public interface ICEAHDMIAudioDataBlockVM : IViewModel, IReportRowContent
    {
        string MaxStreamCount { get; }
        string NonMixed { get; }
        IList<ICEAShortAudioDescriptorVM> AudioDescriptors3D { get; }
        ICEAHDMI3DSpeakerAllocationDescriptorVM SpeakerAllocationDescriptor { get; }
    }
}
