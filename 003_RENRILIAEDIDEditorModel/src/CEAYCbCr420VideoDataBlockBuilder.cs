/*
 * Converts each parsed YCbCr 4:2:0 video data block into a CEAYCbCr420VideoDataBlock and appends
 * it to the shared DTO's CEA data block list. Each short video descriptor is rebuilt from the
 * library's timing summary. Build returns the DTO it received, and a null source array leaves it
 * unchanged.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class CEAYCbCr420VideoDataBlockBuilder : IEDIDContentDTOBuilder
    {
        private readonly Lanterex.EDIDLib.ICEAYCbCr420VideoDataBlock[] _yCbCr420VideoDataBlock;
        private readonly IEDIDContentDTO _edidContentDTO;

        public CEAYCbCr420VideoDataBlockBuilder(IEDIDContentDTO edidContentDTO,
            Lanterex.EDIDLib.ICEAYCbCr420VideoDataBlock[] yCbCr420VideoDataBlock)
        {
            _edidContentDTO = edidContentDTO;
            _yCbCr420VideoDataBlock = yCbCr420VideoDataBlock;
        }

        public IEDIDContentDTO Build()
        {
            if (_yCbCr420VideoDataBlock == null)
            {
                return _edidContentDTO;
            }

            // Blocks are appended in array order after whatever the list already holds, so calling
            // Build twice adds every block a second time.
            foreach (var dataBlock in _yCbCr420VideoDataBlock)
            {
                var c = new CEAYCbCr420VideoDataBlock();
                c.BlockTypeTag = (int)dataBlock.CEADataBlockTagCode;
                c.ExtendedTag = (int)dataBlock.ExtendedTagCode;
                c.PayloadLength = dataBlock.PayloadLength;
                foreach (var shortVideoDescriptor in dataBlock.ShortVideoDescriptors)
                {
                    var sVD = new CEAShortVideoDescriptor();
                    sVD.AspectRatio = shortVideoDescriptor.VideoDescriptionSummaryTimings.AspectRatio;
                    sVD.MinVerticalFrequency = shortVideoDescriptor.VideoDescriptionSummaryTimings.MinVerticalFrequency;
                    sVD.Native = shortVideoDescriptor.Native;
                    // Resolution is assembled from four fields of the same
                    // VideoDescriptionSummaryTimings object: horizontal size, vertical size,
                    // vertical frequency and the interlaced flag.
                    sVD.Resolution = new Resolution(
                        shortVideoDescriptor.VideoDescriptionSummaryTimings.HorizontalResolution,
                        shortVideoDescriptor.VideoDescriptionSummaryTimings.VerticalResolution,
                        shortVideoDescriptor.VideoDescriptionSummaryTimings.VerticalFrequency,
                        shortVideoDescriptor.VideoDescriptionSummaryTimings.IsInterlaced);
                    sVD.VideoDescription = shortVideoDescriptor.VideoDescription;
                    // The library's VideoIDCode is stored as VideoIdentificationCode, and the
                    // descriptor is added to the block only after all of its fields are set.
                    sVD.VideoIdentificationCode = shortVideoDescriptor.VideoIDCode;
                    c.ShortVideoDescriptors.Add(sVD);
                }
                _edidContentDTO.CEABlock.DataBlocks.Add(c);
            }

            return _edidContentDTO;
        }
    }
}
