namespace RENRILIA.EDIDEditor.Main.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("RENRILIA.EDIDEditor.Main.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string AudioType_DisplayText_LPCM {
            get {
                return ResourceManager.GetString("AudioType_DisplayText_LPCM", resourceCulture);
            }
        }

        public static string AudioType_DisplayText_MultiChannel {
            get {
                return ResourceManager.GetString("AudioType_DisplayText_MultiChannel", resourceCulture);
            }
        }

        public static string AudioType_DisplayText_SPDIF {
            get {
                return ResourceManager.GetString("AudioType_DisplayText_SPDIF", resourceCulture);
            }
        }

        public static string Fixed_10bitscolor {
            get {
                return ResourceManager.GetString("Fixed_10bitscolor", resourceCulture);
            }
        }

        public static string Fixed_12bitscolor {
            get {
                return ResourceManager.GetString("Fixed_12bitscolor", resourceCulture);
            }
        }

        public static string Fixed_16bitscolor {
            get {
                return ResourceManager.GetString("Fixed_16bitscolor", resourceCulture);
            }
        }

        public static string Fixed_8bitscolor {
            get {
                return ResourceManager.GetString("Fixed_8bitscolor", resourceCulture);
            }
        }

        public static string Fixed_Active {
            get {
                return ResourceManager.GetString("Fixed_Active", resourceCulture);
            }
        }

        public static string Fixed_ActiveoffSleep {
            get {
                return ResourceManager.GetString("Fixed_ActiveoffSleep", resourceCulture);
            }
        }

        public static string Fixed_ActiveTimeLabel {
            get {
                return ResourceManager.GetString("Fixed_ActiveTimeLabel", resourceCulture);
            }
        }

        public static string Fixed_Add {
            get {
                return ResourceManager.GetString("Fixed_Add", resourceCulture);
            }
        }

        public static string Fixed_AdditionalData {
            get {
                return ResourceManager.GetString("Fixed_AdditionalData", resourceCulture);
            }
        }

        public static string Fixed_AdobeRGBLabel {
            get {
                return ResourceManager.GetString("Fixed_AdobeRGBLabel", resourceCulture);
            }
        }

        public static string Fixed_AdobeYCC601Label {
            get {
                return ResourceManager.GetString("Fixed_AdobeYCC601Label", resourceCulture);
            }
        }

        public static string Fixed_ALLM {
            get {
                return ResourceManager.GetString("Fixed_ALLM", resourceCulture);
            }
        }

        public static string Fixed_AllMandatoryFormatsLabel {
            get {
                return ResourceManager.GetString("Fixed_AllMandatoryFormatsLabel", resourceCulture);
            }
        }

        public static string Fixed_AllocationTypeLabel {
            get {
                return ResourceManager.GetString("Fixed_AllocationTypeLabel", resourceCulture);
            }
        }

        public static string Fixed_AlwaysOverscanned {
            get {
                return ResourceManager.GetString("Fixed_AlwaysOverscanned", resourceCulture);
            }
        }

        public static string Fixed_AlwaysUnderscanned {
            get {
                return ResourceManager.GetString("Fixed_AlwaysUnderscanned", resourceCulture);
            }
        }

        public static string Fixed_Analog {
            get {
                return ResourceManager.GetString("Fixed_Analog", resourceCulture);
            }
        }

        public static string Fixed_Apply {
            get {
                return ResourceManager.GetString("Fixed_Apply", resourceCulture);
            }
        }

        public static string Fixed_ApplyChanges {
            get {
                return ResourceManager.GetString("Fixed_ApplyChanges", resourceCulture);
            }
        }

        public static string Fixed_Aspect {
            get {
                return ResourceManager.GetString("Fixed_Aspect", resourceCulture);
            }
        }

        public static string Fixed_AudioDataBlockSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_AudioDataBlockSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_AudioDescriptor3DLabel {
            get {
                return ResourceManager.GetString("Fixed_AudioDescriptor3DLabel", resourceCulture);
            }
        }

        public static string Fixed_AudioFormat {
            get {
                return ResourceManager.GetString("Fixed_AudioFormat", resourceCulture);
            }
        }

        public static string Fixed_AudioFormats {
            get {
                return ResourceManager.GetString("Fixed_AudioFormats", resourceCulture);
            }
        }

        public static string Fixed_AudioInfoLabel {
            get {
                return ResourceManager.GetString("Fixed_AudioInfoLabel", resourceCulture);
            }
        }

        public static string Fixed_AudioLatencyLabel {
            get {
                return ResourceManager.GetString("Fixed_AudioLatencyLabel", resourceCulture);
            }
        }

        public static string Fixed_AudioPresets {
            get {
                return ResourceManager.GetString("Fixed_AudioPresets", resourceCulture);
            }
        }

        public static string Fixed_AudioTabWarning {
            get {
                return ResourceManager.GetString("Fixed_AudioTabWarning", resourceCulture);
            }
        }

        public static string Fixed_AverageLuminanceLabel {
            get {
                return ResourceManager.GetString("Fixed_AverageLuminanceLabel", resourceCulture);
            }
        }

        public static string Fixed_BasicAudioLabel {
            get {
                return ResourceManager.GetString("Fixed_BasicAudioLabel", resourceCulture);
            }
        }

        public static string Fixed_BitRate {
            get {
                return ResourceManager.GetString("Fixed_BitRate", resourceCulture);
            }
        }

        public static string Fixed_BitsPerColor {
            get {
                return ResourceManager.GetString("Fixed_BitsPerColor", resourceCulture);
            }
        }

        public static string Fixed_BitsPerColor10Label {
            get {
                return ResourceManager.GetString("Fixed_BitsPerColor10Label", resourceCulture);
            }
        }

        public static string Fixed_BitsPerColor12Label {
            get {
                return ResourceManager.GetString("Fixed_BitsPerColor12Label", resourceCulture);
            }
        }

        public static string Fixed_BitsPerColor16Label {
            get {
                return ResourceManager.GetString("Fixed_BitsPerColor16Label", resourceCulture);
            }
        }

        public static string Fixed_BlankingLabel {
            get {
                return ResourceManager.GetString("Fixed_BlankingLabel", resourceCulture);
            }
        }

        public static string Fixed_BlockLabel {
            get {
                return ResourceManager.GetString("Fixed_BlockLabel", resourceCulture);
            }
        }

        public static string Fixed_BlueChromaLabel {
            get {
                return ResourceManager.GetString("Fixed_BlueChromaLabel", resourceCulture);
            }
        }

        public static string Fixed_BorderLabel {
            get {
                return ResourceManager.GetString("Fixed_BorderLabel", resourceCulture);
            }
        }

        public static string Fixed_BT2020cYCCLabel {
            get {
                return ResourceManager.GetString("Fixed_BT2020cYCCLabel", resourceCulture);
            }
        }

        public static string Fixed_BT2020RGBLabel {
            get {
                return ResourceManager.GetString("Fixed_BT2020RGBLabel", resourceCulture);
            }
        }

        public static string Fixed_BT2020YCCLabel {
            get {
                return ResourceManager.GetString("Fixed_BT2020YCCLabel", resourceCulture);
            }
        }

        public static string Fixed_Capable {
            get {
                return ResourceManager.GetString("Fixed_Capable", resourceCulture);
            }
        }

        public static string Fixed_CCBPCILabel {
            get {
                return ResourceManager.GetString("Fixed_CCBPCILabel", resourceCulture);
            }
        }

        public static string Fixed_CEADetailedDescriptorSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_CEADetailedDescriptorSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_CEAHDMIVideoDataBlockSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_CEAHDMIVideoDataBlockSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_CEAHeaderSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_CEAHeaderSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_CEAMiscellaneousAudioFieldsSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_CEAMiscellaneousAudioFieldsSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_CEAVersionLabel {
            get {
                return ResourceManager.GetString("Fixed_CEAVersionLabel", resourceCulture);
            }
        }

        public static string Fixed_CECPhysicalAddressLabel {
            get {
                return ResourceManager.GetString("Fixed_CECPhysicalAddressLabel", resourceCulture);
            }
        }

        public static string Fixed_CEFormatsNotSupported {
            get {
                return ResourceManager.GetString("Fixed_CEFormatsNotSupported", resourceCulture);
            }
        }

        public static string Fixed_CEScanBehaviorLabel {
            get {
                return ResourceManager.GetString("Fixed_CEScanBehaviorLabel", resourceCulture);
            }
        }

        public static string Fixed_CETiming_420SupportText {
            get {
                return ResourceManager.GetString("Fixed_CETiming_420SupportText", resourceCulture);
            }
        }

        public static string Fixed_CETiming_SvdText {
            get {
                return ResourceManager.GetString("Fixed_CETiming_SvdText", resourceCulture);
            }
        }

        public static string Fixed_CETimingPresets {
            get {
                return ResourceManager.GetString("Fixed_CETimingPresets", resourceCulture);
            }
        }

        public static string Fixed_Ch {
            get {
                return ResourceManager.GetString("Fixed_Ch", resourceCulture);
            }
        }

        public static string Fixed_ChannelIndex {
            get {
                return ResourceManager.GetString("Fixed_ChannelIndex", resourceCulture);
            }
        }

        public static string Fixed_CinemaVRR {
            get {
                return ResourceManager.GetString("Fixed_CinemaVRR", resourceCulture);
            }
        }

        public static string Fixed_CNMVRR {
            get {
                return ResourceManager.GetString("Fixed_CNMVRR", resourceCulture);
            }
        }

        public static string Fixed_ColorBitDepth {
            get {
                return ResourceManager.GetString("Fixed_ColorBitDepth", resourceCulture);
            }
        }

        public static string Fixed_ColorBitDepthLabel {
            get {
                return ResourceManager.GetString("Fixed_ColorBitDepthLabel", resourceCulture);
            }
        }

        public static string Fixed_ColorBitDepthWarning {
            get {
                return ResourceManager.GetString("Fixed_ColorBitDepthWarning", resourceCulture);
            }
        }

        public static string Fixed_ColorBitDepthWarning2 {
            get {
                return ResourceManager.GetString("Fixed_ColorBitDepthWarning2", resourceCulture);
            }
        }

        public static string Fixed_ColorCharacteristicsSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_ColorCharacteristicsSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_ColorEncodingFormatsLabel {
            get {
                return ResourceManager.GetString("Fixed_ColorEncodingFormatsLabel", resourceCulture);
            }
        }

        public static string Fixed_ColorimetryDataBlockSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_ColorimetryDataBlockSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_ColorPointDescriptorSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_ColorPointDescriptorSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_ColorPointDisplayCounterText {
            get {
                return ResourceManager.GetString("Fixed_ColorPointDisplayCounterText", resourceCulture);
            }
        }

        public static string Fixed_ColorspaceAndSampling {
            get {
                return ResourceManager.GetString("Fixed_ColorspaceAndSampling", resourceCulture);
            }
        }

        public static string Fixed_ColorspaceLabel {
            get {
                return ResourceManager.GetString("Fixed_ColorspaceLabel", resourceCulture);
            }
        }

        public static string Fixed_ConnectionError {
            get {
                return ResourceManager.GetString("Fixed_ConnectionError", resourceCulture);
            }
        }

        public static string Fixed_ConnectToDevice {
            get {
                return ResourceManager.GetString("Fixed_ConnectToDevice", resourceCulture);
            }
        }

        public static string Fixed_ContentTypeLabel {
            get {
                return ResourceManager.GetString("Fixed_ContentTypeLabel", resourceCulture);
            }
        }

        public static string Fixed_CoordinatesPresent {
            get {
                return ResourceManager.GetString("Fixed_CoordinatesPresent", resourceCulture);
            }
        }

        public static string Fixed_CorrectAspectRatio {
            get {
                return ResourceManager.GetString("Fixed_CorrectAspectRatio", resourceCulture);
            }
        }

        public static string Fixed_CorrectSizeUpTo1cm {
            get {
                return ResourceManager.GetString("Fixed_CorrectSizeUpTo1cm", resourceCulture);
            }
        }

        public static string Fixed_CorrectSizeUpTo5cm {
            get {
                return ResourceManager.GetString("Fixed_CorrectSizeUpTo5cm", resourceCulture);
            }
        }

        public static string Fixed_CvtBetween1_240 {
            get {
                return ResourceManager.GetString("Fixed_CvtBetween1&240", resourceCulture);
            }
        }

        public static string Fixed_CvtDivisibleBy8 {
            get {
                return ResourceManager.GetString("Fixed_CvtDivisibleBy8", resourceCulture);
            }
        }

        public static string Fixed_DataStringDescriptorHeader {
            get {
                return ResourceManager.GetString("Fixed_DataStringDescriptorHeader", resourceCulture);
            }
        }

        public static string Fixed_DataStringLabel {
            get {
                return ResourceManager.GetString("Fixed_DataStringLabel", resourceCulture);
            }
        }

        public static string Fixed_DeepColorLabel {
            get {
                return ResourceManager.GetString("Fixed_DeepColorLabel", resourceCulture);
            }
        }

        public static string Fixed_DeepColorYUV420Label {
            get {
                return ResourceManager.GetString("Fixed_DeepColorYUV420Label", resourceCulture);
            }
        }

        public static string Fixed_Default {
            get {
                return ResourceManager.GetString("Fixed_Default", resourceCulture);
            }
        }

        public static string Fixed_DescriptorNotUsedHeader {
            get {
                return ResourceManager.GetString("Fixed_DescriptorNotUsedHeader", resourceCulture);
            }
        }

        public static string Fixed_DetailedDescriptorSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_DetailedDescriptorSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_DetailedTimingHeader {
            get {
                return ResourceManager.GetString("Fixed_DetailedTimingHeader", resourceCulture);
            }
        }

        public static string Fixed_DeviceNotSupported {
            get {
                return ResourceManager.GetString("Fixed_DeviceNotSupported", resourceCulture);
            }
        }

        public static string Fixed_Digital {
            get {
                return ResourceManager.GetString("Fixed_Digital", resourceCulture);
            }
        }

        public static string Fixed_Discard {
            get {
                return ResourceManager.GetString("Fixed_Discard", resourceCulture);
            }
        }

        public static string Fixed_DisplayCoordinatesPresent {
            get {
                return ResourceManager.GetString("Fixed_DisplayCoordinatesPresent", resourceCulture);
            }
        }

        public static string Fixed_DisplayGammaLabel {
            get {
                return ResourceManager.GetString("Fixed_DisplayGammaLabel", resourceCulture);
            }
        }

        public static string Fixed_DisplayParamtersSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_DisplayParamtersSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_DisplayPort11Description {
            get {
                return ResourceManager.GetString("Fixed_DisplayPort11Description", resourceCulture);
            }
        }

        public static string Fixed_DisplayPort12Description {
            get {
                return ResourceManager.GetString("Fixed_DisplayPort12Description", resourceCulture);
            }
        }

        public static string Fixed_DisplayPort14Description {
            get {
                return ResourceManager.GetString("Fixed_DisplayPort14Description", resourceCulture);
            }
        }

        public static string Fixed_DoNotSave {
            get {
                return ResourceManager.GetString("Fixed_DoNotSave", resourceCulture);
            }
        }

        public static string Fixed_DontAllowOnStartup {
            get {
                return ResourceManager.GetString("Fixed_DontAllowOnStartup", resourceCulture);
            }
        }

        public static string Fixed_DSC_FRL_Rate {
            get {
                return ResourceManager.GetString("Fixed_DSC_FRL_Rate", resourceCulture);
            }
        }

        public static string Fixed_DSC10Bpc {
            get {
                return ResourceManager.GetString("Fixed_DSC10Bpc", resourceCulture);
            }
        }

        public static string Fixed_DSC12Bpc {
            get {
                return ResourceManager.GetString("Fixed_DSC12Bpc", resourceCulture);
            }
        }

        public static string Fixed_DSC16Bpc {
            get {
                return ResourceManager.GetString("Fixed_DSC16Bpc", resourceCulture);
            }
        }

        public static string Fixed_DSC1p2 {
            get {
                return ResourceManager.GetString("Fixed_DSC1p2", resourceCulture);
            }
        }

        public static string Fixed_DSCAllBpp {
            get {
                return ResourceManager.GetString("Fixed_DSCAllBpp", resourceCulture);
            }
        }

        public static string Fixed_DSCDeepColor {
            get {
                return ResourceManager.GetString("Fixed_DSCDeepColor", resourceCulture);
            }
        }

        public static string Fixed_DSCMaxSlices {
            get {
                return ResourceManager.GetString("Fixed_DSCMaxSlices", resourceCulture);
            }
        }

        public static string Fixed_DSCNative420 {
            get {
                return ResourceManager.GetString("Fixed_DSCNative420", resourceCulture);
            }
        }

        public static string Fixed_DSCTotalChunkBytes {
            get {
                return ResourceManager.GetString("Fixed_DSCTotalChunkBytes", resourceCulture);
            }
        }

        public static string Fixed_DTD {
            get {
                return ResourceManager.GetString("Fixed_DTD", resourceCulture);
            }
        }

        public static string Fixed_DTDSPresentLabel {
            get {
                return ResourceManager.GetString("Fixed_DTDSPresentLabel", resourceCulture);
            }
        }

        public static string Fixed_DualLinkDVIDescription {
            get {
                return ResourceManager.GetString("Fixed_DualLinkDVIDescription", resourceCulture);
            }
        }

        public static string Fixed_DualView3DLabel {
            get {
                return ResourceManager.GetString("Fixed_DualView3DLabel", resourceCulture);
            }
        }

        public static string Fixed_EdidConversionWarningDtd {
            get {
                return ResourceManager.GetString("Fixed_EdidConversionWarningDtd", resourceCulture);
            }
        }

        public static string Fixed_EDIDEditorApplicationTitle {
            get {
                return ResourceManager.GetString("Fixed_EDIDEditorApplicationTitle", resourceCulture);
            }
        }

        public static string Fixed_EdidManagerPartNumber {
            get {
                return ResourceManager.GetString("Fixed_EdidManagerPartNumber", resourceCulture);
            }
        }

        public static string Fixed_EDIDReportHeader {
            get {
                return ResourceManager.GetString("Fixed_EDIDReportHeader", resourceCulture);
            }
        }

        public static string Fixed_EdidTransferFailed {
            get {
                return ResourceManager.GetString("Fixed_EdidTransferFailed", resourceCulture);
            }
        }

        public static string Fixed_EdidTransferFailedInput {
            get {
                return ResourceManager.GetString("Fixed_EdidTransferFailedInput", resourceCulture);
            }
        }

        public static string Fixed_EdidTransferSuccessful {
            get {
                return ResourceManager.GetString("Fixed_EdidTransferSuccessful", resourceCulture);
            }
        }

        public static string Fixed_EDIDVersionLabel {
            get {
                return ResourceManager.GetString("Fixed_EDIDVersionLabel", resourceCulture);
            }
        }

        public static string Fixed_EstablishedTimings {
            get {
                return ResourceManager.GetString("Fixed_EstablishedTimings", resourceCulture);
            }
        }

        public static string Fixed_EstablishedTimingsSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_EstablishedTimingsSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_ExtensionBlockLabel {
            get {
                return ResourceManager.GetString("Fixed_ExtensionBlockLabel", resourceCulture);
            }
        }

        public static string Fixed_ExtensionNotSupported {
            get {
                return ResourceManager.GetString("Fixed_ExtensionNotSupported", resourceCulture);
            }
        }

        public static string Fixed_FailedToConnect {
            get {
                return ResourceManager.GetString("Fixed_FailedToConnect", resourceCulture);
            }
        }

        public static string Fixed_FAPA_Start {
            get {
                return ResourceManager.GetString("Fixed_FAPA_Start", resourceCulture);
            }
        }

        public static string Fixed_FieldSequentialLeftImage {
            get {
                return ResourceManager.GetString("Fixed_FieldSequentialLeftImage", resourceCulture);
            }
        }

        public static string Fixed_FieldSequentialRightImage {
            get {
                return ResourceManager.GetString("Fixed_FieldSequentialRightImage", resourceCulture);
            }
        }

        public static string Fixed_FormatDetails {
            get {
                return ResourceManager.GetString("Fixed_FormatDetails", resourceCulture);
            }
        }

        public static string Fixed_FourWayInterleaved {
            get {
                return ResourceManager.GetString("Fixed_FourWayInterleaved", resourceCulture);
            }
        }

        public static string Fixed_FrequencyLabel {
            get {
                return ResourceManager.GetString("Fixed_FrequencyLabel", resourceCulture);
            }
        }

        public static string Fixed_FrontCenter {
            get {
                return ResourceManager.GetString("Fixed_FrontCenter", resourceCulture);
            }
        }

        public static string Fixed_FrontCenterHigh {
            get {
                return ResourceManager.GetString("Fixed_FrontCenterHigh", resourceCulture);
            }
        }

        public static string Fixed_FrontLeftCenterFrontRightCenter {
            get {
                return ResourceManager.GetString("Fixed_FrontLeftCenterFrontRightCenter", resourceCulture);
            }
        }

        public static string Fixed_FrontLeftFrontRight {
            get {
                return ResourceManager.GetString("Fixed_FrontLeftFrontRight", resourceCulture);
            }
        }

        public static string Fixed_FrontLeftHighFrontRightHigh {
            get {
                return ResourceManager.GetString("Fixed_FrontLeftHighFrontRightHigh", resourceCulture);
            }
        }

        public static string Fixed_FrontLeftWideFrontRightWide {
            get {
                return ResourceManager.GetString("Fixed_FrontLeftWideFrontRightWide", resourceCulture);
            }
        }

        public static string Fixed_FVA {
            get {
                return ResourceManager.GetString("Fixed_FVA", resourceCulture);
            }
        }

        public static string Fixed_GpbsLanes {
            get {
                return ResourceManager.GetString("Fixed_GpbsLanes", resourceCulture);
            }
        }

        public static string Fixed_GreenChromaLabel {
            get {
                return ResourceManager.GetString("Fixed_GreenChromaLabel", resourceCulture);
            }
        }

        public static string Fixed_HActiveTimeLabel {
            get {
                return ResourceManager.GetString("Fixed_HActiveTimeLabel", resourceCulture);
            }
        }

        public static string Fixed_HBlankingTimeLabel {
            get {
                return ResourceManager.GetString("Fixed_HBlankingTimeLabel", resourceCulture);
            }
        }

        public static string Fixed_HBorderLabel {
            get {
                return ResourceManager.GetString("Fixed_HBorderLabel", resourceCulture);
            }
        }

        public static string Fixed_HDMI13Description {
            get {
                return ResourceManager.GetString("Fixed_HDMI13Description", resourceCulture);
            }
        }

        public static string Fixed_HDMI14Description {
            get {
                return ResourceManager.GetString("Fixed_HDMI14Description", resourceCulture);
            }
        }

        public static string Fixed_HDMI20Description {
            get {
                return ResourceManager.GetString("Fixed_HDMI20Description", resourceCulture);
            }
        }

        public static string Fixed_HDMI21Description {
            get {
                return ResourceManager.GetString("Fixed_HDMI21Description", resourceCulture);
            }
        }

        public static string Fixed_HdmiAudioDataBlockSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_HdmiAudioDataBlockSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_HdmiForumVSDBSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_HdmiForumVSDBSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_HdmiLicensing {
            get {
                return ResourceManager.GetString("Fixed_HdmiLicensing", resourceCulture);
            }
        }

        public static string Fixed_HdmiVSDBSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_HdmiVSDBSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_HDRDynamicMetaDataBlockSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_HDRDynamicMetaDataBlockSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_HDRStaticMetadataBlockSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_HDRStaticMetadataBlockSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_HFrequencyLabel {
            get {
                return ResourceManager.GetString("Fixed_HFrequencyLabel", resourceCulture);
            }
        }

        public static string Fixed_HImageSizeLabel {
            get {
                return ResourceManager.GetString("Fixed_HImageSizeLabel", resourceCulture);
            }
        }

        public static string Fixed_Horizontal {
            get {
                return ResourceManager.GetString("Fixed_Horizontal", resourceCulture);
            }
        }

        public static string Fixed_HorizontalActiveLabel {
            get {
                return ResourceManager.GetString("Fixed_HorizontalActiveLabel", resourceCulture);
            }
        }

        public static string Fixed_HPolarityLabel {
            get {
                return ResourceManager.GetString("Fixed_HPolarityLabel", resourceCulture);
            }
        }

        public static string Fixed_HScanRangeLabel {
            get {
                return ResourceManager.GetString("Fixed_HScanRangeLabel", resourceCulture);
            }
        }

        public static string Fixed_HSyncOffsetLabel {
            get {
                return ResourceManager.GetString("Fixed_HSyncOffsetLabel", resourceCulture);
            }
        }

        public static string Fixed_HSyncPulseWidthLabel {
            get {
                return ResourceManager.GetString("Fixed_HSyncPulseWidthLabel", resourceCulture);
            }
        }

        public static string Fixed_Hz {
            get {
                return ResourceManager.GetString("Fixed_Hz", resourceCulture);
            }
        }

        public static string Fixed_IEEERegIDLabel {
            get {
                return ResourceManager.GetString("Fixed_IEEERegIDLabel", resourceCulture);
            }
        }

        public static string Fixed_ImageSizeLabel {
            get {
                return ResourceManager.GetString("Fixed_ImageSizeLabel", resourceCulture);
            }
        }

        public static string Fixed_ImageSizeSuffix {
            get {
                return ResourceManager.GetString("Fixed_ImageSizeSuffix", resourceCulture);
            }
        }

        public static string Fixed_IndependentView3DLabel {
            get {
                return ResourceManager.GetString("Fixed_IndependentView3DLabel", resourceCulture);
            }
        }

        public static string Fixed_InfoFrameDataBlockSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_InfoFrameDataBlockSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_InfoFrameType {
            get {
                return ResourceManager.GetString("Fixed_InfoFrameType", resourceCulture);
            }
        }

        public static string Fixed_InterfaceStandardLabel {
            get {
                return ResourceManager.GetString("Fixed_InterfaceStandardLabel", resourceCulture);
            }
        }

        public static string Fixed_Interlaced {
            get {
                return ResourceManager.GetString("Fixed_Interlaced", resourceCulture);
            }
        }

        public static string Fixed_InterlacedAudioLatencyLabel {
            get {
                return ResourceManager.GetString("Fixed_InterlacedAudioLatencyLabel", resourceCulture);
            }
        }

        public static string Fixed_InterlacedVideoLatencyLabel {
            get {
                return ResourceManager.GetString("Fixed_InterlacedVideoLatencyLabel", resourceCulture);
            }
        }

        public static string Fixed_InvalidBlockWarning {
            get {
                return ResourceManager.GetString("Fixed_InvalidBlockWarning", resourceCulture);
            }
        }

        public static string Fixed_InvalidExtensionBlock {
            get {
                return ResourceManager.GetString("Fixed_InvalidExtensionBlock", resourceCulture);
            }
        }

        public static string Fixed_InvalidHostPort {
            get {
                return ResourceManager.GetString("Fixed_InvalidHostPort", resourceCulture);
            }
        }

        public static string Fixed_InvalidValueType {
            get {
                return ResourceManager.GetString("Fixed_InvalidValueType", resourceCulture);
            }
        }

        public static string Fixed_IPAddress_HostName {
            get {
                return ResourceManager.GetString("Fixed_IPAddress_HostName", resourceCulture);
            }
        }

        public static string Fixed_ITFormatsNotSupported {
            get {
                return ResourceManager.GetString("Fixed_ITFormatsNotSupported", resourceCulture);
            }
        }

        public static string Fixed_ITScanBehaviorLabel {
            get {
                return ResourceManager.GetString("Fixed_ITScanBehaviorLabel", resourceCulture);
            }
        }

        public static string Fixed_ITTimingWarning {
            get {
                return ResourceManager.GetString("Fixed_ITTimingWarning", resourceCulture);
            }
        }

        public static string Fixed_ITUnderscanLabel {
            get {
                return ResourceManager.GetString("Fixed_ITUnderscanLabel", resourceCulture);
            }
        }

        public static string Fixed_kHz {
            get {
                return ResourceManager.GetString("Fixed_kHz", resourceCulture);
            }
        }

        public static string Fixed_LowFrequencyEffect {
            get {
                return ResourceManager.GetString("Fixed_LowFrequencyEffect", resourceCulture);
            }
        }

        public static string Fixed_LTEScrambleLabel {
            get {
                return ResourceManager.GetString("Fixed_LTEScrambleLabel", resourceCulture);
            }
        }

        public static string Fixed_LuminanceDataLabel {
            get {
                return ResourceManager.GetString("Fixed_LuminanceDataLabel", resourceCulture);
            }
        }

        public static string Fixed_ManufacturerIDLabel {
            get {
                return ResourceManager.GetString("Fixed_ManufacturerIDLabel", resourceCulture);
            }
        }

        public static string Fixed_Max_FRL_Rate {
            get {
                return ResourceManager.GetString("Fixed_Max_FRL_Rate", resourceCulture);
            }
        }

        public static string Fixed_MaxImageSizeLabel {
            get {
                return ResourceManager.GetString("Fixed_MaxImageSizeLabel", resourceCulture);
            }
        }

        public static string Fixed_Maximum_FRL_Rate {
            get {
                return ResourceManager.GetString("Fixed_Maximum_FRL_Rate", resourceCulture);
            }
        }

        public static string Fixed_MaxLuminanceLabel {
            get {
                return ResourceManager.GetString("Fixed_MaxLuminanceLabel", resourceCulture);
            }
        }

        public static string Fixed_MaxPixelClockLabel {
            get {
                return ResourceManager.GetString("Fixed_MaxPixelClockLabel", resourceCulture);
            }
        }

        public static string Fixed_MaxStreamCountLabel {
            get {
                return ResourceManager.GetString("Fixed_MaxStreamCountLabel", resourceCulture);
            }
        }

        public static string Fixed_MaxTMDSCharRateLabel {
            get {
                return ResourceManager.GetString("Fixed_MaxTMDSCharRateLabel", resourceCulture);
            }
        }

        public static string Fixed_MaxTMDSClockWithColonLabel {
            get {
                return ResourceManager.GetString("Fixed_MaxTMDSClockWithColonLabel", resourceCulture);
            }
        }

        public static string Fixed_MDelta {
            get {
                return ResourceManager.GetString("Fixed_MDelta", resourceCulture);
            }
        }

        public static string Fixed_MetadataLabel {
            get {
                return ResourceManager.GetString("Fixed_MetadataLabel", resourceCulture);
            }
        }

        public static string Fixed_MinLuminanceLabel {
            get {
                return ResourceManager.GetString("Fixed_MinLuminanceLabel", resourceCulture);
            }
        }

        public static string Fixed_MonitorDescriptorSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_MonitorDescriptorSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_MonitorNameLabel {
            get {
                return ResourceManager.GetString("Fixed_MonitorNameLabel", resourceCulture);
            }
        }

        public static string Fixed_MonitorRangeLimitsDescriptorSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_MonitorRangeLimitsDescriptorSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_MoveDown {
            get {
                return ResourceManager.GetString("Fixed_MoveDown", resourceCulture);
            }
        }

        public static string Fixed_MoveUp {
            get {
                return ResourceManager.GetString("Fixed_MoveUp", resourceCulture);
            }
        }

        public static string Fixed_MultiStreamAudioLabel {
            get {
                return ResourceManager.GetString("Fixed_MultiStreamAudioLabel", resourceCulture);
            }
        }

        public static string Fixed_Native {
            get {
                return ResourceManager.GetString("Fixed_Native", resourceCulture);
            }
        }

        public static string Fixed_NativeDTDsLabel {
            get {
                return ResourceManager.GetString("Fixed_NativeDTDsLabel", resourceCulture);
            }
        }

        public static string Fixed_NativeInParenthesis {
            get {
                return ResourceManager.GetString("Fixed_NativeInParenthesis", resourceCulture);
            }
        }

        public static string Fixed_Negative {
            get {
                return ResourceManager.GetString("Fixed_Negative", resourceCulture);
            }
        }

        public static string Fixed_No {
            get {
                return ResourceManager.GetString("Fixed_No", resourceCulture);
            }
        }

        public static string Fixed_NoAdditionalInfo {
            get {
                return ResourceManager.GetString("Fixed_NoAdditionalInfo", resourceCulture);
            }
        }

        public static string Fixed_NoBitSupport {
            get {
                return ResourceManager.GetString("Fixed_NoBitSupport", resourceCulture);
            }
        }

        public static string Fixed_NoData {
            get {
                return ResourceManager.GetString("Fixed_NoData", resourceCulture);
            }
        }

        public static string Fixed_NonInterlaced {
            get {
                return ResourceManager.GetString("Fixed_NonInterlaced", resourceCulture);
            }
        }

        public static string Fixed_NonMixedLabel {
            get {
                return ResourceManager.GetString("Fixed_NonMixedLabel", resourceCulture);
            }
        }

        public static string Fixed_NoStereo {
            get {
                return ResourceManager.GetString("Fixed_NoStereo", resourceCulture);
            }
        }

        public static string Fixed_NoSupportedFrequencies {
            get {
                return ResourceManager.GetString("Fixed_NoSupportedFrequencies", resourceCulture);
            }
        }

        public static string Fixed_NotApplicable {
            get {
                return ResourceManager.GetString("Fixed_NotApplicable", resourceCulture);
            }
        }

        public static string Fixed_NotCapable {
            get {
                return ResourceManager.GetString("Fixed_NotCapable", resourceCulture);
            }
        }

        public static string Fixed_NotDefault {
            get {
                return ResourceManager.GetString("Fixed_NotDefault", resourceCulture);
            }
        }

        public static string Fixed_NotInUse {
            get {
                return ResourceManager.GetString("Fixed_NotInUse", resourceCulture);
            }
        }

        public static string Fixed_NotSupportedString {
            get {
                return ResourceManager.GetString("Fixed_NotSupportedString", resourceCulture);
            }
        }

        public static string Fixed_NoUsbDevice {
            get {
                return ResourceManager.GetString("Fixed_NoUsbDevice", resourceCulture);
            }
        }

        public static string Fixed_OpenRecentEDIDFile {
            get {
                return ResourceManager.GetString("Fixed_OpenRecentEDIDFile", resourceCulture);
            }
        }

        public static string Fixed_OpenWithEllipsis {
            get {
                return ResourceManager.GetString("Fixed_OpenWithEllipsis", resourceCulture);
            }
        }

        public static string Fixed_OptionalString {
            get {
                return ResourceManager.GetString("Fixed_OptionalString", resourceCulture);
            }
        }

        public static string Fixed_OptionsTab_420Warning {
            get {
                return ResourceManager.GetString("Fixed_OptionsTab_420Warning", resourceCulture);
            }
        }

        public static string Fixed_OptionsTab_ColorspaceWarning {
            get {
                return ResourceManager.GetString("Fixed_OptionsTab_ColorspaceWarning", resourceCulture);
            }
        }

        public static string Fixed_OSDDisparity3DLabel {
            get {
                return ResourceManager.GetString("Fixed_OSDDisparity3DLabel", resourceCulture);
            }
        }

        public static string Fixed_OutOfRange {
            get {
                return ResourceManager.GetString("Fixed_OutOfRange", resourceCulture);
            }
        }

        public static string Fixed_OverAndUnderscan {
            get {
                return ResourceManager.GetString("Fixed_OverAndUnderscan", resourceCulture);
            }
        }

        public static string Fixed_PasswordWarning {
            get {
                return ResourceManager.GetString("Fixed_PasswordWarning", resourceCulture);
            }
        }

        public static string Fixed_PayloadDataLabel {
            get {
                return ResourceManager.GetString("Fixed_PayloadDataLabel", resourceCulture);
            }
        }

        public static string Fixed_PixelClockLabel {
            get {
                return ResourceManager.GetString("Fixed_PixelClockLabel", resourceCulture);
            }
        }

        public static string Fixed_PixelClockSuffix {
            get {
                return ResourceManager.GetString("Fixed_PixelClockSuffix", resourceCulture);
            }
        }

        public static string Fixed_PixelClockValidationError {
            get {
                return ResourceManager.GetString("Fixed_PixelClockValidationError", resourceCulture);
            }
        }

        public static string Fixed_PluralLine {
            get {
                return ResourceManager.GetString("Fixed_PluralLine", resourceCulture);
            }
        }

        public static string Fixed_PluralPixel {
            get {
                return ResourceManager.GetString("Fixed_PluralPixel", resourceCulture);
            }
        }

        public static string Fixed_PolarityLabel {
            get {
                return ResourceManager.GetString("Fixed_PolarityLabel", resourceCulture);
            }
        }

        public static string Fixed_Port {
            get {
                return ResourceManager.GetString("Fixed_Port", resourceCulture);
            }
        }

        public static string Fixed_Positive {
            get {
                return ResourceManager.GetString("Fixed_Positive", resourceCulture);
            }
        }

        public static string Fixed_PowerManagementLabel {
            get {
                return ResourceManager.GetString("Fixed_PowerManagementLabel", resourceCulture);
            }
        }

        public static string Fixed_PreferredDetailedDescriptorSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_PreferredDetailedDescriptorSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_ProductCodeLabel {
            get {
                return ResourceManager.GetString("Fixed_ProductCodeLabel", resourceCulture);
            }
        }

        public static string Fixed_ProductIDCode {
            get {
                return ResourceManager.GetString("Fixed_ProductIDCode", resourceCulture);
            }
        }

        public static string Fixed_ProductIDHelper {
            get {
                return ResourceManager.GetString("Fixed_ProductIDHelper", resourceCulture);
            }
        }

        public static string Fixed_ProductName {
            get {
                return ResourceManager.GetString("Fixed_ProductName", resourceCulture);
            }
        }

        public static string Fixed_ProductNameHelper {
            get {
                return ResourceManager.GetString("Fixed_ProductNameHelper", resourceCulture);
            }
        }

        public static string Fixed_PTScanBehaviorLabel {
            get {
                return ResourceManager.GetString("Fixed_PTScanBehaviorLabel", resourceCulture);
            }
        }

        public static string Fixed_PulseWidthLabel {
            get {
                return ResourceManager.GetString("Fixed_PulseWidthLabel", resourceCulture);
            }
        }

        public static string Fixed_RearCenter {
            get {
                return ResourceManager.GetString("Fixed_RearCenter", resourceCulture);
            }
        }

        public static string Fixed_RearLeftCenterRearRightCenter {
            get {
                return ResourceManager.GetString("Fixed_RearLeftCenterRearRightCenter", resourceCulture);
            }
        }

        public static string Fixed_RearLeftRearRight {
            get {
                return ResourceManager.GetString("Fixed_RearLeftRearRight", resourceCulture);
            }
        }

        public static string Fixed_RedChromaLabel {
            get {
                return ResourceManager.GetString("Fixed_RedChromaLabel", resourceCulture);
            }
        }

        public static string Fixed_Refresh {
            get {
                return ResourceManager.GetString("Fixed_Refresh", resourceCulture);
            }
        }

        public static string Fixed_RefreshModeLabel {
            get {
                return ResourceManager.GetString("Fixed_RefreshModeLabel", resourceCulture);
            }
        }

        public static string Fixed_RefreshRateLabel {
            get {
                return ResourceManager.GetString("Fixed_RefreshRateLabel", resourceCulture);
            }
        }

        public static string Fixed_Remove {
            get {
                return ResourceManager.GetString("Fixed_Remove", resourceCulture);
            }
        }

        public static string Fixed_RequiredString {
            get {
                return ResourceManager.GetString("Fixed_RequiredString", resourceCulture);
            }
        }

        public static string Fixed_Reserved {
            get {
                return ResourceManager.GetString("Fixed_Reserved", resourceCulture);
            }
        }

        public static string Fixed_ResolutionLabel {
            get {
                return ResourceManager.GetString("Fixed_ResolutionLabel", resourceCulture);
            }
        }

        public static string Fixed_RevertAllChanges {
            get {
                return ResourceManager.GetString("Fixed_RevertAllChanges", resourceCulture);
            }
        }

        public static string Fixed_RGB444 {
            get {
                return ResourceManager.GetString("Fixed_RGB444", resourceCulture);
            }
        }

        public static string Fixed_RGBQuantizationRangeLabel {
            get {
                return ResourceManager.GetString("Fixed_RGBQuantizationRangeLabel", resourceCulture);
            }
        }

        public static string Fixed_RoomConfigurationDataBlockSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_RoomConfigurationDataBlockSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_SampleFrequency {
            get {
                return ResourceManager.GetString("Fixed_SampleFrequency", resourceCulture);
            }
        }

        public static string Fixed_SaveAsPDF {
            get {
                return ResourceManager.GetString("Fixed_SaveAsPDF", resourceCulture);
            }
        }

        public static string Fixed_SaveEdid {
            get {
                return ResourceManager.GetString("Fixed_SaveEdid", resourceCulture);
            }
        }

        public static string Fixed_SaveEdidAs {
            get {
                return ResourceManager.GetString("Fixed_SaveEdidAs", resourceCulture);
            }
        }

        public static string Fixed_SaveEdidText {
            get {
                return ResourceManager.GetString("Fixed_SaveEdidText", resourceCulture);
            }
        }

        public static string Fixed_SCDCFunctionalityLabel {
            get {
                return ResourceManager.GetString("Fixed_SCDCFunctionalityLabel", resourceCulture);
            }
        }

        public static string Fixed_SCDCReadRequestLabel {
            get {
                return ResourceManager.GetString("Fixed_SCDCReadRequestLabel", resourceCulture);
            }
        }

        public static string Fixed_SelectableAVIQ {
            get {
                return ResourceManager.GetString("Fixed_SelectableAVIQ", resourceCulture);
            }
        }

        public static string Fixed_SelectableAVIYQ {
            get {
                return ResourceManager.GetString("Fixed_SelectableAVIYQ", resourceCulture);
            }
        }

        public static string Fixed_Send {
            get {
                return ResourceManager.GetString("Fixed_Send", resourceCulture);
            }
        }

        public static string Fixed_SerialNumberDescriptorSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_SerialNumberDescriptorSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_SerialNumberLabel {
            get {
                return ResourceManager.GetString("Fixed_SerialNumberLabel", resourceCulture);
            }
        }

        public static string Fixed_ShortInfoFrameDescriptor {
            get {
                return ResourceManager.GetString("Fixed_ShortInfoFrameDescriptor", resourceCulture);
            }
        }

        public static string Fixed_ShortVideoDescriptors {
            get {
                return ResourceManager.GetString("Fixed_ShortVideoDescriptors", resourceCulture);
            }
        }

        public static string Fixed_ShowDetailedParameters {
            get {
                return ResourceManager.GetString("Fixed_ShowDetailedParameters", resourceCulture);
            }
        }

        public static string Fixed_ShowUncommonTimings {
            get {
                return ResourceManager.GetString("Fixed_ShowUncommonTimings", resourceCulture);
            }
        }

        public static string Fixed_SideBySideInterleaved {
            get {
                return ResourceManager.GetString("Fixed_SideBySideInterleaved", resourceCulture);
            }
        }

        public static string Fixed_SignalLevelStandard0 {
            get {
                return ResourceManager.GetString("Fixed_SignalLevelStandard0", resourceCulture);
            }
        }

        public static string Fixed_SignalLevelStandard1 {
            get {
                return ResourceManager.GetString("Fixed_SignalLevelStandard1", resourceCulture);
            }
        }

        public static string Fixed_SignalLevelStandard2 {
            get {
                return ResourceManager.GetString("Fixed_SignalLevelStandard2", resourceCulture);
            }
        }

        public static string Fixed_SignalLevelStandard3 {
            get {
                return ResourceManager.GetString("Fixed_SignalLevelStandard3", resourceCulture);
            }
        }

        public static string Fixed_SignalLevelStandardLabel {
            get {
                return ResourceManager.GetString("Fixed_SignalLevelStandardLabel", resourceCulture);
            }
        }

        public static string Fixed_SingleLinkDVIDescription {
            get {
                return ResourceManager.GetString("Fixed_SingleLinkDVIDescription", resourceCulture);
            }
        }

        public static string Fixed_SingularLine {
            get {
                return ResourceManager.GetString("Fixed_SingularLine", resourceCulture);
            }
        }

        public static string Fixed_SingularPixel {
            get {
                return ResourceManager.GetString("Fixed_SingularPixel", resourceCulture);
            }
        }

        public static string Fixed_SlicesPerMHz {
            get {
                return ResourceManager.GetString("Fixed_SlicesPerMHz", resourceCulture);
            }
        }

        public static string Fixed_SpeakerAllocationBlockHeader {
            get {
                return ResourceManager.GetString("Fixed_SpeakerAllocationBlockHeader", resourceCulture);
            }
        }

        public static string Fixed_SpeakerAllocationDescriptor3DLabel {
            get {
                return ResourceManager.GetString("Fixed_SpeakerAllocationDescriptor3DLabel", resourceCulture);
            }
        }

        public static string Fixed_SpeakerCount {
            get {
                return ResourceManager.GetString("Fixed_SpeakerCount", resourceCulture);
            }
        }

        public static string Fixed_SpeakerID {
            get {
                return ResourceManager.GetString("Fixed_SpeakerID", resourceCulture);
            }
        }

        public static string Fixed_SpeakerLocationDataBlockSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_SpeakerLocationDataBlockSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_SpeakerLocationDescriptor {
            get {
                return ResourceManager.GetString("Fixed_SpeakerLocationDescriptor", resourceCulture);
            }
        }

        public static string Fixed_SpeakerLocationDescriptorsPresent {
            get {
                return ResourceManager.GetString("Fixed_SpeakerLocationDescriptorsPresent", resourceCulture);
            }
        }

        public static string Fixed_SpeakerPresenceMask {
            get {
                return ResourceManager.GetString("Fixed_SpeakerPresenceMask", resourceCulture);
            }
        }

        public static string Fixed_SpecifyEdidDestination {
            get {
                return ResourceManager.GetString("Fixed_SpecifyEdidDestination", resourceCulture);
            }
        }

        public static string Fixed_sRGBLabel {
            get {
                return ResourceManager.GetString("Fixed_sRGBLabel", resourceCulture);
            }
        }

        public static string Fixed_StandardTimingDescriptorSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_StandardTimingDescriptorSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_StandardTimings {
            get {
                return ResourceManager.GetString("Fixed_StandardTimings", resourceCulture);
            }
        }

        public static string Fixed_StandardTimingsSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_StandardTimingsSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_Standby {
            get {
                return ResourceManager.GetString("Fixed_Standby", resourceCulture);
            }
        }

        public static string Fixed_StereoLabel {
            get {
                return ResourceManager.GetString("Fixed_StereoLabel", resourceCulture);
            }
        }

        public static string Fixed_SummaryAudioTypeLabel {
            get {
                return ResourceManager.GetString("Fixed_SummaryAudioTypeLabel", resourceCulture);
            }
        }

        public static string Fixed_SummaryColorBitDepthLabel {
            get {
                return ResourceManager.GetString("Fixed_SummaryColorBitDepthLabel", resourceCulture);
            }
        }

        public static string Fixed_SummaryColorspaceAndSamplingLabel {
            get {
                return ResourceManager.GetString("Fixed_SummaryColorspaceAndSamplingLabel", resourceCulture);
            }
        }

        public static string Fixed_SummaryColorspaceLabel {
            get {
                return ResourceManager.GetString("Fixed_SummaryColorspaceLabel", resourceCulture);
            }
        }

        public static string Fixed_SummaryHDRLabel {
            get {
                return ResourceManager.GetString("Fixed_SummaryHDRLabel", resourceCulture);
            }
        }

        public static string Fixed_SummaryManufacturerAndProductIDLabel {
            get {
                return ResourceManager.GetString("Fixed_SummaryManufacturerAndProductIDLabel", resourceCulture);
            }
        }

        public static string Fixed_SummaryMaxPixelClockLabel {
            get {
                return ResourceManager.GetString("Fixed_SummaryMaxPixelClockLabel", resourceCulture);
            }
        }

        public static string Fixed_SummaryMaxResolutionLabel {
            get {
                return ResourceManager.GetString("Fixed_SummaryMaxResolutionLabel", resourceCulture);
            }
        }

        public static string Fixed_SummaryMaxTMDSClockLabel_HDMI {
            get {
                return ResourceManager.GetString("Fixed_SummaryMaxTMDSClockLabel_HDMI", resourceCulture);
            }
        }

        public static string Fixed_SummaryMaxTMDSClockLabel_HDMI20 {
            get {
                return ResourceManager.GetString("Fixed_SummaryMaxTMDSClockLabel_HDMI20", resourceCulture);
            }
        }

        public static string Fixed_SummaryNativeResolutionLabel {
            get {
                return ResourceManager.GetString("Fixed_SummaryNativeResolutionLabel", resourceCulture);
            }
        }

        public static string Fixed_SummaryProductNameLabel {
            get {
                return ResourceManager.GetString("Fixed_SummaryProductNameLabel", resourceCulture);
            }
        }

        public static string Fixed_SummarySupport3DLabel {
            get {
                return ResourceManager.GetString("Fixed_SummarySupport3DLabel", resourceCulture);
            }
        }

        public static string Fixed_SummaryTableHeader {
            get {
                return ResourceManager.GetString("Fixed_SummaryTableHeader", resourceCulture);
            }
        }

        public static string Fixed_SummaryVideoFormatLabel {
            get {
                return ResourceManager.GetString("Fixed_SummaryVideoFormatLabel", resourceCulture);
            }
        }

        public static string Fixed_Support3DLabel {
            get {
                return ResourceManager.GetString("Fixed_Support3DLabel", resourceCulture);
            }
        }

        public static string Fixed_Support4Kx2KLabel {
            get {
                return ResourceManager.GetString("Fixed_Support4Kx2KLabel", resourceCulture);
            }
        }

        public static string Fixed_SupportedEOTFLabel {
            get {
                return ResourceManager.GetString("Fixed_SupportedEOTFLabel", resourceCulture);
            }
        }

        public static string Fixed_SupportedStaticMetadataLabel {
            get {
                return ResourceManager.GetString("Fixed_SupportedStaticMetadataLabel", resourceCulture);
            }
        }

        public static string Fixed_SupportedString {
            get {
                return ResourceManager.GetString("Fixed_SupportedString", resourceCulture);
            }
        }

        public static string Fixed_SupportedVSIF {
            get {
                return ResourceManager.GetString("Fixed_SupportedVSIF", resourceCulture);
            }
        }

        public static string Fixed_SupportFlagsLabel {
            get {
                return ResourceManager.GetString("Fixed_SupportFlagsLabel", resourceCulture);
            }
        }

        public static string Fixed_Suspend {
            get {
                return ResourceManager.GetString("Fixed_Suspend", resourceCulture);
            }
        }

        public static string Fixed_sYCC601Label {
            get {
                return ResourceManager.GetString("Fixed_sYCC601Label", resourceCulture);
            }
        }

        public static string Fixed_SyncInputsSupportedLabel {
            get {
                return ResourceManager.GetString("Fixed_SyncInputsSupportedLabel", resourceCulture);
            }
        }

        public static string Fixed_SyncOffsetLabel {
            get {
                return ResourceManager.GetString("Fixed_SyncOffsetLabel", resourceCulture);
            }
        }

        public static string Fixed_TabSwitchText {
            get {
                return ResourceManager.GetString("Fixed_TabSwitchText", resourceCulture);
            }
        }

        public static string Fixed_Text {
            get {
                return ResourceManager.GetString("Fixed_Text", resourceCulture);
            }
        }

        public static string Fixed_Timing {
            get {
                return ResourceManager.GetString("Fixed_Timing", resourceCulture);
            }
        }

        public static string Fixed_TimingPresets {
            get {
                return ResourceManager.GetString("Fixed_TimingPresets", resourceCulture);
            }
        }

        public static string Fixed_Tools {
            get {
                return ResourceManager.GetString("Fixed_Tools", resourceCulture);
            }
        }

        public static string Fixed_TopCenter {
            get {
                return ResourceManager.GetString("Fixed_TopCenter", resourceCulture);
            }
        }

        public static string Fixed_TransferringFile {
            get {
                return ResourceManager.GetString("Fixed_TransferringFile", resourceCulture);
            }
        }

        public static string Fixed_TransferUtility_EdidFormatMessage {
            get {
                return ResourceManager.GetString("Fixed_TransferUtility_EdidFormatMessage", resourceCulture);
            }
        }

        public static string Fixed_TwoWayInterleavedLeftImage {
            get {
                return ResourceManager.GetString("Fixed_TwoWayInterleavedLeftImage", resourceCulture);
            }
        }

        public static string Fixed_TwoWayInterleavedRightImage {
            get {
                return ResourceManager.GetString("Fixed_TwoWayInterleavedRightImage", resourceCulture);
            }
        }

        public static string Fixed_TypeLabel {
            get {
                return ResourceManager.GetString("Fixed_TypeLabel", resourceCulture);
            }
        }

        public static string Fixed_Undefined {
            get {
                return ResourceManager.GetString("Fixed_Undefined", resourceCulture);
            }
        }

        public static string Fixed_USBPort {
            get {
                return ResourceManager.GetString("Fixed_USBPort", resourceCulture);
            }
        }

        public static string Fixed_VActiveTimeLabel {
            get {
                return ResourceManager.GetString("Fixed_VActiveTimeLabel", resourceCulture);
            }
        }

        public static string Fixed_VBlankingTimeLabel {
            get {
                return ResourceManager.GetString("Fixed_VBlankingTimeLabel", resourceCulture);
            }
        }

        public static string Fixed_VBorderLabel {
            get {
                return ResourceManager.GetString("Fixed_VBorderLabel", resourceCulture);
            }
        }

        public static string Fixed_VendorProductInfoSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_VendorProductInfoSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_VendorSpecificAudioDataBlockSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_VendorSpecificAudioDataBlockSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_VendorSpecificAudioPayloadLabel {
            get {
                return ResourceManager.GetString("Fixed_VendorSpecificAudioPayloadLabel", resourceCulture);
            }
        }

        public static string Fixed_VendorSpecificVideoDataBlockSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_VendorSpecificVideoDataBlockSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_VendorSpecificVideoPayloadLabel {
            get {
                return ResourceManager.GetString("Fixed_VendorSpecificVideoPayloadLabel", resourceCulture);
            }
        }

        public static string Fixed_VersionLabel {
            get {
                return ResourceManager.GetString("Fixed_VersionLabel", resourceCulture);
            }
        }

        public static string Fixed_Vertical {
            get {
                return ResourceManager.GetString("Fixed_Vertical", resourceCulture);
            }
        }

        public static string Fixed_VerticalActiveLabel {
            get {
                return ResourceManager.GetString("Fixed_VerticalActiveLabel", resourceCulture);
            }
        }

        public static string Fixed_VESABlockHeader {
            get {
                return ResourceManager.GetString("Fixed_VESABlockHeader", resourceCulture);
            }
        }

        public static string Fixed_VESADeviceDisplayDataBlockSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_VESADeviceDisplayDataBlockSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_VESADTCDataBlockSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_VESADTCDataBlockSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_VESAVideoTimingBlockExtensionSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_VESAVideoTimingBlockExtensionSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_VFrequencyLabel {
            get {
                return ResourceManager.GetString("Fixed_VFrequencyLabel", resourceCulture);
            }
        }

        public static string Fixed_VGADescription {
            get {
                return ResourceManager.GetString("Fixed_VGADescription", resourceCulture);
            }
        }

        public static string Fixed_VIC {
            get {
                return ResourceManager.GetString("Fixed_VIC", resourceCulture);
            }
        }

        public static string Fixed_VideoCapabilityDataBlockSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_VideoCapabilityDataBlockSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_VideoDataBlockSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_VideoDataBlockSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_VideoFormat {
            get {
                return ResourceManager.GetString("Fixed_VideoFormat", resourceCulture);
            }
        }

        public static string Fixed_VideoFormatPreferenceDataBlockSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_VideoFormatPreferenceDataBlockSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_VideoFormatTabWarning {
            get {
                return ResourceManager.GetString("Fixed_VideoFormatTabWarning", resourceCulture);
            }
        }

        public static string Fixed_VideoInputDefinitionLabel {
            get {
                return ResourceManager.GetString("Fixed_VideoInputDefinitionLabel", resourceCulture);
            }
        }

        public static string Fixed_VideoLatencyLabel {
            get {
                return ResourceManager.GetString("Fixed_VideoLatencyLabel", resourceCulture);
            }
        }

        public static string Fixed_View {
            get {
                return ResourceManager.GetString("Fixed_View", resourceCulture);
            }
        }

        public static string Fixed_VImageSizeLabel {
            get {
                return ResourceManager.GetString("Fixed_VImageSizeLabel", resourceCulture);
            }
        }

        public static string Fixed_VPolarityLabel {
            get {
                return ResourceManager.GetString("Fixed_VPolarityLabel", resourceCulture);
            }
        }

        public static string Fixed_VRRMax {
            get {
                return ResourceManager.GetString("Fixed_VRRMax", resourceCulture);
            }
        }

        public static string Fixed_VRRMin {
            get {
                return ResourceManager.GetString("Fixed_VRRMin", resourceCulture);
            }
        }

        public static string Fixed_VScanRangeLabel {
            get {
                return ResourceManager.GetString("Fixed_VScanRangeLabel", resourceCulture);
            }
        }

        public static string Fixed_VSyncOffsetLabel {
            get {
                return ResourceManager.GetString("Fixed_VSyncOffsetLabel", resourceCulture);
            }
        }

        public static string Fixed_VSyncPulseWidthLabel {
            get {
                return ResourceManager.GetString("Fixed_VSyncPulseWidthLabel", resourceCulture);
            }
        }

        public static string Fixed_WeekOfManufactureLabel {
            get {
                return ResourceManager.GetString("Fixed_WeekOfManufactureLabel", resourceCulture);
            }
        }

        public static string Fixed_WhiteChromaticityLabel {
            get {
                return ResourceManager.GetString("Fixed_WhiteChromaticityLabel", resourceCulture);
            }
        }

        public static string Fixed_WhiteGammaLabel {
            get {
                return ResourceManager.GetString("Fixed_WhiteGammaLabel", resourceCulture);
            }
        }

        public static string Fixed_WhitePointIndexLabel {
            get {
                return ResourceManager.GetString("Fixed_WhitePointIndexLabel", resourceCulture);
            }
        }

        public static string Fixed_WhitePointLabel {
            get {
                return ResourceManager.GetString("Fixed_WhitePointLabel", resourceCulture);
            }
        }

        public static string Fixed_xvYCC601Label {
            get {
                return ResourceManager.GetString("Fixed_xvYCC601Label", resourceCulture);
            }
        }

        public static string Fixed_xvYCC709Label {
            get {
                return ResourceManager.GetString("Fixed_xvYCC709Label", resourceCulture);
            }
        }

        public static string Fixed_YCCQuantizationRangeLabel {
            get {
                return ResourceManager.GetString("Fixed_YCCQuantizationRangeLabel", resourceCulture);
            }
        }

        public static string Fixed_YearOfManufactureLabel {
            get {
                return ResourceManager.GetString("Fixed_YearOfManufactureLabel", resourceCulture);
            }
        }

        public static string Fixed_Yes {
            get {
                return ResourceManager.GetString("Fixed_Yes", resourceCulture);
            }
        }

        public static string Fixed_YUV_420 {
            get {
                return ResourceManager.GetString("Fixed_YUV_420", resourceCulture);
            }
        }

        public static string Fixed_YUV420 {
            get {
                return ResourceManager.GetString("Fixed_YUV420", resourceCulture);
            }
        }

        public static string Fixed_YUV420CapabilityMapDataBlockSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_YUV420CapabilityMapDataBlockSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_YUV420Specific {
            get {
                return ResourceManager.GetString("Fixed_YUV420Specific", resourceCulture);
            }
        }

        public static string Fixed_YUV420VideoDataBlockSectionHeader {
            get {
                return ResourceManager.GetString("Fixed_YUV420VideoDataBlockSectionHeader", resourceCulture);
            }
        }

        public static string Fixed_YUV422 {
            get {
                return ResourceManager.GetString("Fixed_YUV422", resourceCulture);
            }
        }

        public static string Fixed_YUV422Label {
            get {
                return ResourceManager.GetString("Fixed_YUV422Label", resourceCulture);
            }
        }

        public static string Fixed_YUV444 {
            get {
                return ResourceManager.GetString("Fixed_YUV444", resourceCulture);
            }
        }

        public static string Fixed_YUV444Label {
            get {
                return ResourceManager.GetString("Fixed_YUV444Label", resourceCulture);
            }
        }

        public static string Menu_HeaderText_AboutEDIDEditor {
            get {
                return ResourceManager.GetString("Menu_HeaderText_AboutEDIDEditor", resourceCulture);
            }
        }

        public static string Menu_HeaderText_EDIDEditorHelp {
            get {
                return ResourceManager.GetString("Menu_HeaderText_EDIDEditorHelp", resourceCulture);
            }
        }

        public static string Menu_HeaderText_EnableEDIDEditor {
            get {
                return ResourceManager.GetString("Menu_HeaderText_EnableEDIDEditor", resourceCulture);
            }
        }

        public static string Menu_HeaderText_Exit {
            get {
                return ResourceManager.GetString("Menu_HeaderText_Exit", resourceCulture);
            }
        }

        public static string Menu_HeaderText_New {
            get {
                return ResourceManager.GetString("Menu_HeaderText_New", resourceCulture);
            }
        }

        public static string Menu_HeaderText_Open {
            get {
                return ResourceManager.GetString("Menu_HeaderText_Open", resourceCulture);
            }
        }

        public static string Menu_HeaderText_OpenRecent {
            get {
                return ResourceManager.GetString("Menu_HeaderText_OpenRecent", resourceCulture);
            }
        }

        public static string Menu_HeaderText_ShowHexData {
            get {
                return ResourceManager.GetString("Menu_HeaderText_ShowHexData", resourceCulture);
            }
        }

        public static string Menu_HeaderText_SoftwareSettings {
            get {
                return ResourceManager.GetString("Menu_HeaderText_SoftwareSettings", resourceCulture);
            }
        }

        public static string Menu_TransferEDID {
            get {
                return ResourceManager.GetString("Menu_TransferEDID", resourceCulture);
            }
        }

        public static string Msg_EDIDSaveSuccessfully {
            get {
                return ResourceManager.GetString("Msg_EDIDSaveSuccessfully", resourceCulture);
            }
        }

        public static string Msg_IncompleteEdidFile {
            get {
                return ResourceManager.GetString("Msg_IncompleteEdidFile", resourceCulture);
            }
        }

        public static string Msg_InvalidSaveLocation {
            get {
                return ResourceManager.GetString("Msg_InvalidSaveLocation", resourceCulture);
            }
        }

        public static string Msg_RecentFileDoesNotExist {
            get {
                return ResourceManager.GetString("Msg_RecentFileDoesNotExist", resourceCulture);
            }
        }

        public static string TabHeader_Audio {
            get {
                return ResourceManager.GetString("TabHeader_Audio", resourceCulture);
            }
        }

        public static string TabHeader_CETimings {
            get {
                return ResourceManager.GetString("TabHeader_CETimings", resourceCulture);
            }
        }

        public static string TabHeader_DetailedTimings {
            get {
                return ResourceManager.GetString("TabHeader_DetailedTimings", resourceCulture);
            }
        }

        public static string TabHeader_ITTimings {
            get {
                return ResourceManager.GetString("TabHeader_ITTimings", resourceCulture);
            }
        }

        public static string TabHeader_Options {
            get {
                return ResourceManager.GetString("TabHeader_Options", resourceCulture);
            }
        }

        public static string TabHeader_VideoFormat {
            get {
                return ResourceManager.GetString("TabHeader_VideoFormat", resourceCulture);
            }
        }

        public static string Title_EDIDConversionError {
            get {
                return ResourceManager.GetString("Title_EDIDConversionError", resourceCulture);
            }
        }

        public static string Title_EdidConversionWarningDtd {
            get {
                return ResourceManager.GetString("Title_EdidConversionWarningDtd", resourceCulture);
            }
        }

        public static string Title_EDIDReadError {
            get {
                return ResourceManager.GetString("Title_EDIDReadError", resourceCulture);
            }
        }

        public static string Title_EDIDTransferUtility {
            get {
                return ResourceManager.GetString("Title_EDIDTransferUtility", resourceCulture);
            }
        }

        public static string Title_FileError {
            get {
                return ResourceManager.GetString("Title_FileError", resourceCulture);
            }
        }

        public static string Title_IncompleteEdidFile {
            get {
                return ResourceManager.GetString("Title_IncompleteEdidFile", resourceCulture);
            }
        }

        public static string Title_OpenDialog {
            get {
                return ResourceManager.GetString("Title_OpenDialog", resourceCulture);
            }
        }

        public static string Title_PDFSavingError {
            get {
                return ResourceManager.GetString("Title_PDFSavingError", resourceCulture);
            }
        }

        public static string Title_SaveEDIDFile {
            get {
                return ResourceManager.GetString("Title_SaveEDIDFile", resourceCulture);
            }
        }

        public static string Title_Welcome {
            get {
                return ResourceManager.GetString("Title_Welcome", resourceCulture);
            }
        }

        public static string Type_OptionalFieldsLabel {
            get {
                return ResourceManager.GetString("Type_OptionalFieldsLabel", resourceCulture);
            }
        }

        public static string Type_SupportedDynamicMetadataTypesLabel {
            get {
                return ResourceManager.GetString("Type_SupportedDynamicMetadataTypesLabel", resourceCulture);
            }
        }

        public static string Validation_InvalidCharMessage_ProductId {
            get {
                return ResourceManager.GetString("Validation_InvalidCharMessage_ProductId", resourceCulture);
            }
        }
    }
}
