/*
 * Refines a summary connector type into a specific video format version by reading the parsed EDID
 * given to the constructor. VGA, and any value without a case, map directly to VGA. DisplayPort
 * and DVI are graded by the maximum pixel clock in the first monitor range limits descriptor, with
 * the first detailed timing descriptor's pixel clock as a fallback. HDMI is graded by which data
 * blocks appear in the first CEA-861 extension and by a TMDS figure read from raw HDMI VSDB bytes.
 * Dispose only drops the EDID reference.
 */
using System;
using System.Linq;
using RENRILIA.EDIDManager.II.Contracts.Interpreters;
using RENRILIA.EDIDManager.II.Enums;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDManager.II.VMs.EDID_File.Interpreters
{
    internal class VideoFormatInterpreter : IVideoFormatInterpreter, IDisposable
    {
        /// <summary>
        /// Read by every grading check; Dispose sets it to null.
        /// </summary>
        private IEDID _deviceEDID;

        public VideoFormatInterpreter(IEDID deviceEDID)
        {
            this._deviceEDID = deviceEDID;
        }

        public EDIDVideoFormat InterpretVideoFormat(eSummaryVideoFormat videoFormat)
        {
            switch (videoFormat)
            {
                case eSummaryVideoFormat.VGA:
                    return EDIDVideoFormat.VGA;

                case eSummaryVideoFormat.DisplayPort:
                    return this.GetDetailedDisplayPortFormat();

                case eSummaryVideoFormat.DVI:
                    return this.GetDetailedDviFormat();

                case eSummaryVideoFormat.HDMI:
                    return this.GetDetailedHdmiFormat();
            }

            return EDIDVideoFormat.VGA;
        }

        /// <summary>
        /// Checks run from the highest version down. A range-limit max pixel clock above 600 gives
        /// 1.4, and above 300 gives 1.2. The detailed timing clock is used only when no range-limit
        /// value was read, and above 300 it gives 1.2. Anything else gives 1.1, including a range
        /// limit of 250, which also blocks the timing fallback. Example: a range limit of 540 gives
        /// 1.2; no range descriptor and a timing clock of 533 gives 1.2.
        /// </summary>
        private EDIDVideoFormat GetDetailedDisplayPortFormat()
        {
            int? pixelFreq = null;

            if (this._deviceEDID?.Blocks.EDIDVesaBlock?.Segments.EDIDMonitorRangeLimitsDescriptors?.Count() > 0)
            {
                pixelFreq = this._deviceEDID?.Blocks.EDIDVesaBlock?.Segments.EDIDMonitorRangeLimitsDescriptors[0]?.MaxSupportedPixelClock;
                if (pixelFreq != null && pixelFreq > 600)
                {
                    return EDIDVideoFormat.DisplayPortVersion14;
                }
            }

            if (this._deviceEDID?.Blocks.EDIDVesaBlock?.Segments.EDIDMonitorRangeLimitsDescriptors?.Count() > 0)
            {
                pixelFreq = this._deviceEDID?.Blocks.EDIDVesaBlock?.Segments.EDIDMonitorRangeLimitsDescriptors[0]?.MaxSupportedPixelClock;
                if (pixelFreq != null && pixelFreq > 300)
                {
                    return EDIDVideoFormat.DisplayPortVersion12;
                }
            }

            if (this._deviceEDID?.Blocks.EDIDVesaBlock?.Segments.EDIDDetailedTimingDescriptors?.Count() > 0)
            {
                var pf = this._deviceEDID?.Blocks?.EDIDVesaBlock?.Segments?.EDIDDetailedTimingDescriptors[0]?.PixelClock;
                if (pixelFreq == null && pf > 300)
                {
                    return EDIDVideoFormat.DisplayPortVersion12;
                }
            }

            return EDIDVideoFormat.DisplayPortVersion11;
        }

        /// <summary>
        /// When a range limit descriptor is present, its max pixel clock alone decides: above 170
        /// is dual link, anything else is single. The detailed timing clock is read only when there
        /// is no range descriptor, and there pixelFreq is still null, so its null check passes.
        /// Example: 165 gives single link and 330 gives dual link.
        /// </summary>
        private EDIDVideoFormat GetDetailedDviFormat()
        {
            int? pixelFreq = null;

            if (this._deviceEDID?.Blocks.EDIDVesaBlock?.Segments.EDIDMonitorRangeLimitsDescriptors?.Count() > 0)
            {
                // Read this value from descriptor block
                pixelFreq = this._deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDMonitorRangeLimitsDescriptors[0].MaxSupportedPixelClock;
                if (pixelFreq != null && pixelFreq > 170) // Speed selector is at 165
                {
                    return EDIDVideoFormat.DualLinkDVI;
                }
            }

            else if (this._deviceEDID?.Blocks.EDIDVesaBlock?.Segments.EDIDDetailedTimingDescriptors?.Count() > 0)
            {
                var pf = this._deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDDetailedTimingDescriptors[0].PixelClock;
                if (pixelFreq == null && pf > 170) // Speed selector is at 165
                {
                    return EDIDVideoFormat.DualLinkDVI;
                }
            }

            return EDIDVideoFormat.SingleLinkDVI;
        }

        /// <summary>
        /// Tests run in rising order and each later match overwrites the result, so the highest
        /// satisfied level wins. For example, an HDMI Forum VSDB whose max FRL rate is NotSupported
        /// yields 2.0, not 2.1. The FRL test counts any such block but only matters when the ID
        /// test also passed.
        /// </summary>
        private EDIDVideoFormat GetDetailedHdmiFormat()
        {
            var retVal = EDIDVideoFormat.HDMIv13;

            var isHfVendorSpecificDataBlockExists = this.IsHfVendorSpecificDataBlockExists();
            var isFixedRateLinkIndicated = this.IfFixedRateLinkIndicated();

            if (this.IsDataBlocksForVersion14Present() || this.Is4KDataPresent())
            {
                retVal = EDIDVideoFormat.HDMIv14;
            }

            if (this.IsMaxTmdsGreaterThan225())
            {
                retVal = EDIDVideoFormat.HDMIv14;
            }

            if (isHfVendorSpecificDataBlockExists)
            {
                retVal = EDIDVideoFormat.HDMIv20;
            }

            if (isHfVendorSpecificDataBlockExists && isFixedRateLinkIndicated)
            {
                retVal = EDIDVideoFormat.HDMIv21;
            }

            return retVal;
        }

        /// <summary>
        /// Looks only at the first CEA-861 extension. Returns true when any non-null HDMI Forum
        /// VSDB has the registration ID string "0xC45DD8", compared ignoring case.
        /// </summary>
        private bool IsHfVendorSpecificDataBlockExists()
        {
            var retValue = false;
            var cea861EBlock = this._deviceEDID.Blocks.CEA861Blocks;
            if (cea861EBlock == null || !cea861EBlock.Any())
            {
                return retValue;
            }

            var ceaHdmiForumVsdb = cea861EBlock[0]?.Segments?.CEAHdmiForumVSDB;
            if (ceaHdmiForumVsdb == null)
            {
                return retValue;
            }

            foreach (var block in ceaHdmiForumVsdb)
            {
                if (block != null && block.IEEERegID.Equals("0xC45DD8", StringComparison.OrdinalIgnoreCase))
                {
                    retValue = true;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Returns true when any non-null HDMI Forum VSDB in the first CEA-861 extension reports a
        /// max FRL rate other than NotSupported, whatever its registration ID.
        /// </summary>
        private bool IfFixedRateLinkIndicated()
        {
            bool retValue = false;
            var cea861EBlock = this._deviceEDID.Blocks.CEA861Blocks;
            if (cea861EBlock == null || !cea861EBlock.Any())
            {
                return retValue;
            }

            var ceaHdmiForumVsdb = cea861EBlock[0]?.Segments?.CEAHdmiForumVSDB;
            if (ceaHdmiForumVsdb == null)
            {
                return retValue;
            }

            foreach (var block in ceaHdmiForumVsdb)
            {
                if (block != null && block.Max_FRL_Rate != Max_FRL_Rate.NotSupported)
                {
                    retValue = true;
                }
            }

            return retValue;
        }
        
        private bool IsMaxTmdsGreaterThan225()
        {
           // GetMaxTmds returns -1 when no value is available, so a missing VSDB never passes this
           // test.
           return this.GetMaxTmds() > 225;
        }

        /// <summary>
        /// Returns true only when the first CEA-861 extension's YCbCr 4:2:0 video data block list
        /// has a non-null first entry.
        /// </summary>
        private bool IsDataBlocksForVersion14Present()
        {
            bool retValue = false;
            var cea861EBlock = this._deviceEDID?.Blocks?.CEA861Blocks;
            if (cea861EBlock == null || !cea861EBlock.Any())
            {
                return retValue;
            }

            var ceaYcBcr420VdbSegments = cea861EBlock[0]?.Segments?.CEAYCbCr420VideoDataBlock ;
            if (ceaYcBcr420VdbSegments != null && ceaYcBcr420VdbSegments.Any())
            {
                retValue = ceaYcBcr420VdbSegments[0] != null;
            }

            return retValue;
        }

        /// <summary>
        /// Returns true when any HDMI VSDB in the first CEA-861 extension flags additional video
        /// formats and lists at least one HDMI video descriptor.
        /// </summary>
        private bool Is4KDataPresent()
        {
            var hdmiVsdb = this._deviceEDID.Blocks.CEA861Blocks;

            if (hdmiVsdb == null || hdmiVsdb.Length == 0)
            {
                return false;
            }

            var ceaHdmiVsdbs = hdmiVsdb[0]?.Segments?.CEAHdmiVSDB;
            if (ceaHdmiVsdbs == null || !ceaHdmiVsdbs.Any())
            {
                return false;
            }

            foreach (var ceaHdmiVsdb in ceaHdmiVsdbs)
            {
                if (ceaHdmiVsdb.HdmiVideoPresent == HdmiVideoPresent.AdditionalVideoFormats && ceaHdmiVsdb.HDMIVideoDescriptors.Count > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Takes the element at index 7 of the first HDMI VSDB's raw data and multiplies it by 5.
        /// For example, 45 gives 225, which is not above the threshold, while 46 gives 230. With
        /// fewer than 8 elements the string stays empty, TryParse fails and the result is -1; no
        /// VSDB also gives -1.
        /// </summary>
        private int GetMaxTmds()
        {
            int maxTMDS = -1;

            var drawData =
                (this._deviceEDID
                    ?.Blocks
                    ?.CEA861Blocks
                    ?.FirstOrDefault()
                    ?.Segments
                    ?.CEAHdmiVSDB
                    ?.FirstOrDefault())
                ?.DrawData;
            if (drawData != null)
            {
                string tmds = string.Empty;
                if (drawData.Length > 7)
                    tmds = (drawData[7] * 5).ToString();
                maxTMDS = int.TryParse(tmds, out maxTMDS) ? maxTMDS : -1;
            }

            return maxTMDS;
        }
        public void Dispose()
        {
            _deviceEDID = null;
        }
    }
}
