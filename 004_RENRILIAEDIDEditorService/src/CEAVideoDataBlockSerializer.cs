/*
 * Writes a CEA video data block. The base writes the header, then each short video descriptor, in
 * list order, is handed to its own ShortVideoDescriptorSerializer.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
	/// <summary>
	/// The CEAVideoDataBlockSerializer serializes the video data block.
	/// </summary>
	public class CEAVideoDataBlockSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
	{
		private readonly ICEAVideoDataBlock _videoDataBlock;
		private readonly byte[] _serializedData;
		private readonly IOffsetHelper _offsetHelper;

		public CEAVideoDataBlockSerializer(ICEAVideoDataBlock videoDataBlock,
			byte[] serializedData, IOffsetHelper offsetHelper)
			: base(serializedData, offsetHelper)
		{
			_videoDataBlock = videoDataBlock;
			_serializedData = serializedData;
			_offsetHelper = offsetHelper;
		}

		/// <summary>
		/// Serializes the Video data blcok.
		/// </summary>
		public void Serialize()
		{
			SerializeDataBlockHeader(_videoDataBlock);
			SerializeVideoDescriptors();
		}

		private void SerializeVideoDescriptors()
		{
			foreach (var descriptor in _videoDataBlock.ShortVideoDescriptors)
			{
				// Each descriptor serializer gets this class's buffer and offset helper instance,
				// so any advance it makes is where the next descriptor begins.
				var serializer = new ShortVideoDescriptorSerializer(descriptor, _serializedData, _offsetHelper);
				serializer.Serialize();
			}
		}
	}
}
