/*
 * Mirrors each library VESA video timing block extension as a model block with its numeric tag,
 * extended tag, payload length and a byte-for-byte payload copy. The results are appended in array
 * order to the CEA data block list of the DTO given at construction. The same DTO is returned,
 * untouched when the source array is null.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using Lanterex.EDIDLib;

    public class CEAVesaVideoTimingBlockExtensionBuilder : IEDIDContentDTOBuilder
    {
        private readonly Lanterex.EDIDLib.ICEAVesaVideoTimingBlockExtension[] _vesaVideoTimingBlockExtension;
        private readonly IEDIDContentDTO _edidContentDTO;
        public CEAVesaVideoTimingBlockExtensionBuilder(IEDIDContentDTO edidContentDTO, Lanterex.EDIDLib.ICEAVesaVideoTimingBlockExtension[] vesaVideoTimingBlockExtension)
        {
            _edidContentDTO = edidContentDTO;
            _vesaVideoTimingBlockExtension = vesaVideoTimingBlockExtension;
        }

        public IEDIDContentDTO Build()
        {
            if (_vesaVideoTimingBlockExtension == null)
            {
                return _edidContentDTO;
            }

            foreach (var vendor in _vesaVideoTimingBlockExtension)
            {
                var block = new CEAVesaVideoTimingBlockExtension();
                block.BlockTypeTag = (int)vendor.CEADataBlockTagCode;
                block.ExtendedTag = (int)vendor.ExtendedTagCode;
                block.PayloadLength = vendor.PayloadLength;
                // The clear makes sure the copied payload holds only the source bytes.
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
