/*
 * Writes a data string descriptor into the bytes at its DescriptorAddress. It writes a five-byte
 * fixed header followed by up to 13 ASCII characters, ended by a line feed and padded with spaces
 * when shorter.
 */
using Lanterex.EDIDLib;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
  public class DataStringDescriptorSerializer : IEDIDContentDTOSerializer
  {
    private readonly IDataStringDescriptor _dataStringDescriptor;
    private readonly byte[]                _serializedData;

    public DataStringDescriptorSerializer(IDataStringDescriptor dataStringDescriptor, byte[] serializedData)
    {
      _dataStringDescriptor = dataStringDescriptor;
      _serializedData = serializedData;
    }

    public void Serialize()
    {
      int offset = (int)_dataStringDescriptor.DescriptorAddress;
      _serializedData[offset] = 0x00;
      _serializedData[offset + 1] = 0x00;
      _serializedData[offset + 2] = 0x00;
      _serializedData[offset + 3] = 0xFE;
      _serializedData[offset + 4] = 0x00;

      // The header bytes are already written when this throws, so a too-long string still changes
      // offset through offset+4.
      if (_dataStringDescriptor.DataString.Length > 13)
      {
        throw  new EDIDReadWriteException("Data String can only support up to 13 characters.");
      }

      int startIndex = offset + 5;
      // "ABC" fills offset+5 to offset+7, puts a line feed at offset+8, and writes spaces through
      // offset+17.
      SerializationHelper.SerializeASCIIString(_serializedData, startIndex, _dataStringDescriptor.DataString, 13);
    }
  }
}
