/*
 * Models an InfoFrame data block: a header length and a VSIF count as ints, plus a lazily created
 * descriptor list whose entries carry a type, an IEEE ID, a declared payload length and payload
 * bytes.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public class InfoFrameDataBlock : CEADataBlock, IInfoFrameDataBlock
    {
        public int InfoFrameProcessingDescHeaderLength { get; set; }

        public int SupportedVSIFs { get; set; }

        private List<IShortInfoFrameDescriptor> _shortInfoFrameDescriptors;

        public List<IShortInfoFrameDescriptor> ShortInfoFrameDescriptors
        {
            get
            {
                return _shortInfoFrameDescriptors ?? (_shortInfoFrameDescriptors = new List<IShortInfoFrameDescriptor>());
            }
        }
    }

    public class ShortInfoFrameDescriptor : IShortInfoFrameDescriptor
    {
        public InfoFrameType FrameType { get; set; }

        public int IEEERegistrationID { get; set; }

        /// <summary>
        /// PayloadLength is stored apart from Payload and is not checked against its count.
        /// </summary>
        public int PayloadLength { get; set; }

        public List<byte> Payload { get; set; }
    }
}
