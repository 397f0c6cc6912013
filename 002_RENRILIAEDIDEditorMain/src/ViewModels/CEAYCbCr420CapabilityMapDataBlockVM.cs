/*
 * Resolves the capability map's index list against the descriptors of the referenced video data
 * blocks into short video descriptor view models. The base class calls InitializeSVDsVM lazily on
 * first access to ShortVideoDescriptorsVM and caches the list, then writes one report row per
 * entry under the section header supplied here.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    #region RENRILIA References

    using Infrastructure.ViewModels;
    using System.Collections.Generic;
    using Model;

    #endregion

    /// <summary>
    /// YCbCr420 Capability Map Data Block VM
    /// </summary>
    internal class CEAYCbCr420CapabilityMapDataBlockVM : CEAYCbCr420DataBlockVMBase
    {
        #region Constructor

        /// <summary>
        /// YUV420 Constructor
        /// </summary>
        /// <param name="yCbCr420CapabilityMapDataBlock">YCbCr420CapabilityMapDataBlock</param>
        /// <param name="videoDataBlockReference">Video Data Block</param>
        public CEAYCbCr420CapabilityMapDataBlockVM(ICEAYCbCr420CapabilityMapDataBlock yCbCr420CapabilityMapDataBlock, List<ICEAVideoDataBlock> videoDataBlockReference)
        {
            _yCbCr420CapabilityMapDataBlock = yCbCr420CapabilityMapDataBlock;
            // The list reference is stored, not copied; it is read only when the base first builds
            // the descriptor list.
            _videoDataBlockReference = videoDataBlockReference;
        }

        #endregion

        #region Private member variables

        /// <summary>
        /// YCbCr420CapabilityMapDataBlock instance
        /// </summary>
        private readonly ICEAYCbCr420CapabilityMapDataBlock _yCbCr420CapabilityMapDataBlock;

        /// <summary>
        /// videoDataBlockReference
        /// </summary>
        private readonly List<ICEAVideoDataBlock> _videoDataBlockReference;

        #endregion

        #region ICEAVideoDataBlockVM Members

        /// <summary>
        /// Intialize the data for SVDsVM
        /// </summary>
        /// <returns>SVDsVM</returns>
        protected override IList<ICEAShortVideoDescriptorVM> InitializeSVDsVM()
        {
            var svdsVM = new List<ICEAShortVideoDescriptorVM>();
            var shortVideoDescriptors = new List<IShortVideoDescriptor>();
            // Descriptors from all referenced blocks are joined in list order into one flat list,
            // so each index counts across block boundaries: with blocks of 3 and 2 descriptors,
            // index 4 picks the second block's second descriptor.
            foreach (var cemaVideoDataBlock in _videoDataBlockReference)
            {
                shortVideoDescriptors.AddRange(cemaVideoDataBlock.ShortVideoDescriptors);
            }

            foreach (var shortVideoDescriptorIndex in _yCbCr420CapabilityMapDataBlock.ShortVideoDescriptorIndexes)
            {
                // An index past the end is skipped without a row; with 5 descriptors, index 5 is
                // dropped. With no descriptors at all, Count - 1 is -1, so no non-negative index
                // passes. A repeated index yields a repeated entry.
                if (shortVideoDescriptorIndex <= shortVideoDescriptors.Count - 1)
                {
                    var svd = new CEAShortVideoDescriptorVM(shortVideoDescriptors[shortVideoDescriptorIndex]);
                    svdsVM.Add(svd);
                }
            }

            return svdsVM;
        }

        /// <summary>
        /// Gets the section header of the YCbCr420 Capability Map Data Block
        /// </summary>
        protected override string SectionHeader
        {
            get
            {
                return ResourceLocator.GetResourceString("Fixed_YUV420CapabilityMapDataBlockSectionHeader");
            }
        }

        #endregion
    }
}
