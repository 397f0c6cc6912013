/*
 * Writes an InfoFrame data block. The base writes the header and extended tag code, then a
 * processing descriptor header length byte and a supported VSIF byte follow. After them comes one
 * short descriptor per entry, each a byte packing payload length and frame type. Vendor-specific
 * descriptors add a three-byte IEEE registration ID and their payload bytes.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
	/// <summary>
	/// The InfoFrameDataBlockSerializer serializes the InfoFrameDB.
	/// </summary>
	public class InfoFrameDataBlockSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
	{
		private readonly IInfoFrameDataBlock _infoFrameDataBlock;
		private readonly byte[] _serializedData;
		private readonly IOffsetHelper _offsetHelper;
		private const int HexBase = 16;

		public InfoFrameDataBlockSerializer(
			IInfoFrameDataBlock infoFrameDataBlock,
			byte[] serializedData, IOffsetHelper offsetHelper) :
			base(serializedData, offsetHelper)
		{
			_infoFrameDataBlock = infoFrameDataBlock;
			_serializedData = serializedData;
			_offsetHelper = offsetHelper;
		}

		/// <summary>
		/// Serializes the infoFrameDB
		/// </summary>
		public void Serialize()
		{
			SerializeDataBlockHeader(_infoFrameDataBlock);
			SerializeExtendedTagCode(_infoFrameDataBlock);
			WriteBlockData();
		}

		private void WriteBlockData()
		{
			_serializedData[_offsetHelper.CurrentOffset] = (byte)_infoFrameDataBlock.InfoFrameProcessingDescHeaderLength;
			_offsetHelper.MoveNext();
			_serializedData[_offsetHelper.CurrentOffset] = (byte)_infoFrameDataBlock.SupportedVSIFs;
			_offsetHelper.MoveNext();
			foreach (var t in _infoFrameDataBlock.ShortInfoFrameDescriptors)
			{
				// Payload length is shifted into bits 5 to 7 and the frame type fills the low
				// bits; length 3 with frame type value 1 gives 0x61. The byte cast drops anything
				// above bit 7.
				var infoFrameByte = t.PayloadLength << 5 | (int)t.FrameType;

				_serializedData[_offsetHelper.CurrentOffset] = (byte)infoFrameByte;
				_offsetHelper.MoveNext();

				// Descriptors of any other frame type consist of the packed byte alone.
				if (t.FrameType == InfoFrameType.VendorSpecific)
				{
					SerializeIEEERegID(t.IEEERegistrationID);

					// The number of bytes written is the Payload's own count; PayloadLength only
					// decides whether any are written.
					if (t.PayloadLength > 0 && t.Payload != null)
					{
						foreach (var dataBlockSegment in t.Payload)
						{
							_serializedData[_offsetHelper.CurrentOffset] = dataBlockSegment;
							_offsetHelper.MoveNext();
						}
					}
				}
			}
		}

		private void SerializeIEEERegID(int ieeeRegIDIntValue)
		{
			// IDs wider than 24 bits throw EDIDReadWriteException before any byte is written.
			// Valid ones go out least significant byte first, so 0x123456 is stored as 0x56, 0x34,
			// 0x12.
			if (ieeeRegIDIntValue > 0xFFFFFF)
			{
				throw new EDIDReadWriteException("Invalid IEEE Registration ID");
			}

			var firstByte = (byte)(ieeeRegIDIntValue & 0xFF);
			var secondByte = (byte)((ieeeRegIDIntValue & 0xFF00) >> 8);
			var thirdByte = (byte)((ieeeRegIDIntValue & 0xFF0000) >> HexBase);

			_serializedData[_offsetHelper.CurrentOffset] = firstByte;
			_offsetHelper.MoveNext();
			_serializedData[_offsetHelper.CurrentOffset] = secondByte;
			_offsetHelper.MoveNext();
			_serializedData[_offsetHelper.CurrentOffset] = thirdByte;
			_offsetHelper.MoveNext();
		}
	}
}
