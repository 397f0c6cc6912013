/*
 * Writes a VESA video timing block extension. The base writes the header, then the payload list is
 * copied one byte per value. Writing starts at the shared cursor and advances it after each byte,
 * so the next writer continues straight after this block.
 */
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
	/// <summary>
	/// The CEAVesaVideoTimingBlockExtensionSerializer serializes the vesa video timing block extension.
	/// </summary>
	public class CEAVesaVideoTimingBlockExtensionSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
	{
		private readonly ICEAVesaVideoTimingBlockExtension _vesaVideoTimingBlockExtension;
		/// <summary>
		/// Same buffer and offset helper handed to the base class, so header and body writes move
		/// one shared cursor.
		/// </summary>
		private readonly byte[] _serializedData;
		private readonly IOffsetHelper _offsetHelper;

		public CEAVesaVideoTimingBlockExtensionSerializer(
			ICEAVesaVideoTimingBlockExtension vesaVideoTimingBlockExtension,
			byte[] serializedData, IOffsetHelper offsetHelper)
			: base(serializedData, offsetHelper)
		{
			_vesaVideoTimingBlockExtension = vesaVideoTimingBlockExtension;
			_serializedData = serializedData;
			_offsetHelper = offsetHelper;
		}

		/// <summary>
		/// Serializes the Vesa video timing block extension.
		/// </summary>
		public void Serialize()
		{
			SerializeDataBlockHeader(_vesaVideoTimingBlockExtension);
			WriteBlockData(_vesaVideoTimingBlockExtension.Payload);
		}

		private void WriteBlockData(IList<int> data)
		{
			foreach (var t in data)
			{
				// Values are truncated to 8 bits; 0x1FF is written as 0xFF.
				_serializedData[_offsetHelper.CurrentOffset] = (byte)t;
				_offsetHelper.MoveNext();
			}
		}
	}
}
