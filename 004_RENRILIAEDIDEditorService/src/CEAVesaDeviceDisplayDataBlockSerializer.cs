/*
 * Writes a VESA device display CEA data block. The base class writes the header, then the payload
 * values follow one byte each. Every byte is written at the shared offset helper's position, which
 * then advances.
 */
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
	/// <summary>
	/// The CEAVesaDeviceDisplayDataBlockSerializer serializes the vesa device display data block .
	/// </summary>
	public class CEAVesaDeviceDisplayDataBlockSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
	{
		public readonly ICEAVesaDeviceDisplayDataBlock _vesaDeviceDisplayDataBlock;
		/// <summary>
		/// Same buffer and offset helper that are passed to the base constructor, so the header and
		/// payload writes share one cursor object.
		/// </summary>
		private readonly byte[] _serializedData;
		private readonly IOffsetHelper _offsetHelper;

		public CEAVesaDeviceDisplayDataBlockSerializer(ICEAVesaDeviceDisplayDataBlock vesaDeviceDisplayDataBlock,
			byte[] serializedData, IOffsetHelper offsetHelper)
			: base(serializedData, offsetHelper)
		{
			_vesaDeviceDisplayDataBlock = vesaDeviceDisplayDataBlock;
			_serializedData = serializedData;
			_offsetHelper = offsetHelper;
		}

		/// <summary>
		/// Serializes the Vesa device display data block.
		/// </summary>
		public void Serialize()
		{
			SerializeDataBlockHeader(_vesaDeviceDisplayDataBlock);
			WriteBlockData(_vesaDeviceDisplayDataBlock.Payload);
		}

		private void WriteBlockData(IList<int> data)
		{
			foreach (var t in data)
			{
				// Only the low byte of each value is stored; an empty payload leaves just the
				// header.
				_serializedData[_offsetHelper.CurrentOffset] = (byte)t;
				_offsetHelper.MoveNext();
			}
		}
	}
}
