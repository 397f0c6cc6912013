/*
 * Writes an HDR dynamic metadata CEA block. The base writes the header and extended tag code. Each
 * segment follows in list order as a length byte, a two-byte type, a flag byte and any optional
 * field bytes. Every byte lands at the shared cursor, which advances after each write.
 */
using System;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
	/// <summary>
	/// The HDRDynamicMetaDataBlockSerializer serializes the HDR Dynamic Meta Data block.
	/// </summary>
	public class HDRDynamicMetaDataBlockSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
	{
		private readonly IHDRDynamicMetaDataBlock _hdrDynamicMetaDataBlock;
		private readonly byte[] _serializedData;
		private readonly IOffsetHelper _offsetHelper;
		private const int HexBase = 16;

		public HDRDynamicMetaDataBlockSerializer(
			IHDRDynamicMetaDataBlock hdrDynamicMetaDataBlock,
			byte[] serializedData, IOffsetHelper offsetHelper) :
			base(serializedData, offsetHelper)
		{
			_hdrDynamicMetaDataBlock = hdrDynamicMetaDataBlock;
			_serializedData = serializedData;
			_offsetHelper = offsetHelper;
		}

		/// <summary>
		/// Serializes the HDR Dynamic Meta Data block .
		/// </summary>
		public void Serialize()
		{
			SerializeDataBlockHeader(_hdrDynamicMetaDataBlock);
			SerializeExtendedTagCode(_hdrDynamicMetaDataBlock);
			WriteBlockData(_hdrDynamicMetaDataBlock.HDRDynamicMetaDataBlockSegments);
		}

		private void WriteBlockData(System.Collections.Generic.List<IHDRDynamicMetaDataBlockSegments> hdrdynamicMetaDataBlockSegments)
		{
			foreach (var t in hdrdynamicMetaDataBlockSegments)
			{
				// The length byte is written as given; nothing here checks it against the number
				// of optional bytes that follow.
				_serializedData[_offsetHelper.CurrentOffset] = (byte)t.LengthOfHDRTypeSegment;
				_offsetHelper.MoveNext();
				// Type goes out low byte first: 0x0102 is stored as 0x02 then 0x01, and any bits
				// above 16 are dropped.
				_serializedData[_offsetHelper.CurrentOffset] = (byte)(t.Type & 0xFF);
				_offsetHelper.MoveNext();
				_serializedData[_offsetHelper.CurrentOffset] = (byte)((t.Type & 0xFF00) >> 8);
				_offsetHelper.MoveNext();
                _serializedData[_offsetHelper.CurrentOffset] = (byte) t.Flag;
                _offsetHelper.MoveNext();
				// A null OptionalFields list adds nothing, so that segment is exactly four bytes
				// long.
				if (t.OptionalFields != null)
				{
					foreach (var dataBlockSegment in t.OptionalFields)
					{
						// Each optional field keeps only its low 8 bits.
						_serializedData[_offsetHelper.CurrentOffset] = (byte)dataBlockSegment;
						_offsetHelper.MoveNext();
					}
				}
			}
		}
	}
}
