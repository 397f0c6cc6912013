/*
 * Supplies the YCbCr 4:2:0 video data block's section header and its short video descriptor view
 * models to CEAYCbCr420DataBlockVMBase. It does so through the two members that base class
 * declares as overridable.
 */
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Main.Interfaces;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class CEAYCbCr420VideoDataBlockVM : CEAYCbCr420DataBlockVMBase
    {
        #region Private Members

        private readonly ICEAYCbCr420VideoDataBlock _yCbCr420VideoDataBlock;

        #endregion //Private Members

        #region Constructor

        public CEAYCbCr420VideoDataBlockVM(ICEAYCbCr420VideoDataBlock yCbCr420VideoDataBlock)
        {
            _yCbCr420VideoDataBlock = yCbCr420VideoDataBlock;
        }

        #endregion //Constructor

        #region Protected Methods

        protected override string SectionHeader
        {
            get { return ResourceLocator.GetResourceString("Fixed_YUV420VideoDataBlockSectionHeader"); }
        }

        /// <summary>
        /// Wraps the block the same way as the plain video data block: one
        /// CEAShortVideoDescriptorVM per descriptor, keeping their order.
        /// </summary>
        protected override IList<ICEAShortVideoDescriptorVM> InitializeSVDsVM()
        {
            var svdsVM = new List<ICEAShortVideoDescriptorVM>();
            foreach (IShortVideoDescriptor svd in _yCbCr420VideoDataBlock.ShortVideoDescriptors)
            {
                var svdVM = new CEAShortVideoDescriptorVM(svd);
                svdsVM.Add(svdVM);
            }
            return svdsVM;
        }

        #endregion //Protected Methods

    }
}
