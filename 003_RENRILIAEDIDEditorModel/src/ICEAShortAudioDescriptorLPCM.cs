/*
 * LPCM short audio descriptor variant with bool flags for 16-, 20- and 24-bit sample sizes.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAShortAudioDescriptorLPCM : ICEAShortAudioDescriptor
    {
        #region Properties

        bool Is16BitSupported { get; set; }
        bool Is20BitSupported { get; set; }
        bool Is24BitSupported { get; set; }

        #endregion
    }
}
