/*
 * Short audio descriptor that keeps a settable format and channel count and answers sample-rate
 * questions from a wrapped EDID library descriptor's per-frequency flags.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class CEAShortAudioDescriptor : ICEAShortAudioDescriptor
    {
        private readonly Lanterex.EDIDLib.ICEAShortAudioDescriptor _sad;

        public CEAShortAudioDescriptor(Lanterex.EDIDLib.ICEAShortAudioDescriptor sad)
        {
            _sad = sad;
        }

        public int AudioFormat { get; set; }
        public int MaxChannels { get; set; }

        /// <summary>
        /// Matches by exact double equality against the listed values, so 44.1 returns the 44.1
        /// flag, while 44.0 or 44.10001 matches nothing; any unlisted value, including 0 or NaN,
        /// returns false.
        /// </summary>
        public bool IsFrequencySupported(double frequency)
        {
            if (frequency.Equals(32.0))
            {
                return _sad.SupportedFrequency_32_kHz;
            }

            if (frequency.Equals(44.1))
            {
                return _sad.SupportedFrequency_44_1_kHz;
            }

            if (frequency.Equals(48.0))
            {
                return _sad.SupportedFrequency_48_kHz;
            }

            if (frequency.Equals(88.2))
            {
                return _sad.SupportedFrequency_88_2_kHz;
            }

            if (frequency.Equals(96.0))
            {
                return _sad.SupportedFrequency_96_kHz;
            }

            if (frequency.Equals(176.4))
            {
                return _sad.SupportedFrequency_176_4_kHz;
            }

            // The 192 match and its flag are folded into one expression, so an unmatched frequency
            // falls through to false.
            return  frequency.Equals(192.0) && _sad.SupportedFrequency_192_kHz;
        }
    }
}
