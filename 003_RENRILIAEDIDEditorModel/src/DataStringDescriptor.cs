/*
 * Descriptor carrying one text value in DataString beside the common required, reserved and
 * address fields.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class DataStringDescriptor : IDataStringDescriptor
    {
        public string DataString { get; set; }        

        public int IsRequired { get; set; }

        public int IsReserved { get; set; }

        public DescriptorAddress DescriptorAddress { get; set; }        
    }
}
