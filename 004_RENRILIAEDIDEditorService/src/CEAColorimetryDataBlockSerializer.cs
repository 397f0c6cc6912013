/*
 * Writes a Colorimetry Data Block at the shared offset. The base class writes the header byte and
 * the extended tag byte, each advancing the offset by one. Then one byte of colorimetry flags and
 * one byte of metadata profile flags follow, each advancing it again, for four bytes in total.
 * Flags are only ever set: a colorimetry the block does not support leaves the bit as it already
 * is in the buffer. The payload length in the header comes from the model, not from the bytes
 * written here.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
	/// <summary>
	/// Serializes an instance of <see cref="ICEAColorimetryDataBlock"/>
	/// </summary>
	public class CEAColorimetryDataBlockSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
	{
		private readonly ICEAColorimetryDataBlock _colorimetryDataBlock;
		private readonly byte[] _serializedData;
		/// <summary>
		/// This is the same helper the base class advances, so header, extended tag and flag bytes
		/// land one after another.
		/// </summary>
		private readonly IOffsetHelper _offsetHelper;

		/// <summary>
		/// Gets an instance of <see cref="CEAColorimetryDataBlockSerializer"/>.
		/// </summary>
		/// <param name="colorimetryDataBlock">An instance of <see cref="ICEAColorimetryDataBlock"/> object to be serialized.</param>
		/// <param name="serializedData">The data serialized.</param>
		/// <param name="offsetHelper">An instance of <see cref="IOffsetHelper"/> to help track the offset.</param>
		public CEAColorimetryDataBlockSerializer(ICEAColorimetryDataBlock colorimetryDataBlock, byte[] serializedData, IOffsetHelper offsetHelper)
			: base (serializedData, offsetHelper)
		{
			_colorimetryDataBlock = colorimetryDataBlock;
			_serializedData = serializedData;
			_offsetHelper = offsetHelper;
		}

		/// <summary>
		/// Serializes an instance of <see cref="ICEAColorimetryDataBlock"/>.
		/// </summary>
		public void Serialize()
		{
			SerializeDataBlockHeader(_colorimetryDataBlock);
			SerializeExtendedTagCode(_colorimetryDataBlock);
			// Colorimetry must run before the metadata profile, because each step writes at the
			// current offset and then advances it.
			SerializeColorimetry();
		}

		private void SerializeColorimetry()
		{
			SerializeColorimetryData();
			SerializeMetadataProfile();
		}

		private void SerializeColorimetryData()
		{
			// Bits 0–4 of this byte hold xvYCC601, xvYCC709, sYCC601, AdobeYCC601 and AdobeRGB, in
			// that order.
			if (_colorimetryDataBlock.IsColorimetrySupported(Colorimetry.xvYCC601))
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
			}

			if (_colorimetryDataBlock.IsColorimetrySupported(Colorimetry.xvYCC709))
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
			}

			if (_colorimetryDataBlock.IsColorimetrySupported(Colorimetry.sYCC601))
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
			}

			if (_colorimetryDataBlock.IsColorimetrySupported(Colorimetry.AdobeYCC601))
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 3);
			}

			if (_colorimetryDataBlock.IsColorimetrySupported(Colorimetry.AdobeRGB))
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 4);
			}

			// The BT2020 flags are checked in the order RGB, YCC, cYCC but go to bits 7, 6 and 5,
			// so their order here is the reverse of their bit order.
			if (_colorimetryDataBlock.IsColorimetrySupported(Colorimetry.BT2020RGB))
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 7);
			}

			if (_colorimetryDataBlock.IsColorimetrySupported(Colorimetry.BT2020YCC))
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 6);
			}

			if (_colorimetryDataBlock.IsColorimetrySupported(Colorimetry.BT2020cYCC))
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 5);
			}

			// The offset advances even when no flag was set, so the metadata byte always follows.
			_offsetHelper.MoveNext();
		}

		private void SerializeMetadataProfile()
		{
			// MD0 to MD3 take bits 0 to 3 of the second flag byte.
			if (_colorimetryDataBlock.IsColorimetrySupported(Colorimetry.MD0))
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
			}

			if (_colorimetryDataBlock.IsColorimetrySupported(Colorimetry.MD1))
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
			}

			if (_colorimetryDataBlock.IsColorimetrySupported(Colorimetry.MD2))
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
			}

			if (_colorimetryDataBlock.IsColorimetrySupported(Colorimetry.MD3))
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 3);
			}

			// After this the offset points past the block's four bytes, ready for the next data
			// block.
			_offsetHelper.MoveNext();
		}
	}
}
