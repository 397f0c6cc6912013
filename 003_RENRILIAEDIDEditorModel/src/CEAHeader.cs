/*
 * Settable CEA header fields: the offset where detailed timing descriptors begin, and the revision
 * number.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class CEAHeader : ICEAHeader
    {
        public int DTDBeginOffset { get; set; }
        public int RevisionNumber { get; set; }
    }
}
