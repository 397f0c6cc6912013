/*
 * Base for vendor-specific blocks that stores the IEEE registration ID as text.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class CEAVendorSpecificDataBlock : CEADataBlock, ICEAVendorSpecificDataBlock
    {
        public string IEEERegID { get; set; }
    }
}
