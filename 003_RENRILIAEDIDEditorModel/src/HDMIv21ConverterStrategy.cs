/*
 * Converts an EDID to an HDMI 2.1 form with wider limits. Plain video blocks keep VICs 1 to 219,
 * the YCbCr 4:2:0 lists are longer, and the HDMI Forum block gets a 10 Gbps 4-lane fixed link
 * rate. RemoveUnsupportedVICs renumbers the 4:2:0 capability map against the remaining SVDs and
 * drops map entries that are not eligible without moving them elsewhere. It then prunes each video
 * and YCbCr 4:2:0 video block and removes the first 4:2:0 block if it is left empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public class HDMIv21ConverterStrategy : HDMIConverterStrategyBase
    {
        #region Private Members

        /// <summary>
        /// Set on the first read of DefaultRangeLimits and reused afterwards.
        /// </summary>
        private IMonitorRangeLimits _defaultRangeLimits;
        /// <summary>
        /// VICs kept in a YCbCr 4:2:0 video data block; 198 and 199 are allowed here but are not on
        /// the capability map list.
        /// </summary>
        private readonly List<int> _supportedYuv420VideoBlockCodes = new List<int>(){ 96, 97, 101, 102, 117, 118, 194, 195, 196, 198, 199, 218, 219 };
        /// <summary>
        /// VICs kept in the capability map. Each lies within 1 to 219, so it also passes
        /// IsVICSupported and is always found when RecalculateCapabilityMap renumbers.
        /// </summary>
        private readonly List<int> _supportedYuv420CapabilityMapCodes = new List<int>() { 96, 97, 101, 102, 117, 118, 194, 195, 196, 218, 219 };

        #endregion

        #region Constructor

        public HDMIv21ConverterStrategy(IEDID edid)
            : base(edid)
        {
        }

        #endregion

        #region Public Methods

        public override IEDIDContentDTO Convert(IEDIDContentDTO sourceEDID)
        {
            // The Forum block is applied to the converted DTO after the base conversion, not to
            // the source.
            IEDIDContentDTO destinationDTO = base.Convert(sourceEDID);

            AddHDMIForumVSDB(destinationDTO);

            return destinationDTO;
        }

        #endregion

        #region Protected Methods

        protected override IMonitorRangeLimits DefaultRangeLimits
        {
            get
            {
                // Built once through CreateDefaultRangeLimits and cached for later reads.
                return _defaultRangeLimits ?? (_defaultRangeLimits =
                           CreateDefaultRangeLimits(new Dictionary<Orientation, int>
                               {
                                   { Orientation.Horizontal, 255 }, { Orientation.Vertical, 61 },
                               },
                               new Dictionary<Orientation, int>
                               {
                                   { Orientation.Horizontal, 0XE }, { Orientation.Vertical, 0X17 },
                               },
                               1190));
            }
        }

        protected override float MaxSupportedPixelClock
        {
            get { return DetailedTimingHelper.GetPixelClockLimit(DetailedVideoFormat.HDMIv21); }
        }

        protected override int DefaultMaxTMDS
        {
            get { return 340; }
        }

        public override IEnumerable<ICEADataBlock> GetDataBlocksWithVICs(IList<ICEADataBlock> dataBlocks)
        {
            // Deferred query over the live list, so the emptiness check near the end of
            // RemoveUnsupportedVICs re-reads DataBlocks after pruning.
            return dataBlocks.Where(x => x is ICEAVideoDataBlock || x is ICEAYCbCr420VideoDataBlock || x is ICEAYCbCr420CapabilityMapDataBlock);
        }

        public override IList<ICEADataBlock> GetUnsupportedDataBlocks(IList<ICEADataBlock> dataBlocks)
        {
            if (dataBlocks == null)
            {
                throw new EDIDReadWriteException("Cannot get unsupported data blocks.");
            }

            // No block type counts as unsupported, but a null list still throws.
            return new List<ICEADataBlock>();
        }

        public override bool IsVICSupported(IShortVideoDescriptor shortVideoDescriptor)
        {
            if (shortVideoDescriptor == null)
            {
                throw new EDIDReadWriteException("Failed to check if VIC is supported.");
            }

            // The two ranges join, so any VIC from 1 to 219 passes; 0 and anything from 220 up
            // fail.
            return (shortVideoDescriptor.VideoIdentificationCode >= 1 && shortVideoDescriptor.VideoIdentificationCode <= 107) ||
                   (shortVideoDescriptor.VideoIdentificationCode >= 108 && shortVideoDescriptor.VideoIdentificationCode <= 219);
        }

        public bool IsVICSupportedYUV420(IShortVideoDescriptor shortVideoDescriptor)
        {
            if (shortVideoDescriptor == null)
            {
                throw new EDIDReadWriteException("Failed to check if VIC is supported.");
            }

            // For example, VIC 198 passes here but fails IsVICSupportedYUV420CapabilityMap.
            return _supportedYuv420VideoBlockCodes.Contains(shortVideoDescriptor.VideoIdentificationCode);
        }

        public bool IsVICSupportedYUV420CapabilityMap(IShortVideoDescriptor shortVideoDescriptor)
        {
            if (shortVideoDescriptor == null)
            {
                throw new EDIDReadWriteException("Failed to check if VIC is supported.");
            }

            return _supportedYuv420CapabilityMapCodes.Contains(shortVideoDescriptor.VideoIdentificationCode);
        }

        public override void RemoveUnsupportedVICs(IEDIDContentDTO destinationDTO)
        {
            if (destinationDTO == null)
            {
                throw new EDIDReadWriteException("Removal of unsupported VICs failed.");
            }

            if (destinationDTO.CEABlock != null)
            {
                var cEADataBlocks = GetDataBlocksWithVICs(destinationDTO.CEABlock.DataBlocks);
                // With no VIC-carrying block, the method returns without changing anything.
                if (cEADataBlocks.Any())
                {
                    // SVDs of every video data block are joined in block order; map indexes are
                    // resolved against positions in this combined list.
                    var allSvdsinVideoBlocks = new List<IShortVideoDescriptor>();
                    foreach (var dataBlocks in cEADataBlocks.OfType<ICEAVideoDataBlock>().ToList())
                    {
                        foreach (var svd in dataBlocks.ShortVideoDescriptors)
                        {
                            allSvdsinVideoBlocks.Add(svd);
                        }
                    }
                    var capabilityMapDataBlock = cEADataBlocks.OfType<ICEAYCbCr420CapabilityMapDataBlock>().FirstOrDefault();
                    // Runs before pruning, because the old indexes point into the unpruned list.
                    RecalculateCapabilityMap(capabilityMapDataBlock, allSvdsinVideoBlocks);
                    foreach (var cEADataBlock in cEADataBlocks)
                    {
                        var videoDataBlock = cEADataBlock as ICEAVideoDataBlock;
                        if (videoDataBlock != null)
                        {
                            RemoveVideoDataBlockVICs(videoDataBlock);
                        }
                        // Both casts are tried for each block, so a block implementing both
                        // interfaces would be pruned by both rules.
                        var yCbCr420VideoDataBlock = cEADataBlock as ICEAYCbCr420VideoDataBlock;
                        if (yCbCr420VideoDataBlock != null)
                        {
                            RemoveYCbCrVideoDataBlockVICs(yCbCr420VideoDataBlock);
                        }
                    }
                    // Only the first YCbCr 4:2:0 video block is checked; if pruning emptied it, it
                    // is removed from DataBlocks.
                    if (cEADataBlocks.Any(x => x is ICEAYCbCr420VideoDataBlock) && (cEADataBlocks.Where(x => x is ICEAYCbCr420VideoDataBlock).First() as ICEAYCbCr420VideoDataBlock).ShortVideoDescriptors.Count == 0)
                    {
                        var YCbCr420Block = cEADataBlocks.Where(x => x is ICEAYCbCr420VideoDataBlock).First();
                        int index =destinationDTO.CEABlock.DataBlocks.IndexOf(YCbCr420Block);
                        destinationDTO.CEABlock.DataBlocks.RemoveAt(index);
                    }
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Rewrites the map in place. Entries whose VIC is on the capability map list are kept and
        /// renumbered by their position among the SVDs passing IsVICSupported; all others are
        /// dropped. Example: SVDs [VIC 16, VIC 97, VIC 220] with map {1, 2}: VIC 220 is dropped,
        /// the supported SVDs are [16, 97], so the map becomes {1}. With no map, nothing changes.
        /// </summary>
        private void RecalculateCapabilityMap(ICEAYCbCr420CapabilityMapDataBlock capabilityMapDataBlock, List<IShortVideoDescriptor> allSvdsinVideoBlocks)
        {
            var shortVideoDescriptorsYUV420CapabilityMap = new List<IShortVideoDescriptor>();
            var allSupportedSvds = new List<IShortVideoDescriptor>();
            if (capabilityMapDataBlock != null)
            {
                foreach (var indexes in capabilityMapDataBlock.ShortVideoDescriptorIndexes)
                {
                    // An index past the end of the combined list makes the list indexer throw
                    // ArgumentOutOfRangeException.
                    if (IsVICSupportedYUV420CapabilityMap(allSvdsinVideoBlocks[indexes] ))
                    {
                        shortVideoDescriptorsYUV420CapabilityMap.Add(allSvdsinVideoBlocks[indexes]);
                    }
                }
                foreach (var svd in allSvdsinVideoBlocks)
                {
                    if (IsVICSupported(svd))
                    {
                        allSupportedSvds.Add(svd);
                    }
                }
                // Cleared only after all old indexes have been read.
                capabilityMapDataBlock.ShortVideoDescriptorIndexes.Clear();
                foreach (var svd in shortVideoDescriptorsYUV420CapabilityMap)
                {
                    capabilityMapDataBlock.ShortVideoDescriptorIndexes.Add(allSupportedSvds.IndexOf(svd));
                }
                // DefaultIfEmpty() yields 0 for an empty map, which gives payload 2; a highest
                // index of 9 gives 9 / 8 + 2 = 3.
                capabilityMapDataBlock.PayloadLength = capabilityMapDataBlock.ShortVideoDescriptorIndexes.DefaultIfEmpty().Max() / 8 + 2;
            }

        }

        private void RemoveVideoDataBlockVICs(ICEAVideoDataBlock videoDataBlock)
        {
            if (videoDataBlock != null)
            {
                // Removals iterate a separate list from the base GetUnsupportedVICs, and the
                // payload then shrinks by the count removed.
                var unsupportedVICs = GetUnsupportedVICs(videoDataBlock.ShortVideoDescriptors);
                foreach (var unsupportedVIC in unsupportedVICs)
                {
                    videoDataBlock.ShortVideoDescriptors.Remove(unsupportedVIC);
                }
                DecreasePayloadLength(videoDataBlock, unsupportedVICs.Count);
            }
        }
        
        private void RemoveYCbCrVideoDataBlockVICs(ICEAYCbCr420VideoDataBlock yCbCr420VideoDataBlock)
        {
            if (yCbCr420VideoDataBlock != null)
            {
                // Same scheme as for video data blocks, but the test is the 4:2:0 video list.
                var unsupportedVICs = GetUnsupportedVICsYUV420(yCbCr420VideoDataBlock.ShortVideoDescriptors);
                foreach (var unsupportedVIC in unsupportedVICs)
                {
                    yCbCr420VideoDataBlock.ShortVideoDescriptors.Remove(unsupportedVIC);
                }
                DecreasePayloadLength(yCbCr420VideoDataBlock, unsupportedVICs.Count);
             }
        }

        public IList<IShortVideoDescriptor> GetUnsupportedVICsYUV420(IList<IShortVideoDescriptor> shortVideoDescriptors)
        {
            if (shortVideoDescriptors == null)
            {
                throw new EDIDReadWriteException("Cannot get unsupported VICs.");
            }

            // Builds a new list and leaves the input unchanged.
            var unsupportedVICs = new List<IShortVideoDescriptor>();

            foreach (var svd in shortVideoDescriptors)
            {
                if (!IsVICSupportedYUV420(svd))
                {
                    unsupportedVICs.Add(svd);
                }
            }

            return unsupportedVICs;
        }

        private static void AddHDMIForumVSDB(IEDIDContentDTO destinationDTO)
        {
            var hdmiForumVSDB = new CEAHDMIForumVendorSpecificDataBlock();

            hdmiForumVSDB.BlockTypeTag = (int)CEADataBlockType.VendorSpecificTag;
            hdmiForumVSDB.PayloadLength = 7;
            hdmiForumVSDB.IEEERegID = "0xC45DD8";           //HDMI Forum Organization OUI.
            hdmiForumVSDB.Version = 1;
            hdmiForumVSDB.MaxTMDSCharacterRate = 600;       //Equivalent to 6 Gb/s , 6Gb/s = 6000Mc/s , MaxTMDS = 6000/10 = 600Mc/s
            hdmiForumVSDB.OSDDisparity3D = Supported.No;
            hdmiForumVSDB.DualView = Supported.No;
            hdmiForumVSDB.IndependentView = Supported.No;
            hdmiForumVSDB.LTE340McscScramble = Supported.No;
            hdmiForumVSDB.RRCapable = Supported.No;
            hdmiForumVSDB.SCDC = Supported.Yes;
            hdmiForumVSDB.DC30Bit420 = Supported.No;
            hdmiForumVSDB.DC36Bit420 = Supported.No;
            hdmiForumVSDB.DC48Bit420 = Supported.No;
            hdmiForumVSDB.FixedLinkRate = Max_FRL_Rate._10_Gbps_4_Lane;
            // The new block is added only if none exists. Otherwise only the registration ID and
            // fixed link rate of the first existing one are overwritten.
            if (!destinationDTO.CEABlock.DataBlocks.Any(x => x is ICEAHDMIForumVendorSpecificDataBlock))
            {
                destinationDTO.CEABlock.DataBlocks.Add(hdmiForumVSDB);
            }
            else
            {
                var HDMIForumVSDB = destinationDTO.CEABlock.DataBlocks.First(x => x is ICEAHDMIForumVendorSpecificDataBlock) as ICEAHDMIForumVendorSpecificDataBlock;
                if (HDMIForumVSDB != null)
                {
                    HDMIForumVSDB.IEEERegID = "0xC45DD8";
                    HDMIForumVSDB.FixedLinkRate = Max_FRL_Rate._10_Gbps_4_Lane;
                }
            }
        }
    }

    #endregion
}
