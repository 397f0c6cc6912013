/*
 * Descriptor with only the common required, reserved and address fields and no payload.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class DummyDescriptor : IDummyDescriptor
    {
        public int IsRequired { get; set; }

        public int IsReserved { get; set; }

        public DescriptorAddress DescriptorAddress { get; set; }
    }
}
