/*
 * Sets the DTO's CEA display support fields from the segments of one CEA-861 block. Underscan,
 * YCbCr 4:4:4, YCbCr 4:2:2, basic audio and the native format count come from the display support
 * segment when it is present. YCbCr 4:2:0 support and the DTD count are set on every call.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using Lanterex.EDIDLib;
    using System.Linq;

    public class CEADisplaySupportBuilder : IEDIDContentDTOBuilder
    {
        private readonly IEDIDContentDTO _edidContentDTO;
        private readonly ICEA861ESegments _segments;

        public CEADisplaySupportBuilder(IEDIDContentDTO edidContentDTO, ICEA861ESegments segments)
        {
            _edidContentDTO = edidContentDTO;
            _segments = segments;
        }

        public IEDIDContentDTO Build()
        {
            // When the segment is absent, those five values keep whatever the DTO already held.
            if (_segments.CEADisplaySupport != null)
            {
                // Each flag becomes Yes only when the source value equals that enum's
                // SupportedField.
                _edidContentDTO.CEABlock.DisplaySupport.UnderScan = ((!_segments.CEADisplaySupport.Underscan.Equals(Underscan.SupportedField)) ? Supported.No : Supported.Yes);
                _edidContentDTO.CEABlock.DisplaySupport.YCbCr444 = ((!_segments.CEADisplaySupport.YCbCr444.Equals(YCbCr444.SupportedField)) ? Supported.No : Supported.Yes);
                _edidContentDTO.CEABlock.DisplaySupport.YCbCr422 = ((!_segments.CEADisplaySupport.YCbCr422.Equals(YCbCr422.SupportedField)) ? Supported.No : Supported.Yes);
                _edidContentDTO.CEABlock.DisplaySupport.TotalNumberOfNativeFormats = _segments.CEADisplaySupport.TotalNativeFormats;
                _edidContentDTO.CEABlock.DisplaySupport.BasicAudio = (_segments.CEADisplaySupport.BasicAudio.Equals(BasicAudio.SupportedField) ? Supported.Yes : Supported.No);
            }
            // Yes if either a YCbCr420 video data block or a capability map block exists; only
            // when both are missing is it No.
            _edidContentDTO.CEABlock.DisplaySupport.YCbCr420 = ((_segments.CEAYCbCr420VideoDataBlock == null && _segments.CEAYCbCr420CapabilityMapDataBlock == null) ? Supported.No : Supported.Yes);
            // EDIDDetailedTimingDescriptors must not be null; an empty array gives 0.
            _edidContentDTO.CEABlock.DisplaySupport.NumberOfDTDPresent = _segments.EDIDDetailedTimingDescriptors.Count();
            return _edidContentDTO;
        }
    }
}
