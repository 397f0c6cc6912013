/*
 * Copies each parsed VESA DTC data block from the library array into a new CEAVesaDTCDataBlock
 * appended to the shared DTO's CEA data block list. Build returns the same DTO it was given, and
 * leaves it untouched when the array is null.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class CEAVesaDTCDataBlockBuilder : IEDIDContentDTOBuilder
    {
        private readonly Lanterex.EDIDLib.ICEAVesaDTCDataBlock[] _vesaDTCDataBlock;
        private readonly IEDIDContentDTO _edidContentDTO;

        public CEAVesaDTCDataBlockBuilder(IEDIDContentDTO edidContentDTO,
            Lanterex.EDIDLib.ICEAVesaDTCDataBlock[] vesaDTCDataBlock)
        {
            _edidContentDTO = edidContentDTO;
            _vesaDTCDataBlock = vesaDTCDataBlock;
        }

        public IEDIDContentDTO Build()
        {
            if (_vesaDTCDataBlock == null)
            {
                return _edidContentDTO;
            }

            foreach (var dataBlock in _vesaDTCDataBlock)
            {
                var c = new CEAVesaDTCDataBlock();
                c.BlockTypeTag = (int)dataBlock.CEADataBlockTagCode;
                c.ExtendedTag = (int)dataBlock.ExtendedTagCode;
                c.PayloadLength = dataBlock.PayloadLength;
                // Clearing Payload first means the new block holds only the source payload values,
                // in source order.
                c.Payload.Clear();
                foreach (var payload in dataBlock.Payload)
                {
                    c.Payload.Add(payload);
                }

                _edidContentDTO.CEABlock.DataBlocks.Add(c);
            }

            return _edidContentDTO;
        }
    }
}
