/*
 * Turns an info-frame data block from the model into display strings once, in the constructor, and
 * later turns those strings into report rows. BuildInfoFrameDataBlockVM converts each short
 * descriptor into a ShortInfoFrameDescriptorVM holding the frame type name, a hex IEEE ID for
 * vendor-specific frames and a hex payload. GenerateReportRowContent reads only these prepared
 * strings, so changes made to the model after construction do not appear in the report.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Resources;
    using RENRILIA.Infrastructure.ViewModels;
    using System.Collections.Generic;
    using System.Text;

    public class InfoFrameDataBlockVM : ViewModel, IInfoFrameDataBlockVM
    {
        #region Private Fields

        private readonly IInfoFrameDataBlock _infoFrameDataBlock;

        /// <summary>
        /// Stays empty unless the model's header length is zero, in which case the build sets it to
        /// the localized not-applicable text.
        /// </summary>
        private string _payload = string.Empty;

        private string _supportedVSIFs = string.Empty;

        private List<IShortInfoFrameDescriptorVM> _shortInfoFrameDescriptors;

        #endregion

        #region Fixed Text

        private string SectionHeader => ResourceLocator.GetResourceString("Fixed_InfoFrameDataBlockSectionHeader");

        private string PayloadDataLabel => ResourceLocator.GetResourceString("Fixed_PayloadDataLabel");

        private string IEEERegIDLabel => ResourceLocator.GetResourceString("Fixed_IEEERegIDLabel");

        #endregion

        #region Private Maps
        /// <summary>
        /// Indexed directly, so a frame type missing from this map throws KeyNotFoundException
        /// during the build. The report also compares against the vendor-specific text here to spot
        /// vendor-specific descriptors.
        /// </summary>
        private Dictionary<InfoFrameType, string> InfoFrameTypeToStringMap = new Dictionary<InfoFrameType, string>
        {
            {InfoFrameType.Reserved, "Reserved" },
            {InfoFrameType.VendorSpecific, "Vendor Specific" },
            {InfoFrameType.AuxiliaryVideoInformation, "Auxiliary Video Information" },
            {InfoFrameType.SourceProductDescription, "Source Product Description" },
            {InfoFrameType.Audio, "Audio" },
            {InfoFrameType.MPEGSource, "MPEG Source" },
            {InfoFrameType.NTSC_VBI, "NTSC VBI" },
            {InfoFrameType.DynamicRangeAndMastering, "Dynamic Range and Mastering" },
        };



        #endregion

        #region Public Contructors/Destructor/Indexers

        public InfoFrameDataBlockVM(IInfoFrameDataBlock infoFrameDataBlock) : base(ResourceLocatorDefault.Instance)
        {
            _infoFrameDataBlock = infoFrameDataBlock;

            BuildInfoFrameDataBlockVM();
        }
        #endregion
        #region Public Properties
        public string Payload => _payload;
        public string SupportedVSIFs => _supportedVSIFs;
        /// <summary>
        /// Created on first access, so it is never null; the build fills it through this property.
        /// </summary>
        public List<IShortInfoFrameDescriptorVM> ShortInfoFrameDescriptors => _shortInfoFrameDescriptors ?? (_shortInfoFrameDescriptors = new List<IShortInfoFrameDescriptorVM>());
        #endregion



        #region Public Methods
        public IList<IReportRowVM> GenerateReportRowContent()
        {
            var reportRows = new List<IReportRowVM>();

            reportRows.Add(new TitleIndentedVM(SectionHeader));
            reportRows.Add(new RowWith2ColumnsIndentedVM(ResourceLocator.GetResourceString("Fixed_SupportedVSIF"), SupportedVSIFs));
            reportRows.Add(new RowWith2ColumnsIndentedVM(PayloadDataLabel, Payload));


            // Descriptors are numbered from 1, and the number is the argument passed to the
            // localized format string.
            var shortInfoFrameDescriptorCount = 1;
            foreach (var shortInfoFrameDescriptor in ShortInfoFrameDescriptors)
            {
                reportRows.Add(new RowWith1ColumnVM(string.Format(ResourceLocator.GetResourceString("Fixed_ShortInfoFrameDescriptor"), shortInfoFrameDescriptorCount++)));
                reportRows.Add(new RowWith2ColumnsLevel2IndentVM(ResourceLocator.GetResourceString("Fixed_InfoFrameType"), shortInfoFrameDescriptor.FrameType));
                // Vendor-specific frames are recognized by their display text, so this check
                // relies on the same map entry used by the build; only they get an IEEE ID row.
                if (shortInfoFrameDescriptor.FrameType.Equals(InfoFrameTypeToStringMap[InfoFrameType.VendorSpecific]))
                {
                    reportRows.Add(new RowWith2ColumnsLevel2IndentVM(IEEERegIDLabel, shortInfoFrameDescriptor.IEEERegistrationID));
                }
                reportRows.Add(new RowWith2ColumnsLevel2IndentVM(PayloadDataLabel, shortInfoFrameDescriptor.Payload));
            }

            // An empty title row acts as a spacer that closes the section.
            reportRows.Add(new TitleIndentedVM(string.Empty));

            return reportRows;
        }
        #endregion

        #region Private Methods
        private void BuildInfoFrameDataBlockVM()
        {
            if (_infoFrameDataBlock.InfoFrameProcessingDescHeaderLength == 0)
            {
                _payload = ResourceLocator.GetResourceString("Fixed_NotApplicable");
            }
            _supportedVSIFs = _infoFrameDataBlock.SupportedVSIFs.ToString();

            foreach (var infoFrame in _infoFrameDataBlock.ShortInfoFrameDescriptors)
            {
                var shortInfoFrameDescriptor = new ShortInfoFrameDescriptorVM();

                shortInfoFrameDescriptor.FrameType = InfoFrameTypeToStringMap[infoFrame.FrameType];

                if (infoFrame.FrameType == InfoFrameType.VendorSpecific)
                {
                    // X6 pads to six uppercase hex digits, so an ID of 0x1A2B becomes "0x001A2B".
                    shortInfoFrameDescriptor.IEEERegistrationID = string.Format("0x{0:X6}", infoFrame.IEEERegistrationID);
                }

                if (infoFrame.Payload != null)
                {
                    var payloadData = new StringBuilder();

                    // Each element becomes two uppercase hex digits plus a space, so {0x0A, 0xFF}
                    // gives "0A FF " with a trailing space. An empty payload gives an empty
                    // string, not the not-applicable text.
                    foreach (var data in infoFrame.Payload)
                    {
                        payloadData.Append($"{data.ToString("X2")} ");
                    }
                    shortInfoFrameDescriptor.Payload = payloadData.ToString();
                }
                else
                {
                    // A null payload shows as not applicable instead of being left empty.
                    shortInfoFrameDescriptor.Payload = ResourceLocator.GetResourceString("Fixed_NotApplicable");
                }

                ShortInfoFrameDescriptors.Add(shortInfoFrameDescriptor);
            }
        }

        #endregion    
    }

}
