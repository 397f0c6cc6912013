/*
 * Turns an HDR static metadata block from the model into display strings and a flat list of report
 * rows. The constructor only stores the block. The supported transfer-function and
 * metadata-descriptor lists are built on first read and cached, while the three luminance strings
 * are recomputed from the block's LuminanceValues dictionary on each read.
 * GenerateReportRowContent reads these members in a fixed order: the section title, each support
 * list when it is non-empty, the luminance label with three value rows, then an empty spacer row.
 */
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    class CEAHDRStaticMetadataBlockVM:ViewModel, ICEAHDRStaticMetadataBlockVM, IReportRowContent
    {
        /// <summary>
        /// Source model block that every property reads through, so it must be non-null before any
        /// member other than the constructor is used.
        /// </summary>
        private readonly ICEAHDRStaticMetadataBlock _hdrStaticMetadataBlock;
        /// <summary>
        /// Lazily filled cache for SupportedEOTF, where null means not yet built; once built it is
        /// never refreshed, so later changes in the block's EOTF support are not reflected.
        /// </summary>
        private IList<string> _supportedEOTF;
        /// <summary>
        /// Lazily filled cache for SupportedStaticMetadata, with the same build-once rule as
        /// _supportedEOTF.
        /// </summary>
        private IList<string> _supportedStaticMetadata;
        #region Resource Strings
        private string SectionHeader { get { return ResourceLocator.GetResourceString("Fixed_HDRStaticMetadataBlockSectionHeader"); } }
        private string SupportedEOTFLabel { get { return ResourceLocator.GetResourceString("Fixed_SupportedEOTFLabel"); } }
        private string SupportedStaticMetadataLabel { get { return ResourceLocator.GetResourceString("Fixed_SupportedStaticMetadataLabel"); } }
        private string LuminanceDataLabel { get { return ResourceLocator.GetResourceString("Fixed_LuminanceDataLabel"); } }
        private string MaxLuminanceLabel { get { return ResourceLocator.GetResourceString("Fixed_MaxLuminanceLabel"); } }
        private string AverageLuminanceLabel { get { return ResourceLocator.GetResourceString("Fixed_AverageLuminanceLabel"); } }
        private string MinLuminanceLabel { get { return ResourceLocator.GetResourceString("Fixed_MinLuminanceLabel"); } }
        #endregion Resource Strings
        /// <summary>
        /// The base constructor receives the default resource locator, which the label properties
        /// and the no-data text read through ResourceLocator on every access.
        /// </summary>
        public CEAHDRStaticMetadataBlockVM(ICEAHDRStaticMetadataBlock hdrStaticMetadataBlock) : base(ResourceLocatorDefault.Instance)
        {
            _hdrStaticMetadataBlock = hdrStaticMetadataBlock;
        }

        #region Public Properties

        public string AverageLuminance
        {
            get
            {
                // The average row is fed from the MaxFrameAverage entry of the luminance
                // dictionary.
                return GetLuminanceDisplayText(Luminance.MaxFrameAverage);
            }
        }

        public string MaxLuminance
        {
            get
            {
                return GetLuminanceDisplayText(Luminance.Max);
            }
        }

        public string MinLuminance
        {
            get
            {
                return GetLuminanceDisplayText(Luminance.Min);
            }
        }

        public IList<string> SupportedEOTF
        {
            get
            {
                // The ?? assignment builds the list on the first read and returns the same
                // instance on every later read.
                return _supportedEOTF ?? (_supportedEOTF = InitializeSupportedEOTF());
            }
        }

        /// <summary>
        /// Decides whether the EOTF heading and its entries appear in the report, and reading it
        /// forces the list to be built.
        /// </summary>
        private bool IsSupportedEOTFVisible { get { return SupportedEOTF.Count > 0; } }

        public IList<string> SupportedStaticMetadata
        {
            get
            {
                return _supportedStaticMetadata ?? (_supportedStaticMetadata = InitializeSupportedStaticMetadata());
            }
        }

        private bool IsSupportedStaticMetadataVisible { get { return SupportedStaticMetadata.Count > 0; } }

        #region IReportRowContent Implementations
        /// <summary>
        /// Each call creates new row objects but reuses the cached support lists.
        /// </summary>
        public IList<IReportRowVM> GenerateReportRowContent()
        {
            var reportRows = new List<IReportRowVM>();
            reportRows.Add(new TitleIndentedVM(SectionHeader));
            // With no supported EOTF, neither the label nor any entries are emitted, so the
            // section goes straight to the metadata part.
            if (IsSupportedEOTFVisible)
            {
                reportRows.Add(new RowWith1ColumnVM(SupportedEOTFLabel));
                foreach (var eotf in SupportedEOTF)
                {
                    reportRows.Add(new RowWith1ColumnLevel2IndentVM(eotf));
                }
            }
            if (IsSupportedStaticMetadataVisible)
            {
                reportRows.Add(new RowWith1ColumnVM(SupportedStaticMetadataLabel));
                foreach (var metadata in SupportedStaticMetadata)
                {
                    reportRows.Add(new RowWith1ColumnLevel2IndentVM(metadata));
                }
            }
            // The luminance label and its three rows are always emitted; a missing value shows the
            // no-data text, and the availability flag passed with it is false. The unit is handed
            // over as the two pieces "cd/m" and "2".
            reportRows.Add(new RowWith1ColumnVM(LuminanceDataLabel));
            reportRows.Add(new RowWith2ColumnsLevel2IndentVM(MaxLuminanceLabel, MaxLuminance, IsLuminanceDataAvailable(Luminance.Max), "cd/m", "2"));
            reportRows.Add(new RowWith2ColumnsLevel2IndentVM(AverageLuminanceLabel, AverageLuminance, IsLuminanceDataAvailable(Luminance.MaxFrameAverage), "cd/m", "2"));
            reportRows.Add(new RowWith2ColumnsLevel2IndentVM(MinLuminanceLabel, MinLuminance, IsLuminanceDataAvailable(Luminance.Min), "cd/m", "2"));

            //append an empty row just to space out the section
            reportRows.Add(new TitleIndentedVM(string.Empty));
            return reportRows;
        }
        #endregion IReportRowContent Implementations

        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// A luminance counts as available when the dictionary has a key for that type, whatever
        /// value is stored under it.
        /// </summary>
        private bool IsLuminanceDataAvailable(Luminance luminanceType)
        {
            return _hdrStaticMetadataBlock.LuminanceValues.ContainsKey(luminanceType);
        }

        /// <summary>
        /// Returns the value with three decimals in the current culture, so 400 becomes "400.000"
        /// and 0.05 becomes "0.050"; when the key is absent it returns the localized no-data text
        /// and never reaches the indexer, which would otherwise throw.
        /// </summary>
        private string GetLuminanceDisplayText(Luminance luminanceType)
        {
            if (!IsLuminanceDataAvailable(luminanceType))
            {
                return ResourceLocator.GetResourceString("Fixed_NoData");
            }

            return _hdrStaticMetadataBlock.LuminanceValues[luminanceType].ToString("F3");
        }

        /// <summary>
        /// Walks every EOTF enum value in declaration order and keeps each one whose support value
        /// is anything other than Supported.No, so the list follows the enum order rather than the
        /// block's order.
        /// </summary>
        private IList<string> InitializeSupportedEOTF()
        {
            List<string> supportedEOTFs = new List<string>();

            foreach (EOTF eotf in Enum.GetValues(typeof(EOTF)))
            {
                if (!_hdrStaticMetadataBlock.IsEOTFSupported(eotf).Equals(Supported.No))
                {
                    var supportedEOTF = GetEOTFDescriptionString(eotf);
                    supportedEOTFs.Add(supportedEOTF);
                }
            }
            return supportedEOTFs;
        }

        private IList<string> InitializeSupportedStaticMetadata()
        {
            List<string> supportedMetadatas = new List<string>();

            // Applies the same filter as InitializeSupportedEOTF to every MetadataDescriptor
            // value.
            foreach (MetadataDescriptor metadataDescriptor in Enum.GetValues(typeof(MetadataDescriptor)))
            {
                if (!_hdrStaticMetadataBlock.IsMetadataDescriptorSupported(metadataDescriptor).Equals(Supported.No))
                {
                    var supportedMetadata = GetMetadataDescriptionString(metadataDescriptor);
                    supportedMetadatas.Add(supportedMetadata);
                }
            }

            return supportedMetadatas;
        }

        /// <summary>
        /// Maps the four listed EOTF values to fixed English text; any other value falls through to
        /// an empty string, which InitializeSupportedEOTF still adds to its list.
        /// </summary>
        private static string GetEOTFDescriptionString(EOTF eotf)
        {
            switch(eotf)
            {
                case EOTF.SDR:
                    return "Traditional Gamma - SDR Luminance Range";
                case EOTF.HDR:
                    return "Traditional Gamma - HDR Luminance Range";
                case EOTF.SMPTE:
                    return "SMPTE ST2084";
                case EOTF.HLG:
                    return "Hybrid Log-Gamma (HLG)";
            }
            return string.Empty;
        }

        /// <summary>
        /// Only Type1 has a description, so any other descriptor that passes the support filter is
        /// listed as an empty string.
        /// </summary>
        private static string GetMetadataDescriptionString(MetadataDescriptor metadataDescriptor)
        {
            if (metadataDescriptor == MetadataDescriptor.Type1)
            {
                return "Type 1";
            }
            return string.Empty;
        }
        #endregion Private Methods
    }
}
