/*
 * Creates a generic vendor-specific model block for each library block and appends it to the
 * shared DTO's CEA data block list. Only the numeric tag, extended tag, payload length and IEEE
 * registration ID are copied; no payload bytes are carried over.
 */
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public class CEAVsdbBuilder : IEDIDContentDTOBuilder
    {
        private readonly Lanterex.EDIDLib.ICEAVendorSpecificDataBlock[] _vsdb;
        private readonly IEDIDContentDTO _edidContentDTO;

        public CEAVsdbBuilder(IEDIDContentDTO edidContentDTO, Lanterex.EDIDLib.ICEAVendorSpecificDataBlock[] vsdb)
        {
            _edidContentDTO = edidContentDTO;
            _vsdb = vsdb;
        }

        public IEDIDContentDTO Build()
        {
            // A null array leaves the DTO unchanged.
            if (_vsdb == null)
            {
                return _edidContentDTO;
            }

            foreach (var block in _vsdb)
            {
                var cea = new CEAVendorSpecificDataBlock();
                cea.BlockTypeTag = (int)block.CEADataBlockTagCode;
                cea.ExtendedTag = (int)block.ExtendedTagCode;
                cea.PayloadLength = block.PayloadLength;
                cea.IEEERegID = block.IEEERegID;
                _edidContentDTO.CEABlock.DataBlocks.Add(cea);
            }

            return _edidContentDTO;
        }
    }
}
