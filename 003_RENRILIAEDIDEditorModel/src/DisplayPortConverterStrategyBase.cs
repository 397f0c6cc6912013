/*
 * Shared conversion pipeline for DisplayPort targets. It copies the source EDID buffer into a new
 * DTO, sets the version to 1.4 and rebuilds the display parameters in the EDID 1.4 form. It then
 * corrects descriptors, removes CEA data blocks the version rejects, and removes unsupported VICs.
 * Subclasses decide which blocks and VICs are unsupported and how VIC removal walks the blocks.
 * The CEA block itself is kept, unlike in the DVI pipeline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public abstract class DisplayPortConverterStrategyBase : VideoFormatConverterBase, IVideoFormatConverterStrategy, IVideoFormatWithCEABlockSupport
    {
        protected DisplayPortConverterStrategyBase(IEDID edid) 
            : base(edid)
        {
        }

        /// <summary>
        /// Data blocks are removed before VICs, so the VIC pass never works on a block that is
        /// about to be dropped.
        /// </summary>
        public virtual IEDIDContentDTO Convert(IEDIDContentDTO sourceEDID)
        {
            if (sourceEDID == null)
            {
                throw new EDIDReadWriteException("Object to be converted should never be null");
            }

            IEDIDContentDTO destinationDTO = CreateNewDTOInstance(sourceEDID.EDIDBuffer);

            ChangeEDIDVersion(destinationDTO, new Version(1, 4));

            ConvertToEDIDv14DisplayParameters(sourceEDID, destinationDTO);

            PerformDescriptorCorrection(destinationDTO);

            RemoveUnsupportedDataBlocks(destinationDTO);

            RemoveUnsupportedVICs(destinationDTO);

            return destinationDTO;
        }

        private static bool IsHdmi(DetailedVideoFormat videoFormat)
        {
            return videoFormat == DetailedVideoFormat.HDMIv13 
                || videoFormat == DetailedVideoFormat.HDMIv14 
                || videoFormat == DetailedVideoFormat.HDMIv20;
        }

        /// <summary>
        /// Builds a new parameter object and assigns it to the destination at the end, replacing
        /// the previous parameters. Both DTOs must be non-null, and the source must have a VESA
        /// block with display parameters.
        /// </summary>
        protected void ConvertToEDIDv14DisplayParameters(IEDIDContentDTO sourceEDID, IEDIDContentDTO destinationDTO)
        {
            if (sourceEDID == null || destinationDTO == null)
            {
                throw new EDIDReadWriteException("Cannot convert to EDID 1.4 Display Parameters");
            }

            EDIDv14DisplayParameters edidv14DisplayParameters = new EDIDv14DisplayParameters();

            // For HDMI sources the depth comes from the HDMI vendor-specific block; for other
            // sources it is copied from the source parameters.
            if (IsHdmi(sourceEDID.SummaryInformation.DetailedVideoFormat))
            {
                edidv14DisplayParameters.ColorBitDepth = GetColorBitDepthFromHdmiVsdb(sourceEDID);
            }
            else
            {
                edidv14DisplayParameters.ColorBitDepth = sourceEDID.VESABlock.DisplayParameters.ColorBitDepth;
            }

            // Clears any preset entries so the copied pairs are the only ones left.
            edidv14DisplayParameters.MaxImageSize.Clear();

            foreach (KeyValuePair<Orientation, int> keyValuePair in sourceEDID.VESABlock.DisplayParameters.MaxImageSize)
            {
                ((ICollection<KeyValuePair<Orientation, int>>)edidv14DisplayParameters.MaxImageSize).Add(keyValuePair);
            }
            IEDIDv14DisplayParameters edidv14DisplayParametersSource = sourceEDID.VESABlock.DisplayParameters as IEDIDv14DisplayParameters;
            if (edidv14DisplayParametersSource != null)
            {
                edidv14DisplayParameters.DigitalVideoInterfaceStandard = edidv14DisplayParametersSource.DigitalVideoInterfaceStandard;
            }
            else
            {
                // A source without EDID 1.4 parameters has no interface standard to copy, so
                // DisplayPort is set.
                edidv14DisplayParameters.DigitalVideoInterfaceStandard = DigitalVideoInterfaceStandard.DisplayPort;
            }

            IEDIDv14DisplayParameters v14DisplaySourceDTO = sourceEDID.VESABlock.DisplayParameters as IEDIDv14DisplayParameters;
            if (v14DisplaySourceDTO != null)
            {
                edidv14DisplayParameters.ColorSpace = v14DisplaySourceDTO.ColorSpace;

            }
            else
            {
                // With no 1.4 colour space, one is derived: RGB 4:4:4 always, plus YCbCr 4:4:4 and
                // 4:2:2 if the CEA display support marks them Supported.Yes. With no CEA block,
                // only RGB 4:4:4 is set.
                if (sourceEDID.CEABlock != null)
                {
                    List<ColorSpaceValue> colorSpaceList = new List<ColorSpaceValue>();
                    colorSpaceList.Add(ColorSpaceValue.RGB444);
                    if (sourceEDID.CEABlock.DisplaySupport.YCbCr444.Equals(Supported.Yes))
                    {
                        colorSpaceList.Add(ColorSpaceValue.YCbCr444);
                    }
                    if (sourceEDID.CEABlock.DisplaySupport.YCbCr422.Equals(Supported.Yes))
                    {
                        colorSpaceList.Add(ColorSpaceValue.YCbCr422);
                    }
                    edidv14DisplayParameters.ColorSpace = new ColorSpace(colorSpaceList);
                }
                else
                {
                    edidv14DisplayParameters.ColorSpace = new ColorSpace(new List<ColorSpaceValue>() {ColorSpaceValue.RGB444});
                }
            }
            

            destinationDTO.VESABlock.DisplayParameters = edidv14DisplayParameters;
        }


        /// <summary>
        /// Deletes the index if the map holds it, then lowers every larger index by one. Example:
        /// {1, 3, 4} with 3 removed becomes {1, 3}. The map must not be null.
        /// </summary>
        protected static void DeleteMatchingIndexInCapabilityMap(int indexToBeRemoved, ICEAYCbCr420CapabilityMapDataBlock capabilityMapDataBlock)
        {
            if (capabilityMapDataBlock.ShortVideoDescriptorIndexes.Contains(indexToBeRemoved))
            {
                capabilityMapDataBlock.ShortVideoDescriptorIndexes.Remove(indexToBeRemoved);
            }

            // ToList materialises the shifted values before the Clear below. Otherwise the
            // projection would read a collection that has already been emptied.
            var shiftedIndexes = capabilityMapDataBlock.ShortVideoDescriptorIndexes
                .Select(x => x > indexToBeRemoved ? x - 1 : x).ToList();
            capabilityMapDataBlock.ShortVideoDescriptorIndexes.Clear();
            foreach (var shiftedIndex in shiftedIndexes)
            {
                capabilityMapDataBlock.ShortVideoDescriptorIndexes.Add(shiftedIndex);
            }
        }

        /// <summary>
        /// Uses the first HDMI vendor-specific block whose ColorBitDepth text contains "16", "12"
        /// or "10", checked in that order, so "10,12" gives "12". A block matching none of these is
        /// skipped. With no match at all, or no CEA data blocks, the result is "8".
        /// </summary>
        private string GetColorBitDepthFromHdmiVsdb(IEDIDContentDTO sourceEDID)
        {
            if (sourceEDID.CEABlock != null && sourceEDID.CEABlock.DataBlocks != null)
            {
                foreach (ICEADataBlock dataBlock in sourceEDID.CEABlock.DataBlocks)
                {
                    ICEAHDMIVendorSpecificDataBlock hdmiVSDataBlock = dataBlock as ICEAHDMIVendorSpecificDataBlock;
                    if (hdmiVSDataBlock != null)
                    {
                        if (hdmiVSDataBlock.ColorBitDepth.Contains("16"))
                        {
                            // Only the DisplayPort 1.2 strategy keeps "16", going by its type
                            // name; the other strategies return "12" instead.
                            if (GetType().Name == typeof (DisplayPort12ConverterStrategy).Name)
                            {
                                return "16";
                            }
                           return "12";
                        }
                        if (hdmiVSDataBlock.ColorBitDepth.Contains("12"))
                        {
                            return "12";
                        }
                        if (hdmiVSDataBlock.ColorBitDepth.Contains("10"))
                        {
                            return "10";
                        }
                    }
                }
            }

            return "8";
        }



        /// <summary>
        /// GetUnsupportedDataBlocks returns a separate list, so removing from DataBlocks during the
        /// loop is allowed. A DTO without a CEA block is left unchanged.
        /// </summary>
        public void RemoveUnsupportedDataBlocks(IEDIDContentDTO destinationDTO)
        {
            if (destinationDTO == null)
            {
                throw new EDIDReadWriteException("Removal of unsupported data blocks failed.");
            }

            if (destinationDTO.CEABlock == null)
            {
                return;
            }

            foreach (ICEADataBlock dataBlockToBeRemoved in GetUnsupportedDataBlocks(destinationDTO.CEABlock.DataBlocks))
            {
                destinationDTO.CEABlock.DataBlocks.Remove(dataBlockToBeRemoved);
            }
        }

        /// <summary>
        /// Keeps the input order and leaves the input list unchanged. A null element throws through
        /// IsVICSupported.
        /// </summary>
        public IList<IShortVideoDescriptor> GetUnsupportedVICs(IList<IShortVideoDescriptor> shortVideoDescriptors)
        {
            if (shortVideoDescriptors == null)
            {
                throw new EDIDReadWriteException("Cannot get unsupported VICs.");
            }

            List<IShortVideoDescriptor> unsupportedVICs = new List<IShortVideoDescriptor>();
            foreach (IShortVideoDescriptor shortVideoDescriptor in shortVideoDescriptors)
            {
                if (!IsVICSupported(shortVideoDescriptor))
                {
                    unsupportedVICs.Add(shortVideoDescriptor);
                }
            }
            return unsupportedVICs;
        }

        public abstract IList<ICEADataBlock> GetUnsupportedDataBlocks(IList<ICEADataBlock> dataBlocks);

        public abstract void RemoveUnsupportedVICs(IEDIDContentDTO destinationDTO);

        public abstract bool IsVICSupported(IShortVideoDescriptor shortVideoDescriptor);

        public abstract IEnumerable<ICEADataBlock> GetDataBlocksWithVICs(IList<ICEADataBlock> dataBlocks);

    }
}
