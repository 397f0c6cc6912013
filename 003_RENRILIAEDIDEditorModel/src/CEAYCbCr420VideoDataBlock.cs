/*
 * Holds YCbCr 4:2:0 short video descriptors in a list that is created on first read and reused
 * afterward, so it is never null.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public class CEAYCbCr420VideoDataBlock : CEADataBlock, ICEAYCbCr420VideoDataBlock
    {
        private IList<IShortVideoDescriptor> _svds;

        public IList<IShortVideoDescriptor> ShortVideoDescriptors
        {
            get
            {
                return _svds ?? (_svds = new List<IShortVideoDescriptor>());
            }
        }
    }
}
