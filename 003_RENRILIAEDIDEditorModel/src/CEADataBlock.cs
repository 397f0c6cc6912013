/*
 * Common base for CEA data blocks, holding the block type tag, extended tag and payload length.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class CEADataBlock : ICEADataBlock
    {
        public int BlockTypeTag { get; set; }
        public int ExtendedTag { get; set; }
        public int PayloadLength { get; set; }

        public CEADataBlock()
        {
        }
    }
}
