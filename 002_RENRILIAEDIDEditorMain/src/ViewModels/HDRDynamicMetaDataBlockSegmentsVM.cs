namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    /// <summary>
    /// View model for Dynamic metadata block segments
    /// </summary>
    public class HDRDynamicMetaDataBlockSegmentsVM : IHDRDynamicMetaDataBlockSegmentsVM
    {
        /// <summary>
        /// Gets or sets SegmLength
        /// </summary>
        public string LengthOfHDRTypeSegment
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets Type
        /// </summary>
        public string Type
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets Flag
        /// </summary>
        public string Flag
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets OptionalFields
        /// </summary>
        public string OptionalFields
        {
            get; set;
        }
    }
}
