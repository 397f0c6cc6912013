/*
 * Converts each parsed HDR dynamic metadata data block into an HDRDynamicMetaDataBlock, copying
 * its tag codes, payload length and every type segment, and appends it to the shared DTO's CEA
 * data block list. Build returns the DTO it was given, untouched when the source array is null.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public class HDRDynamicMetaDataBlockBuilder : IEDIDContentDTOBuilder
    {
        private readonly Lanterex.EDIDLib.IHDRDynamicMetaDataBlock[] _hdrDynamicMetaDataBlock;
        private readonly IEDIDContentDTO _edidContentDTO;

        public HDRDynamicMetaDataBlockBuilder(IEDIDContentDTO edidContentDTO,
            Lanterex.EDIDLib.IHDRDynamicMetaDataBlock[] hdrDynamicMetaDataBlock)
        {
            _edidContentDTO = edidContentDTO;
            _hdrDynamicMetaDataBlock = hdrDynamicMetaDataBlock;
        }

        public IEDIDContentDTO Build()
        {
            if (_hdrDynamicMetaDataBlock == null)
            {
                return _edidContentDTO;
            }

            foreach (var dataBlock in _hdrDynamicMetaDataBlock)
            {
                var c = new HDRDynamicMetaDataBlock();
                c.BlockTypeTag = (int)dataBlock.CEADataBlockTagCode;
                c.ExtendedTag = (int)dataBlock.ExtendedTagCode;
                c.PayloadLength = dataBlock.PayloadLength;
                // Segments keep their source order, and each is fully filled before it is added to
                // the block.
                foreach (var segment in dataBlock.HDRDynamicMetaDataBlockSegments)
                {
                    var sg = new HDRDynamicMetaDataBlockSegments();
                    sg.LengthOfHDRTypeSegment = segment.LengthOfHDRTypeSegment;
                    sg.Type = segment.Type;
                    sg.Flag = segment.Flag;
                    // Each segment gets its own new OptionalFields list, so the DTO never holds
                    // the library's list object and no two segments share a list; the values are
                    // copied one by one in source order.
                    sg.OptionalFields = new List<int>();
                    foreach (var optionalField in segment.OptionalFields)
                    {
                        sg.OptionalFields.Add(optionalField);
                    }
                    c.HDRDynamicMetaDataBlockSegments.Add(sg);
                }

                // The block is appended only after all of its segments are copied, following any
                // blocks already in the list.
                _edidContentDTO.CEABlock.DataBlocks.Add(c);
            }

            return _edidContentDTO;
        }
    }
}
