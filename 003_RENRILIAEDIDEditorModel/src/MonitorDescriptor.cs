/*
 * Descriptor carrying a monitor name string beside the common required, reserved and address
 * fields.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class MonitorDescriptor : IMonitorDescriptor
    {
        public int IsRequired { get; set; }

        public int IsReserved { get; set; }

        public string MonitorName { get; set; }

        public DescriptorAddress DescriptorAddress { get; set; }
    }
}
