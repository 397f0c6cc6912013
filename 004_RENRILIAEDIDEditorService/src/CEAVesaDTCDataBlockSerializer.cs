/*
 * Writes a VESA DTC CEA data block. The base writes the header, then each payload value is copied
 * as one byte at the shared cursor, which advances after every byte.
 */
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
	/// <summary>
	/// The CEAVesaDTCDataBlockSerializer serializes the vesa DTC data block .
	/// </summary>
	internal class CEAVesaDTCDataBlockSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
	{
		public readonly ICEAVesaDTCDataBlock _vesaDTCDataBlock;
		private readonly byte[] _serializedData;
		private readonly IOffsetHelper _offsetHelper;

		public CEAVesaDTCDataBlockSerializer(ICEAVesaDTCDataBlock vesaDTCDataBlock,
			byte[] serializedData, IOffsetHelper offsetHelper)
			: base(serializedData, offsetHelper)
		{
			_vesaDTCDataBlock = vesaDTCDataBlock;
			_serializedData = serializedData;
			_offsetHelper = offsetHelper;
		}

		/// <summary>
		/// Serializes the Vesa DTC data block.
		/// </summary>
		public void Serialize()
		{
			SerializeDataBlockHeader(_vesaDTCDataBlock);
			WriteBlockData(_vesaDTCDataBlock.Payload);
		}

		private void WriteBlockData(IList<int> data)
		{
			foreach (var t in data)
			{
				// The cast drops everything above bit 7, so a value of 256 is written as 0.
				_serializedData[_offsetHelper.CurrentOffset] = (byte)t;
				_offsetHelper.MoveNext();
			}
		}
	}
}
