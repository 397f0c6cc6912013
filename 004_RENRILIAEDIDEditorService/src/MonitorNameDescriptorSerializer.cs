using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
    /// <summary>
    /// Class to represent the serializer for Monitor Name Descriptor class
    /// </summary>
    public class MonitorNameDescriptorSerializer : IEDIDContentDTOSerializer
    {
        readonly IMonitorDescriptor _monitorNameDescriptor;
        readonly byte[] _serializedData;

        /// <summary>
        /// Constructor with Monitor Descriptor and address where the serialized content will be saved.
        /// </summary>
        /// <param name="monitorDescriptor">Monitor Descriptor.</param>
        /// <param name="serializedData">Serialized data.</param>
        public MonitorNameDescriptorSerializer(IMonitorDescriptor monitorDescriptor, byte[] serializedData)
        {
            _monitorNameDescriptor = monitorDescriptor;
            _serializedData = serializedData;
        }

        /// <summary>
        /// Serialize Monitor Name Descriptor object.
        /// </summary>
        public void Serialize()
        {
            int descriptorAddress = (int) _monitorNameDescriptor.DescriptorAddress;
            _serializedData[descriptorAddress] = 0x00;
            _serializedData[descriptorAddress + 1] = 0x00;
            _serializedData[descriptorAddress + 2] = 0x00;
            _serializedData[descriptorAddress + 3] = 0xFC;
            _serializedData[descriptorAddress + 4] = 0x00;

            if (_monitorNameDescriptor.MonitorName.Length > 13)
            {
                throw new EDIDReadWriteException("Monitor Name can only support up to 13 characters.");
            }

            SerializationHelper.SerializeASCIIString(_serializedData, descriptorAddress + 5,
                _monitorNameDescriptor.MonitorName, 13);
        }
    }
}
