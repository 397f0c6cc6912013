/*
 * Writes the CEA extension into the second 128-byte half of a shared buffer. Tag and revision go
 * at 128 and 129, the detailed timing descriptor offset at 130, and the display support flags at
 * 131. Data blocks follow from 132, then 18-byte detailed timing descriptors. One offset helper,
 * created on first use at 132, is passed to the data block serializers and then used by the
 * descriptor loop, so the descriptors start where the data blocks end. The steps in Serialize must
 * run in their written order for that to hold.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
	/// <summary>
	/// Serializes properties of an <see cref="ICEABlock"/>.
	/// </summary>
	public class CEABlockSerializer : IEDIDContentDTOSerializer
	{
		private readonly IEDIDContentDTO _edidContentDTO;
		private readonly byte[] _serializedData;

		/// <summary>
		/// Data blocks start right after the extension's four header bytes at 128–131, and the
		/// shared offset helper starts here too.
		/// </summary>
		private const int DataBlockBeginOffset = 132;
		private const int DTDOffsetIndex = 130;

		private const int CEABlockTagCode = 2;
		private const int CEABlockRevision = 3;

		private IOffsetHelper _offsetHelper;

		/// <summary>
		/// Gets instance of <see cref="CEABlockSerializer"/>.
		/// </summary>
		/// <param name="edidContentDTO">An instance of <see cref="IEDIDContentDTO"/> containing a reference to the <see cref="ICEABlock"/> to be serialized.</param>
		public CEABlockSerializer(IEDIDContentDTO edidContentDTO, byte[] serializedData)
		{
			// Arrays are reference types, so every write below lands in the caller's buffer.
			_edidContentDTO = edidContentDTO;
			_serializedData = serializedData;
		}

		/// <summary>
		/// Serializes the <see cref="ICEABlock"/>.
		/// </summary>
		public void Serialize()
		{
			SerializeHeader();
			SerializeDTDStartingOffset();
			SerializeDisplaySupport();
			SerializeDataBlocks();
			SerializeDetailedTimingDescriptors();
		}

		private void SerializeHeader()
		{
			_serializedData[128] = CEABlockTagCode;
			_serializedData[129] = CEABlockRevision;
		}

		private void SerializeDTDStartingOffset()
		{
			// With no data blocks, the descriptors would start right after the 4-byte header, so 4
			// is written; with no descriptors either, 0 is written.
			if (_edidContentDTO.CEABlock.DataBlocks.Count == 0)
			{
				if(_edidContentDTO.CEABlock.DetailedTimingDescriptors.Count == 0)
				{
					_serializedData[DTDOffsetIndex] = 0; // If no DTDs and CEA blocks, set to 0.
					return;
				}
				_serializedData[DTDOffsetIndex] = 4; // If no CEA blocks, set to 4.
				return;
			}

			int dataBlocksLength = 0;

			foreach (ICEADataBlock dataBlocck in _edidContentDTO.CEABlock.DataBlocks)
			{
				dataBlocksLength += dataBlocck.PayloadLength;
			}
			// Each data block takes one header byte plus its payload. For example, payloads of 3
			// and 5 give 4 + 8 + 2 = 14, counted from offset 128.
			_serializedData[DTDOffsetIndex] = (byte)(4 + dataBlocksLength + _edidContentDTO.CEABlock.DataBlocks.Count);
		}

		private void SerializeDisplaySupport()
		{
			var displaySupportSerializer = new CEADisplaySupportSerializer(_edidContentDTO.CEABlock.DisplaySupport,
																		   _serializedData);
			displaySupportSerializer.Serialize();
		}

		private void SerializeDataBlocks()
		{
			// This runs before the block serializers, several of which set single bits and keep
			// the other bits of the byte they write.
			SerializationHelper.ClearBufferContent(_serializedData, DataBlockBeginOffset, 256);
			var dataBlockSerializer = new CEADataBlockSerializer(_edidContentDTO.CEABlock.DataBlocks, _serializedData,
			                                                     OffsetHelper);
			dataBlockSerializer.Serialize();
		}

		private void SerializeDetailedTimingDescriptors()
		{
			if(_edidContentDTO.CEABlock.DetailedTimingDescriptors == null || _edidContentDTO.CEABlock.DetailedTimingDescriptors.Count == 0)
				return;
			
			foreach (IDetailedTimingDescriptor dtd in _edidContentDTO.CEABlock.DetailedTimingDescriptors)
			{
				// The check happens before each descriptor is written, so descriptors written
				// earlier stay in the buffer when the exception is thrown.
				if(!CanDTDFit())
					throw new EDIDReadWriteException("There is insufficient space available to make the requested changes. To free up space, please first reduce the number of supported Detailed Timings, CE Timings and/or Audio Formats.");

				var dtdSerializer = new CEADetailedTimingDescriptorSerializer(dtd, _serializedData, OffsetHelper);
				dtdSerializer.Serialize();
				// Moves past the 18 bytes just written so the next descriptor follows directly.
				OffsetHelper.MoveNext(18);
			}
		}

		private bool CanDTDFit()
		{
			// A descriptor occupies offsets current to current + 17. Starting at 237 passes (237 +
			// 18 = 255), while 238 fails, so byte 255 is never reached.
			return (OffsetHelper.CurrentOffset + 18) <= 255;
		}

		private IOffsetHelper OffsetHelper
		{
			get { return _offsetHelper ?? (_offsetHelper = new OffsetHelper(DataBlockBeginOffset)); }
		}
	}
}
