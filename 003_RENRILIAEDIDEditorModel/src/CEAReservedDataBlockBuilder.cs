/*
 * Wraps each library extended data block in a reserved-block model and appends it to the CEA data
 * block list of the shared DTO, then returns the same DTO. The header fields are copied as numbers
 * and the payload byte by byte, so each block keeps its raw content as-is, in array order.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using Lanterex.EDIDLib;

    public class CEAReservedDataBlockBuilder : IEDIDContentDTOBuilder
    {
        private readonly ICEAExtendedDataBlock[] _ceaExtendedDataBlocks;

        private readonly IEDIDContentDTO _edidContentDTO;

        public CEAReservedDataBlockBuilder(IEDIDContentDTO edidContentDTO, ICEAExtendedDataBlock[] ceaExtendedDataBlocks)
        {
            _edidContentDTO = edidContentDTO;
            _ceaExtendedDataBlocks = ceaExtendedDataBlocks;
        }

        public IEDIDContentDTO Build()
        {
            // With a null array the DTO comes back unchanged.
            if (_ceaExtendedDataBlocks == null)
            {
                return _edidContentDTO;
            }

            foreach (var ceaExtendedDataBlock in _ceaExtendedDataBlocks)
            {
                var miscellaneousAudioDataBlock = new CEAReservedDataBlock();
                miscellaneousAudioDataBlock.BlockTypeTag = (int)ceaExtendedDataBlock.CEADataBlockTagCode;
                miscellaneousAudioDataBlock.ExtendedTag = (int)ceaExtendedDataBlock.ExtendedTagCode;
                miscellaneousAudioDataBlock.PayloadLength = ceaExtendedDataBlock.PayloadLength;
                // The payload is cleared before copying so it matches the source bytes exactly.
                miscellaneousAudioDataBlock.Payload.Clear();
                foreach (var payloadByte in ceaExtendedDataBlock.Payload)
                {
                    miscellaneousAudioDataBlock.Payload.Add(payloadByte);
                }

                _edidContentDTO.CEABlock.DataBlocks.Add(miscellaneousAudioDataBlock);
            }

            return _edidContentDTO;
        }
    }
}
