/*
 * Writes a vendor-specific video CEA block. The base writes the header and the extended tag code.
 * Next comes a three-byte IEEE registration ID taken from hexadecimal text, then the payload
 * bytes. Each byte is written at the shared cursor, which moves forward after every write.
 */
using System;
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
	/// <summary>
	/// The CEAVendorSpecificVideoDataBlockSerializer serializes the vendor specific video data block.
	/// </summary>
	public class CEAVendorSpecificVideoDataBlockSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
	{
		private readonly ICEAVendorSpecificVideoDataBlock _vendorSpecificVideoDataBlock;
		private readonly byte[] _serializedData;
		private readonly IOffsetHelper _offsetHelper;
		/// <summary>
		/// Used both as the parsing radix and as the shift of 16 bits that isolates the third byte
		/// of the registration ID.
		/// </summary>
		private const int HexBase = 16;

		public CEAVendorSpecificVideoDataBlockSerializer(
			ICEAVendorSpecificVideoDataBlock vendorSpecificVideoDataBlock,
			byte[] serializedData, IOffsetHelper offsetHelper) :
			base(serializedData, offsetHelper)
		{
			_vendorSpecificVideoDataBlock = vendorSpecificVideoDataBlock;
			_serializedData = serializedData;
			_offsetHelper = offsetHelper;
		}

		/// <summary>
		/// Serializes the vendor specific video data blcok.
		/// </summary>
		public void Serialize()
		{
			SerializeDataBlockHeader(_vendorSpecificVideoDataBlock);
			SerializeExtendedTagCode(_vendorSpecificVideoDataBlock);
			SerializeIEEERegID();
			WriteBlockData(_vendorSpecificVideoDataBlock.Payload);
		}

		private void SerializeIEEERegID()
		{
			// Non-hexadecimal text makes Convert.ToInt32 throw FormatException; values above
			// 0xFFFFFF are rejected below with EDIDReadWriteException.
			var intValue = Convert.ToInt32(_vendorSpecificVideoDataBlock.IEEERegID, HexBase);
			if (intValue > 0xFFFFFF)
			{
				throw new EDIDReadWriteException("Invalid IEEE Registration ID");
			}

			// Low byte first: text "ABCDEF" becomes 0xABCDEF and is written as 0xEF, 0xCD, 0xAB.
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
				// Payload values keep only their low 8 bits and follow the registration ID
				// directly.
				_serializedData[_offsetHelper.CurrentOffset] = (byte)t;
				_offsetHelper.MoveNext();
			}
		}
	}
}
