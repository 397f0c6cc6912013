/*
 * Converts library vendor-specific audio blocks into model blocks and appends them to the shared
 * DTO's CEA data block list, returning the same DTO. For each block, the header fields and the
 * 24-bit registration ID are copied, and the vendor payload is appended byte by byte to the new
 * block's payload list.
 */
using Lanterex.EDIDLib;
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public class CEAVendorSpecificAudioBlockBuilder : IEDIDContentDTOBuilder
    {
        private readonly ICEAVendorSpecificAudioBlock[] _vendorSpecificAudioBlocks;
        private readonly IEDIDContentDTO _edidContentDTO;

        public CEAVendorSpecificAudioBlockBuilder(IEDIDContentDTO edidContentDTO, ICEAVendorSpecificAudioBlock[] vendorSpecificAudioBlocks)
        {
            _edidContentDTO = edidContentDTO;
            _vendorSpecificAudioBlocks = vendorSpecificAudioBlocks;
        }

        public IEDIDContentDTO Build()
        {
            // A null source array adds nothing.
            if (_vendorSpecificAudioBlocks == null)
            {
                return _edidContentDTO;
            }

            foreach (var vendor in _vendorSpecificAudioBlocks)
            {
                var cea = new CEAVendorSpecificAudioDataBlock();
                cea.BlockTypeTag = (int)vendor.CEADataBlockTagCode;
                cea.ExtendedTag = (int)vendor.ExtendedTagCode;
                cea.IEEERegID = vendor.EEERegID24Bit;
                cea.PayloadLength = vendor.PayloadLength;
                // Bytes are appended in source order, and the payload list is not cleared
                // beforehand.
                foreach (var value in vendor.VendorSpecificPayload) cea.Payload.Add(value);
                _edidContentDTO.CEABlock.DataBlocks.Add(cea);
            }

            return _edidContentDTO;
        }
    }
}
