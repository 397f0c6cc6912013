/*
 * Short audio descriptor variant that adds DTS_HD_Master_Audio and DTS_X support flags.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAShortAudioDescriptor11 : ICEAShortAudioDescriptor
    {
        #region Properties

        Supported DTS_HD_Master_Audio { get; set; }
        Supported DTS_X { get; set; }

        #endregion
    }
}
