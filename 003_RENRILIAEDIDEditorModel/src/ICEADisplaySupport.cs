/*
 * Contract for the CEA display-support fields: underscan and YCbCr format support flags, the
 * native-format count, basic-audio support and the number of detailed timing descriptors present.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEADisplaySupport
    {
        #region Properties

        Supported UnderScan { get; set; }
        Supported YCbCr444 { get; set; }
        Supported YCbCr422 { get; set; }
        Supported YCbCr420 { get; set; }

        int TotalNumberOfNativeFormats { get; set; }

        Supported BasicAudio { get; set; }
        int NumberOfDTDPresent { get; set; }

        #endregion
    }
}
