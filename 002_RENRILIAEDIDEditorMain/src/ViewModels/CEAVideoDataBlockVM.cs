/*
 * Builds the report section for a CEA video data block. The block's short video descriptors are
 * wrapped in descriptor view models once, on first use. GenerateReportRowContent turns each
 * wrapper into a four-column row (resolution, frequency, aspect ratio and VIC text), placed
 * between a section header and a blank spacer row.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RENRILIA.EDIDEditor.Main.Interfaces;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    [Export(typeof(ICEAVideoDataBlockVM))]
    public class CEAVideoDataBlockVM : ViewModel, ICEAVideoDataBlockVM
    {
        #region Private Members

        private readonly ICEAVideoDataBlock _videoDataBlock;
        /// <summary>
        /// Null until ShortVideoDescriptorsVM is first read; after that, every read returns this
        /// same list for the life of the instance.
        /// </summary>
        private IList<ICEAShortVideoDescriptorVM> _shortVideoDescriptorsVM;

        #endregion //Private Members

        #region Constructor

        public CEAVideoDataBlockVM(ICEAVideoDataBlock videoDataBlock)
            : base(ResourceLocatorDefault.Instance)
        {
            _videoDataBlock = videoDataBlock;
        }

        #endregion //Constructor

        #region Private references

        private string SectionHeader
        {
            get { return ResourceLocator.GetResourceString("Fixed_VideoDataBlockSectionHeader"); }
        }

        #endregion //Private references

        #region Public Properties

        public IList<ICEAShortVideoDescriptorVM> ShortVideoDescriptorsVM
        {
            get { return _shortVideoDescriptorsVM ?? (_shortVideoDescriptorsVM = InitializeSVDsVM()); }
        }

        #endregion //Public Properties

        #region Public ReportRow Methods

        public IList<IReportRowVM> GenerateReportRowContent()
        {
            var contents = new List<IReportRowVM>();
            contents.Add(new TitleIndentedVM(SectionHeader));
            foreach (var descriptor in ShortVideoDescriptorsVM)
            {
                // A null or empty IsNative gives just "VIC 16". Otherwise its text is added in
                // parentheses, so an IsNative of "x" gives "VIC 16 (x)".
                string videoDesign = string.IsNullOrEmpty(descriptor.IsNative)
                    ? string.Format("VIC {0}", descriptor.VIC)
                    : string.Format("VIC {0} ({1})", descriptor.VIC, descriptor.IsNative);
                contents.Add(new RowWith4ColumnsVM(
                    descriptor.Resolution, descriptor.Frequency, descriptor.AspectRatio, videoDesign));
            }
            contents.Add(new TitleIndentedVM(string.Empty));
            return contents;
        }

        #endregion //Public ReportRow Methods

        #region Private Methods

        /// <summary>
        /// Creates one view model per descriptor, in the block's order, so the report rows follow
        /// the descriptor order in the data.
        /// </summary>
        private IList<ICEAShortVideoDescriptorVM> InitializeSVDsVM()
        {
            var svdsVM = new List<ICEAShortVideoDescriptorVM>();
            foreach (IShortVideoDescriptor svd in _videoDataBlock.ShortVideoDescriptors)
            {
                var svdVM = new CEAShortVideoDescriptorVM(svd);
                svdsVM.Add(svdVM);
            }
            return svdsVM;
        }

        #endregion //Private Methods
    }
}
