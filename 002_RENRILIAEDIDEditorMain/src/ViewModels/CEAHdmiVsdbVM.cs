/*
 * Presents an HDMI vendor-specific data block as display strings and as report rows. Most
 * properties read straight from the stored block and format their values through
 * StringDisplayHelper. Latency values come from the same object cast to ICEAHDMILatencyVSDB, so
 * they exist only when the block implements that interface. The 3D video list is built once from
 * the block's 3D-supported-video data and its 2D VIC order data, merging entries by video
 * identification code. GenerateReportRowContent always emits the identifier, address, audio, deep
 * colour and clock rows, and adds the content type, latency, image size, 3D and 4K rows only when
 * their conditions hold.
 */
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public class CEAHdmiVsdbVM : ViewModel, ICEAHdmiVsdbVM, IReportRowContent
    {
        #region Private Fields

        /// <summary>
        /// Source block, dereferenced by nearly every member, so it has to be non-null.
        /// </summary>
        private readonly ICEAHDMIVendorSpecificDataBlock _hdmiVSDBDataBlock;
        /// <summary>
        /// Cache for Supported3DVideo, built on first read and kept afterwards even if the block's
        /// 3D data changes.
        /// </summary>
        private IList<ICEAHDMI3DSupportedVideoVM> _supported3D;

        private string IEEERegIDLabel { get { return ResourceLocator.GetResourceString("Fixed_IEEERegIDLabel"); } }
        private string CECPhysicalAddressLabel { get { return ResourceLocator.GetResourceString("Fixed_CECPhysicalAddressLabel"); } }
        private string AudioInfoLabel { get { return ResourceLocator.GetResourceString("Fixed_AudioInfoLabel"); } }
        private string DeepColorLabel { get { return ResourceLocator.GetResourceString("Fixed_DeepColorLabel"); } }
        private string BitsPerColor10Label { get { return ResourceLocator.GetResourceString("Fixed_BitsPerColor10Label"); } }
        private string BitsPerColor12Label { get { return ResourceLocator.GetResourceString("Fixed_BitsPerColor12Label"); } }
        private string BitsPerColor16Label { get { return ResourceLocator.GetResourceString("Fixed_BitsPerColor16Label"); } }
        private string YUV444Label { get { return ResourceLocator.GetResourceString("Fixed_YUV444Label"); } }
        private string MaxTMDSClockWithColonLabel { get { return ResourceLocator.GetResourceString("Fixed_MaxTMDSClockWithColonLabel"); } }
        private string ContentTypeLabel { get { return ResourceLocator.GetResourceString("Fixed_ContentTypeLabel"); } }
        private string VideoLatencyLabel { get { return ResourceLocator.GetResourceString("Fixed_VideoLatencyLabel"); } }
        private string AudioLatencyLabel { get { return ResourceLocator.GetResourceString("Fixed_AudioLatencyLabel"); } }
        private string InterlacedVideoLatencyLabel { get { return ResourceLocator.GetResourceString("Fixed_InterlacedVideoLatencyLabel"); } }
        private string InterlacedAudioLatencyLabel { get { return ResourceLocator.GetResourceString("Fixed_InterlacedAudioLatencyLabel"); } }
        private string ImageSizeLabel { get { return ResourceLocator.GetResourceString("Fixed_ImageSizeLabel"); } }
        private string Support3DLabel { get { return ResourceLocator.GetResourceString("Fixed_Support3DLabel"); } }
        private string AllMandatoryFormatsLabel { get { return ResourceLocator.GetResourceString("Fixed_AllMandatoryFormatsLabel"); } }
        private string Support4Kx2KLabel { get { return ResourceLocator.GetResourceString("Fixed_Support4Kx2KLabel"); } }

        /// <summary>
        /// Unit suffix passed to every latency display string.
        /// </summary>
        readonly private string LatencyDisplayUnit = "ms";
        #endregion Private Fields
        public CEAHdmiVsdbVM(ICEAHDMIVendorSpecificDataBlock hdmiVSDBDataBlock) : base(ResourceLocatorDefault.Instance)
        {
            _hdmiVSDBDataBlock = hdmiVSDBDataBlock;
        }
        #region Public Properties

        private string SectionHeader
        {
            get
            {
                return ResourceLocator.GetResourceString("Fixed_HdmiVSDBSectionHeader");
            }
        }

        public string AudioInfoSupport
        { get
            {
                return StringDisplayHelper.GetSupportedDisplayString(_hdmiVSDBDataBlock.IsAudioInfoSupported);
            } }

        public string CECPhyiscalAddress
        {
            get
            {
                return _hdmiVSDBDataBlock.CECPhysicalAddress;
            }
        }

        public string DeepColorSupport10Bit
        {
            get
            {
                // The 10-bit result is Yes when ColorBitDepth contains "10"; the 12-bit and 16-bit
                // properties below apply the same test with "12" and "16". Each of the three can
                // only yield the Yes or No display text.
                return _hdmiVSDBDataBlock.ColorBitDepth.Contains("10") ? StringDisplayHelper.GetSupportedDisplayString(Supported.Yes) : StringDisplayHelper.GetSupportedDisplayString(Supported.No);
            }
        }

        public string DeepColorSupport12Bit
        {
            get
            {
                return _hdmiVSDBDataBlock.ColorBitDepth.Contains("12") ? StringDisplayHelper.GetSupportedDisplayString(Supported.Yes) : StringDisplayHelper.GetSupportedDisplayString(Supported.No);
            }
        }

        public string DeepColorSupport16Bit
        {
            get
            {
                return _hdmiVSDBDataBlock.ColorBitDepth.Contains("16") ? StringDisplayHelper.GetSupportedDisplayString(Supported.Yes) : StringDisplayHelper.GetSupportedDisplayString(Supported.No);
            }
        }

        public string IEEERegistrationIdentifier
        {
            get
            {
                // Appends the localized licensing name in parentheses, so a registration ID "X"
                // becomes "X (" followed by that text and ")".
                return _hdmiVSDBDataBlock.IEEERegID + string.Format(" ({0})", ResourceLocator.GetResourceString("Fixed_HdmiLicensing"));
            }
        }

        public string MaxTMDSClock
        {
            get
            {
                // Formats the block's maximum TMDS clock with the unit "MHz".
                return StringDisplayHelper.GetDisplayString(_hdmiVSDBDataBlock.MaximumTMDSClock, "MHz");
            }
        }

        public string YUV444Support
        {
            get
            {
                return StringDisplayHelper.GetSupportedDisplayString(_hdmiVSDBDataBlock.IsYUV444Supported);
            }
        }

        public bool IsHdmiVideoPresent
        {
            get
            {
                return _hdmiVSDBDataBlock.IsHdmiVideoPresent;
            }
        }

        public bool Is3DSupported
        {
            get
            {
                // Only Supported.Yes counts; any other value of Is3DSupported hides the 3D section
                // of the report.
                return _hdmiVSDBDataBlock.Is3DSupported.Equals(Supported.Yes);
            }
        }

        private bool IsVideoLatencyDataValid { get
            {
                // A latency is reported only when the block carries latency data and the value
                // lies between 1 and 500 inclusive: 0 and 501 are both left out, while 500 is
                // shown. The three checks below use the same range, and the two interlaced checks
                // also require the block's interlaced flag.
                return IsLatencyDataAvailable() && LatencyVSDB.VideoLatency > 0 && LatencyVSDB.VideoLatency <= 500;
            } }

        private bool IsAudioLatencyDataValid
        {
            get
            {
                return IsLatencyDataAvailable() && LatencyVSDB.AudioLatency > 0 && LatencyVSDB.AudioLatency <= 500;
            }
        }

        private bool IsInterlacedVideoLatencyDataValid
        {
            get
            {
                return IsLatencyDataAvailable() && LatencyVSDB.IsInterlacedLatencyDataAvailable && LatencyVSDB.InterlacedVideoLatency > 0 && LatencyVSDB.InterlacedVideoLatency <= 500;
            }
        }

        private bool IsInterlacedAudioLatencyDataValid
        {
            get
            {
                return IsLatencyDataAvailable() && LatencyVSDB.IsInterlacedLatencyDataAvailable && LatencyVSDB.InterlacedAudioLatency > 0 && LatencyVSDB.InterlacedAudioLatency <= 500;
            }
        }

        private bool IsContentTypeAvailable
        {
            get
            {
                // Builds the full slash-joined text only to test whether it is empty, so an empty
                // SupportedContentTypes collection hides the content type row.
                return !string.IsNullOrEmpty(GetContentTypeDisplayText());
            }
        }

        #region Latency

        #region Supported ContentTypes

        public string SupportedContentTypes
        {
            get
            {
                return StringDisplayHelper.GetDisplayString(GetContentTypeDisplayText());
            }
        }

        #endregion Supported ContentTypes

        #region Video Latency

        public string VideoLatency
        {
            get
            {
                // Checks only that latency data exists, not that the value is in range;
                // GenerateReportRowContent applies the range through IsVideoLatencyDataValid
                // before it uses this text. Without latency data the getter returns an empty
                // string, and AudioLatency below follows the same pattern.
                if (IsLatencyDataAvailable())
                {
                    return StringDisplayHelper.GetDisplayString(LatencyVSDB.VideoLatency, LatencyDisplayUnit);
                }

                return string.Empty;
            }
        }

        #endregion Video Latency

        #region Interlaced Video Latency

        public string InterlacedVideoLatency
        {
            get
            {
                // Requires both latency data and the interlaced flag; otherwise it returns an
                // empty string, and InterlacedAudioLatency below follows the same rule.
                if (IsInterlacedLatencyDataAvailable())
                {
                    return StringDisplayHelper.GetDisplayString(LatencyVSDB.InterlacedVideoLatency, LatencyDisplayUnit);
                }

                return string.Empty;
            }
        }

        #endregion Interlaced Video Latency

        #region Audio Latency

        public string AudioLatency
        {
            get
            {
                if (IsLatencyDataAvailable())
                {
                    return StringDisplayHelper.GetDisplayString(LatencyVSDB.AudioLatency, LatencyDisplayUnit);
                }

                return string.Empty;
            }
        }

        #endregion Audio Latency

        #region Interlaced Audio Latency

        public string InterlacedAudioLatency
        {
            get
            {
                if (IsInterlacedLatencyDataAvailable())
                {
                    return StringDisplayHelper.GetDisplayString(LatencyVSDB.InterlacedAudioLatency, LatencyDisplayUnit);
                }

                return string.Empty;
            }
        }

        #endregion Interlaced Audio Latency

        #endregion Latency

        #region Image Size

        public string ImageSize
        {
            get
            {
                var imageSizeText = string.Empty;

                // Each listed ImageSize value maps to its localized text; any other value leaves
                // the text empty before it is passed to GetDisplayString.
                switch (_hdmiVSDBDataBlock.ImageSize)
                {
                    case Model.ImageSize.NoAdditionalInformation:
                        imageSizeText = ResourceLocator.GetResourceString("Fixed_NoAdditionalInfo");
                        break;
                    case Model.ImageSize.CorrectAspectRatio:
                        imageSizeText = ResourceLocator.GetResourceString("Fixed_CorrectAspectRatio");
                        break;
                    case Model.ImageSize.CorrectSize1cm:
                        imageSizeText = ResourceLocator.GetResourceString("Fixed_CorrectSizeUpTo1cm");
                        break;
                    case Model.ImageSize.CorrectSize5cm:
                        imageSizeText = ResourceLocator.GetResourceString("Fixed_CorrectSizeUpTo5cm");
                        break;
                }

                return StringDisplayHelper.GetDisplayString(imageSizeText);
            }
        }

        #endregion Image Size

        /// <summary>
        /// Not cached: each read builds a new list from the block's descriptors, so the report,
        /// which reads this property twice, gets two separate lists.
        /// </summary>
        public IList<string> HDMIVideoDescriptors
        {
            get
            {
                var videoModes = new List<string>();

                foreach (var shortVideoDescriptor in _hdmiVSDBDataBlock.HDMIVideoDescriptors)
                {
                    // Formats one entry per descriptor; a horizontal size of 3840, a vertical size
                    // of 2160 and a frequency of 30 give "3840 x 2160 @30 Hz".
                    videoModes.Add(string.Format("{0} x {1} @{2} Hz", shortVideoDescriptor.Resolution.Horizontal, shortVideoDescriptor.Resolution.Vertical, shortVideoDescriptor.Resolution.Frequency));
                }

                return videoModes;
            }
        }

        public bool Is4KSupportAvailable
        {
            get
            {
                // The 4K section is shown whenever the block has at least one HDMI video
                // descriptor; no resolution value is checked.
                return HDMIVideoDescriptors.Count > 0;
            }
        }

        public IList<ICEAHDMI3DSupportedVideoVM> Supported3DVideo
        {
            get
            {
                // Built on first read by InitializeSupported3DVideo and returned unchanged on
                // every later read.
                return _supported3D ?? (_supported3D = InitializeSupported3DVideo());
            }
        }

        #region IReportRowContent Implementations

        /// <summary>
        /// Rows are added in a fixed order, and each conditional group is skipped entirely rather
        /// than shown with empty values.
        /// </summary>
        public IList<IReportRowVM> GenerateReportRowContent()
        {
            var reportRows = new List<IReportRowVM>();
            reportRows.Add(new TitleIndentedVM(SectionHeader));
            reportRows.Add(new RowWith2ColumnsIndentedVM(IEEERegIDLabel, IEEERegistrationIdentifier));
            reportRows.Add(new RowWith2ColumnsIndentedVM(CECPhysicalAddressLabel, CECPhyiscalAddress));
            reportRows.Add(new RowWith2ColumnsIndentedVM(AudioInfoLabel, AudioInfoSupport));

            reportRows.Add(new RowWith1ColumnVM(DeepColorLabel));
            reportRows.Add(new RowWith2ColumnsLevel2IndentVM(BitsPerColor10Label, DeepColorSupport10Bit));
            reportRows.Add(new RowWith2ColumnsLevel2IndentVM(BitsPerColor12Label, DeepColorSupport12Bit));
            reportRows.Add(new RowWith2ColumnsLevel2IndentVM(BitsPerColor16Label, DeepColorSupport16Bit));
            reportRows.Add(new RowWith2ColumnsLevel2IndentVM(YUV444Label, YUV444Support));

            reportRows.Add(new RowWith2ColumnsIndentedVM(MaxTMDSClockWithColonLabel, MaxTMDSClock));

            if (IsContentTypeAvailable)
            {
                reportRows.Add(new RowWith2ColumnsIndentedVM(ContentTypeLabel, SupportedContentTypes));
            }

            // Each latency row is gated by its range-checked validity property rather than the
            // plain availability check, so out-of-range values never reach the report.
            if (IsVideoLatencyDataValid)
            {
                reportRows.Add(new RowWith2ColumnsIndentedVM(VideoLatencyLabel, VideoLatency));
            }
            if (IsAudioLatencyDataValid)
            {
                reportRows.Add(new RowWith2ColumnsIndentedVM(AudioLatencyLabel, AudioLatency));
            }
            if (IsInterlacedVideoLatencyDataValid)
            {
                reportRows.Add(new RowWith2ColumnsIndentedVM(InterlacedVideoLatencyLabel, InterlacedVideoLatency));
            }
            if (IsInterlacedAudioLatencyDataValid)
            {
                reportRows.Add(new RowWith2ColumnsIndentedVM(InterlacedAudioLatencyLabel, InterlacedAudioLatency));
            }

            // Image size is reported only when the block reports HDMI video as present.
            if (IsHdmiVideoPresent)
            {
                reportRows.Add(new RowWith2ColumnsIndentedVM(ImageSizeLabel, ImageSize));
            }
            if (Is3DSupported)
            {
                reportRows.Add(new RowWith1ColumnVM(Support3DLabel));
                // Under the 3D label, the all-mandatory-formats row is always added before the
                // per-VIC rows.
                reportRows.Add(new RowWith1ColumnLevel2IndentVM(AllMandatoryFormatsLabel));
                
                // Adds one three-column row per unique VIC, taking the resolution and frequency
                // from the VM's descriptor and adding its 3D structure text.
                foreach (var supported3DVideoVM in Supported3DVideo)
                {
                    reportRows.Add(new RowWith3ColumnsLevel2IndentVM(supported3DVideoVM.ShortVideoDescriptorVM.Resolution, 
                        supported3DVideoVM.ShortVideoDescriptorVM.Frequency, supported3DVideoVM.Supported3DStructure));
                }
            }

            if (Is4KSupportAvailable)
            {
                reportRows.Add(new RowWith1ColumnVM(Support4Kx2KLabel));

                foreach (var descriptor in HDMIVideoDescriptors)
                {
                    reportRows.Add(new RowWith1ColumnLevel2IndentVM(descriptor));
                }
            }

            reportRows.Add(new TitleIndentedVM(string.Empty));

            return reportRows;
        }

        #endregion IReportRowContent Implementations

        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// Order matters: entries from HDMI3DSupportedVideoData are added first, so when a VIC
        /// appears in both lists the entry from that list is kept and the later 2D VIC order entry
        /// is skipped.
        /// </summary>
        private IList<ICEAHDMI3DSupportedVideoVM> InitializeSupported3DVideo()
        {
            var allSupportedVideos = new List<ICEAHDMI3DSupportedVideoVM>();

            AddVMsFor3DSupportedVideoData(_hdmiVSDBDataBlock.HDMI3DSupportedVideoData, allSupportedVideos);
            AddVMsFor3DSupportedVideoData(_hdmiVSDBDataBlock.HDMI2DVICOrderData, allSupportedVideos);

            return allSupportedVideos;
        }

        private void AddVMsFor3DSupportedVideoData(IList<ICEAHDMI3DSupportedVideo> supportedVideoData, IList<ICEAHDMI3DSupportedVideoVM> supportedVideoVMs)
        {
            // Keeps only the first item for each video identification code, checking against every
            // VM already in the target list, including those added by an earlier call; the whole
            // list is scanned for each item.
            foreach (var item in supportedVideoData)
            {
                //Just add the first unique 3d supported VIC data to the list
                if (!supportedVideoVMs.Where(x => x.ShortVideoDescriptorVM.VIC == item.VideoDescriptor.VideoIdentificationCode).Any())
                {
                    var supportedVM = Create3DSupportedVideoVM(item);
                    supportedVideoVMs.Add(supportedVM);
                }
            }
        }

        /// <summary>
        /// Looks up the HDMI2DVICOrderData entries with the same VIC. When any exist, their 3D
        /// structures are merged and passed to the VM; otherwise the VM is built from the item
        /// alone. An item taken from HDMI2DVICOrderData always matches at least itself, so it
        /// always takes the first path.
        /// </summary>
        private ICEAHDMI3DSupportedVideoVM Create3DSupportedVideoVM(ICEAHDMI3DSupportedVideo hdmi3DSupportedVideo)
        {
            ICEAHDMI3DSupportedVideoVM hdmi3DSupportedVideoVM = null;
            var matching2DVICOrders = GetMatching2DVICOrder(hdmi3DSupportedVideo);

            if (matching2DVICOrders.Any())
            {
                var matching2DVICOrder3DStructures = Get2DVICOrder3DStructures(matching2DVICOrders);

                hdmi3DSupportedVideoVM = new CEAHDMI3DSupportedVideoVM(hdmi3DSupportedVideo, matching2DVICOrder3DStructures);
            }
            else
            {
                hdmi3DSupportedVideoVM = new CEAHDMI3DSupportedVideoVM(hdmi3DSupportedVideo);
            }

            return hdmi3DSupportedVideoVM;
        }

        /// <summary>
        /// Merges the structures of all matches, keeping first-seen order and dropping repeats;
        /// matches holding A, B and B, C give A, B, C.
        /// </summary>
        static private IList<Structure3D> Get2DVICOrder3DStructures(IEnumerable<ICEAHDMI3DSupportedVideo> matching2DVICOrders)
        {
            var structures = new List<Structure3D>();
            foreach (var item in matching2DVICOrders)
            {
                foreach (var structure in item.Supported3DStructure)
                {
                    if (!structures.Contains(structure))
                    {
                        structures.Add(structure);
                    }
                }
            }
            return structures;
        }

        private IEnumerable<ICEAHDMI3DSupportedVideo> GetMatching2DVICOrder(ICEAHDMI3DSupportedVideo hdmi3DSupportedVideoData)
        {
            // Returns a deferred LINQ query, which Create3DSupportedVideoVM enumerates partly for
            // Any and then fully while collecting structures.
            return _hdmiVSDBDataBlock.HDMI2DVICOrderData.Where(x => x.VideoDescriptor.VideoIdentificationCode == hdmi3DSupportedVideoData.VideoDescriptor.VideoIdentificationCode);
        }

        /// <summary>
        /// Joins the content types with "/" and puts no separator before the first, so types A, B
        /// and C give "A/B/C" and an empty collection gives an empty string.
        /// </summary>
        private string GetContentTypeDisplayText()
        {
            var typeText = new StringBuilder();

            foreach (var type in _hdmiVSDBDataBlock.SupportedContentTypes)
            {
                if (typeText.Length > 0)
                {
                    typeText.Append(string.Format("/{0}", type));
                }
                else
                {
                    typeText.Append(type);
                }
            }

            return typeText.ToString();
        }

        #region Latency Specific
        private ICEAHDMILatencyVSDB LatencyVSDB { get
            {
                // The as cast yields null when the block does not implement ICEAHDMILatencyVSDB,
                // and every latency member treats that null as meaning there is no latency data.
                return _hdmiVSDBDataBlock as ICEAHDMILatencyVSDB;
            } }
        private bool IsLatencyDataAvailable()
        {
            return LatencyVSDB != null;
        }

        /// <summary>
        /// The null check runs first and short-circuits, so the interlaced flag is read only from
        /// an actual latency block.
        /// </summary>
        private bool IsInterlacedLatencyDataAvailable()
        {
            return IsLatencyDataAvailable() && LatencyVSDB.IsInterlacedLatencyDataAvailable;
        }
        #endregion Latency Specific

        #endregion Private Methods
    }
}
