using Lanterex.EDIDLib;
using System.Collections.Generic;
using System.Linq;

namespace RENRILIA.EDIDEditor.Model
{
    /// <summary>
    /// Strategy to convert the passed EDID to Hdmi v1.3 standard.
    /// Implements <see cref="IVideoFormatConverterStrategy" />
    /// </summary>
    public class HDMIv13ConverterStrategy : HDMIConverterStrategyBase
    {
        /// <summary>
        /// Holds the default range values for this converter.
        /// </summary>
        private IMonitorRangeLimits _defaultRangeLimits;

        /// <summary>
        /// Initializes a new instance of the <see cref="HDMIv13ConverterStrategy"/> class.
        /// </summary>
        /// <param name="edid">The edid.</param>
        public HDMIv13ConverterStrategy(IEDID edid) : base(edid) { }

        /// <summary>
        /// Gets the default range values for this converter.
        /// </summary>
        protected override IMonitorRangeLimits DefaultRangeLimits
        {
            get
            {
                return _defaultRangeLimits ??
                       (_defaultRangeLimits = CreateDefaultRangeLimits(
                           new Dictionary<Orientation, int> // Horizontal & Vertical Rate in KHz
                            { { Orientation.Horizontal, 76 }, { Orientation.Vertical, 61 } },
                           new Dictionary<Orientation, int> // Horizontal & Vertical Img Size
                            {{ Orientation.Horizontal, 14 }, { Orientation.Vertical, 23 } },
                           170 // Max Pixel Clock
                           ));
            }
        }

        /// <summary>
        /// Gets maximum permissible pixel clock, in MHz.
        /// </summary>
        protected override float MaxSupportedPixelClock
        {
            get
            {
                return DetailedTimingHelper.GetPixelClockLimit(DetailedVideoFormat.HDMIv13);
            }
        }

        /// <summary>
        /// The default maximum tmds(Transition Minimized Differential Signaling) value for this strategy.
        /// </summary>
        /// <value>
        /// The default maximum TMDS value.
        /// </value>
        protected override int DefaultMaxTMDS
        {
            get { return 225; }
        }

        /// <summary>
        /// Gets collection of data blocks that contain VICs.
        /// </summary>
        /// <param name="dataBlocks">The data blocks.</param>
        /// <returns>
        /// Collection of data blocks containing VICs
        /// </returns>
        public override IEnumerable<ICEADataBlock> GetDataBlocksWithVICs(IList<ICEADataBlock> dataBlocks)
        {
            return dataBlocks.Where(x => x is ICEAVideoDataBlock || x is ICEAHDMIVendorSpecificDataBlock);
        }

        /// <summary>
        /// Retrieves from the given list the collection of data blocks that are unsupported for this strategy.
        /// </summary>
        /// <param name="dataBlocks">The list of data blocks to perform check on.</param>
        /// <returns>
        /// Collection of data blocks that are unsupported for this strategy.
        /// </returns>
        /// <exception cref="EDIDReadWriteException">Cannot get unsupported data blocks.</exception>
        public override IList<ICEADataBlock> GetUnsupportedDataBlocks(IList<ICEADataBlock> dataBlocks)
        {
            // Validates the passed data block isn't null
            if (dataBlocks == null)
                throw new EDIDReadWriteException("Cannot get unsupported data blocks.");

            List<ICEADataBlock> unsupportedCollection = new List<ICEADataBlock>();
            foreach (ICEADataBlock dataBlock in dataBlocks)
            {
                // Hdmi 1.3 doesn't have support for YCbCr
                // Hdmi 1.3 doesn't have support for YCbCr 420 Capability Map
                // Hdmi 1.3 doesn't have support for HDMI Forum
                if (dataBlock is ICEAYCbCr420VideoDataBlock ||
                    dataBlock is ICEAYCbCr420CapabilityMapDataBlock ||
                    dataBlock is ICEAHDMIForumVendorSpecificDataBlock)
                    unsupportedCollection.Add(dataBlock);
            }

            return unsupportedCollection;
        }

        /// <summary>
        /// Determines whether this strategy supports the passed short video descriptor.
        /// </summary>
        /// <param name="shortVideoDescriptor">The short video descriptor.</param>
        /// <returns>
        ///   <c>true</c> if this strategy supports the passed short video descriptor; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="EDIDReadWriteException">Failed to check if VIC is supported.</exception>
        public override bool IsVICSupported(IShortVideoDescriptor shortVideoDescriptor)
        {
            // Validates the passed SVD data block isn't null
            if (shortVideoDescriptor == null)
                throw new EDIDReadWriteException("Failed to check if VIC is supported.");

            // As described in the issues section of the header block corrections,
            // descriptor between 63 - 127 are not honored in most cases, so we are constricting them to be <= 62,
            // anything after and including 63 will be removed.
            return ((shortVideoDescriptor.VideoIdentificationCode >= 1) && !(shortVideoDescriptor.VideoIdentificationCode > 62));
        }

        /// <summary>
        /// Removes from the specified destination DTO the unsupported short video descriptor VICs.
        /// </summary>
        /// <param name="destinationDTO">The destination DTO.</param>
        public override void RemoveUnsupportedVICs(IEDIDContentDTO destinationDTO)
        {
            // Validates the passed DTO isn't null
            if (destinationDTO == null)
                throw new EDIDReadWriteException("Removal of unsupported VICs failed.");

            // Check if a CEA block exists, if so, retrieve block
            if (destinationDTO.CEABlock == null)
                return;

            // Get the collection of data blocks containing VICs
            IEnumerable<ICEADataBlock> dataBlocksWithVICCollection = GetDataBlocksWithVICs(destinationDTO.CEABlock.DataBlocks);

            if (dataBlocksWithVICCollection.Any())
            {
                // Iterate though each data block
                foreach (ICEADataBlock dataBlock in dataBlocksWithVICCollection)
                {
                    // Check the video data block
                    ICEAVideoDataBlock videoDataBlock = dataBlock as ICEAVideoDataBlock;

                    if (videoDataBlock != null)
                    {
                        // Obtain a collection of unsupported VICs and iterate through removing them
                        IList<IShortVideoDescriptor> unsupportedVICsCollection = GetUnsupportedVICs(videoDataBlock.ShortVideoDescriptors);

                        foreach (IShortVideoDescriptor unsupportedVIC in unsupportedVICsCollection)
                            videoDataBlock.ShortVideoDescriptors.Remove(unsupportedVIC);

                        // Fix payloadlength
                        videoDataBlock.PayloadLength -= unsupportedVICsCollection.Count;
                    }

                    // Check the hdmi vsdb data block
                    ICEAHDMIVendorSpecificDataBlock hdmiVsdb = dataBlock as ICEAHDMIVendorSpecificDataBlock;

                    if (hdmiVsdb != null)
                    {
                        // Remove 4k VICs from Hdmi Vsdb
                        int count = hdmiVsdb.HDMIVideoDescriptors.Count;
                        if (count > 0)
                        {
                            hdmiVsdb.HDMIVideoDescriptors.Clear();
                            hdmiVsdb.PayloadLength -= count;
                        }
                    }
                }
            }
        }
    }
}
