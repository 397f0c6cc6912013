/*
 * Writes a reserved CEA data block into a shared byte buffer. The base class writes the block
 * header first. Each payload value is then stored as one byte at the offset helper's current
 * position, and the cursor advances after every byte.
 */
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
	/// <summary>
	/// The CEAReservedDataBlockSerializer serializes the reserved data block.
	/// </summary>
	public class CEAReservedDataBlockSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
	{
		private readonly ICEAReservedDataBlock _reservedDataBlock;
		private readonly byte[] _serializedData;
		private readonly IOffsetHelper _offsetHelper;

		public CEAReservedDataBlockSerializer(ICEAReservedDataBlock reservedDataBlock,
			byte[] serializedData, IOffsetHelper offsetHelper)
			: base(serializedData, offsetHelper)
		{
			_reservedDataBlock = reservedDataBlock;
			_serializedData = serializedData;
			_offsetHelper = offsetHelper;
		}

		/// <summary>
		/// Serializes the reserved data block.
		/// </summary>
		public void Serialize()
		{
			SerializeDataBlockHeader(_reservedDataBlock);
			WriteBlockData(_reservedDataBlock.Payload);
		}

		private void WriteBlockData(IList<int> data)
		{
			foreach (var t in data)
			{
				// The cast keeps only the low 8 bits, so a payload value of 300 is written as 44.
				_serializedData[_offsetHelper.CurrentOffset] = (byte) t;
				_offsetHelper.MoveNext();
			}
		}
	}
}
