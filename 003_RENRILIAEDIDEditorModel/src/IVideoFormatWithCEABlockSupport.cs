using System.Collections.Generic;
using System.Windows;

namespace RENRILIA.EDIDEditor.Model
{
    public interface IVideoFormatWithCEABlockSupport
    {
        /// <summary>
        /// Removes the unsupported DataBlocks from the given DTO.
        /// </summary>
        /// <param name="destinationDTO">The destionation EDID Content DTO.</param>
        void RemoveUnsupportedDataBlocks(IEDIDContentDTO destinationDTO);

        /// <summary>
        /// Gets the unsupported dataBlocks within the given list of DataBlocks.
        /// </summary>
        /// <param name="dataBlocks">Source list of data blocks to be verified.</param>
        /// <returns>
        /// A list of Data Blocks that are not supported.
        /// </returns>
        IList<ICEADataBlock> GetUnsupportedDataBlocks(IList<ICEADataBlock> dataBlocks);

        /// <summary>
        /// Removes the unsupported Short Video Descriptors VICs from the given DTO.
        /// </summary>
        /// <param name="destinationDTO">The destionation EDID Content DTO.</param>
        void RemoveUnsupportedVICs(IEDIDContentDTO destinationDTO);

        /// <summary>
        /// Determines if a given Short Video Descriptor is supported.
        /// </summary>
        /// <param name="shortVideoDescriptor">The short Video Descriptor.</param>
        /// <returns>
        /// True if supported, otherwise false.
        /// </returns>
        bool IsVICSupported(IShortVideoDescriptor shortVideoDescriptor);

        /// <summary>
        /// Gets the data blocks that has VICs. e.g. VideoDataBlock and YCbCr420.
        /// </summary>
        /// <param name="dataBlocks">The data blocks.</param>
        /// <returns>Data Block list that has supported VICs.</returns>
        IEnumerable<ICEADataBlock> GetDataBlocksWithVICs(IList<ICEADataBlock> dataBlocks);

        /// <summary>
        /// Gets the unsupported short video descriptors VICs from the given list.
        /// </summary>
        /// <param name="shortVideoDescriptors">The source list of short video descriptors VICs to be verified.</param>
        /// <returns>Unsupported Short Video Descriptors</returns>
        IList<IShortVideoDescriptor> GetUnsupportedVICs(IList<IShortVideoDescriptor> shortVideoDescriptors);
    }
}
