namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    #region RENRILIA References

    using Infrastructure.ViewModels;
    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// Base VM for YCbCr420 Data Blocks
    /// </summary>
    internal abstract class CEAYCbCr420DataBlockVMBase : ViewModel, ICEAVideoDataBlockVM
    {
        #region Constructor

        /// <summary>
        /// YUV420 Constructor
        /// </summary>
        public CEAYCbCr420DataBlockVMBase()
            : base(Infrastructure.Resources.ResourceLocatorDefault.Instance)
        {
        }

        #endregion

        #region Private member variables

        /// <summary>
        /// SVDsVM
        /// </summary>
        private IList<ICEAShortVideoDescriptorVM> _shortVideoDescriptorsVM;

        #endregion

        #region ICEAVideoDataBlockVM Members

        /// <summary>
        /// YCbCr420 SVDsVM
        /// </summary>
        public IList<ICEAShortVideoDescriptorVM> ShortVideoDescriptorsVM
        {
            get
            {
                return _shortVideoDescriptorsVM ?? (_shortVideoDescriptorsVM = InitializeSVDsVM());
            }
        }

        /// <summary>
        /// Intialize the data for SVDsVM
        /// </summary>
        /// <returns>SVDsVM</returns>
        protected abstract IList<ICEAShortVideoDescriptorVM> InitializeSVDsVM();

        /// <summary>
        /// Subclasses must implement this method should specify the section header for the typical data block
        /// Example: in case of HDMITMDS: SectionHeader is ResourceLocator.GetResourceString("Fixed_HDMITMDSSectionHeader")
        /// </summary>
        protected abstract string SectionHeader
        {
            get;
        }

        #endregion

        #region ICEAVideoDataBlockBaseVM Members

        /// <summary>
        /// Method to generate the report row content
        /// </summary>
        /// <returns>The row content</returns>
        public IList<IReportRowVM> GenerateReportRowContent()
        {
            var rows = new List<IReportRowVM>();
            rows.Add(new TitleIndentedVM(SectionHeader));
            foreach (var svd in ShortVideoDescriptorsVM)
            {
                var vicString = string.IsNullOrEmpty(svd.IsNative) ? string.Format("VIC {0}", svd.VIC) :
                                                                     string.Format("VIC {0} ({1})", svd.VIC, svd.IsNative);
                rows.Add(new RowWith4ColumnsVM(svd.Resolution, svd.Frequency, svd.AspectRatio, vicString));
            }

            rows.Add(new TitleIndentedVM(string.Empty));
            return rows;
        }

        #endregion
    }
}
