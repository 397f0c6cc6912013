/*
 * Builds one video capability model block per library block and appends each to the shared DTO's
 * CEA data block list. The library object goes to the model constructor, and then the numeric tag,
 * extended tag and payload length are set from it.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using Lanterex.EDIDLib;

    public class CEAVideoCapabilityDataBlockBuilder : IEDIDContentDTOBuilder
    {
        private readonly Lanterex.EDIDLib.ICEAVideoCapabilityDataBlock[] _videoCapabilityDataBlock;
        private readonly IEDIDContentDTO _edidContentDTO;

        public CEAVideoCapabilityDataBlockBuilder(IEDIDContentDTO edidContentDTO, Lanterex.EDIDLib.ICEAVideoCapabilityDataBlock[] videoCapabilityDataBlock)
        {
            _edidContentDTO = edidContentDTO;
            _videoCapabilityDataBlock = videoCapabilityDataBlock;
        }

        public IEDIDContentDTO Build()
        {
            // A null array returns the DTO unchanged; otherwise blocks are appended in array
            // order.
            if (_videoCapabilityDataBlock == null)
            {
                return _edidContentDTO;
            }

            foreach (var vendor in _videoCapabilityDataBlock)
            {
                var cea = new CEAVideoCapabilityDataBlock(vendor);
                cea.BlockTypeTag = (int)vendor.CEADataBlockTagCode;
                cea.ExtendedTag = (int)vendor.ExtendedTagCode;
                cea.PayloadLength = vendor.PayloadLength;
                _edidContentDTO.CEABlock.DataBlocks.Add(cea);
            }

            return _edidContentDTO;
        }
    }
}
