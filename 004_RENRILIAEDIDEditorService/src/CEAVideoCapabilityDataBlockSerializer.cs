/*
 * Writes a video capability CEA block. The base writes the header and extended tag code, then one
 * byte gets a bit set for each supported capability, and the cursor moves past it. Bits are only
 * set, so an unsupported capability leaves its bit as the buffer already held it.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
	/// <summary>
	/// The CEAVideoCapabilityDataBlockSerializer serializes the video capablity data block.
	/// </summary>
	public class CEAVideoCapabilityDataBlockSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
	{
		private readonly ICEAVideoCapabilityDataBlock _videoCapabilityDataBlock;
		private readonly byte[] _serializedData;
		private readonly IOffsetHelper _offsetHelper;

		public CEAVideoCapabilityDataBlockSerializer(ICEAVideoCapabilityDataBlock videoCapabilityDataBlock,
			byte[] serializedData, IOffsetHelper offsetHelper)
			: base(serializedData, offsetHelper)
		{
			_videoCapabilityDataBlock = videoCapabilityDataBlock;
			_serializedData = serializedData;
			_offsetHelper = offsetHelper;
		}

		/// <summary>
		/// Serializes the Video Capability data blcok.
		/// </summary>
		public void Serialize()
		{
			SerializeDataBlockHeader(_videoCapabilityDataBlock);
			SerializeExtendedTagCode(_videoCapabilityDataBlock);
			SerializeVideoCapabilityData();
		}

		/// <summary>
		/// Bit layout from high to low is QY 7, QS 6, SPT1 5, SPT0 4, SIT1 3, SIT0 2, SCE1 1, SCE0
		/// 0. The checks run in another order, which does not matter because each one sets a
		/// distinct bit. With QY, QS and SCE0 supported, the byte gets 0xC1.
		/// </summary>
		private void SerializeVideoCapabilityData()
		{
			if (_videoCapabilityDataBlock.IsVideoCapabilitySupported(VideoCapability.QS))
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 6);

			if (_videoCapabilityDataBlock.IsVideoCapabilitySupported(VideoCapability.SCE1))
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);

			if(_videoCapabilityDataBlock.IsVideoCapabilitySupported(VideoCapability.SCE0))
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);

			if(_videoCapabilityDataBlock.IsVideoCapabilitySupported(VideoCapability.SPT1))
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 5);

			if (_videoCapabilityDataBlock.IsVideoCapabilitySupported(VideoCapability.SPT0))
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 4);

			if (_videoCapabilityDataBlock.IsVideoCapabilitySupported(VideoCapability.SIT1))
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 3);

			if (_videoCapabilityDataBlock.IsVideoCapabilitySupported(VideoCapability.SIT0))
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);

			if (_videoCapabilityDataBlock.IsVideoCapabilitySupported(VideoCapability.QY))
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 7);

			// All eight bits above land at one offset; this single advance moves past the
			// capability byte so the next writer starts after it.
			_offsetHelper.MoveNext();
		}
	}
}
