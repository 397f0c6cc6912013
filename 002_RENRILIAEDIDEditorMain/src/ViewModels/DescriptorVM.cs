using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Contracts.Resources;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    /// <summary>
    /// View Model class for a Descriptor for which no text is defined. I.e. this descriptor is not used.
    /// </summary>
    internal class DescriptorVM : ViewModel, IDescriptorVM
    {
        #region Private Fields
        private readonly int _descriptorNumber;
        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DescriptorVM"/> class.
        /// </summary>
        /// <param name="descriptorNumber">The descriptor number that should be used for generating the localized header string for this descriptor</param>
        public DescriptorVM(int descriptorNumber)
            : base(ResourceLocatorDefault.Instance)
        {
            _descriptorNumber = descriptorNumber;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets the localized section header string
        /// </summary>
        public string DescriptorHeader
        {
            get { return string.Format(ResourceLocator.GetResourceString("Fixed_DescriptorNotUsedHeader"), _descriptorNumber); }
        }

        #endregion Public Properties
        #region Private Properties

        /// <summary>
        /// Gets the localized section header string
        /// </summary>
        private string SectionHeader
        {
            get { return DescriptorHeader; }
        }

        #endregion Private Properties

        #region Public Methods

        /// <summary>
        /// Generates the report rows for this descriptor.
        /// </summary>
        public IList<IReportRowVM> GenerateReportRowContent()
        {
            var reportRowContent = new List<IReportRowVM>
            {
                new TitleIndentedVM(SectionHeader),
                new TitleIndentedVM(string.Empty)
            };
            return reportRowContent;
        }
        #endregion Public Methods
    }
}
