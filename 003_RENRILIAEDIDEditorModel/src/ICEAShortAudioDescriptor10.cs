/*
 * Short audio descriptor variant that adds DolbyAtmos_Supported and ACMOD28_Supported flags to the
 * base descriptor.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAShortAudioDescriptor10 : ICEAShortAudioDescriptor
    {
        #region Properties

        Supported DolbyAtmos_Supported { get; set; }
        Supported ACMOD28_Supported { get; set; }

        #endregion
    }
}
