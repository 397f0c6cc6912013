namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    #region RENRILIA References

    using System.Collections.Generic;
    using System.Text;
    using RENRILIA.EDIDEditor.Model;
    using RENRILIA.Infrastructure.ViewModels;

    #endregion

    /// <summary>
    /// Implements Vesa Video Timing Block Extension
    /// </summary>
    public class CEAVesaVideoTimingBlockExtensionVM : ViewModel, ICEAVesaVideoTimingBlockExtensionVM
    {
        #region Constructor(s) and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CEAVesaVideoTimingBlockExtensionVM"/> class.
        /// </summary>
        /// <param name="vesaVideoTimingBlockExtension">Vesa timing block extension object</param>
        public CEAVesaVideoTimingBlockExtensionVM(ICEAVesaVideoTimingBlockExtension vesaVideoTimingBlockExtension)
            : base(Infrastructure.Resources.ResourceLocatorDefault.Instance)
        {
            _vesaVideoTimingBlockExtension = vesaVideoTimingBlockExtension;
        }

        #endregion

        #region Private Component(s)

        /// <summary>
        /// Vesa Video Timing Block Extension model
        /// </summary>
        private readonly ICEAVesaVideoTimingBlockExtension _vesaVideoTimingBlockExtension;

        #endregion

        #region Properties

        /// <summary>
        /// Gets SectionHeader
        /// </summary>
        private string SectionHeader
        {
            get
            {
                return ResourceLocator.GetResourceString("Fixed_VESAVideoTimingBlockExtensionSectionHeader");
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
                return GetPayloadDisplayString(_vesaVideoTimingBlockExtension.Payload);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Generates the Report Row Content
        /// </summary>
        /// <returns>list of Row Contents</returns>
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
