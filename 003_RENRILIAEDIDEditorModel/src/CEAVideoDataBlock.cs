/*
 * Holds a video data block's short video descriptors in a list created on first access, so the
 * getter never returns null and always returns the same list.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public class CEAVideoDataBlock : CEADataBlock, ICEAVideoDataBlock
    {
        private IList<IShortVideoDescriptor> _shortVideoDescriptors;
        public IList<IShortVideoDescriptor> ShortVideoDescriptors
        {
            get
            {
                return _shortVideoDescriptors ?? (_shortVideoDescriptors = new List<IShortVideoDescriptor>());
            }
        }
    }
}
