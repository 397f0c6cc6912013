/*
 * Model of one CEA extension block: extension tag strings, header, display support flags, data
 * blocks and detailed timing descriptors.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using System.Collections.Generic;

    public class CEABlock : ICEABlock
    {
        private ICEAHeader _ceaHeader;
        private ICEADisplaySupport _displaySupport;
        private IList<ICEADataBlock> _dataBlocks;
        private IList<IDetailedTimingDescriptor> _detailedTimingDescriptors;

        public string ExtensionTag { get; set; }
        public string ExtensionTagText { get; set; }

        /// <summary>
        /// Each sub-object getter creates its default instance on first read and keeps it, so it
        /// never returns null and builders can fill it in place.
        /// </summary>
        public ICEAHeader CEAHeader => _ceaHeader ?? (_ceaHeader = new CEAHeader());
        public ICEADisplaySupport DisplaySupport => _displaySupport ?? (_displaySupport = new CEADisplaySupport());
        public IList<ICEADataBlock> DataBlocks => _dataBlocks ?? (_dataBlocks = new List<ICEADataBlock>());
        public IList<IDetailedTimingDescriptor> DetailedTimingDescriptors => _detailedTimingDescriptors ?? (_detailedTimingDescriptors = new List<IDetailedTimingDescriptor>());
    }
}
