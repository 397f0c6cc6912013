/*
 * Holds an HDR dynamic metadata block as a lazily created list of segments, each with a length,
 * type, flag and an optional-fields list.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public class HDRDynamicMetaDataBlock : CEADataBlock, IHDRDynamicMetaDataBlock
    {
        private List<IHDRDynamicMetaDataBlockSegments> _hdrDynamicMetaDataBlockSegments;
        public List<IHDRDynamicMetaDataBlockSegments> HDRDynamicMetaDataBlockSegments
        {
            get
            {
                return _hdrDynamicMetaDataBlockSegments ?? (_hdrDynamicMetaDataBlockSegments = new List<IHDRDynamicMetaDataBlockSegments>());
            }
        }
    }

    public class HDRDynamicMetaDataBlockSegments : IHDRDynamicMetaDataBlockSegments
    {
        public int LengthOfHDRTypeSegment { get; set; }

        public int Type { get; set; }

        public int Flag { get; set; }

        /// <summary>
        /// Unlike the block's segment list, this property has a setter and no lazy default, so it
        /// stays null until assigned.
        /// </summary>
        public List<int> OptionalFields { get; set; }
    }
}
