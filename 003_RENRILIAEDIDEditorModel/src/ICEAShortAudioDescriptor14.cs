/*
 * Short audio descriptor variant that adds integer Reserved and Profile fields.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAShortAudioDescriptor14 : ICEAShortAudioDescriptor
    {
        #region Properties

        int Reserved { get; set; }
        int Profile { get; set; }

        #endregion
    }
}
