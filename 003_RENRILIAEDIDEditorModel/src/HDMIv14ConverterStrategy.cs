using Lanterex.EDIDLib;
using System.Collections.Generic;
using System.Linq;

namespace RENRILIA.EDIDEditor.Model
{
    /// <summary>
    /// Strategy to convert the passed EDID to Hdmi v1.4 standard.
    /// Implements <see cref="IVideoFormatConverterStrategy" />
    /// </summary>
    public class HDMIv14ConverterStrategy : HDMIConverterStrategyBase
    {
        /// <summary>
        /// Holds the default range values for this converter.
        /// </summary>
        private IMonitorRangeLimits _defaultRangeLimits;

        /// <summary>
        /// YCbCr420 Video block eligibility checker
        /// </summary>
        private readonly List<int> _supportedYuv420VideoBlockCodes = new List<int>()
        {   // H amd V Limited by pixel clock constraints
            96, // 3840x2160p_50.00Hz 16:9
            97, // 3840x2160p_60.00Hz 16:9
            101,// 4096x2160p_50.00Hz 256:135
            102,// 4096x2160p_60.00Hz 256:135
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="HDMIv14ConverterStrategy"/> class.
        /// </summary>
        /// <param name="edid">The edid.</param>
        public HDMIv14ConverterStrategy(IEDID edid) : base(edid) { }

        /// <summary>
        /// Gets the default range values for this converter.
        /// </summary>
        protected override IMonitorRangeLimits DefaultRangeLimits
        {
            get
            {
                return _defaultRangeLimits ??
                       (_defaultRangeLimits = CreateDefaultRangeLimits(
                           new Dictionary<Orientation, int> // Horizontal & Vertical Frequency
                            { { Orientation.Horizontal, 100 }, { Orientation.Vertical, 61 } },
                           new Dictionary<Orientation, int> // Horizontal & Vertical Img Size
                            { { Orientation.Horizontal, 14 }, { Orientation.Vertical, 23 } },
                           300 // Max Pixel Clock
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
                return DetailedTimingHelper.GetPixelClockLimit(DetailedVideoFormat.HDMIv14);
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
            get { return 340; }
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
            return dataBlocks.Where(x => x is ICEAVideoDataBlock || x is ICEAYCbCr420VideoDataBlock);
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
                // HDMI v1.4 doesn't support HDMI Forum VSDB
                if (dataBlock is ICEAHDMIForumVendorSpecificDataBlock || dataBlock is ICEAYCbCr420CapabilityMapDataBlock)
                    unsupportedCollection.Add(dataBlock);
                // HDMI v1.4 does support YCbCr 420 Video data block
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

            // Only VICs 1 - 64, 93 - 95 and 98 are supported.
            return (shortVideoDescriptor.VideoIdentificationCode >= 1 && shortVideoDescriptor.VideoIdentificationCode <= 64)
                || (shortVideoDescriptor.VideoIdentificationCode >= 93 && shortVideoDescriptor.VideoIdentificationCode <= 95)
                || (shortVideoDescriptor.VideoIdentificationCode == 98);
        }

        /// <summary>
        /// Determines whether this strategy supports the passed yuv420 4k video data block short video descriptor.
        /// </summary>
        /// <param name="shortVideoDescriptor">The short video descriptor.</param>
        /// <returns>
        ///   <c>true</c> if this strategy supports the passed short video descriptor; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="EDIDReadWriteException">Failed to check if VIC is supported.</exception>
        public bool IsVICSupportedYUV420(IShortVideoDescriptor shortVideoDescriptor)
        {
            // Validates the passed SVD data block isn't null
            if (shortVideoDescriptor == null)
                throw new EDIDReadWriteException("Failed to check if VIC is supported.");

            // Only 4 4k modes are allowed.
            return _supportedYuv420VideoBlockCodes.Contains(shortVideoDescriptor.VideoIdentificationCode);
        }

        /// <summary>Removes from the specified destination dto the unsupported vics.</summary>
        /// <param name="destinationDTO">The destination dto.</param>
        /// <exception cref="EDIDReadWriteException">Removal of unsupported VICs failed.</exception>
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
                    // Check that the data block is 'regular' Video Data Block or YCbCr 420 4k VIC video block
                    ICEAVideoDataBlock videoDataBlock = dataBlock as ICEAVideoDataBlock;
                    if (videoDataBlock != null)
                    {
                        // Remove unsupported VICs from the video data block
                        RemoveVideoDataBlockVICs(videoDataBlock);
                    }
                    else
                    {
                        ICEAYCbCr420VideoDataBlock yCbCr420VideoDataBlock = dataBlock as ICEAYCbCr420VideoDataBlock;
                        if (yCbCr420VideoDataBlock != null)
                        {
                            // Remove unsupported VICs from the YCbCr video data block
                            RemoveYCbCrVideoDataBlockVICs(yCbCr420VideoDataBlock);
                        }
                    }
                }
            }
        }

        /// <summary>Removes the video data block vics.</summary>
        /// <param name="videoDataBlock">The video data block.</param>
        private void RemoveVideoDataBlockVICs(ICEAVideoDataBlock videoDataBlock)
        {
            // Validate the passed video block isn't null
            if (videoDataBlock != null)
            {
                // Obtain a collection of unsupported VICs and remove them
                IList<IShortVideoDescriptor> unsupportedVICsCollection = GetUnsupportedVICs(videoDataBlock.ShortVideoDescriptors);

                foreach (IShortVideoDescriptor unsupportedVIC in unsupportedVICsCollection)
                    videoDataBlock.ShortVideoDescriptors.Remove(unsupportedVIC);

                // Update the payload length
                DecreasePayloadLength(videoDataBlock, unsupportedVICsCollection.Count);
            }
        }

        /// <summary>Removes the ycb cr video data block vics.</summary>
        /// <param name="yCbCr420VideoDataBlock">The ycb cr420 video data block.</param>
        private void RemoveYCbCrVideoDataBlockVICs(ICEAYCbCr420VideoDataBlock yCbCr420VideoDataBlock)
        {
            // Validate the passed video block isn't null
            if (yCbCr420VideoDataBlock != null)
            {
                // Obtain a collection of unsupported VICs and remove them
                IList<IShortVideoDescriptor> unsupportedVICsCollection = GetUnsupportedVICsYUV420(yCbCr420VideoDataBlock.ShortVideoDescriptors);

                foreach (IShortVideoDescriptor unsupportedVIC in unsupportedVICsCollection)
                    yCbCr420VideoDataBlock.ShortVideoDescriptors.Remove(unsupportedVIC);

                // Update the payload length
                DecreasePayloadLength(yCbCr420VideoDataBlock, unsupportedVICsCollection.Count);
            }
        }


        /// <summary>Gets the unsupported v i cs yuv420.</summary>
        /// <param name="shortVideoDescriptors">The short video descriptors.</param>
        /// <returns></returns>
        /// <exception cref="EDIDReadWriteException">Cannot get unsupported VICs.</exception>
        private IList<IShortVideoDescriptor> GetUnsupportedVICsYUV420(IList<IShortVideoDescriptor> shortVideoDescriptors)
        {
            // Validates the passed SVD data block isn't null
            if (shortVideoDescriptors == null)
                throw new EDIDReadWriteException("Cannot get unsupported VICs.");

            List<IShortVideoDescriptor> unsupportedVICCollection = new List<IShortVideoDescriptor>();

            foreach (IShortVideoDescriptor descriptor in shortVideoDescriptors)
            {
                // If the descriptor isn't supported, add to collection
                if (!IsVICSupportedYUV420(descriptor))
                    unsupportedVICCollection.Add(descriptor);
            }

            return unsupportedVICCollection;
        }
    }
}
