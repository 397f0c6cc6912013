/*
 * Descriptor carrying a serial number string beside the common required, reserved and address
 * fields.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class SerialNumberDescriptor : ISerialNumberDescriptor
    {
        public int IsRequired { get; set; }

        public int IsReserved { get; set; }

        public string SerialNumber { get; set; }

        public DescriptorAddress DescriptorAddress { get; set; }
    }
}
