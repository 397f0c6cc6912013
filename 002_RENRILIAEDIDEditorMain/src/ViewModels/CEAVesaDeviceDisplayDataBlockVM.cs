namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    #region RENRILIA References

    using System.Collections.Generic;
    using System.Text;
    using Infrastructure.ViewModels;

    #endregion

    /// <summary>
    /// VM for VESA Device Display Data Block
    /// </summary>
    internal class CEAVesaDeviceDisplayDataBlockVM : ViewModel, ICEAVesaDeviceDisplayDataBlockVM
    {
        #region Constructor(s) and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CEAVesaDeviceDisplayDataBlockVM"/> class.
        /// </summary>
        /// <param name="vesaDeviceDisplayDataBlock">Vesa Device Display Data Block</param>
        public CEAVesaDeviceDisplayDataBlockVM(RENRILIA.EDIDEditor.Model.ICEAVesaDeviceDisplayDataBlock vesaDeviceDisplayDataBlock)
            : base(Infrastructure.Resources.ResourceLocatorDefault.Instance)
        {
            _vesaDeviceDisplayDataBlock = vesaDeviceDisplayDataBlock;
        }

        #endregion

        #region Private Component(s)

        /// <summary>
        /// Belongs to VESA Device Display Data Block Model
        /// </summary>
        private readonly Model.ICEAVesaDeviceDisplayDataBlock _vesaDeviceDisplayDataBlock;

        #endregion

        #region Properties

        /// <summary>
        /// Gets SectionHeader
        /// </summary>
        private string SectionHeader
        {
            get
            {
                return ResourceLocator.GetResourceString("Fixed_VESADeviceDisplayDataBlockSectionHeader");
            }
        }

        /// <summary>
        /// Gets PayloadDataLabel
        /// </summary>
        private string PayloadDataLabel
        {
            get
            {
                return ResourceLocator.GetResourceString("Fixed_PayloadDataLabel");
            }
        }

        /// <summary>
        /// Gets the Payload
        /// </summary>
        public string Payload
        {
            get
            {
                return GetPayloadDisplayString(_vesaDeviceDisplayDataBlock.Payload);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Generates the report row content
        /// </summary>
        /// <returns>Report content</returns>
        public IList<IReportRowVM> GenerateReportRowContent()
        {
            return new List<IReportRowVM>
                       {
                          new TitleIndentedVM(SectionHeader),
                          new RowWith2ColumnsIndentedVM(PayloadDataLabel, Payload),
                          new TitleIndentedVM(string.Empty)
                       };
        }
        
        /// <summary>
        /// Get the get display string for the payload
        /// </summary>
        /// <param name="payload">Payload data</param>
        /// <returns>Payload data display string</returns>
        private static string GetPayloadDisplayString(IList<int> payload)
        {
            var builder = new StringBuilder();
            foreach (var value in payload)
            {
                builder.Append(string.Format("{0:X02} ", value));
            }

            return builder.ToString();
        }

        #endregion
    }
}
