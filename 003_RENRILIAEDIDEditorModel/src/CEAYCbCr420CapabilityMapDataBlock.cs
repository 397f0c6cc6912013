/*
 * Stores short video descriptor indexes as ints in a lazily created list, and no range or
 * duplicate check is made on them.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public class CEAYCbCr420CapabilityMapDataBlock : CEADataBlock, ICEAYCbCr420CapabilityMapDataBlock
    {
        private IList<int> _shortVideoDescriptorIndexes;
        public IList<int> ShortVideoDescriptorIndexes
        {
            get
            {
                return _shortVideoDescriptorIndexes ?? ( _shortVideoDescriptorIndexes = new List<int>());
            }
        }
    }
}
