/*
 * DisplayPort 1.2 conversion rules for the shared DisplayPort pipeline. The class supplies range
 * limits and the pixel clock limit, drops HDMI-specific CEA data blocks and keeps the YCbCr 4:2:0
 * blocks. When VICs are removed, it filters both plain video data blocks and YCbCr 4:2:0 video
 * data blocks. If a 4:2:0 capability map is present, each descriptor removed from a video data
 * block also has its index removed from that map and later indexes shifted down. This keeps the
 * map pointing at the same descriptors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lanterex.EDIDLib;


namespace RENRILIA.EDIDEditor.Model
{
    public class DisplayPort12ConverterStrategy : DisplayPortConverterStrategyBase
    {
        private IMonitorRangeLimits _defaultRangeLimits;

        public DisplayPort12ConverterStrategy(IEDID edid)
            : base(edid)
        {
        }

        /// <summary>
        /// Built once on first access from two orientation dictionaries and a final value, then
        /// reused from _defaultRangeLimits.
        /// </summary>
        protected override IMonitorRangeLimits DefaultRangeLimits
        {
            get
            {
                return _defaultRangeLimits ??
                       (_defaultRangeLimits = CreateDefaultRangeLimits(new Dictionary<Orientation, int>
                                                                 {
                                                                     {Orientation.Horizontal, 150},
                                                                     {Orientation.Vertical, 61}
                                                                 },
                                                               new Dictionary<Orientation, int>
                                                                   {
                                                                       {Orientation.Horizontal, 14},
                                                                       {Orientation.Vertical, 23}
                                                                   },
                                                               600));
            }
        }

        /// <summary>
        /// Read from the helper for DisplayPort 1.2 each time; nothing is cached.
        /// </summary>
        protected override float MaxSupportedPixelClock
        {
            get
            {
                return DetailedTimingHelper.GetPixelClockLimit(DetailedVideoFormat.DisplayPortVersion12);
            }
        }

        /// <summary>
        /// Delegates directly to the shared DisplayPort pipeline.
        /// </summary>
        public override IEDIDContentDTO Convert(IEDIDContentDTO sourceEDID)
        {
           return base.Convert(sourceEDID);
        }

        /// <summary>
        /// Only the five HDMI block types are listed, so YCbCr 4:2:0 video and capability map
        /// blocks survive this step. The caller removes the blocks in the returned list.
        /// </summary>
        public override IList<ICEADataBlock> GetUnsupportedDataBlocks(IList<ICEADataBlock> dataBlocks)
        {
            if (dataBlocks == null)
            {
                throw new EDIDReadWriteException("Cannot get unsupported data blocks.");
            }

            List<ICEADataBlock> unsupportedDataBlocks = new List<ICEADataBlock>();

            foreach (ICEADataBlock dataBlock in dataBlocks)
            {
                if (dataBlock is ICEAHDMIVendorSpecificDataBlock ||
                    dataBlock is ICEAHDMILatencyVSDB ||
                    dataBlock is ICEAHDMIForumVendorSpecificDataBlock ||
                    dataBlock is ICEAHDMIAudioDataBlock ||
                    dataBlock is ICEAHDMIVideoDataBlock)
                {
                    unsupportedDataBlocks.Add(dataBlock);
                }
            }

            return unsupportedDataBlocks;
        }

        /// <summary>
        /// Runs after RemoveUnsupportedDataBlocks in the base Convert. A DTO without a CEA block
        /// returns unchanged, while a null DTO throws.
        /// </summary>
        public override void RemoveUnsupportedVICs(IEDIDContentDTO destinationDTO)
        {
            if (destinationDTO == null)
            {
                throw new EDIDReadWriteException("Removal of unsupported VICs failed.");
            }

            if (destinationDTO.CEABlock == null)
            {
                return;
            }

            IEnumerable<ICEADataBlock> dataBlocksWithVICs = GetDataBlocksWithVICs(destinationDTO.CEABlock.DataBlocks);

            if (dataBlocksWithVICs.Any())
            {
                // Only the first capability map found is used. The filter is deferred, so it is
                // re-run over the data blocks on each Any or FirstOrDefault call.
                IEnumerable<ICEADataBlock> capabilityMapDataBlocks = dataBlocksWithVICs.Where(x => x is ICEAYCbCr420CapabilityMapDataBlock);

                foreach (ICEADataBlock dataBlock in dataBlocksWithVICs)
                {
                    ICEAVideoDataBlock videoDataBlock = dataBlock as ICEAVideoDataBlock;

                    if (videoDataBlock != null)
                    {
                        if (capabilityMapDataBlocks.Any())
                        {
                            RemoveVideoDataBlockVICs(videoDataBlock, capabilityMapDataBlocks.FirstOrDefault() as ICEAYCbCr420CapabilityMapDataBlock);
                        }
                        else
                        {
                            RemoveVideoDataBlockVICs(videoDataBlock);
                        }
                    }
                    else
                    {
                        // Capability map blocks also pass through this loop. They fail both casts
                        // and are skipped, because they hold indexes rather than VICs.
                        ICEAYCbCr420VideoDataBlock yCbCr420VideoDataBlock = dataBlock as ICEAYCbCr420VideoDataBlock;
                        if (yCbCr420VideoDataBlock != null)
                        {
                            RemoveYCbCrVideoDataBlockVICs(yCbCr420VideoDataBlock);
                        }
                    }
                }
            }
        }

        public override bool IsVICSupported(IShortVideoDescriptor shortVideoDescriptor)
        {
            if (shortVideoDescriptor == null)
            {
                throw new EDIDReadWriteException("Failed to check if VIC is supported.");
            }

            // Accepts VIC 1 to 107 inclusive. For example, 107 passes, while 0 and 108 fail.
            return (shortVideoDescriptor.VideoIdentificationCode >= 1 && !(shortVideoDescriptor.VideoIdentificationCode > 107));
        }

        /// <summary>
        /// Includes the capability map blocks so RemoveUnsupportedVICs can find one. Those blocks
        /// are skipped when descriptors are filtered.
        /// </summary>
        public override IEnumerable<ICEADataBlock> GetDataBlocksWithVICs(IList<ICEADataBlock> dataBlocks)
        {
            return dataBlocks.Where(x => x is ICEAVideoDataBlock
                                              || x is ICEAYCbCr420VideoDataBlock
                                              || x is ICEAYCbCr420CapabilityMapDataBlock);
        }

        /// <summary>
        /// Used when no capability map exists, so no indexes need to be kept in step.
        /// </summary>
        private void RemoveVideoDataBlockVICs(ICEAVideoDataBlock videoDataBlock)
        {
            if (videoDataBlock != null)
            {
                IList<IShortVideoDescriptor> unsupportedVICs = GetUnsupportedVICs(videoDataBlock.ShortVideoDescriptors);

                foreach (IShortVideoDescriptor unsupportedVic in unsupportedVICs)
                {
                    videoDataBlock.ShortVideoDescriptors.Remove(unsupportedVic);
                }

                DecreasePayloadLength(videoDataBlock, unsupportedVICs.Count);
            }
        }

        /// <summary>
        /// Does nothing if either argument is null.
        /// </summary>
        private void RemoveVideoDataBlockVICs(ICEAVideoDataBlock videoDataBlock, ICEAYCbCr420CapabilityMapDataBlock capabilityMapDataBlock)
        {
            if (videoDataBlock != null && capabilityMapDataBlock != null)
            {
                IList<IShortVideoDescriptor> unsupportedVICs = GetUnsupportedVICs(videoDataBlock.ShortVideoDescriptors);

                foreach (IShortVideoDescriptor unsupportedVic in unsupportedVICs)
                {
                    // The index must be read before removal. The map refers to positions in the
                    // list as it stands now, and each removal shifts later positions. Example:
                    // VICs [16, 200, 97] with map {0, 2}: 200 sits at index 1 and is removed, so
                    // the map becomes {0, 1} and still points at 16 and 97.
                    int indexToBeRemoved = videoDataBlock.ShortVideoDescriptors.IndexOf(unsupportedVic);
                    videoDataBlock.ShortVideoDescriptors.Remove(unsupportedVic);
                    DeleteMatchingIndexInCapabilityMap(indexToBeRemoved, capabilityMapDataBlock);
                }

                DecreasePayloadLength(videoDataBlock, unsupportedVICs.Count);
            }
        }

        /// <summary>
        /// YCbCr 4:2:0 video data blocks are not referenced by the capability map, so only their
        /// descriptors and payload length change.
        /// </summary>
        private void RemoveYCbCrVideoDataBlockVICs(ICEAYCbCr420VideoDataBlock yCbCr420VideoDataBlock)
        {
            if (yCbCr420VideoDataBlock != null)
            {
                IList<IShortVideoDescriptor> unsupportedVICs = GetUnsupportedVICs(yCbCr420VideoDataBlock.ShortVideoDescriptors);

                foreach (IShortVideoDescriptor unsupportedVIC in unsupportedVICs)
                {
                    yCbCr420VideoDataBlock.ShortVideoDescriptors.Remove(unsupportedVIC);
                }

                DecreasePayloadLength(yCbCr420VideoDataBlock, unsupportedVICs.Count);
            }
        }

    }
}
