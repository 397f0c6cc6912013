using Lanterex.EDIDLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RENRILIA.EDIDEditor.Model
{
    /// <summary>
    /// Base class to hold the common functionality for all the HDMI Converter strategies to convert/correct
    /// the passed EDID to the standards that they follow/emulate.
    /// </summary>
    public abstract class HDMIConverterStrategyBase : VideoFormatConverterBase, IVideoFormatConverterStrategy, IVideoFormatWithCEABlockSupport
    {
        /// <summary>
        /// The default maximum tmds(Transition Minimized Differential Signaling) value for this strategy.
        /// </summary>
        /// <value>
        /// The default maximum TMDS value.
        /// </value>
        protected abstract int DefaultMaxTMDS { get; }

        /// <summary>
        /// Used to reverse lookup VIC to HDMI VSDB VIC
        /// </summary>
        private Dictionary<int, int> _ReverseHdmiVsdbVicToVic = new Dictionary<int, int>
        {
            {95,  1},
            {94,  2},
            {93,  3},
            {98,  4}
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="HDMIConverterStrategyBase"/> class.
        /// </summary>
        /// <param name="edid">The edid.</param>
        protected HDMIConverterStrategyBase(IEDID edid) : base(edid) { }

        /// <summary>
        /// Converts the passed EDIDContentDTO to standards this strategy follows/emulates.
        /// </summary>
        /// <param name="sourceEDID">The source EDID DTO.</param>
        /// <returns>
        /// The new DTO with the conversion applied.
        /// </returns>
        /// <exception cref="RENRILIA.EDIDEditor.Model.EDIDReadWriteException">Object to be converted should never be null</exception>
        public virtual IEDIDContentDTO Convert(IEDIDContentDTO sourceEDID)
        {
            // Validate sourceEDID object isn't null
            if (sourceEDID == null)
                throw new EDIDReadWriteException("Object to be converted should never be null");

            // Create a new DTO instance to perform operations on
            IEDIDContentDTO destinationDTO = CreateNewDTOInstance(sourceEDID.EDIDBuffer); //must pass either EDIDByteBuffer or EDIDContentDTO

            // Change the EDID version to be 1.3
            ChangeEDIDVersion(destinationDTO, new Version(1, 3));

            // Convert the display parameters to digital
            ConvertToDigitalDisplayParameters(sourceEDID, destinationDTO);
            
            // Perform any necessary descriptor corrections, overridden by implementations
            PerformDescriptorCorrection(destinationDTO);

            // Add CEA block if one doesn't exist as we need it for the HDMI vsdb
            AddRequiredCEABlock(sourceEDID, destinationDTO);

            // Force set HDMI vsdb to "valid" field values 
            SetHdmiVSDB(destinationDTO);

            // Set deep color support if present in the source dto
            SetDeepColorSupport(sourceEDID, destinationDTO);

            RemoveUnsupportedDataBlocks(destinationDTO);

            RemoveUnsupportedVICs(destinationDTO);

            return destinationDTO;
        }

        /// <summary>
        /// Gets collection of data blocks that contain VICs.
        /// </summary>
        /// <param name="dataBlocks">The data blocks.</param>
        /// <returns>
        /// Collection of data blocks containing VICs
        /// </returns>
        public abstract IEnumerable<ICEADataBlock> GetDataBlocksWithVICs(IList<ICEADataBlock> dataBlocks);

        /// <summary>
        /// Retrieves from the given list the collection of data blocks that are unsupported for this strategy.
        /// </summary>
        /// <param name="dataBlocks">The list of data blocks to perform check on.</param>
        /// <returns>
        /// Collection of data blocks that are unsupported for this strategy.
        /// </returns>
        /// <exception cref="RENRILIA.EDIDEditor.Model.EDIDReadWriteException">Cannot get unsupported data blocks.</exception>
        public abstract IList<ICEADataBlock> GetUnsupportedDataBlocks(IList<ICEADataBlock> dataBlocks);

        /// <summary>
        /// Determines whether this strategy supports the passed short video descriptor.
        /// </summary>
        /// <param name="shortVideoDescriptor">The short video descriptor.</param>
        /// <returns>
        ///   <c>true</c> if this strategy supports the passed short video descriptor; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="RENRILIA.EDIDEditor.Model.EDIDReadWriteException">Failed to check if VIC is supported.</exception>
        public abstract bool IsVICSupported(IShortVideoDescriptor shortVideoDescriptor);

        /// <summary>
        /// Removes from the specified destination DTO the unsupported short video descriptor VICs.
        /// </summary>
        /// <param name="destinationDTO">The destination DTO.</param>
        public abstract void RemoveUnsupportedVICs(IEDIDContentDTO destinationDTO);

        /// <summary>
        /// Performs the removal of all the data blocks which are not supported by this strategy.
        /// </summary>
        /// <param name="destinationDTO">The destination DTO.
        /// </param>
        /// <exception cref="RENRILIA.EDIDEditor.Model.EDIDReadWriteException">Removal of unsupported data blocks failed.</exception>
        public void RemoveUnsupportedDataBlocks(IEDIDContentDTO destinationDTO)
        {
            // Validate the passed DTO isn't null
            if (destinationDTO == null)
                throw new EDIDReadWriteException("Removal of unsupported data blocks failed.");

            // Check if there exists a CEA block
            if (destinationDTO.CEABlock == null)
                return;

            // Get the data blocks that are not supported so that they can be removed
            IList<ICEADataBlock> dataBlocksWithVICCollection = GetUnsupportedDataBlocks(destinationDTO.CEABlock.DataBlocks);

            // Add the 4k30 modes to the HDMI VSDB for the HDMI v1.4 and v2.0 strategies
            if (GetType() == typeof(HDMIv14ConverterStrategy) || GetType() == typeof(HDMIv20ConverterStrategy))
            {
                // Due to VICs being stored in a HDMIVSDB we need a method to add these below VICs to HDMIVSDB
                // Therefore, instead of hard checking, check for existence of these VICS and add them as required.
                Add4k30VideoDataBlockVICsToHdmiVsdb(destinationDTO);

                // Detect if a YCbCr 4:2:0 Video Capability Map block exists, if so add YCbCr Video Data Block VICs
                if (dataBlocksWithVICCollection.Any(x => x is ICEAYCbCr420CapabilityMapDataBlock))
                    AddYCbCrVideoDataBlockVICs(destinationDTO);
            }
            // Iterate through each data block that has no support, remove them
            foreach (ICEADataBlock block in dataBlocksWithVICCollection)
                destinationDTO.CEABlock.DataBlocks.Remove(block);
        }

        /// <summary>
        /// Retrieves from the given list the collection of short video descriptors that are unsupported for this strategy.
        /// </summary>
        /// <param name="shortVideoDescriptors">The list of short video descriptors to perform check on.</param>
        /// <returns>
        /// Collection of short video descriptors that are unsupported for this strategy.
        /// </returns>
        /// <exception cref="RENRILIA.EDIDEditor.Model.EDIDReadWriteException">Cannot get unsupported VICs.</exception>
        public IList<IShortVideoDescriptor> GetUnsupportedVICs(IList<IShortVideoDescriptor> shortVideoDescriptors)
        {
            // Validates the passed SVD data block isn't null
            if (shortVideoDescriptors == null)
                throw new EDIDReadWriteException("Cannot get unsupported VICs.");

            List<IShortVideoDescriptor> unsupportedVICCollection = new List<IShortVideoDescriptor>();

            foreach (IShortVideoDescriptor descriptor in shortVideoDescriptors)
            {
                // If the descriptor isn't supported, add to collection
                if (!IsVICSupported(descriptor))
                    unsupportedVICCollection.Add(descriptor);
            }

            return unsupportedVICCollection;
        }

        /// <summary>Adds the ycb cr video data block vics.</summary>
        /// <param name="destinationDTO">The destination dto.</param>
        private void AddYCbCrVideoDataBlockVICs(IEDIDContentDTO destinationDTO)
        {
            ICEAYCbCr420CapabilityMapDataBlock yCbCr420CapabilityMapBlock = destinationDTO.CEABlock.DataBlocks.First(x => x is ICEAYCbCr420CapabilityMapDataBlock) as ICEAYCbCr420CapabilityMapDataBlock;
            if (yCbCr420CapabilityMapBlock != null)
            {
                // Collection of 4K video descriptors. They are used to determine if YCBCR 420 video block is required.
                ICEAVideoDataBlock videoDataBlock = destinationDTO.CEABlock.DataBlocks.First(x => x is ICEAVideoDataBlock) as ICEAVideoDataBlock;
                // All supported yuv420 video descriptors
                IEnumerable<int> vicToSync = yCbCr420CapabilityMapBlock.ShortVideoDescriptorIndexes.Where(x => videoDataBlock.ShortVideoDescriptors[x].VideoIdentificationCode == 96
                                                           || videoDataBlock.ShortVideoDescriptors[x].VideoIdentificationCode == 97
                                                           || videoDataBlock.ShortVideoDescriptors[x].VideoIdentificationCode == 101
                                                           || videoDataBlock.ShortVideoDescriptors[x].VideoIdentificationCode == 102);
                //  Check if we need to convert data
                if (vicToSync.Any())
                {
                    // Obtain Video Data Block exists (if not then create one and set tags)
                    ICEAYCbCr420VideoDataBlock yCbCr420VideoDataBlock = null;
                    var hdmiVideoDataBlocks = destinationDTO.CEABlock.DataBlocks.Where(x => x is ICEAYCbCr420VideoDataBlock);

                    // If there's no YCbCr Block to align VICs from yCbCr capability map create new ones
                    if (!hdmiVideoDataBlocks.Any())
                    {
                        yCbCr420VideoDataBlock = new CEAYCbCr420VideoDataBlock();
                        // Populate tag fields
                        yCbCr420VideoDataBlock.BlockTypeTag = (int)EDIDDataBlockTags.ExtendedTag;
                        yCbCr420VideoDataBlock.ExtendedTag = (int)ExtendedCEADataBlockTags.YCbCr420VideoDataBlock;
                        // Add to CEA block
                        destinationDTO.CEABlock.DataBlocks.Add(yCbCr420VideoDataBlock);

                        // Set payload to at least include the data block tag, extended tag and VICs
                        yCbCr420VideoDataBlock.PayloadLength = (vicToSync.Count() + 1);
                    }
                    else
                    {
                        // Grab the YCbCr 420 video data block and calculated the combined length of the block
                        // All bytes in the block should reflect VICs. 
                        // Should always amend payload length to a pre-existing block as simply adding to the end of the VIC list in the last block will not work
                        yCbCr420VideoDataBlock = hdmiVideoDataBlocks.First() as ICEAYCbCr420VideoDataBlock;
                        yCbCr420VideoDataBlock.PayloadLength += vicToSync.Count();
                    }
                    //Add entry to yCbCrVideoBlock for each YCbCr420 4k VIC present in videoBlock
                    foreach (int index in vicToSync)
                    {
                        yCbCr420VideoDataBlock.ShortVideoDescriptors.Add(CreateNewShortVideoDescriptor(videoDataBlock.ShortVideoDescriptors[index]));
                    }
                }
            }

        }

        /// <summary>
        /// Creates a new short video descriptor with all the values assigned from <paramref name="svd"/>.
        /// </summary>
        /// <param name="svd">The short video descriptor from which to assign values from.</param>
        /// <returns>New short video descriptor with assigned values</returns>
        private CEAShortVideoDescriptor CreateNewShortVideoDescriptor(IShortVideoDescriptor svd)
        {
            return new CEAShortVideoDescriptor
            {
                Native = svd.Native,
                VideoIdentificationCode = svd.VideoIdentificationCode,
                VideoDescription = svd.VideoDescription,
                Resolution = svd.Resolution,
                MinVerticalFrequency = svd.MinVerticalFrequency,
                AspectRatio = svd.AspectRatio
            };
        }

        private void Add4k30VideoDataBlockVICsToHdmiVsdb(IEDIDContentDTO destinationDTO)
        {
            ICEAVideoDataBlock videoDataBlock =
                destinationDTO.CEABlock.DataBlocks.Where(x => x is ICEAVideoDataBlock).FirstOrDefault() as
                    ICEAVideoDataBlock;
            // Attain descriptors that are 4k30
            if (videoDataBlock != null)
            {
                var vicToSync =
                   videoDataBlock.ShortVideoDescriptors.Where(
                       x =>
                           x.VideoIdentificationCode == 93 // 4k30
                           || x.VideoIdentificationCode == 94 // 4k30
                           || x.VideoIdentificationCode == 95 // 4k30
                           || x.VideoIdentificationCode == 98 // 4k30
                       );
                // Add VICs found in above list
                if (vicToSync.Any())
                {
                    // Get a list of HDMI VSDB's to check for
                    var allHdmiVsdb =
                        destinationDTO.CEABlock.DataBlocks.Where(
                            x => x is ICEAHDMIVendorSpecificDataBlock || x is ICEAHDMILatencyVSDB);

                    if (allHdmiVsdb.Any())
                    {
                        int numberOfNewSupportedVics = 0;

                        var hdmiVsdb = allHdmiVsdb.First() as ICEAHDMIVendorSpecificDataBlock;
                        if (hdmiVsdb != null)
                        {
                            foreach (IShortVideoDescriptor descriptor in vicToSync)
                            {
                                if (!hdmiVsdb.HDMIVideoDescriptors.Any(
                                        x => x.VideoIdentificationCode == _ReverseHdmiVsdbVicToVic[descriptor.VideoIdentificationCode])
                                    )
                                {
                                    hdmiVsdb.HDMIVideoDescriptors.Add(
                                       CreateNewShortVideoDescriptorForHdmiVsdb(descriptor)
                                            );
                                    numberOfNewSupportedVics++;
                                }
                            }
                        }
                        if (numberOfNewSupportedVics > 0)
                        { // We need to move everything over by one, due to hdmi forum byte header
                          // Check the payload is correct
                            if (hdmiVsdb.PayloadLength == 7)
                            { // This is the default size for the hdmi vsdb
                                hdmiVsdb.PayloadLength += 3; // add eotf
                            }
                            else if (!hdmiVsdb.IsHdmiVideoPresent)
                            { // The flags byte exists; add the 3D flags and VIC length header bytes
                                hdmiVsdb.PayloadLength += 2;
                            }
                            hdmiVsdb.PayloadLength += numberOfNewSupportedVics;
                            // Set HDMI Video Present Flag
                            hdmiVsdb.IsHdmiVideoPresent = true;
                        }
                    }
                }
            }
        }

        private CEAShortVideoDescriptor CreateNewShortVideoDescriptorForHdmiVsdb(IShortVideoDescriptor svd)
        {
            return new CEAShortVideoDescriptor
            {
                Native = svd.Native,
                VideoIdentificationCode = _ReverseHdmiVsdbVicToVic[svd.VideoIdentificationCode],
                VideoDescription = svd.VideoDescription,
                Resolution = svd.Resolution,
                MinVerticalFrequency = svd.MinVerticalFrequency,
                AspectRatio = null
            };
        }

        /// <summary>
        /// Adds the required CEA block.
        /// </summary>
        /// <param name="sourceEDID"> The source EDID dto. </param>
        /// <param name="destinationDTO">The destination DTO.</param>
        private static void AddRequiredCEABlock(IEDIDContentDTO sourceEDID, IEDIDContentDTO destinationDTO)
        {
            // This is repeated here because it is needed for more than 1024 pixelclock, so adding here is faster
            if (sourceEDID.CEABlock == null)
            {
                destinationDTO.CEABlock = new CEABlock();
                destinationDTO.CEABlock.DisplaySupport.BasicAudio = Supported.No;
                destinationDTO.CEABlock.DisplaySupport.YCbCr444 = Supported.No;
                destinationDTO.CEABlock.DisplaySupport.YCbCr422 = Supported.No;
                destinationDTO.CEABlock.DisplaySupport.YCbCr420 = Supported.No;
                destinationDTO.CEABlock.DisplaySupport.UnderScan = Supported.Yes;

                destinationDTO.VESABlock.ExtensionBlock++;
            }
        }

        /// <summary>
        /// Handles the HDMI vsdb special case where it needs to set valid values.
        /// </summary>
        /// <param name="destinationDTO">The destination dto.</param>
        private void SetHdmiVSDB(IEDIDContentDTO destinationDTO)
        {
            IEnumerable<ICEADataBlock> hdmiVsdbCollection = destinationDTO.CEABlock.DataBlocks.Where(x => x is ICEAHDMIVendorSpecificDataBlock || x is ICEAHDMILatencyVSDB);

            if (hdmiVsdbCollection.Any())
            {
                foreach (ICEADataBlock vsdbCollection in hdmiVsdbCollection)
                {
                    ICEAHDMIVendorSpecificDataBlock hdmiVsdb = vsdbCollection as ICEAHDMIVendorSpecificDataBlock;
                    if (hdmiVsdb != null)
                    {
                        hdmiVsdb.MaximumTMDSClock = DefaultMaxTMDS;
                        if (hdmiVsdb.PayloadLength < 7)
                        {
                            IncreasePayloadLength(hdmiVsdb, 7 - hdmiVsdb.PayloadLength);
                        }
                    }
                }
                return;
            }

            //Create a new hdmi VSDB
            ICEAHDMIVendorSpecificDataBlock hdmiVsdBlock = CreateDefaultHdmiVSDB();
            destinationDTO.CEABlock.DataBlocks.Add(hdmiVsdBlock);
        }

        /// <summary>
        /// Sets the deep color support.
        /// </summary>
        /// <param name="sourceEDID">The source EDID dto.</param>
        /// <param name="destinationDTO">The destination dto.</param>
        private static void SetDeepColorSupport(IEDIDContentDTO sourceEDID, IEDIDContentDTO destinationDTO)
        {
            IEDIDv14DisplayParameters sourceDisplayParameters = sourceEDID.VESABlock.DisplayParameters as IEDIDv14DisplayParameters;

            IEnumerable<ICEADataBlock> vsdbCollection = destinationDTO.CEABlock.DataBlocks.Where(x => x is ICEAHDMIVendorSpecificDataBlock);
            if (sourceDisplayParameters != null && vsdbCollection.Any())
            {
                foreach (ICEADataBlock vsdb in vsdbCollection)
                {
                    ICEAHDMIVendorSpecificDataBlock hdmiVsdb = vsdb as ICEAHDMIVendorSpecificDataBlock;

                    if (hdmiVsdb != null)
                    {
                        hdmiVsdb.ColorBitDepth.Add(sourceDisplayParameters.ColorBitDepth);
                        hdmiVsdb.IsYUV444Supported = sourceDisplayParameters.ColorSpace.ColorSpaces.Contains(ColorSpaceValue.YCbCr444) ? Supported.Yes : Supported.No;
                    }
                }
            }
        }

        /// <summary>
        /// Creates the HDMI VSDB.
        /// </summary>
        /// <returns> </returns>
        private ICEAHDMIVendorSpecificDataBlock CreateDefaultHdmiVSDB()
        {
            return new CEAHDMIVendorSpecificDataBlock
            {
                BlockTypeTag = (int)EDIDDataBlockTags.VendorSpecificTag,
                IEEERegID = "0x000C03",
                MaximumTMDSClock = DefaultMaxTMDS,
                CECPhysicalAddress = "0.0.0.0",
                Is3DSupported = Supported.No,
                IsAudioInfoSupported = Supported.Yes,
                IsDVIDualSupported = Supported.No,
                IsHdmiVideoPresent = false,
                IsYUV444Supported = Supported.No,
                MultiPresent3D = 0,
                PayloadLength = 7
            };
        }
    }
}
