/*
 * Short audio descriptor variant built from the library's ICEAShortAudioDescriptor12, which the
 * base class uses for frequency checks, plus a settable format-dependent value, Dolby Atmos flag
 * and EMDF hash field.
 */
namespace RENRILIA.EDIDEditor.Model
{  
    public class CEAShortAudioDescriptor12 : CEAShortAudioDescriptor, ICEAShortAudioDescriptor12
    {
        public CEAShortAudioDescriptor12(Lanterex.EDIDLib.ICEAShortAudioDescriptor12 sad) : base(sad)
        {
        }

        public int AudioFormatCodeDependentValue { get; set; }
        public Supported DolbyAtmos_Supported { get; set; }
        public Optional EMDFHashCalculation_Optional { get; set; }
    }
}
