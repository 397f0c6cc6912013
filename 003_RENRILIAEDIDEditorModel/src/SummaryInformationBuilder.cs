/*
 * Derives the summary view of an EDID, such as video format, native and maximum resolution, pixel
 * and TMDS clocks, color space, audio type, HDR formats, 3D support and color bit depth, and
 * stores it in the summary section of a shared content DTO. Some values come straight from the
 * library's EDID object, but native resolution, pixel clock, TMDS clock, 3D support and bit depth
 * are read back from the DTO's VESA and CEA sections, so those must already be filled before Build
 * runs. Each step writes one summary field, and Build returns the same DTO it was given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanterex.EDIDLib;
using Lanterex.Windows.Resources.Properties;

namespace RENRILIA.EDIDEditor.Model
{
    public class SummaryInformationBuilder : IEDIDContentDTOBuilder
    {
        private readonly IEDIDContentDTO _edidContentDTO;
        private readonly IEDID _edid;

        public SummaryInformationBuilder(IEDIDContentDTO edidContentDTO, IEDID edid)
        {
            _edidContentDTO = edidContentDTO;
            _edid = edid;
        }

        public IEDIDContentDTO Build()
        {
            // Only the digital feature set is handed to the color-space step; analog features are
            // not consulted here.
            var edidDisplayDigitalFeatures = _edid.Blocks.EDIDVesaBlock.Segments.EDIDDisplayDigitalFeatures;

            // The detailed interpretation receives the whole DTO, while VideoFormat below is just
            // the enum name as text.
            BuildDetailedVideoFormat(_edid.SummaryInfo.VideoFormat);
            BuildVideoFormat(_edid.SummaryInfo.VideoFormat);
            BuildNativeResolution(_edidContentDTO.VESABlock.Descriptors);
            BuildMaxResolution(_edid);
            BuildMaxPixelClock(_edidContentDTO.VESABlock.Descriptors);
            BuildMaxTMDSClock(_edidContentDTO.CEABlock);
            BuildColorSpace(_edid.Blocks.CEA861Blocks, edidDisplayDigitalFeatures);
            BuildAudioType();
            BuildHDRSupport(_edid.Blocks.CEA861Blocks);
            BuildSupportFor3D(_edidContentDTO.CEABlock);
            BuildColorBithDepth(_edid);
            return _edidContentDTO;
        }

        #region BuildMethods
        private void BuildDetailedVideoFormat(eSummaryVideoFormat videoFormat)
        {
            var videoFormatInterpreter = new VideoFormatInterpreter(_edidContentDTO);
            _edidContentDTO.SummaryInformation.DetailedVideoFormat = videoFormatInterpreter.InterpretVideoFormat(videoFormat);
        }

        private void BuildVideoFormat(eSummaryVideoFormat videoFormat)
        {
            _edidContentDTO.SummaryInformation.VideoFormat = videoFormat.ToString();
        }

        private void BuildNativeResolution(IList<IDescriptor> descriptors)
        {
            // Uses whatever descriptor DescriptorHelper returns for the detailed-timing type; if
            // none is found the native resolution keeps its previous value.
            var detialedTiming = DescriptorHelper.GetDescriptor(descriptors, typeof(IDetailedTimingDescriptor)) as IDetailedTimingDescriptor;
            
            if (detialedTiming != null)
            {
                // The resolution is built from horizontal and vertical active size, the vertical
                // frequency and the interlace flag.
                _edidContentDTO.SummaryInformation.NativeResolution = new Resolution(detialedTiming.ActiveTime[Orientation.Horizontal],
                                                                                     detialedTiming.ActiveTime[Orientation.Vertical],
                                                                                     detialedTiming.Frequency[Orientation.Vertical],
                                                                                     detialedTiming.IsInterlaced);
            }
        }

        private void BuildMaxResolution(IEDID edidData)
        {
            var interpreter = new MaxResolutionInterpreter(edidData);
            _edidContentDTO.SummaryInformation.MaxResolution = interpreter.Interpret();
        }

        private void BuildMaxPixelClock(IList<IDescriptor> descriptors)
        {
            // A null list throws, unlike the other steps here that skip a missing section quietly.
            if (descriptors == null)
            {
                throw new ArgumentNullException("descriptors", "descriptors should never be null");
            }

            // Stays empty when no monitor range limits descriptor exists, so the summary then
            // shows an empty string.
            var maxPixelClock = String.Empty;
            foreach (var descriptor in descriptors)
            {
                var monitorRangeLimits = descriptor as Model.IMonitorRangeLimits;
                if (monitorRangeLimits != null)
                {
                    // Only the first range-limits descriptor counts; the loop stops there.
                    maxPixelClock = monitorRangeLimits.MaximumSupportedPixelClock.ToString();
                    break;
                }
            }
            _edidContentDTO.SummaryInformation.MaxPixelClock = maxPixelClock;
        }

        private void BuildMaxTMDSClock(ICEABlock ceaBlock)
        {
            if (ceaBlock != null)
            {
                // The first HDMI vendor-specific data block supplies the TMDS clock; with none, or
                // a null CEA block, the previous value is kept.
                foreach (ICEADataBlock dataBlock in ceaBlock.DataBlocks)
                {
                    if (dataBlock is ICEAHDMIVendorSpecificDataBlock)
                    {
                        Model.CEAHDMIVendorSpecificDataBlock hdmiVsdb =
                            dataBlock as Model.CEAHDMIVendorSpecificDataBlock;
                        _edidContentDTO.SummaryInformation.MaxTMDSClock = hdmiVsdb.MaximumTMDSClock;
                        break;
                    }
                }
            }
        }

        private void BuildColorSpace(ICEA861EBlock[] ceaBlocks,
                                     IEDIDDisplayDigitalFeatures displayDigitalFeatures)
        {
            // The version from vendor and product information is passed along with the digital
            // features and all CEA blocks; how they combine is decided inside ColorSpace.
            _edidContentDTO.SummaryInformation.ColorSpace = new ColorSpace(displayDigitalFeatures, ceaBlocks, _edidContentDTO.VESABlock.VendorProductInformation.Version);
        }

        private void BuildAudioType()
        {
            _edidContentDTO.SummaryInformation.AudioType = GetAudioFormat(_edid.SummaryInfo.AudioFormat);
        }

        /// <summary>
        /// A null summary format and the Unknown and Unsupported cases all give None; PCM maps to
        /// LPCM, IEC 60958 SPDIF to SPDIF and non-PCM to Multi.
        /// </summary>
        private static AudioFormat GetAudioFormat(ISummaryAudioFormat audioFormatFromEDIDLib)
        {
            if (audioFormatFromEDIDLib == null)
            {
                return AudioFormat.None;
            }
            switch (audioFormatFromEDIDLib.AudioFormatType)
            {
                case eSummaryAudioFormat.Unknown:
                case eSummaryAudioFormat.Unsupported:
                    return AudioFormat.None;
                case eSummaryAudioFormat.PCM:
                    return AudioFormat.LPCM;
                case eSummaryAudioFormat.IEC_60958_SPDIF:
                    return AudioFormat.SPDIF;
                case eSummaryAudioFormat.NONPCM:
                    return AudioFormat.Multi;
                default:
                    return AudioFormat.None;
            }
        }

        private void BuildHDRSupport(ICEA861EBlock[] ceaBlocks)
        {
            // Only the first CEA block is read, and within it only the first HDR metadata block,
            // the first vendor-specific video block and the first dynamic metadata block.
            var strInternalHDRSupport = new List<string>();
            // Set when any of the three sections exists, even if none of its entries adds a
            // format; that case yields an empty string rather than the not-supported text.
            var isCEABlock = false;
            if (ceaBlocks.FirstOrDefault() != null)
            {
                var ceaDataBlockServices = ceaBlocks.FirstOrDefault().Segments;
                if (ceaDataBlockServices.CEAHDRMetadataBlock != null)
                {
                    isCEABlock = true;
                    var hdmiEotfDescriptors = ceaDataBlockServices.CEAHDRMetadataBlock.FirstOrDefault();
                    // ET2 adds HDR10 and ET3 adds HLG; both can be present together.
                    if (hdmiEotfDescriptors.ET2 == IsSupported.Supported)
                    {
                        strInternalHDRSupport.Add("HDR10");
                    }
                    if (hdmiEotfDescriptors.ET3 == IsSupported.Supported)
                    {
                        strInternalHDRSupport.Add("HLG");
                    }
                }
                if (ceaDataBlockServices.CEAVendorSpecificVideoBlock != null)
                {
                    isCEABlock = true;
                    var ceaVendorSpecificVideoBlock = ceaDataBlockServices.CEAVendorSpecificVideoBlock.FirstOrDefault();
                    // The registration IDs are matched as exact strings in this form, and the
                    // Contains checks keep a name from appearing twice when another section
                    // already added it.
                    if (ceaVendorSpecificVideoBlock.EEERegID24Bit.Equals("0x00D046") && (!strInternalHDRSupport.Contains("Dolby Vision")))
                    {
                        strInternalHDRSupport.Add("Dolby Vision");
                    }
                    if (ceaVendorSpecificVideoBlock.EEERegID24Bit.Equals("0x90848B") && (!strInternalHDRSupport.Contains("HDR10+")))
                    {
                        strInternalHDRSupport.Add("HDR10+");
                    }
                }
                if (ceaDataBlockServices.HDRDynamicMetaDataBlock != null)
                {
                    isCEABlock = true;
                    // Segment type 1 adds Dolby Vision, type 2 adds SL-HDR1 and type 4 adds
                    // HDR10+; other types add nothing.
                    foreach (var hdrDynamicMetaDataBlockSegments in ceaDataBlockServices.HDRDynamicMetaDataBlock.First().HDRDynamicMetaDataBlockSegments)
                    {
                        if (hdrDynamicMetaDataBlockSegments.Type == 1 && (!strInternalHDRSupport.Contains("Dolby Vision")))
                        {
                            strInternalHDRSupport.Add("Dolby Vision");
                        }
                        else if (hdrDynamicMetaDataBlockSegments.Type == 2)
                        {
                            strInternalHDRSupport.Add("SL-HDR1");
                        }
                        else if (hdrDynamicMetaDataBlockSegments.Type == 4)
                        {
                            if (!strInternalHDRSupport.Contains("HDR10+"))
                            {
                                strInternalHDRSupport.Add("HDR10+");
                            }
                        }
                    }
                }
            }
            // Example: an HDR metadata block with ET2 and ET3 supported plus a type 4 dynamic
            // segment gives "HDR10, HLG, HDR10+"; no CEA block at all gives the localized
            // not-supported string.
            _edidContentDTO.SummaryInformation.HDRSupport = isCEABlock ? string.Join(", ", strInternalHDRSupport) : ResourceManagerService.Instance.GetResourceString("Fixed_NotSupportedString");
        }

        private void BuildSupportFor3D(Model.ICEABlock ceaBlock)
        {
            if (ceaBlock != null)
            {
                foreach (Model.ICEADataBlock dataBlock in ceaBlock.DataBlocks)
                {
                    if (dataBlock is Model.ICEAHDMIVendorSpecificDataBlock)
                    {
                        Model.CEAHDMIVendorSpecificDataBlock hdmiVsdb =
                            dataBlock as Model.CEAHDMIVendorSpecificDataBlock;
                        // Like the TMDS clock, 3D support comes from the first HDMI
                        // vendor-specific data block only and stays unchanged when there is none.
                        _edidContentDTO.SummaryInformation.SupportFor3D = hdmiVsdb.Is3DSupported;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// HDMI EDIDs take the bit depths listed in the HDMI vendor-specific block, DisplayPort
        /// EDIDs with v14 display parameters expand the single VESA value into a list, and every
        /// other case uses the VESA value alone.
        /// </summary>
        private void BuildColorBithDepth(IEDID edid)
        {
            if (edid == null)
            {
                throw new ArgumentNullException("edid", "edid should not be null");
            }

            IList<string> bitDepthValues = new List<string>();
            if (edid.SummaryInfo.VideoFormat == eSummaryVideoFormat.HDMI)
            {
                bitDepthValues = GetHDMIColorBitDepthValues();
            }
            else if (IsDisplayPortEDIDv14(edid))
            {
                bitDepthValues = GetDisplayPortv14ColorBitDepthValues();
            }
            else
            {
                bitDepthValues.Add(_edidContentDTO.VESABlock.DisplayParameters.ColorBitDepth);
            }
            // Values are joined with slashes, so a list of "8", "10" and "12" becomes "8/10/12";
            // an empty list gives an empty string.
            _edidContentDTO.SummaryInformation.ColorBitDepth = String.Join("/", bitDepthValues);
        }

        /// <summary>
        /// Returns a copy of the first HDMI vendor-specific block's list, or an empty list when the
        /// CEA block holds none.
        /// </summary>
        private IList<string> GetHDMIColorBitDepthValues()
        {
            foreach (var dataBlock in _edidContentDTO.CEABlock.DataBlocks)
            {
                var hdmiVsdb = dataBlock as ICEAHDMIVendorSpecificDataBlock;
                if (hdmiVsdb != null)
                {
                    return new List<string>(hdmiVsdb.ColorBitDepth);
                }
            }

            return new List<string>();
        }
        private IList<string> GetDisplayPortv14ColorBitDepthValues()
        {
            var colorBitDepth = _edidContentDTO.VESABlock.DisplayParameters.ColorBitDepth;
            IList<string> listOfBitDepthSupported = new List<string>();
            var colorBitDepthString = -1;
            // A value that is not a whole number is passed through unchanged as the only entry.
            if (!int.TryParse(colorBitDepth, out colorBitDepthString))
            {
                listOfBitDepthSupported.Add(colorBitDepth);
                return listOfBitDepthSupported;
            }
            switch ((EDIDv14ColorBitDepth)colorBitDepthString)
            {
                // Bit6 reports only its own number.
                case EDIDv14ColorBitDepth.Bit6:
                    {
                        listOfBitDepthSupported.Add(colorBitDepthString.ToString());
                        return listOfBitDepthSupported;
                    }
                // Bit14 lists every enum value up to its own, skipping Undefined and Bit6;
                // Enum.GetValues returns members sorted by value, so the list comes out ascending.
                case EDIDv14ColorBitDepth.Bit14:
                    {
                        foreach (var item in Enum.GetValues(typeof(EDIDv14ColorBitDepth)))
                        {
                            if (colorBitDepthString >= (int)item && (EDIDv14ColorBitDepth)item != EDIDv14ColorBitDepth.Undefined && (EDIDv14ColorBitDepth)item != EDIDv14ColorBitDepth.Bit6)
                            {
                                listOfBitDepthSupported.Add(((int)item).ToString());
                            }
                        }
                        return listOfBitDepthSupported;
                    }
                // Any other parsed number lists every enum value not above it except Undefined,
                // Bit6 and Bit14, so a number matching no member still gets the members below it.
                default:
                    {
                        foreach (var item in Enum.GetValues(typeof(EDIDv14ColorBitDepth)))
                        {
                            if (colorBitDepthString >= (int)item && (EDIDv14ColorBitDepth)item != EDIDv14ColorBitDepth.Undefined && (EDIDv14ColorBitDepth)item != EDIDv14ColorBitDepth.Bit6 && (EDIDv14ColorBitDepth)item != EDIDv14ColorBitDepth.Bit14)
                            {
                                listOfBitDepthSupported.Add(((int)item).ToString());
                            }
                        }
                        return listOfBitDepthSupported;
                    }
            }
        }
        private bool IsDisplayPortEDIDv14(IEDID edid)
        {
            // Both conditions are needed: the video format must be DisplayPort and the DTO's
            // display parameters must be the v14 type.
            return edid.SummaryInfo.VideoFormat == eSummaryVideoFormat.DisplayPort && _edidContentDTO.VESABlock.DisplayParameters is Model.IEDIDv14DisplayParameters;
        }
        #endregion BuildMethods
    }
}
