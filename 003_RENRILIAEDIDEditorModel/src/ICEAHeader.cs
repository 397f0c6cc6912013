/*
 * CEA extension header fields: the revision number and the offset where detailed timing
 * descriptors begin.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAHeader
    {
        int RevisionNumber { get; set; }
        int DTDBeginOffset { get; set; }
    }
}
