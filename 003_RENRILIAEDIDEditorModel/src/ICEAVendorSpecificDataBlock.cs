/*
 * Base vendor-specific data block contract that adds the IEEE registration ID as a string.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAVendorSpecificDataBlock : ICEADataBlock
    {
        string IEEERegID { get; set; }
    }
}
