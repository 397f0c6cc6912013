/*
 * Copies each library VESA device display data block into a model block holding the numeric tag,
 * extended tag, payload length and raw payload bytes. The blocks are appended in array order to
 * the CEA data block list of the shared DTO. Build returns the same DTO it was given, unchanged if
 * the source array is null.
 */
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public class CEAVesaDeviceDisplayDataBlockBuilder : IEDIDContentDTOBuilder
    {
        private readonly Lanterex.EDIDLib.ICEAVesaDeviceDisplayDataBlock[] _vesaDeviceDisplayDataBlock;
        private readonly IEDIDContentDTO _edidContentDTO;
        public CEAVesaDeviceDisplayDataBlockBuilder(IEDIDContentDTO edidContentDTO, Lanterex.EDIDLib.ICEAVesaDeviceDisplayDataBlock[] vesaDeviceDisplayDataBlock)
        {
            _edidContentDTO = edidContentDTO;
            _vesaDeviceDisplayDataBlock = vesaDeviceDisplayDataBlock;
        }

        public IEDIDContentDTO Build()
        {
            if (_vesaDeviceDisplayDataBlock == null)
            {
                return _edidContentDTO;
            }

            foreach (var vendor in _vesaDeviceDisplayDataBlock)
            {
                var block = new CEAVesaDeviceDisplayDataBlock();
                block.BlockTypeTag = (int)vendor.CEADataBlockTagCode;
                block.ExtendedTag = (int)vendor.ExtendedTagCode;
                block.PayloadLength = vendor.PayloadLength;
                // Clearing the payload first makes it an exact copy of the source bytes.
                block.Payload.Clear();
                foreach (var payloadByte in vendor.Payload)
                {
                    block.Payload.Add(payloadByte);
                }

                _edidContentDTO.CEABlock.DataBlocks.Add(block);
            }

            return _edidContentDTO;
        }
    }
}
