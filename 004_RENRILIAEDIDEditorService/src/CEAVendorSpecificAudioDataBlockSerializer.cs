/*
 * Writes a vendor-specific audio CEA block. The base writes the header and then the extended tag
 * code. This class adds a three-byte IEEE registration ID parsed from a hexadecimal string,
 * followed by the raw payload bytes. All of these go through one shared cursor that advances after
 * each write.
 */
using System;
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
	/// <summary>
	/// The CEAVendorSpecificAudioDataBlockSerializer serializes the vendor specific audio data block.
	/// </summary>
	public class CEAVendorSpecificAudioDataBlockSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
	{
		private readonly ICEAVendorSpecificAudioDataBlock _vendorSpecificAudioDataBlock;
		private readonly byte[] _serializedData;
		private readonly IOffsetHelper _offsetHelper;
		/// <summary>
		/// Radix given to Convert.ToInt32 for the registration ID text, and also reused as the
		/// 16-bit shift that extracts its third byte.
		/// </summary>
		private const int HexBase = 16;

		public CEAVendorSpecificAudioDataBlockSerializer(
			ICEAVendorSpecificAudioDataBlock vendorSpecificAudioDataBlock,
			byte[] serializedData, IOffsetHelper offsetHelper) :
			base(serializedData, offsetHelper)
		{
			_vendorSpecificAudioDataBlock = vendorSpecificAudioDataBlock;
			_serializedData = serializedData;
			_offsetHelper = offsetHelper;
		}

		/// <summary>
		/// Serializes the vendor specific audio data blcok.
		/// </summary>
		public void Serialize()
		{
			SerializeDataBlockHeader(_vendorSpecificAudioDataBlock);
			SerializeExtendedTagCode(_vendorSpecificAudioDataBlock);
			SerializeIEEERegID();
			WriteBlockData(_vendorSpecificAudioDataBlock.Payload);
		}

		private void SerializeIEEERegID()
		{
			// Convert.ToInt32 throws FormatException for text that is not hexadecimal; a parsed
			// value wider than 24 bits makes the next check throw EDIDReadWriteException.
			var intValue = Convert.ToInt32(_vendorSpecificAudioDataBlock.IEEERegID, HexBase);
			if (intValue > 0xFFFFFF)
			{
				throw new EDIDReadWriteException("Invalid IEEE Registration ID");
			}

			// Bytes go out least significant first: "123456" parses to 0x123456 and is stored as
			// 0x56, 0x34, 0x12.
			var firstByte = (byte)(intValue & 0xFF);
			var secondByte = (byte)((intValue & 0xFF00) >> 8);
			var thirdByte = (byte)((intValue & 0xFF0000) >> HexBase);

			_serializedData[_offsetHelper.CurrentOffset] = firstByte;
			_offsetHelper.MoveNext();
			_serializedData[_offsetHelper.CurrentOffset] = secondByte;
			_offsetHelper.MoveNext();
			_serializedData[_offsetHelper.CurrentOffset] = thirdByte;
			_offsetHelper.MoveNext();
		}

		private void WriteBlockData(IList<int> data)
		{
			foreach (var t in data)
			{
				// Each payload value is truncated to its low byte and written straight after the
				// registration ID.
				_serializedData[_offsetHelper.CurrentOffset] = (byte)t;
				_offsetHelper.MoveNext();
			}
		}
	}
}
