/*
 * Fields common to every CEA data block: its type tag, extended tag and payload length.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEADataBlock
    {
        int BlockTypeTag { get; set; }
        int ExtendedTag { get; set; }
        int PayloadLength { get; set; }
    }
}
