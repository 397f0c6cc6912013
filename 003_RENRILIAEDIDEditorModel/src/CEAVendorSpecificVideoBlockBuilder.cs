/*
 * Converts each library vendor-specific video block into a model block with its header fields,
 * 24-bit registration ID and payload bytes. Each block is appended to the CEA data block list of
 * the DTO supplied at construction, and the same DTO is returned; a null source array adds
 * nothing.
 */
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public class CEAVendorSpecificVideoBlockBuilder : IEDIDContentDTOBuilder
    {
        private readonly ICEAVendorSpecificVideoBlock[] _vsvdb;
        private readonly IEDIDContentDTO _edidContentDTO;
        public CEAVendorSpecificVideoBlockBuilder(IEDIDContentDTO edidContentDTO, ICEAVendorSpecificVideoBlock[] vsvdb)
        {
            _edidContentDTO = edidContentDTO;
            _vsvdb = vsvdb;
        }

        public IEDIDContentDTO Build()
        {
            if (_vsvdb == null)
            {
                return _edidContentDTO;
            }

            foreach (var vendor in _vsvdb)
            {
                var cea = new CEAVendorSpecificVideoDataBlock();
                cea.BlockTypeTag = (int)vendor.CEADataBlockTagCode;
                cea.ExtendedTag = (int)vendor.ExtendedTagCode;
                cea.PayloadLength = vendor.PayloadLength;
                cea.IEEERegID = vendor.EEERegID24Bit;
                // Bytes are appended in source order to the new block's payload list, which is not
                // cleared first.
                foreach (var value in vendor.VendorSpecificPayload) cea.Payload.Add(value);
                _edidContentDTO.CEABlock.DataBlocks.Add(cea);
            }

            return _edidContentDTO;
        }
    }
}
