/*
 * Gives data block serializers two shared writers over a buffer and an offset helper that the
 * caller also holds. The first writes the header byte, which holds the block tag in bits 5–7 and
 * the payload length in bits 0–4. The second writes the extended tag byte that follows it. Each
 * writer throws on a null block and advances the shared offset by one byte, so subclasses call the
 * header first, then the extended tag, then their payload.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
    /// <summary>
    /// Serializes an <see cref="ICEADataBlock"/>.
    /// </summary>
    public abstract class CEADataBlockSerializerBase
    {
        private readonly byte[] _serializedData;
        private readonly IOffsetHelper _offsetHelper;
        /// <summary>
        /// TagCodeMask keeps the length bits (0–4) while the tag is written, and PayloadLengthMask
        /// keeps the tag bits (5–7) while the length is written.
        /// </summary>
        private const int TagCodeMask = 0x1F;
        private const int PayloadLengthMask = 0xE0;
        private const int MaxPayloadLength = 31;

        /// <summary>
        /// Gets an instance of <see cref="CEADataBlockSerializerBase"/>.
        /// </summary>
        /// <param name="serializedData">A <see cref="byte"/> array containing the serialized data.</param>
        /// <param name="offsetHelper">A <see cref="IOffsetHelper"/> to help track the offset.</param>
        protected CEADataBlockSerializerBase(byte[] serializedData, IOffsetHelper offsetHelper)
        {
            _serializedData = serializedData;
            _offsetHelper = offsetHelper;
        }

        /// <summary>
        /// Serializes an <see cref="ICEADataBlock"/> header.
        /// </summary>
        protected void SerializeDataBlockHeader(ICEADataBlock dataBlock)
        {
            if (dataBlock == null)
            {
                throw new EDIDReadWriteException("No Data Block available to serialize.");
            }

            // The tag and the length share one byte, so the offset moves only after both are
            // written.
            SerializeTagCode(dataBlock.BlockTypeTag);
            SerializePayloadLength(dataBlock.PayloadLength);
            _offsetHelper.MoveNext();
        }

        /// <summary>
        /// Serializes an <see cref="ICEADataBlock"/> Extended Tag Code.
        /// </summary>
        protected void SerializeExtendedTagCode(ICEADataBlock dataBlock)
        {
            if (dataBlock == null)
            {
                throw new EDIDReadWriteException("No Data Block available to serialize.");
            }

            byte originalByte = _serializedData[_offsetHelper.CurrentOffset];
            // AND with 0x00 discards the old byte, so the whole byte becomes the extended tag
            // value.
            _serializedData[_offsetHelper.CurrentOffset] = (byte)((originalByte & 0x00) | dataBlock.ExtendedTag);
            _offsetHelper.MoveNext();
        }

        private void SerializeTagCode(int dataBlockTagCode)
        {
            byte preservedBits = _serializedData[_offsetHelper.CurrentOffset];
            // The low five bits are kept and the tag is shifted into bits 5–7. For example, tag 7
            // with a kept length of 3 gives 0xE0 | 0x03 = 0xE3.
            _serializedData[_offsetHelper.CurrentOffset] = (byte)((preservedBits & TagCodeMask) |
                                                                  (0 + dataBlockTagCode << 5));
        }

        private void SerializePayloadLength(int payloadLength)
        {
            // Five bits hold at most 31, so a larger length is rejected before anything is
            // written.
            if (payloadLength > MaxPayloadLength)
            {
                throw new EDIDReadWriteException(string.Format("Invalid payload length. Up to {0} is allowed but {1} is supplied.", MaxPayloadLength, payloadLength));
            }

            byte preservedBits = _serializedData[_offsetHelper.CurrentOffset];
            _serializedData[_offsetHelper.CurrentOffset] = (byte)((preservedBits & PayloadLengthMask) | (payloadLength));
        }
    }
}
