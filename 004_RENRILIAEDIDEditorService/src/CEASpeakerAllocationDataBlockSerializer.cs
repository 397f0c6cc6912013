/*
 * Writes a speaker allocation CEA block. After the base writes the header, channel support flags
 * are packed into two bytes, one bit per channel, and a third byte is skipped without being
 * written. Bits are only ever set, never cleared, so the bit of each unsupported channel keeps
 * whatever the buffer already held. The offset helper moves between bytes, so the helpers must run
 * in this order.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
	/// <summary>
	/// The CEASpeakerAllocationDataBlockSerializer serializes the speaker allocation data block.
	/// </summary>
	public class CEASpeakerAllocationDataBlockSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
	{
		private readonly ICEASpeakerAllocationDataBlock _speakerAllocationDataBlock;
		private readonly byte[] _serializedData;
		private readonly IOffsetHelper _offsetHelper;

		public CEASpeakerAllocationDataBlockSerializer(
			ICEASpeakerAllocationDataBlock speakerAllocationDataBlock,
			byte[] serializedData, IOffsetHelper offsetHelper)
			: base(serializedData, offsetHelper)
		{
			_speakerAllocationDataBlock = speakerAllocationDataBlock;
			_serializedData = serializedData;
			_offsetHelper = offsetHelper;
		}

		/// <summary>
		/// Serializes the speaker allocation data block.
		/// </summary>
		public void Serialize()
		{
			SerializeDataBlockHeader(_speakerAllocationDataBlock);
			SerializeByte1();
			// Moves the shared cursor from the first channel byte to the second; SerializeByte2
			// writes at whatever position this leaves.
			_offsetHelper.MoveNext();
			SerializeByte2();
			_offsetHelper.MoveNext();
			// The third payload byte is passed over without a write, so the block still spans
			// three bytes after the header.
			_offsetHelper.MoveNext();
		}

		/// <summary>
		/// Maps eight channels onto bits 0 to 7 of the current byte, with FLFR in bit 0 and FLWFRW
		/// in bit 7; with FLFR and FC supported, the byte gains 0x05.
		/// </summary>
		private void SerializeByte1()
		{
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.FLFR))
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);

			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.LFE))
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);

			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.FC))
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);

			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.RLRR))
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 3);

			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.RC))
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 4);

			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.FLCFRC))
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 5);

			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.RLCRRC))
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 6);

			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.FLWFRW))
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 7);
		}

		/// <summary>
		/// Only bits 0 to 2 are set here, for FLHFRH, TC and FCH; bits 3 to 7 of this byte are
		/// never touched.
		/// </summary>
		private void SerializeByte2()
		{
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.FLHFRH))
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);

			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.TC))
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);

			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.FCH))
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
		}
	}
}
