/*
 * Converts library video data blocks into model blocks and appends each block to the CEA data
 * block list of the DTO given at construction. For each short video descriptor it copies the
 * native flag, code, description, timing-based resolution, minimum vertical frequency and aspect
 * ratio. Descriptors keep their source order, which matters to the YCbCr 4:2:0 map builder, whose
 * indexes count descriptors across video data blocks in list order.
 */
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public class CEAVideoDataBlockBuilder : IEDIDContentDTOBuilder
    {
        private readonly Lanterex.EDIDLib.ICEAVideoDataBlock[] _videoDataBlock;
        private readonly IEDIDContentDTO _edidContentDTO;

        public CEAVideoDataBlockBuilder(IEDIDContentDTO edidContentDTO, Lanterex.EDIDLib.ICEAVideoDataBlock[] videoDataBlock)
        {
            _edidContentDTO = edidContentDTO;
            _videoDataBlock = videoDataBlock;
        }

        public IEDIDContentDTO Build()
        {
            // A null source array leaves the DTO as it was.
            if (_videoDataBlock == null)
            {
                return _edidContentDTO;
            }

            foreach (var block in _videoDataBlock)
            {
                var cea = new CEAVideoDataBlock();
                cea.BlockTypeTag = (int)block.CEADataBlockTagCode;
                cea.ExtendedTag = (int)block.ExtendedTagCode;
                cea.PayloadLength = block.PayloadLength;

                foreach (var desc in block.ShortVideoDescriptors)
                {
                    var sd = new CEAShortVideoDescriptor();
                    sd.Native = desc.Native;
                    sd.VideoIdentificationCode = desc.VideoIDCode;
                    sd.VideoDescription = desc.VideoDescription;
                    // Unlike the HDMI VSDB descriptors, this resolution keeps the interlace flag
                    // from the source timings.
                    sd.Resolution = new Resolution(desc.VideoDescriptionSummaryTimings.HorizontalResolution, desc.VideoDescriptionSummaryTimings.VerticalResolution, desc.VideoDescriptionSummaryTimings.VerticalFrequency, desc.VideoDescriptionSummaryTimings.IsInterlaced);
                    sd.MinVerticalFrequency = desc.VideoDescriptionSummaryTimings.MinVerticalFrequency;
                    sd.AspectRatio = desc.VideoDescriptionSummaryTimings.AspectRatio;
                    cea.ShortVideoDescriptors.Add(sd);
                }

                _edidContentDTO.CEABlock.DataBlocks.Add(cea);
            }

            return _edidContentDTO;
        }
    }
}
