/*
 * Short audio descriptor variant with a Dolby Atmos support flag and an Optional value for the
 * EMDF hash calculation.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAShortAudioDescriptor12 : ICEAShortAudioDescriptor
    {
        #region Properties

        Supported DolbyAtmos_Supported { get; set; }
        Optional EMDFHashCalculation_Optional { get; set; }

        #endregion
    }
}
