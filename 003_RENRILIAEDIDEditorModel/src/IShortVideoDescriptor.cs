namespace RENRILIA.EDIDEditor.Model
{
    /// <summary>
    /// Represents a Short Video Descriptor.
    /// </summary>
    public interface IShortVideoDescriptor
    {
        /// <summary>
        /// Indicates if the video identification code selects the display’s 
        /// native timing (Yes/No).
        /// </summary>
        int Native { get; set; }
        /// <summary>
        /// Identifies the video format selected.
        /// </summary>
        int VideoIdentificationCode { get; set; }
        string VideoDescription { get; set; }
        Resolution Resolution { get; set; }
        double MinVerticalFrequency { get; set; }
        string AspectRatio { get; set; }
    }
}
