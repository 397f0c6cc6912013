/*
 * Turns an EDID's display parameters, plus the version from its vendor/product information, into
 * localized strings and a list of report rows. The constructor stores both model objects. The
 * properties read those objects on every access and look up localized text through the
 * ResourceLocator inherited from ViewModel. GenerateReportRowContent builds a header row, three
 * label/value rows and a blank closing row, using private helpers that map raw English model
 * values such as "Digital" or "Standby" to localized text.
 */
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Contracts.Resources;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;
using System.Collections.Generic;
using System.Text;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    /// <summary>
    /// View Model class for the Display Parameters of the EDID.
    /// </summary>
    internal class DisplayParametersVM : ViewModel, IDisplayParametersVM
    {
        #region Private Fields
        private readonly IDisplayParameters _displayParameters;
        private readonly IVendorProductInformation _vendorProductInformation;
        /// <summary>
        /// These three constants are the raw power-management tokens expected in the model string;
        /// the helper compares against them with case-sensitive Equals.
        /// </summary>
        private const string Standby = "Standby";
        private const string Suspend = "Suspend";
        private const string ActiveOffSleep = "Active off/Sleep";
        #endregion Private Fields

        #region Protected Properties

        /// <summary>
        /// Gets the localized video input definition label
        /// </summary>
        protected string VideoInputDefinitionLabel
        {
            get { return ResourceLocator.GetResourceString("Fixed_VideoInputDefinitionLabel"); }
        }

        /// <summary>
        /// Gets the localized Max Image Size label
        /// </summary>
        protected string MaxImageSizeLabel
        {
            get { return ResourceLocator.GetResourceString("Fixed_MaxImageSizeLabel"); }
        }

        /// <summary>
        /// Gets the localized Power Management label
        /// </summary>
        protected string PowerManagementLabel
        {
            get { return ResourceLocator.GetResourceString("Fixed_PowerManagementLabel"); }
        }

        #endregion Protected Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayParametersVM"/> class.
        /// </summary>
        /// <param name="displayParameters">The Display Parameters to be displayed in this view model class.</param>
        /// <param name="vendorProductInformation">The Vendor Product Information to be displayed in this view model class.</param>
        public DisplayParametersVM(IDisplayParameters displayParameters, IVendorProductInformation vendorProductInformation)
            : base(ResourceLocatorDefault.Instance)
        {
            _displayParameters = displayParameters;
            _vendorProductInformation = vendorProductInformation;
        }

        #endregion Constructors

        #region Protected Properties

        /// <summary>
        /// Gets the localized section header string
        /// </summary>
        protected string SectionHeader
        {
            // The version from the vendor/product information fills the placeholder of the
            // localized header format, so the header changes with the EDID version.
            get { return string.Format(ResourceLocator.GetResourceString("Fixed_DisplayParamtersSectionHeader"), _vendorProductInformation.Version); }
        }

        #endregion Protected Properties

        #region Public Properties

        /// <summary>
        /// Gets the max image size string
        /// </summary>
        public string MaxImageSize
        {
            get
            {
                // Both dimensions are read by orientation index. If either is zero, the size
                // counts as undefined: width 52 and height 29 gives "52 cm x 29 cm", while width
                // 52 and height 0 gives the localized undefined text. The "cm" unit text is not
                // localized.
                var width = _displayParameters.MaxImageSize[Orientation.Horizontal];
                var height = _displayParameters.MaxImageSize[Orientation.Vertical];
                return (width != 0 && height != 0)
                    ? string.Format("{0} cm x {1} cm", width, height)
                    : ResourceLocator.GetResourceString("Fixed_Undefined");
            }
        }

        /// <summary>
        /// Gets the power management string
        /// </summary>
        public string PowerManagement
        {
            get
            {
                // A null or empty model value falls back to the localized not-applicable text
                // instead of showing an empty cell.
                return !string.IsNullOrEmpty(_displayParameters.PowerManagement)
                    ? _displayParameters.PowerManagement
                    : ResourceLocator.GetResourceString("Fixed_NotApplicable");
            }
        }

        /// <summary>
        /// Gets the video signal interface string
        /// </summary>
        public string VideoSignalInterface
        {
            // This is the raw model value, not localized;
            // CreateLocalizedStringForVideoSignalInterface maps it for the report.
            get { return _displayParameters.VideoSignalInterface; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Generates the report rows for the display parameters.
        /// </summary>
        public virtual IList<IReportRowVM> GenerateReportRowContent()
        {
            // Rows appear in the report in this order, and the trailing TitleIndentedVM with an
            // empty string serves as a blank separator line before the next section.
            var reportRowContent = new List<IReportRowVM>
            {
                new TitleIndentedVM(SectionHeader),
                new RowWith2ColumnsIndentedVM(VideoInputDefinitionLabel, CreateLocalizedStringForVideoSignalInterface()),
                new RowWith2ColumnsIndentedVM(MaxImageSizeLabel, MaxImageSize),
                new RowWith2ColumnsIndentedVM(PowerManagementLabel, CreateLocalizedStringForPowerManagement()),
                new TitleIndentedVM(string.Empty)
            };
            return reportRowContent;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Only the exact, case-sensitive values "Digital" and "Analog" are mapped to localized
        /// text; any other value produces an empty report cell.
        /// </summary>
        private string CreateLocalizedStringForVideoSignalInterface()
        {
            if (VideoSignalInterface.Equals("Digital"))
            {
                return ResourceLocator.GetResourceString("Fixed_Digital");
            }
            if (VideoSignalInterface.Equals("Analog"))
            {
                return ResourceLocator.GetResourceString("Fixed_Analog");
            }
            return string.Empty;
        }

        private string CreateLocalizedStringForPowerManagement()
        {
            // With no power-management data, the PowerManagement property's localized
            // not-applicable text is returned and nothing is split.
            if (string.IsNullOrEmpty(_displayParameters.PowerManagement))
            {
                return PowerManagement;
            }
            var result = new StringBuilder();
            // After splitting on commas, the later tokens may carry a leading space. Suspend and
            // ActiveOffSleep are therefore compared after Trim, while Standby is compared
            // untrimmed and only matches a token with no surrounding spaces. Tokens that match
            // none of the three are dropped.
            var splitPowerManagementString = PowerManagement.Split(',');
            foreach (var subString in splitPowerManagementString)
            {
                if (subString.Equals(Standby))
                {
                    result.Append(ResourceLocator.GetResourceString("Fixed_Standby"));
                }
                else if (subString.Trim().Equals(Suspend))
                {
                    // A separator is added only when text already exists, so "Standby, Suspend"
                    // becomes the localized standby text, then ", ", then the localized suspend
                    // text, with no leading comma.
                    if (result.Length > 0)
                    {
                        result.Append(", ");
                    }
                    result.Append(ResourceLocator.GetResourceString("Fixed_Suspend"));
                }
                else if (subString.Trim().Equals(ActiveOffSleep))
                {
                    if (result.Length > 0)
                    {
                        result.Append(", ");
                    }
                    result.Append(ResourceLocator.GetResourceString("Fixed_ActiveoffSleep"));
                }
            }
            // If no token matched, this returns an empty string rather than the not-applicable
            // text.
            return result.ToString();
        }

        #endregion
    }
}
