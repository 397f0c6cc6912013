/*
 * Describes video formats for a CEA video data block. CEAShortVideoDescriptor carries only the six
 * IShortVideoDescriptor fields. CEAShortVideoDescriptorPreset repeats those fields and adds flags
 * for the HDMI and DisplayPort versions that list the format, whether it can be native, and timing
 * and frequency text. CEAYUV420Preset extends a preset with three YCbCr 4:2:0 flags.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class CEAShortVideoDescriptor : IShortVideoDescriptor
    {
        /// <summary>
        /// Native is an int, not a bool, so any value can be stored and nothing here limits it to 0
        /// or 1.
        /// </summary>
        public int Native { get; set; }
        public int VideoIdentificationCode { get; set; }
        public string VideoDescription { get; set; }
        public Resolution Resolution { get; set; }
        public double MinVerticalFrequency { get; set; }
        public string AspectRatio { get; set; }
    }

    public class CEAYUV420Preset : CEAShortVideoDescriptorPreset
    {
        public bool HDMI14Y420VDB { get; set; }
        public bool HDMI20Y420VDB { get; set; }
        public bool HDMI21Y420VDB { get; set; }
    }

    public class CEAShortVideoDescriptorPreset : IShortVideoDescriptor
    {
        public int Native { get; set; }
        public int VideoIdentificationCode { get; set; }
        public string VideoDescription { get; set; }
        public Resolution Resolution { get; set; }
        public double MinVerticalFrequency { get; set; }
        public string AspectRatio { get; set; }
        public bool CanBeNative { get; set; }
        public bool HDMI13 { get; set; }
        public bool HDMI14 { get; set; }
        public bool HDMI20 { get; set; }
        public bool HDMI21 { get; set; }
        public bool DP11 { get; set; }
        public bool DP12 { get; set; }
        public bool DP14 { get; set; }
        public string DisplayTiming { get; set; }
        public string DisplayFrequency { get; set; }
    }
}
