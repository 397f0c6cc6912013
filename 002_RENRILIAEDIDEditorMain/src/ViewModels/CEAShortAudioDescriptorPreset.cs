/*
 * Implements ICEAShortAudioDescriptorVM on ViewModel, holding every descriptor field as a
 * free-form string.
 */
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public class CEAShortAudioDescriptorPreset : ViewModel, ICEAShortAudioDescriptorVM
    {
        /// <summary>
        /// These are plain auto-properties, so setting any of them raises no change notification of
        /// its own.
        /// </summary>
        public string AudioFormat { get; set; }

        public string AudioFormatSpecificData { get; set; }

        public string MaximumChannels { get; set; }

        public string SupportedFrequencies { get; set; }
    }
}
