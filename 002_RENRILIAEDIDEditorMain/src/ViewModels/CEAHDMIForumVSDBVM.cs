using System.Collections.Generic;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    /// <summary>
    /// The view model for HDMI Forum VSDB object.
    /// </summary>
    internal class CEAHDMIForumVSDBVM : ViewModel, ICEAHDMIForumVSDBVM
    {
        #region Variables

        /// <summary>
        /// The HDMI Forum VSDB model object
        /// </summary>
        protected readonly ICEAHDMIForumVendorSpecificDataBlock _hdmiForumVSDB;

        #endregion Variables

        #region LocalizableStrings
        /// <summary>
        /// localizable string for section header
        /// </summary>
        protected string SectionHeader { get { return ResourceLocator.GetResourceString("Fixed_HdmiForumVSDBSectionHeader"); } }

        /// <summary>
        /// localizable string for version
        /// </summary>
        protected string VersionLabel { get { return ResourceLocator.GetResourceString("Fixed_VersionLabel"); } }

        /// <summary>
        /// localizable string for Max TMDS Character rate
        /// </summary>
        protected string MaxTMDSCharRateLabel { get { return ResourceLocator.GetResourceString("Fixed_MaxTMDSCharRateLabel"); } }

        /// <summary>
        /// localizable string for OSD Disparity 3D
        /// </summary>
        protected string OSDDisparity3DLabel { get { return ResourceLocator.GetResourceString("Fixed_OSDDisparity3DLabel"); } }

        /// <summary>
        /// localizable string for Dual View 3D
        /// </summary>
        protected string DualView3DLabel { get { return ResourceLocator.GetResourceString("Fixed_DualView3DLabel"); } }

        /// <summary>
        /// localizable string for Independent View 3D
        /// </summary>
        protected string IndependentView3DLabel { get { return ResourceLocator.GetResourceString("Fixed_IndependentView3DLabel"); } }

        /// <summary>
        /// localizable string for LTE Scramble
        /// </summary>
        protected string LTEScrambleLabel { get { return ResourceLocator.GetResourceString("Fixed_LTEScrambleLabel"); } }

        /// <summary>
        /// localizable string for CCB PCI
        /// </summary>
        protected string CCBPCILabel { get { return ResourceLocator.GetResourceString("Fixed_CCBPCILabel"); } }

        /// <summary>
        /// localizable string for SCDC read request
        /// </summary>
        protected string SCDCReadRequestLabel { get { return ResourceLocator.GetResourceString("Fixed_SCDCReadRequestLabel"); } }

        /// <summary>
        /// localizable string for SCDC Functionality
        /// </summary>
        protected string SCDCFunctionalityLabel { get { return ResourceLocator.GetResourceString("Fixed_SCDCFunctionalityLabel"); } }

        /// <summary>
        /// localizable string for Deep Color YUV420
        /// </summary>
        protected string DeepColorYUV420Label { get { return ResourceLocator.GetResourceString("Fixed_DeepColorYUV420Label"); } }

        #endregion LocalizableStrings

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CEAHDMIForumVSDBVM"/> class.
        /// </summary>
        /// <param name="hdmiForumVSDB">Model containing HDMI Forum VSDB object.</param>
        public CEAHDMIForumVSDBVM(ICEAHDMIForumVendorSpecificDataBlock hdmiForumVSDB)
            : base(ResourceLocatorDefault.Instance)
        {
            _hdmiForumVSDB = hdmiForumVSDB;
        }

        #endregion Constructor

        #region ICEAHDMIForumVSDBVM Implementation

        /// <summary>
        /// Gets a value indicating whether HDMI Forum VSDB has Deep
		/// Color 420 10 bits Support.
        /// </summary>
        /// <value>The display string for deep color 420 10 bits support.</value>
        public string DeepColor10Bits { get { return StringDisplayHelper.GetSupportedDisplayString(_hdmiForumVSDB.DC30Bit420); } }

        /// <summary>
        /// Gets a value indicating whether HDMI Forum VSDB has Deep
		/// Color 420 12 bits Support.
        /// </summary>
        /// <value>The display string for deep color 420 12 bits support.</value>
        public string DeepColor12Bits { get { return StringDisplayHelper.GetSupportedDisplayString(_hdmiForumVSDB.DC36Bit420); } }

        /// <summary>
        /// Gets a value indicating whether HDMI Forum VSDB has Deep
		/// Color 420 16 bits Support.
        /// </summary>
        /// <value>The display string for deep color 420 16 bits support.</value>
        public string DeepColor16Bits { get { return StringDisplayHelper.GetSupportedDisplayString(_hdmiForumVSDB.DC48Bit420); } }

        /// <summary>
        /// Gets a value indicating whether HDMI Forum VSDB
		/// has Dual View Support.
        /// </summary>
        /// <value>The display string for dual view support.</value>
        public string DualView { get { return StringDisplayHelper.GetSupportedDisplayString(_hdmiForumVSDB.DualView); } }

        /// <summary>
        /// Gets the Registration ID of HDMI Forum.
        /// </summary>
        /// <value>The IEEE registration id.</value>
        public string IEEERegistrationIdentifier { get { return _hdmiForumVSDB.IEEERegID + " (HDMI Forum)"; } }

        /// <summary>
        /// Gets a value indicating whether HDMI Forum VSDB has Independent View Support.
        /// </summary>
        /// <value>The display string for Independent View support.</value>
        public string IndependentView { get { return StringDisplayHelper.GetSupportedDisplayString(_hdmiForumVSDB.IndependentView); } }

        /// <summary>
        /// Gets a value indicating whether HDMI Forum VSDB has LTE 340 MCSC Scramble Support.
        /// </summary>
        /// <value>The display string for LTE 340 MCSC Scramble support.</value>
        public string LTE340Scramble { get { return StringDisplayHelper.GetSupportedDisplayString(_hdmiForumVSDB.LTE340McscScramble); } }

        /// <summary>
        /// Gets a value indicating whether HDMI Forum VSDB has CCBPCI Support.
        /// </summary>
        /// <value>The display string for CCBPCI support.</value>
        public string CCBPCI { get { return StringDisplayHelper.GetSupportedDisplayString(_hdmiForumVSDB.CCBPCI); } }

        /// <summary>
        /// Gets the max TMDS character rate string.
        /// </summary>
        /// <value>The max TMDS character rate.</value>
        public string MaxTMDSCharacterRate { get { return StringDisplayHelper.GetDisplayString(_hdmiForumVSDB.MaxTMDSCharacterRate, "MHz"); } }

        /// <summary>
        /// Gets a value indicating whether HDMI Forum VSDB has OSD Disparity of 3D Support.
        /// </summary>
        /// <value>The display string for OSD Disparity support.</value>
        public string OSDDisparity3D { get { return StringDisplayHelper.GetSupportedDisplayString(_hdmiForumVSDB.OSDDisparity3D); } }

       /// <summary>
        /// Gets a value indicating whether TMDS is RR capable.
        /// </summary>
        /// <value>The display string for the read request capability.</value>
        public string ReadRequest
        {
            get { return !_hdmiForumVSDB.RRCapable.Equals(Supported.Yes) ? ResourceLocator.GetResourceString("Fixed_NotCapable") : ResourceLocator.GetResourceString("Fixed_Capable"); }
        }

        /// <summary>
        /// Gets a value indicating whether HDMI Forum VSDB has SCDC Support.
        /// </summary>
        /// <value>The display string for SCDC support.</value>
        public string SCDC { get { return StringDisplayHelper.GetSupportedDisplayString(_hdmiForumVSDB.SCDC); } }

        /// <summary>
        /// Gets the Version of HDMI Forum VSDB.
        /// </summary>
        public int Version { get { return _hdmiForumVSDB.Version; } }

        #endregion HDMI Forum VSDB Properties

        #region IReportRowContent implementation

        /// <summary>
        /// Generates the report row.
        /// </summary>
        /// <returns>List of IReportRowVM.</returns>
        public IList<IReportRowVM> GenerateReportRowContent()
        {
            var reportRows = new List<IReportRowVM>();

            reportRows.Add(new TitleIndentedVM(SectionHeader));
            reportRows.Add(new RowWith2ColumnsIndentedVM(ResourceLocator.GetResourceString("Fixed_IEEERegIDLabel"), IEEERegistrationIdentifier));
            reportRows.Add(new RowWith2ColumnsIndentedVM(VersionLabel, Version.ToString()));
            reportRows.Add(new RowWith2ColumnsIndentedVM(MaxTMDSCharRateLabel, MaxTMDSCharacterRate));
            reportRows.Add(new RowWith2ColumnsIndentedVM(OSDDisparity3DLabel, OSDDisparity3D));
            reportRows.Add(new RowWith2ColumnsIndentedVM(DualView3DLabel, DualView));
            reportRows.Add(new RowWith2ColumnsIndentedVM(IndependentView3DLabel, IndependentView));
            reportRows.Add(new RowWith2ColumnsIndentedVM(LTEScrambleLabel, LTE340Scramble));
            reportRows.Add(new RowWith2ColumnsIndentedVM(CCBPCILabel, CCBPCI));
            reportRows.Add(new RowWith2ColumnsIndentedVM(SCDCReadRequestLabel, ReadRequest));
            reportRows.Add(new RowWith2ColumnsIndentedVM(SCDCFunctionalityLabel, SCDC));
            reportRows.Add(new RowWith1ColumnVM(DeepColorYUV420Label));
            reportRows.Add(new RowWith2ColumnsLevel2IndentVM(ResourceLocator.GetResourceString("Fixed_BitsPerColor10Label"), DeepColor10Bits));
            reportRows.Add(new RowWith2ColumnsLevel2IndentVM(ResourceLocator.GetResourceString("Fixed_BitsPerColor12Label"), DeepColor12Bits));
            reportRows.Add(new RowWith2ColumnsLevel2IndentVM(ResourceLocator.GetResourceString("Fixed_BitsPerColor16Label"), DeepColor16Bits));

            reportRows.Add(new TitleIndentedVM(string.Empty));
            return reportRows;
        }

        #endregion IReportRowContent implementation
    }
}
