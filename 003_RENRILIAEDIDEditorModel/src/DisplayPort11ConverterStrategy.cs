/*
 * DisplayPort 1.1 conversion rules that plug into the shared DisplayPort pipeline. The class
 * supplies default range limits and the pixel clock limit for this version. It also decides which
 * CEA data blocks to drop and which VICs count as supported. The base Convert removes unsupported
 * data blocks first and then calls RemoveUnsupportedVICs. This version also drops both YCbCr 4:2:0
 * block types, so only plain video data blocks are left to filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public class DisplayPort11ConverterStrategy : DisplayPortConverterStrategyBase
    {
        private IMonitorRangeLimits _defaultRangeLimits;

        public DisplayPort11ConverterStrategy(IEDID edid) 
            : base(edid)
        {
        }

        /// <summary>
        /// Created on first access from two orientation dictionaries and a final value, then cached
        /// in _defaultRangeLimits for the life of the strategy.
        /// </summary>
        protected override IMonitorRangeLimits DefaultRangeLimits
        {
            get
            {
                return _defaultRangeLimits ??
                       (_defaultRangeLimits = CreateDefaultRangeLimits(new Dictionary<Orientation, int>
                                                                 {
                                                                     {Orientation.Horizontal, 100},
                                                                     {Orientation.Vertical, 61}
                                                                 },
                                                               new Dictionary<Orientation, int>
                                                                   {
                                                                       {Orientation.Horizontal, 14},
                                                                       {Orientation.Vertical, 23}
                                                                   },
                                                               300));
            }
        }


        /// <summary>
        /// Not cached: the helper is asked for the DisplayPort 1.1 limit on every read.
        /// </summary>
        protected override float MaxSupportedPixelClock
        {
            get
            {
                return DetailedTimingHelper.GetPixelClockLimit(DetailedVideoFormat.DisplayPortVersion11);
            }
        }

        /// <summary>
        /// Adds nothing to the base pipeline.
        /// </summary>
        public override IEDIDContentDTO Convert(IEDIDContentDTO sourceEDID)
        {
            return base.Convert(sourceEDID);
        }

        /// <summary>
        /// Returns a new list and leaves the input untouched; the caller removes the returned
        /// blocks. A null input throws instead of returning an empty list.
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
                if (dataBlock is ICEAYCbCr420VideoDataBlock ||
                    dataBlock is ICEAYCbCr420CapabilityMapDataBlock ||
                    dataBlock is ICEAHDMIVendorSpecificDataBlock ||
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
        /// Unlike 1.2 and 1.4, this version has no capability-map handling, because the 4:2:0
        /// blocks were already dropped earlier in the pipeline. A DTO without a CEA block is left
        /// as is.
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
                foreach (ICEADataBlock dataBlock in dataBlocksWithVICs)
                {
                    ICEAVideoDataBlock videoDataBlock = dataBlock as ICEAVideoDataBlock;
                    if (videoDataBlock != null)
                    {
                        // The unsupported VICs are collected into a separate list first, so
                        // removing them does not change the collection being enumerated.
                        IList<IShortVideoDescriptor> unsupportedVICs = GetUnsupportedVICs(videoDataBlock.ShortVideoDescriptors);

                        foreach (IShortVideoDescriptor unsupportedVIC in unsupportedVICs)
                        {
                            videoDataBlock.ShortVideoDescriptors.Remove(unsupportedVIC);
                        }

                        // Keeps the payload length in step with the descriptors. Example: VICs 4,
                        // 16, 97, 98 and 120 give the list {97, 120}, so two entries go and
                        // PayloadLength drops by 2.
                        videoDataBlock.PayloadLength -= unsupportedVICs.Count;
                    }
                }
            }
        }


        /// <summary>
        /// Accepts VIC 1 to 64, 93 to 95 and 98 only. For example, 0, 65, 96 and 99 are all
        /// rejected.
        /// </summary>
        public override bool IsVICSupported(IShortVideoDescriptor shortVideoDescriptor)
        {
            if (shortVideoDescriptor == null)
            {
                throw new EDIDReadWriteException("Failed to check if VIC is supported.");
            }

            if ((shortVideoDescriptor.VideoIdentificationCode >= 1 && shortVideoDescriptor.VideoIdentificationCode <= 64) ||
                (shortVideoDescriptor.VideoIdentificationCode >= 93 && shortVideoDescriptor.VideoIdentificationCode <=95) ||
                (shortVideoDescriptor.VideoIdentificationCode == 98) )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deferred LINQ filter: it is re-evaluated each time it is enumerated. A null list makes
        /// Where throw ArgumentNullException.
        /// </summary>
        public override IEnumerable<ICEADataBlock> GetDataBlocksWithVICs(IList<ICEADataBlock> dataBlocks)
        {
            return dataBlocks.Where(x => x is ICEAVideoDataBlock);
        }
    }
}
