/*
 * Writes a descriptor holding standard timings: header 00 00 00 FA 00, twelve bytes at offsets
 * 5-16 filled with 0x01 and partly overwritten by StandardTimingSerializer, then 0x0A at offset
 * 17.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
    public class StandardTimingDescriptorSerializer : IEDIDContentDTOSerializer
    {
        readonly IStandardTimingDescriptor _standardTimingDescriptor;
        readonly byte[] _serializedData;

        public StandardTimingDescriptorSerializer(IStandardTimingDescriptor standardTimingDescriptor,
            byte[] serializedData)
        {
            _standardTimingDescriptor = standardTimingDescriptor;
            _serializedData = serializedData;
        }

        public void Serialize()
        {
            int descriptorAddress = (int) _standardTimingDescriptor.DescriptorAddress;
            _serializedData[descriptorAddress] = 0x00;
            _serializedData[descriptorAddress + 1] = 0x00;
            _serializedData[descriptorAddress + 2] = 0x00;
            _serializedData[descriptorAddress + 3] = 0xFA;
            _serializedData[descriptorAddress + 4] = 0x00;

            SerializationHelper.ClearBufferContent(_serializedData, descriptorAddress + 5, descriptorAddress + 18);
            // The fill forms six two-byte slots of 0x01 0x01; slots beyond the number of timings
            // keep this filler.
            for (int i = descriptorAddress + 5; i < descriptorAddress + 17; i++)
                _serializedData[i] = 0x01;

            StandardTimingSerializer standardTimingSerializer = new StandardTimingSerializer(
                _standardTimingDescriptor.StandardTimings, descriptorAddress + 5, _serializedData);

            standardTimingSerializer.Serialize();

            // Written after the timings, so this byte is always 0x0A.
            _serializedData[descriptorAddress + 17] = 0x0A;
        }
    }
}
