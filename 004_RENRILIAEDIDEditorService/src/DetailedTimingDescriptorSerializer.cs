/*
 * Places one detailed timing descriptor into the shared EDID byte buffer at the address the
 * descriptor itself reports. It supplies the two offsets the base class needs: the descriptor
 * start is DescriptorAddress, and each field offset is added to it.
 */
using RENRILIA.EDIDEditor.Model;
using Lanterex.EDIDLib;
using System;

namespace RENRILIA.EDIDEditor.Service
{
    public class DetailedTimingDescriptorSerializer : DetailedTimingDescriptorSerializerBase
    {
        readonly IDetailedTimingDescriptor _detailedTimingDescriptor;

        public DetailedTimingDescriptorSerializer(IDetailedTimingDescriptor detailedTimingDescriptor, byte[] serializedData)
            : base(detailedTimingDescriptor, serializedData)
        {
            _detailedTimingDescriptor = detailedTimingDescriptor;
        }

        protected override Int32 DTDBeginOffset
        {
            get { return (Int32)_detailedTimingDescriptor.DescriptorAddress; }
        }

        protected override Int32 GetPropertyBeginOffset(Int32 propertyAddress)
        {
            // Example: with DescriptorAddress 54, the flags field at offset 17 is written to
            // buffer index 71.
            return (Int32)_detailedTimingDescriptor.DescriptorAddress + propertyAddress;
        }
    }
}
