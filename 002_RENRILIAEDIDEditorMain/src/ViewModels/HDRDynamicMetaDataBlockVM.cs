/*
 * Turns an HDR dynamic metadata block model into display strings and report rows. The constructor
 * eagerly converts each model segment into a HDRDynamicMetaDataBlockSegmentsVM, formatting its
 * length, type name, flag and optional field bytes into text, and stores them in a lazily created
 * list. GenerateReportRowContent then reads that list to emit a header, a types label and three
 * indented rows per segment. Since the segments are converted only once, later changes to the
 * model's segments are not reflected.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.Generic;
    using RENRILIA.EDIDEditor.Model;
    using RENRILIA.Infrastructure.ViewModels;

    /// <summary>
    /// HDR Dynamic Meta Data block VM
    /// </summary>
    public class HDRDynamicMetaDataBlockVM : ViewModel, IHDRDynamicMetaDataBlockVM
    {
        #region Constructor(s) and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="HDRDynamicMetaDataBlockVM"/> class.
        /// </summary>
        /// <param name="hdrDynamicMetaDataBlock">HDR Dynamic Meta Data block</param>
        public HDRDynamicMetaDataBlockVM(IHDRDynamicMetaDataBlock hdrDynamicMetaDataBlock)
            : base(Infrastructure.Resources.ResourceLocatorDefault.Instance)
        {
            _hdrDynamicMetaDataBlock = hdrDynamicMetaDataBlock;
            // Must run after the field assignment above, because it reads _hdrDynamicMetaDataBlock
            // to enumerate the segments.
            InitializeHDRDynamicMetaDataBlockSegments();
        }

        /// <summary>
        /// Initialize the child segments list
        /// </summary>
        private void InitializeHDRDynamicMetaDataBlockSegments()
        {
            foreach (var segment in _hdrDynamicMetaDataBlock.HDRDynamicMetaDataBlockSegments)
            {
                var dynamicMetadataBlockSegment = new HDRDynamicMetaDataBlockSegmentsVM();
                dynamicMetadataBlockSegment.LengthOfHDRTypeSegment = segment.LengthOfHDRTypeSegment.ToString();
                dynamicMetadataBlockSegment.Type = GetSegmentTypeString(segment.Type);
                // Formatted as at least two uppercase hex digits plus a trailing space, so a flag
                // of 5 becomes "05 " and 300 becomes "12C ".
                dynamicMetadataBlockSegment.Flag = string.Format("{0:X02} ", segment.Flag);
                dynamicMetadataBlockSegment.OptionalFields = GetOptionalFieldsString(segment.OptionalFields);
                // Adding through the property creates the backing list on the first segment.
                HDRDynamicMetaDataBlockSegmentsVM.Add(dynamicMetadataBlockSegment);
            }
        }

        /// <summary>
        /// Gets the OptionalFieldString
        /// </summary>
        /// <param name="optionalFields">OptionalField</param>
        /// <returns>OptionalFieldStr</returns>
        private string GetOptionalFieldsString(List<int> optionalFields)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            foreach (var value in optionalFields)
            {
                // Each value is written as hex with a trailing space, so [1, 255] gives "01 FF ";
                // an empty list gives an empty string.
                builder.Append(string.Format("{0:X02} ", value));
            }

            return builder.ToString();
        }

        /// <summary>
        /// Gets the Segment type string
        /// </summary>
        /// <param name="type">Type</param>
        /// <returns>Segment type</returns>
        private string GetSegmentTypeString(int type)
        {
            string segmentTypeStr = string.Empty;
            switch (type)
            {
                case 1:
                    segmentTypeStr = "Type 1 (SMPTE ST 2094-10)";
                    break;
                case 2:
                    segmentTypeStr = "Type 2(ETSI TS 103 433)";
                    break;
                case 3:
                    segmentTypeStr = "Type 3 (ITU-T H.265)";
                    break;
                case 4:
                    segmentTypeStr = "Type 4 (SMPTE ST 2094-40)";
                    break;
                // Any type outside 1 to 4 is shown as its plain decimal number, so 7 becomes "7".
                default:
                    segmentTypeStr = type.ToString();
                    break;
            }

            return segmentTypeStr;
        }

        #endregion

        #region Private component(s)

        /// <summary>
        /// HDR dynamic Meta data block object
        /// </summary>
        private readonly IHDRDynamicMetaDataBlock _hdrDynamicMetaDataBlock;

        /// <summary>
        /// Backing list for the segment view models; it stays null until the property below first
        /// creates it.
        /// </summary>
        private List<IHDRDynamicMetaDataBlockSegmentsVM> _hdrDynamicMetaDataBlockSegments;

        #endregion            

        #region Properties

        /// <summary>
        /// Gets SectionHeader
        /// </summary>
        private string SectionHeader
        {
            get
            {
                return ResourceLocator.GetResourceString("Fixed_HDRDynamicMetaDataBlockSectionHeader");
            }
        }

        /// <summary>
        /// Gets SupportedDynamicMetadataTypesLabel
        /// </summary>
        private string SupportedDynamicMetadataTypesLabel
        {
            get
            {
                return ResourceLocator.GetResourceString("Type_SupportedDynamicMetadataTypesLabel");
            }
        }

        /// <summary>
        /// Gets SupportFlagsLabel
        /// </summary>
        private string SupportFlagsLabel
        {
            get
            {
                return ResourceLocator.GetResourceString("Fixed_SupportFlagsLabel");
            }
        }

        /// <summary>
        /// Gets OptionalFieldsLabel
        /// </summary>
        private string OptionalFieldsLabel
        {
            get
            {
                return ResourceLocator.GetResourceString("Type_OptionalFieldsLabel");
            }
        }

        /// <summary>
        /// Getss Dynammic metadata block segments
        /// </summary>
        public List<IHDRDynamicMetaDataBlockSegmentsVM> HDRDynamicMetaDataBlockSegmentsVM
        {
            // Creates the list on first access and then returns the same instance, so items added
            // by the constructor and items read by the report are in one list.
            get { return _hdrDynamicMetaDataBlockSegments ?? (_hdrDynamicMetaDataBlockSegments = new List<IHDRDynamicMetaDataBlockSegmentsVM>()); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Generates report content
        /// </summary>
        /// <returns>The row content</returns>
        public IList<IReportRowVM> GenerateReportRowContent()
        {
            var rows = new List<IReportRowVM>();
            rows.Add(new TitleIndentedVM(SectionHeader));
            rows.Add(new RowWith1ColumnVM(SupportedDynamicMetadataTypesLabel));
            // Each segment adds three rows: its type, its flag and its optional fields. With two
            // segments the method returns 2 + 6 + 1 = 9 rows.
            foreach (var segment in HDRDynamicMetaDataBlockSegmentsVM)
            {
                rows.AddRange(new List<IReportRowVM>
                        {
                          new RowWith1ColumnLevel2IndentVM(segment.Type),
                          new RowWith2ColumnsLevel3IndentVM(SupportFlagsLabel, segment.Flag),
                          new RowWith2ColumnsLevel3IndentVM(OptionalFieldsLabel, segment.OptionalFields),
                        });
            }

            // A blank indented title is appended to close the section.
            rows.Add(new TitleIndentedVM(string.Empty));
            return rows;
        }

        #endregion
    }
}
