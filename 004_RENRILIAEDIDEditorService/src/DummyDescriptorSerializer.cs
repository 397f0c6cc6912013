/*
 * Fills a descriptor slot in the shared buffer with fixed content that uses no model field except
 * the address: header bytes 00 00 00 10 00 at offsets 0-4, then a
 * SerializationHelper.ClearBufferContent call over the range from offset 5 to offset 18.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
    public class DummyDescriptorSerializer : IEDIDContentDTOSerializer
    {
        readonly IDummyDescriptor _dummyDescriptor;
        readonly byte[] _serializedData;

        public DummyDescriptorSerializer(IDummyDescriptor dummyDescriptor, byte[] serializedData)
        {
            _dummyDescriptor = dummyDescriptor;
            _serializedData = serializedData;
        }

        public void Serialize()
        {
            int descriptorAddress = (int) _dummyDescriptor.DescriptorAddress;
            _serializedData[descriptorAddress] = 0x00;
            _serializedData[descriptorAddress + 1] = 0x00;
            _serializedData[descriptorAddress + 2] = 0x00;
            _serializedData[descriptorAddress + 3] = 0x10;
            _serializedData[descriptorAddress + 4] = 0x00;

            SerializationHelper.ClearBufferContent(_serializedData, descriptorAddress + 5, descriptorAddress + 18);
        }
    }
}
