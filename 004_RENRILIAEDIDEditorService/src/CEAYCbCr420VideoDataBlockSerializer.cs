/*
 * Writes a YCbCr 4:2:0 video data block. The base writes the header and extended tag code, then
 * each short video descriptor in the list is written by its own ShortVideoDescriptorSerializer.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
	/// <summary>
	/// The CEAYCbCr420VideoDataBlockSerializer serializes the YCbCr420 video data block.
	/// </summary>
	public class CEAYCbCr420VideoDataBlockSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
	{
		private readonly ICEAYCbCr420VideoDataBlock _yCbCr420VideoDataBlock;
		private readonly byte[] _serializedData;
		private readonly IOffsetHelper _offsetHelper;

		public CEAYCbCr420VideoDataBlockSerializer(ICEAYCbCr420VideoDataBlock yCbCr420VideoDataBlock,
			byte[] serializedData, IOffsetHelper offsetHelper)
			: base(serializedData, offsetHelper)
		{
			_yCbCr420VideoDataBlock = yCbCr420VideoDataBlock;
			_serializedData = serializedData;
			_offsetHelper = offsetHelper;
		}

		/// <summary>
		/// Serializes the YCbCr420 video data blcok.
		/// </summary>
		public void Serialize()
		{
			SerializeDataBlockHeader(_yCbCr420VideoDataBlock);
			SerializeExtendedTagCode(_yCbCr420VideoDataBlock);
			SerializeVideoDescriptors();
		}

		private void SerializeVideoDescriptors()
		{
			foreach (var descriptor in _yCbCr420VideoDataBlock.ShortVideoDescriptors)
			{
				// The descriptor serializer is given the same buffer and offset helper instance,
				// so descriptors are laid out back to back as it advances.
				var serializer = new ShortVideoDescriptorSerializer(descriptor, _serializedData, _offsetHelper);
				serializer.Serialize();
			}
		}
	}
}
