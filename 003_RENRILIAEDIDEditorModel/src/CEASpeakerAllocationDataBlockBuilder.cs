/*
 * Creates one speaker allocation model block per library block and appends each to the CEA data
 * block list of the DTO given at construction. The library object is passed to the model
 * constructor, and then the tag, extended tag and payload length are set from it.
 */
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public class CEASpeakerAllocationDataBlockBuilder : IEDIDContentDTOBuilder
    {
        private readonly Lanterex.EDIDLib.ICEASpeakerAllocationDataBlock[] _speakerAllocationDataBlock;
        private readonly IEDIDContentDTO _edidContentDTO;
        public CEASpeakerAllocationDataBlockBuilder(IEDIDContentDTO edidContentDTO, Lanterex.EDIDLib.ICEASpeakerAllocationDataBlock[] speakerAllocationDataBlock)
        {
            _edidContentDTO = edidContentDTO;
            _speakerAllocationDataBlock = speakerAllocationDataBlock;
        }

        public IEDIDContentDTO Build()
        {
            // With a null array the DTO comes back unchanged. Otherwise blocks are appended in
            // array order and the same DTO is returned.
            if (_speakerAllocationDataBlock == null)
            {
                return _edidContentDTO;
            }

            foreach (var vendor in _speakerAllocationDataBlock)
            {
                var cea = new CEASpeakerAllocationDataBlock(vendor);
                cea.BlockTypeTag = (int)vendor.CEADataBlockTagCode;
                cea.ExtendedTag = (int)vendor.ExtendedTagCode;
                cea.PayloadLength = vendor.PayloadLength;
                _edidContentDTO.CEABlock.DataBlocks.Add(cea);
            }

            return _edidContentDTO;
        }
    }
}
