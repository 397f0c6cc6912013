/*
 * Builds YCbCr 4:2:0 capability map model blocks whose entries are indexes into the short video
 * descriptors already in the DTO's video data blocks, taken in list order. For that reason the
 * video data blocks must be added to the same DTO before Build runs. Each source block either maps
 * every descriptor or keeps only those of its indexes that exist. A block left with no indexes is
 * dropped.
 */
using Lanterex.EDIDLib;
using System.Collections.Generic;
using System.Linq;

namespace RENRILIA.EDIDEditor.Model
{
    public class CEAYCbCr420CapabilityMapBuilder : IEDIDContentDTOBuilder
    {
        private readonly Lanterex.EDIDLib.ICEAYCbCr420CapabilityMapDataBlock[] _yCbCr420CapabilityMapDataBlock;
        private readonly IEDIDContentDTO _edidContentDTO;

        public CEAYCbCr420CapabilityMapBuilder(IEDIDContentDTO edidContentDTO, Lanterex.EDIDLib.ICEAYCbCr420CapabilityMapDataBlock[] yCbCr420CapabilityMapDataBlock)
        {
            _edidContentDTO = edidContentDTO;
            _yCbCr420CapabilityMapDataBlock = yCbCr420CapabilityMapDataBlock;
        }

        public IEDIDContentDTO Build()
        {
            if (_yCbCr420CapabilityMapDataBlock == null)
            {
                return _edidContentDTO;
            }

            foreach (var block in _yCbCr420CapabilityMapDataBlock)
            {
                // Descriptors are gathered again on each pass and flattened across all video data
                // blocks, so index 0 is the first descriptor of the first block.
                var videoDataBlocks = _edidContentDTO.CEABlock.DataBlocks.OfType<ICEAVideoDataBlock>().ToList();
                if (videoDataBlocks == null)
                {
                    break;
                }

                var filteredShortVideoDescriptorList = new List<IShortVideoDescriptor>();
                foreach (var videoDataBlock in videoDataBlocks)
                {
                    filteredShortVideoDescriptorList.AddRange(videoDataBlock.ShortVideoDescriptors);
                }
                
                // With no descriptors at all, break ends the whole loop, so no later source block
                // is added either.
                if(filteredShortVideoDescriptorList.Count == 0)
                {
                    break;
                }

                var cea = new CEAYCbCr420CapabilityMapDataBlock();
                cea.BlockTypeTag = (int)block.CEADataBlockTagCode;
                cea.ExtendedTag = (int)block.ExtendedTagCode;
                cea.PayloadLength = block.PayloadLength;

                // A payload length of 1 is read as "all descriptors": with 5 descriptors the
                // indexes become 0 through 4.
                if(block.PayloadLength == 1)
                {
                    for (int i = filteredShortVideoDescriptorList.Count, j = 0; j < i; j++)
                    {
                        cea.ShortVideoDescriptorIndexes.Add(j);
                    }
                }
                else
                {
                    // Otherwise an empty source index list skips only this source block.
                    if(block.ShortVideoDescriptorIndexes.Count == 0)
                    {
                        continue;
                    }

                    foreach (var index in block.ShortVideoDescriptorIndexes)
                    {
                        // Indexes past the last descriptor are dropped. With 5 descriptors, source
                        // indexes 2, 4 and 7 keep 2 and 4.
                        if(index <= (filteredShortVideoDescriptorList.Count - 1))
                        {
                            cea.ShortVideoDescriptorIndexes.Add(index);
                        }
                    }
                }
                
               if (!cea.ShortVideoDescriptorIndexes.Any())
               {
                   continue;
               }
               // The payload length is recomputed from the highest index and replaces the copied
               // one. A highest index of 4 gives 4/8 + 2 = 2, and 9 gives 1 + 2 = 3.
               cea.PayloadLength = (cea.ShortVideoDescriptorIndexes.Max() / 8) + 2;
               _edidContentDTO.CEABlock.DataBlocks.Add(cea);
            }
            return _edidContentDTO;
        }
    }
}
