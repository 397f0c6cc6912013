/*
 * Refines the coarse summary video format into a detailed interface version, using VESA
 * descriptors and CEA data blocks from one content object. InterpretVideoFormat dispatches on the
 * summary value. DisplayPort and DVI are graded by the range limits descriptor's maximum pixel
 * clock, falling back to the detailed timing's pixel clock when that descriptor is absent. HDMI
 * runs an ordered chain of data block checks. The content object is supplied once in the
 * constructor and read on every call.
 */
using System;
using System.Linq;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public class VideoFormatInterpreter : EDIDContentInterpreter, IVideoFormatInterpreter
    {
        private readonly IEDIDContentDTO _edidContentDTO;

        public VideoFormatInterpreter(IEDIDContentDTO edidContentDTO)
        {
            _edidContentDTO = edidContentDTO;
        }

        public DetailedVideoFormat InterpretVideoFormat(Lanterex.EDIDLib.eSummaryVideoFormat videoFormat)
        {
            // read from VESA Block
            switch (videoFormat)
            {
                case Lanterex.EDIDLib.eSummaryVideoFormat.VGA:
                    return DetailedVideoFormat.VGA;
                case Lanterex.EDIDLib.eSummaryVideoFormat.DisplayPort:
                    return this.GetDetailedDisplayPortFormat();
                case Lanterex.EDIDLib.eSummaryVideoFormat.DVI:
                    return this.GetDetailedDVIFormat();
                case Lanterex.EDIDLib.eSummaryVideoFormat.HDMI:
                    return this.GetDetailedHDMIFormat();
                default:
                    // Unknown summary values are reported as VGA.
                    return DetailedVideoFormat.VGA;
            }
        }

        private IMonitorRangeLimits MonitorRangeLimitsDescriptor
        {
            get
            {
                // Looked up afresh on every access, so each test in the grading methods repeats
                // the search; the as cast yields null when the result is not a range limits
                // descriptor.
                return DescriptorHelper.GetDescriptor(_edidContentDTO.VESABlock.Descriptors, typeof(IMonitorRangeLimits)) as IMonitorRangeLimits;
            }
        }

        private IDetailedTimingDescriptor DetailedTimingDescriptor
        {
            get
            {
                return DescriptorHelper.GetDescriptor(_edidContentDTO.VESABlock.Descriptors, typeof(IDetailedTimingDescriptor)) as IDetailedTimingDescriptor;
            }
        }

        private DetailedVideoFormat GetDetailedDisplayPortFormat()
        {
            // Thresholds are tested from high to low: above 600 gives 1.4, above 300 gives 1.2.
            // E.g. a limit of 400 fails the first test and returns 1.2; exactly 300 falls through
            // to 1.1.
            if (MonitorRangeLimitsDescriptor != null && MonitorRangeLimitsDescriptor.MaximumSupportedPixelClock > 600)
                return DetailedVideoFormat.DisplayPortVersion14;
            if (MonitorRangeLimitsDescriptor != null && MonitorRangeLimitsDescriptor.MaximumSupportedPixelClock > 300)
                return DetailedVideoFormat.DisplayPortVersion12;
            // The detailed timing's pixel clock is used only when no range limits descriptor
            // exists; a present descriptor with a low limit goes straight to 1.1.
            if (MonitorRangeLimitsDescriptor == null && DetailedTimingDescriptor != null && DetailedTimingDescriptor.PixelClock > 300)
                return DetailedVideoFormat.DisplayPortVersion12;
            return DetailedVideoFormat.DisplayPortVersion11;
        }

        private DetailedVideoFormat GetDetailedDVIFormat()
        {
            // Same pattern with one threshold: above 170 from either source means dual link,
            // otherwise single link.
            if (MonitorRangeLimitsDescriptor != null && MonitorRangeLimitsDescriptor.MaximumSupportedPixelClock > 170)
                return DetailedVideoFormat.DualLinkDVI;
            if (MonitorRangeLimitsDescriptor == null && DetailedTimingDescriptor != null && DetailedTimingDescriptor.PixelClock > 170)
                return DetailedVideoFormat.DualLinkDVI;
            return DetailedVideoFormat.SingleLinkDVI;
        }

        /// <summary>
        /// Checks run from newest to oldest version and the first match wins, so 2.1 is returned
        /// before the vendor-specific test for 2.0 is tried.
        /// </summary>
        private DetailedVideoFormat GetDetailedHDMIFormat()
        {
            // General check  Fixed Rate 
            if (IsFixedRateLinkIsSupported())
            {
                return DetailedVideoFormat.HDMIv21;
            }
            // HF Block Existance Check NB: All Other Checks will fall through from here
            if (IsHFVendorSpecificDataBlockExists())
            {
                return DetailedVideoFormat.HDMIv20;
            }
            // Max TMDS Rate version Check
            if (IsMaxTMDSGreaterThan225())
                return DetailedVideoFormat.HDMIv14;
            // YCREM 420 block existance check
            if (IsDataBlocksForVersion14Present())
                return DetailedVideoFormat.HDMIv14;
            // If the isHdmiVideoPresent or additional fields is present, then the version can be said to be 1.4.
            if (Is4kDataPresent())
                return DetailedVideoFormat.HDMIv14;
            return DetailedVideoFormat.HDMIv13;
        }

        private bool IsFixedRateLinkIsSupported()
        {
            bool isSupported = false;
            // Scans every data block without stopping early; any HDMI Forum block whose
            // FixedLinkRate differs from No_Fixed_Rate_Link makes the result true.
            foreach (ICEADataBlock dataBlock in _edidContentDTO.CEABlock.DataBlocks)
            {
                var hdmiforumVsdb = dataBlock as ICEAHDMIForumVendorSpecificDataBlock;
                if (hdmiforumVsdb != null)
                {
                    if (hdmiforumVsdb.FixedLinkRate != Max_FRL_Rate.No_Fixed_Rate_Link)
                    {
                        isSupported = true;
                    }
                }             
            }
            return isSupported;
        }

        private bool IsHFVendorSpecificDataBlockExists()
        {
            foreach (ICEADataBlock dataBlock in _edidContentDTO.CEABlock.DataBlocks)
            {
                var vSDataBock = dataBlock as ICEAVendorSpecificDataBlock;
                if (vSDataBock != null)
                {
                    // Matches the registration ID as text ignoring case, so "0xc45dd8" also
                    // matches; an ID stored in another text form would not.
                    if (vSDataBock.IEEERegID.Equals("0xC45DD8", StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }           
            return false;
        }

        private bool IsMaxTMDSGreaterThan225()
        {
            foreach (ICEADataBlock dataBlock in _edidContentDTO.CEABlock.DataBlocks)
            {
                var hdmiVSDB = dataBlock as ICEAHDMIVendorSpecificDataBlock;
                if (hdmiVSDB != null)
                {
                    // Only the first HDMI vendor-specific block decides, since its result is
                    // returned at once. E.g. a maximum of 300 returns true; exactly 225 returns
                    // false.
                    return hdmiVSDB.MaximumTMDSClock >225;
                }
            }            
            return false;
        }

        private bool IsDataBlocksForVersion14Present()
        {
            foreach (ICEADataBlock dataBlock in _edidContentDTO.CEABlock.DataBlocks)
            {
                // The presence of any YCbCr 4:2:0 video data block is enough; its contents are not
                // inspected.
                if (dataBlock is ICEAYCbCr420VideoDataBlock)
                {
                    return true;
                }
            }            
            return false;
        }

        private bool Is4kDataPresent()
        {
            var hdmivsDBs = _edidContentDTO.CEABlock.DataBlocks.Where(x => x is ICEAHDMIVendorSpecificDataBlock);
            if (hdmivsDBs.Any())
            {
                foreach (ICEAHDMIVendorSpecificDataBlock hdmiVsdb in hdmivsDBs)
                {
                    // Both conditions must hold in the same block; the flag with an empty
                    // descriptor list does not count.
                    if (hdmiVsdb.IsHdmiVideoPresent && hdmiVsdb.HDMIVideoDescriptors.Count > 0)
                    {
                        return true;
                    }
                }
            }       
            return false;
        }
    }
}
