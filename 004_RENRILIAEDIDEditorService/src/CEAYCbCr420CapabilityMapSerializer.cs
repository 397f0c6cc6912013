/*
 * Writes a YCbCr 4:2:0 capability map block. The base writes the header and extended tag code,
 * then a bitmap follows in which each short video descriptor index sets one bit. Each byte holds
 * eight indexes, lowest index in bit 0.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
	/// <summary>
	/// The CEAYCbCr420CapabilityMapSerializer serializes the YCbCr420 capability map data block.
	/// </summary>
	public class CEAYCbCr420CapabilityMapSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
	{
		private readonly ICEAYCbCr420CapabilityMapDataBlock _yCbCr420CapabilityMapDataBlock;
		private readonly byte[] _serializedData;
		private readonly IOffsetHelper _offsetHelper;

		public CEAYCbCr420CapabilityMapSerializer(ICEAYCbCr420CapabilityMapDataBlock yCbCr420CapabilityMapDataBlock,
			byte[] serializedData, IOffsetHelper offsetHelper)
			: base(serializedData, offsetHelper)
		{
			_yCbCr420CapabilityMapDataBlock = yCbCr420CapabilityMapDataBlock;
			_serializedData = serializedData;
			_offsetHelper = offsetHelper;
		}

		/// <summary>
		/// Serializes the YCbCr420 capability map data blcok.
		/// </summary>
		public void Serialize()
		{
			SerializeDataBlockHeader(_yCbCr420CapabilityMapDataBlock);
			SerializeExtendedTagCode(_yCbCr420CapabilityMapDataBlock);
			SerializeIndexes();
		}

		private void SerializeIndexes()
		{
			// Counts how far the cursor has moved past the first map byte. Indexes must come in
			// ascending order because the cursor only moves forward.
			var bytesCount = 0;
			foreach (var index in _yCbCr420CapabilityMapDataBlock.ShortVideoDescriptorIndexes)
			{
				// Index 10 gives bit 2 of byte 1: the loop advances the cursor once, then sets bit
				// 2.
				var bitPosition = (byte) (index%8);
				var requiredBytesCount = index/8;
				while (bytesCount != requiredBytesCount)
				{
					_offsetHelper.MoveNext();
					bytesCount++;
				}
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, bitPosition);
			}
			// Steps past the last map byte touched; with no indexes it still advances once,
			// leaving a one-byte map.
			_offsetHelper.MoveNext();
		}
	}
}
