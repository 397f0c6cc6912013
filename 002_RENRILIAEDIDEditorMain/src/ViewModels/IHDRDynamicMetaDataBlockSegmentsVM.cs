/*
 * Holds one segment of an HDR dynamic metadata block as four settable strings: the segment length,
 * type, flag and optional fields.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IHDRDynamicMetaDataBlockSegmentsVM
    {
        #region Properties
        
        string LengthOfHDRTypeSegment { get; set; }
        
        string Type { get; set; }
        
        string Flag { get; set; }
        
        string OptionalFields { get; set; }
        #endregion Properties
    }
}
