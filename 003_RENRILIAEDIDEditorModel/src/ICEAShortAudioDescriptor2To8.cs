/*
 * Short audio descriptor variant that adds a maximum bitrate integer.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAShortAudioDescriptor2To8 : ICEAShortAudioDescriptor
    {
        #region Properties

        int MaximumBitrate { get; set; }

        #endregion
    }
}
