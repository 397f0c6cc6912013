/*
 * Plain settable record of a CEA block's display support flags, native format count, basic audio
 * flag and the count of detailed timing descriptors present.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class CEADisplaySupport : ICEADisplaySupport
    {
        public Supported UnderScan { get; set; }
        public Supported YCbCr444 { get; set; }
        public Supported YCbCr422 { get; set; }
        public Supported YCbCr420 { get; set; }
        public int TotalNumberOfNativeFormats { get; set; }
        public Supported BasicAudio { get; set; }
        public int NumberOfDTDPresent { get; set; }
    }
}
