using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
    /// <summary>
    /// Class to represent the serializer for Serial Number Descriptor class
    /// </summary>
    public class SerialNumberDescriptorSerializer : IEDIDContentDTOSerializer
    {
        readonly ISerialNumberDescriptor _serialNumberDescriptor;
        readonly byte[] _serializedData;

        /// <summary>
        /// Constructor with a serial number descriptor object and a serialized data array.
        /// </summary>
        /// <param name="serialNumberDescriptor">Serial number descriptor contains the serial number for serialization.</param>
        /// <param name="serializedData">Serialized data array be saved after serialization.</param>
        public SerialNumberDescriptorSerializer(ISerialNumberDescriptor serialNumberDescriptor, byte[] serializedData)
        {
            _serialNumberDescriptor = serialNumberDescriptor;
            _serializedData = serializedData;
        }

        /// <summary>
        /// Serialize Serial number descriptor object.
        /// </summary>
        public void Serialize()
        {
            int descriptorAddress = (int) _serialNumberDescriptor.DescriptorAddress;
            _serializedData[descriptorAddress] = 0x00;
            _serializedData[descriptorAddress + 1] = 0x00;
            _serializedData[descriptorAddress + 2] = 0x00;;
            _serializedData[descriptorAddress + 3] = 0xFF;
            _serializedData[descriptorAddress + 4] = 0x00;

            if (_serialNumberDescriptor.SerialNumber.Length > 13)
            {
                throw new EDIDReadWriteException("Serial Number can only support up to 13 characters.");
            }

            SerializationHelper.SerializeASCIIString(_serializedData, descriptorAddress + 5, _serialNumberDescriptor.SerialNumber, 13);
        }
    }
}
