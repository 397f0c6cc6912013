/*
 * Converts an EDID model to another video interface format and applies user edits, both by pushing
 * the model back through the shared IEDID. Convert picks a converter strategy for the target
 * format, adjusts the result, serializes it into _edid and rebuilds a fresh model from _edid.
 * ApplyChanges does the same without conversion, after first adjusting the range-limits
 * descriptor. The serialize-then-build order matters, because the builder reads whatever the
 * serializer last wrote into _edid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lanterex.EDIDLib;
using RENRILIA.EDIDEditor.Model;
using ICEAVideoDataBlock = RENRILIA.EDIDEditor.Model.ICEAVideoDataBlock;
using ICEAYCbCr420VideoDataBlock = RENRILIA.EDIDEditor.Model.ICEAYCbCr420VideoDataBlock;
using IVideoFormatPreferenceDataBlock = RENRILIA.EDIDEditor.Model.IVideoFormatPreferenceDataBlock;

namespace RENRILIA.EDIDEditor.Service
{
    public class EDIDEditorService : IEDIDEditorService
    {
        private readonly IEDID _edid;
        /// <summary>
        /// A maximum vertical scan rate of 121 or 241 is chosen by whether the highest timing falls
        /// in the 61 to 120 or the 121 to 240 band; 255 is the horizontal maximum set alongside
        /// either value.
        /// </summary>
        private const Int32 MAXIMUM_SCANRATE_121 = 121;
        private const Int32 MAXIMUM_SCANRATE_241 = 241;
        private const Int32 MINIMUN_REFRESH_RATE_61 = 61;
        private const Int32 MAXIMUM_REFRESH_RATE_120 = 120;
        private const Int32 MINIMUM_REFRESH_RATE_121 = 121;
        private const Int32 MAXIMUM_REFRESH_RATE_240 = 240;
        private const Int32 MAXIMUN_HORIZONTAL_RATE = 255;
        

        public EDIDEditorService(IEDID edid)
        {
            _edid = edid;
        }

        /// <summary>
        /// Returns a new model rebuilt from _edid after serialization, not the object the strategy
        /// produced.
        /// </summary>
        public IEDIDContentDTO Convert(DetailedVideoFormat desiredVideoFormat, IEDIDContentDTO sourceEDID)
        {
            var converterStrategy = GetConverterStrategy(desiredVideoFormat);
            var convertedEDIDContentDTO = converterStrategy.Convert(sourceEDID);

            // When the manufacturer ID is exactly EXN, the serial number is overwritten with "1";
            // the comparison is case-sensitive.
            if (convertedEDIDContentDTO.VESABlock.VendorProductInformation.ManufacturerID.Equals("EXN"))
            {
                convertedEDIDContentDTO.VESABlock.VendorProductInformation.SerialNumber = "1";
            }

            // Runs on every conversion, whatever the target format.
            FindAndDeleteVideoFormatPreferenceDataBlockIfItExists(convertedEDIDContentDTO);

            var serializer = new EDIDContentDTOSerializer(convertedEDIDContentDTO, _edid);
            serializer.Serialize();

            var convertedEDIDContentBuilder = new EDIDContentDTOBuilder(_edid);
            return convertedEDIDContentBuilder.Build();
        }

        /// <summary>
        /// Removes only the first video format preference data block found, and does nothing when
        /// there is no CEA block or no such block.
        /// </summary>
        private void FindAndDeleteVideoFormatPreferenceDataBlockIfItExists(IEDIDContentDTO convertedEDIDContentDTO)
        {
            Int32 videoDataBlockIndex = -1;

            if (convertedEDIDContentDTO.CEABlock != null)
            {
                if (convertedEDIDContentDTO.CEABlock.DataBlocks.Any(x => x is IVideoFormatPreferenceDataBlock))
                {
                    var videoFormatPreferenceDataBlock = convertedEDIDContentDTO.CEABlock.DataBlocks.First(x => x is IVideoFormatPreferenceDataBlock);
                    videoDataBlockIndex = convertedEDIDContentDTO.CEABlock.DataBlocks.IndexOf(videoFormatPreferenceDataBlock);

                    if (videoDataBlockIndex != -1)
                    {
                        convertedEDIDContentDTO.CEABlock.DataBlocks.RemoveAt(videoDataBlockIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike Convert, this runs no strategy and keeps any video format preference data block;
        /// it only rewrites range limits, then serializes and rebuilds.
        /// </summary>
        public IEDIDContentDTO ApplyChanges(IEDIDContentDTO editedEDID)
        {
            // Must run before serializing, because it edits the model's range-limits descriptor in
            // place.
            ModifyEdidBeforeApply(editedEDID);
            var serializer = new EDIDContentDTOSerializer(editedEDID, _edid);
            serializer.Serialize();

            var convertedEDIDContentBuilder = new EDIDContentDTOBuilder(_edid);
            return convertedEDIDContentBuilder.Build();

        }

        /// <summary>
        /// Each call returns a new strategy bound to the same _edid; a format with no case here
        /// throws EDIDReadWriteException.
        /// </summary>
        private IVideoFormatConverterStrategy GetConverterStrategy(DetailedVideoFormat destinationVideoFormat)
        {

            switch (destinationVideoFormat)
            {
                case DetailedVideoFormat.VGA:
                    return new VGAConverterStrategy(_edid);
                case DetailedVideoFormat.SingleLinkDVI:
                    return new SingleLinkDVIConverterStrategy(_edid);
                case DetailedVideoFormat.DualLinkDVI:
                    return new DualLinkDVIConverterStrategy(_edid);
                case DetailedVideoFormat.DisplayPortVersion11:
                    return new DisplayPort11ConverterStrategy(_edid);
                case DetailedVideoFormat.DisplayPortVersion12:
                    return new DisplayPort12ConverterStrategy(_edid);
                case DetailedVideoFormat.DisplayPortVersion14:
                    return new DisplayPort14ConverterStrategy(_edid);
                case DetailedVideoFormat.HDMIv13:
                    return new HDMIv13ConverterStrategy(_edid);
                case DetailedVideoFormat.HDMIv14:
                    return new HDMIv14ConverterStrategy(_edid);
                case DetailedVideoFormat.HDMIv20:
                    return new HDMIv20ConverterStrategy(_edid);
                case DetailedVideoFormat.HDMIv21:
                    return new HDMIv21ConverterStrategy(_edid);
                default:
                    throw new EDIDReadWriteException("Desired Video Format Not Yet Supported");
            }
        }

        private void ModifyEdidBeforeApply(IEDIDContentDTO editedEDID)
        {
            // Only the first range-limits descriptor among the VESA descriptors is changed;
            // without one, nothing happens.
            var monitorRangeLimits  =( editedEDID.VESABlock.Descriptors.Where(x => x is IMonitorRangeLimits).FirstOrDefault()) as IMonitorRangeLimits;

            if (monitorRangeLimits != null)
            {
                ModifyVerticalRange(monitorRangeLimits, editedEDID);
            }
            // The horizontal change runs after the vertical one and only for HDMI 2.0, HDMI 2.1
            // and DisplayPort 1.2 and 1.4, so it sees the vertical maximum that was just written.
            if (monitorRangeLimits != null &&
                    (editedEDID.SummaryInformation.DetailedVideoFormat == DetailedVideoFormat.HDMIv21 ||
                    editedEDID.SummaryInformation.DetailedVideoFormat == DetailedVideoFormat.HDMIv20 ||
                    editedEDID.SummaryInformation.DetailedVideoFormat == DetailedVideoFormat.DisplayPortVersion14 ||
                    editedEDID.SummaryInformation.DetailedVideoFormat == DetailedVideoFormat.DisplayPortVersion12))
            {
                ModifyHorizontallRange(monitorRangeLimits, editedEDID);
            }
        }

        /// <summary>
        /// For example, a highest timing of 120 Hz sets the vertical maximum to 121 and 144 Hz sets
        /// 241, while 60 Hz or 300 Hz leave the existing value unchanged.
        /// </summary>
        private void ModifyVerticalRange(IMonitorRangeLimits modify, IEDIDContentDTO editedEDID)
        {
            var maximumRefreshRate = modify.MaximumScanRangeRate[Orientation.Vertical];
            var calculatedMaximumRefreshRate = GetMaximumRefreshRate(editedEDID);

            if (calculatedMaximumRefreshRate <= MAXIMUM_REFRESH_RATE_120 && calculatedMaximumRefreshRate >= MINIMUN_REFRESH_RATE_61)
            {
                maximumRefreshRate = MAXIMUM_SCANRATE_121;
            }
            else if (calculatedMaximumRefreshRate <= MAXIMUM_REFRESH_RATE_240 && calculatedMaximumRefreshRate >= MINIMUM_REFRESH_RATE_121)
            {
                maximumRefreshRate = MAXIMUM_SCANRATE_241;
            }

            modify.MaximumScanRangeRate[Orientation.Vertical] = maximumRefreshRate;
        }

        /// <summary>
        /// Finds the highest vertical rate across VESA detailed timings, standard timings, CEA
        /// detailed timings and the short descriptors of the first video and first 4:2:0 video data
        /// block; returns 0 if there are none. Short descriptors add their minimum frequency, such
        /// as 59.94 rather than 60.
        /// </summary>
        private double GetMaximumRefreshRate(IEDIDContentDTO editedEDID)
        {
            double maximumRefreshRate = 0;

            foreach (var vesaDetailedTimingDescriptor in editedEDID.VESABlock.Descriptors.OfType<IDetailedTimingDescriptor>())
            {
                var refreshRate = vesaDetailedTimingDescriptor.Frequency[Orientation.Vertical];
                maximumRefreshRate = Math.Max(maximumRefreshRate, refreshRate);
            }

            foreach (var standardTiming in editedEDID.VESABlock.StandardTimings)
            {
                var refreshRate = standardTiming.RefreshRate;
                maximumRefreshRate = Math.Max(maximumRefreshRate, refreshRate);
            }

            if (editedEDID.CEABlock != null)
            {
                foreach (var detailedTimingDescriptor in editedEDID.CEABlock.DetailedTimingDescriptors.OfType<IDetailedTimingDescriptor>())
                {
                    var refreshRate = detailedTimingDescriptor.Frequency[Orientation.Vertical];
                    maximumRefreshRate = Math.Max(maximumRefreshRate, refreshRate);
                }

                System.Collections.Generic.IEnumerable<ICEAVideoDataBlock> videoBlocks = editedEDID.CEABlock.DataBlocks.OfType<ICEAVideoDataBlock>();
                ICEAVideoDataBlock videoBlock = videoBlocks.Any() ? videoBlocks.First() : null;
                if (videoBlock != null)
                {
                    foreach (var shortVideoDescriptor in videoBlock?.ShortVideoDescriptors)
                    {
                        var refreshRate = shortVideoDescriptor.MinVerticalFrequency;
                        maximumRefreshRate = Math.Max(maximumRefreshRate, refreshRate);
                    }
                }

                System.Collections.Generic.IEnumerable<ICEAYCbCr420VideoDataBlock> yCbCrVideoBlocks = editedEDID.CEABlock.DataBlocks.OfType<ICEAYCbCr420VideoDataBlock>();
                ICEAYCbCr420VideoDataBlock yCbCrVideoBlock = yCbCrVideoBlocks.Any() ? yCbCrVideoBlocks.First() : null;
                if (yCbCrVideoBlock != null)
                {
                    foreach (var yCbCrShortVideoDescriptor in yCbCrVideoBlock.ShortVideoDescriptors)
                    {
                        var refreshRate = yCbCrShortVideoDescriptor.MinVerticalFrequency;
                        maximumRefreshRate = Math.Max(maximumRefreshRate, refreshRate);
                    }
                }
            }

            return maximumRefreshRate;
        }

        /// <summary>
        /// Sets the horizontal maximum to 255 only when the vertical maximum is exactly 121 or 241,
        /// whether ModifyVerticalRange just set it or it already held that value.
        /// </summary>
        private void ModifyHorizontallRange(IMonitorRangeLimits modify, IEDIDContentDTO editedEDID)
        {
            var maximumRefreshRate = modify.MaximumScanRangeRate[Orientation.Vertical];

            if (maximumRefreshRate == MAXIMUM_SCANRATE_121 || maximumRefreshRate == MAXIMUM_SCANRATE_241)
            {
                modify.MaximumScanRangeRate[Orientation.Horizontal] = MAXIMUN_HORIZONTAL_RATE;
            }
        }
    }
}
