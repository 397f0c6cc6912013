/*
 * Base contract for a short audio descriptor: its format code, maximum channel count and a support
 * query for each frequency.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAShortAudioDescriptor
    {
        #region Properties

        int AudioFormat { get; set; }

        int MaxChannels { get; set; }

        #endregion

        bool IsFrequencySupported(double frequency);
    }
}
