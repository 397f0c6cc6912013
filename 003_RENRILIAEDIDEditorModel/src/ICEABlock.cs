/*
 * Contract for a parsed CEA extension block: its header, display-support flags, the list of data
 * blocks and the detailed timing descriptors it carries.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEABlock : IExtensionBlock
    {
        #region Properties

        ICEAHeader CEAHeader { get; }
        ICEADisplaySupport DisplaySupport { get; }
        IList<ICEADataBlock> DataBlocks { get; }
        IList<IDetailedTimingDescriptor> DetailedTimingDescriptors { get; }
        #endregion
    }
}
