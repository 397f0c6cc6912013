/*
 * Turns a CEA video capability data block into report text. Flags read from the model are mapped
 * to localized strings, and GenerateReportRowContent lists them under a section header with a
 * trailing blank row. The three scan-behaviour properties each read two flags and handle the case
 * where both are clear with their own message. Every other pair goes to GetScanSupport, which
 * decodes it as a two-bit value. The two quantization properties test a single flag each. Every
 * property queries the model on each read; nothing is cached.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RENRILIA.EDIDEditor.Main.Interfaces;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    [Export(typeof(ICEAVideoCapabilityDataBlockVM))]
    public class CEAVideoCapabilityDataBlockVM : ViewModel, ICEAVideoCapabilityDataBlockVM
    {
        #region Private Members

        private readonly ICEAVideoCapabilityDataBlock _vcdb;

        #endregion //Private Members

        #region Constructor

        public CEAVideoCapabilityDataBlockVM(ICEAVideoCapabilityDataBlock vcdb)
            : base(ResourceLocatorDefault.Instance)
        {
            _vcdb = vcdb;
        }

        #endregion //Constructor

        #region Public Properties

        public string SectionHeader { get { return ResourceLocator.GetResourceString("Fixed_VideoCapabilityDataBlockSectionHeader"); } }
        public string CEScanBehaviorLabel { get { return ResourceLocator.GetResourceString("Fixed_CEScanBehaviorLabel"); } }
        public string ITScanBehaviorLabel { get { return ResourceLocator.GetResourceString("Fixed_ITScanBehaviorLabel"); } }
        public string PTScanBehaviorLabel { get { return ResourceLocator.GetResourceString("Fixed_PTScanBehaviorLabel"); } }
        public string RGBQuantizationRangeLabel { get { return ResourceLocator.GetResourceString("Fixed_RGBQuantizationRangeLabel"); } }
        public string YCCQuantizationRangeLabel { get { return ResourceLocator.GetResourceString("Fixed_YCCQuantizationRangeLabel"); } }

        /// <summary>
        /// If both CE flags are clear, a CE-specific "not supported" message is returned rather
        /// than any text from GetScanSupport.
        /// </summary>
        public string CEScanBehavior
        {
            get
            {
                var bit0 = _vcdb.IsVideoCapabilitySupported(VideoCapability.SCE0);
                var bit1 = _vcdb.IsVideoCapabilitySupported(VideoCapability.SCE1);
                if (!bit0 && !bit1)
                {
                    return ResourceLocator.GetResourceString("Fixed_CEFormatsNotSupported");
                }
                return GetScanSupport(bit1, bit0);
            }
        }

        /// <summary>
        /// Decoded the same way as CEScanBehavior, using the IT flag pair, with an IT-specific
        /// message when both are clear.
        /// </summary>
        public string ITScanBehavior
        {
            get
            {
                var bit0 = _vcdb.IsVideoCapabilitySupported(VideoCapability.SIT0);
                var bit1 = _vcdb.IsVideoCapabilitySupported(VideoCapability.SIT1);
                if (!bit1 && !bit0)
                {
                    return ResourceLocator.GetResourceString("Fixed_ITFormatsNotSupported");
                }
                return GetScanSupport(bit1, bit0);
            }
        }

        /// <summary>
        /// For the PT pair, the both-clear case shows the generic no-data text instead of a
        /// section-specific message.
        /// </summary>
        public string PTScanBehavior
        {
            get
            {
                var bit0 = _vcdb.IsVideoCapabilitySupported(VideoCapability.SPT0);
                var bit1 = _vcdb.IsVideoCapabilitySupported(VideoCapability.SPT1);
                if (!bit1 && !bit0)
                {
                    return ResourceLocator.GetResourceString("Fixed_NoData");
                }
                return GetScanSupport(bit1, bit0);
            }
        }

        /// <summary>
        /// A set flag means the range is selectable and gets its own text. A clear flag gives the
        /// no-data text, not a "fixed range" message.
        /// </summary>
        public string YCCQuantizationRange { get { return _vcdb.IsVideoCapabilitySupported(VideoCapability.QY) ? ResourceLocator.GetResourceString("Fixed_SelectableAVIYQ") : ResourceLocator.GetResourceString("Fixed_NoData"); } }
        public string RGBQuantizationRange { get { return _vcdb.IsVideoCapabilitySupported(VideoCapability.QS) ? ResourceLocator.GetResourceString("Fixed_SelectableAVIQ") : ResourceLocator.GetResourceString("Fixed_NoData"); } }

        #endregion //Public Properties

        #region Public ReportRow Methods

        public IList<IReportRowVM> GenerateReportRowContent()
        {
            // The order of this initializer fixes the line order in the report. Each value
            // property is evaluated once while the list is built.
            IList<IReportRowVM> contents = new List<IReportRowVM>()
            {
                new TitleIndentedVM(SectionHeader),
                new RowWith2ColumnsIndentedVM(CEScanBehaviorLabel, CEScanBehavior),
                new RowWith2ColumnsIndentedVM(ITScanBehaviorLabel, ITScanBehavior),
                new RowWith2ColumnsIndentedVM(PTScanBehaviorLabel, PTScanBehavior),
                new RowWith2ColumnsIndentedVM(RGBQuantizationRangeLabel, RGBQuantizationRange),
                new RowWith2ColumnsIndentedVM(YCCQuantizationRangeLabel, YCCQuantizationRange),
                new TitleIndentedVM(string.Empty)
            };
            return contents;
        }

        #endregion //Public ReportRow Methods

        #region Private Methods

        /// <summary>
        /// Arguments are high bit first, then low bit. For example, SCE1 set and SCE0 clear forms
        /// code 10, which gives the always-underscanned text; 01 gives always-overscanned and 11
        /// gives both.
        /// </summary>
        private string GetScanSupport(bool bit1, bool bit0)
        {
            //01, Overscan Always
            if (!bit1 && bit0)
            {
                return ResourceLocator.GetResourceString("Fixed_AlwaysOverscanned");
            }

            //10, Underscan Always
            if (bit1 && !bit0)
            {
                return ResourceLocator.GetResourceString("Fixed_AlwaysUnderscanned");
            }

            //11, Both Supported
            if (bit1 && bit0)
            {
                return ResourceLocator.GetResourceString("Fixed_OverAndUnderscan");
            }

            //00, N/A
            return ResourceLocator.GetResourceString("Fixed_NotApplicable");
        }

        #endregion //Private Methods
    }
}
