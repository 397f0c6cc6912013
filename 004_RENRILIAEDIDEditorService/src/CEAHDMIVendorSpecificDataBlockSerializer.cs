/*
 * Writes an HDMI vendor-specific data block into the shared EDID byte buffer at the offset
 * helper's position. Serialize writes the header, a three-byte IEEE ID, the four-part CEC physical
 * address packed into two bytes, a support-flags byte and an optional TMDS byte. It then builds
 * one byte from content-type, video-presence and latency-presence bits. Latency bytes are written
 * only when the model also implements ICEAHDMILatencyVSDB. 3D data is handed to
 * CEAHDMI3DDataSerializer with the same buffer, cursor and block list. Payload lengths too short
 * for the data present throw EDIDReadWriteException.
 */
namespace RENRILIA.EDIDEditor.Service
{
    using System.Collections.Generic;
    using System.Linq;

    using RENRILIA.EDIDEditor.Model;

    // ReSharper disable once ClassNeverInstantiated.Global
    public class CEAHDMIVendorSpecificDataBlockSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
    {
        private readonly ICEAHDMIVendorSpecificDataBlock _hdmiVendorSpecificDataBlock;
        private readonly byte[] _serializedData;
        private readonly IOffsetHelper _offsetHelper;
        /// <summary>
        /// Not read here; it is only passed on to CEAHDMI3DDataSerializer.
        /// </summary>
        private readonly IList<ICEADataBlock> _dataBlocks;

        /// <summary>
        /// Bit positions in the support-flags byte; bits 1 and 2 have no constant.
        /// </summary>
        private const int DVIDualBitIndex = 0;

        private const int YUV444BitIndex = 3;

        private const int DC30BitIndex = 4;

        private const int DC36BitIndex = 5;

        private const int DC48BitIndex = 6;

        private const int AudioInfoBitIndex = 7;

        /// <summary>
        /// Bit positions in the byte shared by content types, HDMI video presence and latency
        /// presence; bit 4 has no constant.
        /// </summary>
        private const int GraphicsBitIndex = 0;

        private const int PhotoBitIndex = 1;

        private const int CinemaBitIndex = 2;

        private const int GameBitIndex = 3;

        private const int HDMIVideoPresenceBitIndex = 5;

        private const int InterlacedLatencyPresenceBitIndex = 6;

        private const int LatencyPresenceBitIndex = 7;

        private const int HexBase = 16;

        /// <summary>
        /// Payload length before the 3D data when no latency bytes are present; Serialize3DData
        /// adds 2 or 4 to it.
        /// </summary>
        private const int Initial3DDataStartOffset = 9;

        #region Constructor
        public CEAHDMIVendorSpecificDataBlockSerializer(ICEAHDMIVendorSpecificDataBlock hdmiVendorSpecificDataBlock, byte[] serializedData, IOffsetHelper offsetHelper, IList<ICEADataBlock> dataBlocks) : base(serializedData, offsetHelper)
        {
            _hdmiVendorSpecificDataBlock = hdmiVendorSpecificDataBlock;
            _serializedData = serializedData;
            _offsetHelper = offsetHelper;
            _dataBlocks = dataBlocks;
        }
        #endregion

        #region Serialize
        public void Serialize()
        {
            SerializeDataBlockHeader(_hdmiVendorSpecificDataBlock);
            SerializeIEEERegID();
            SerializePhysicalAddress();
            SerializeSupportFlags();
            SerializeMaxTMDS();
            // This call, the next one and SerializeLatencyPresence fill one byte, and only
            // SerializeLatencyPresence may advance past it, so they must stay in this order.
            SerializeContentTypes();
            SerializeHDMIVideoPresence();
            SerializeLatencyPresence();
            Serialize3DData();
        }

        /// <summary>
        /// Parses the ID as hex and writes it lowest byte first, advancing after each; e.g. 123456
        /// is written as 56, 34, 12. Values above 0xFFFFFF throw.
        /// </summary>
        private void SerializeIEEERegID()
        {
            int ieeeRegIDAsDecimal = System.Convert.ToInt32(_hdmiVendorSpecificDataBlock.IEEERegID, HexBase);
            if (ieeeRegIDAsDecimal > 0xFFFFFF)
            {
                throw new EDIDReadWriteException("Invalid IEEE Registration ID");
            }

            var tmpLittleEndianMostSignificantByte = (byte)((ieeeRegIDAsDecimal & 0x0000FF));
            var tmpLittleEndianMiddleByte = (byte)((ieeeRegIDAsDecimal & 0x00FF00) >> 8);
            var tmpLittleEndianLeastSignificantByte = (byte)((ieeeRegIDAsDecimal & 0xFF0000) >> 16);

            _serializedData[_offsetHelper.CurrentOffset] = tmpLittleEndianMostSignificantByte;
            _offsetHelper.MoveNext();
            _serializedData[_offsetHelper.CurrentOffset] = tmpLittleEndianMiddleByte;
            _offsetHelper.MoveNext();
            _serializedData[_offsetHelper.CurrentOffset] = tmpLittleEndianLeastSignificantByte;
            _offsetHelper.MoveNext();
        }

        private void SerializePhysicalAddress()
        {
            var sourcePhysAddress = _hdmiVendorSpecificDataBlock.CECPhysicalAddress.Split('.').ToList();

            if (sourcePhysAddress.Count != 4 || !IsValidPhysicalAddress(sourcePhysAddress))
            {
                throw new EDIDReadWriteException(string.Format("Invalid physical address value: {0}",
                    _hdmiVendorSpecificDataBlock.CECPhysicalAddress));
            }

            // Two writes per byte. The first keeps the low nibble and puts the part in the high
            // nibble. The second keeps that high nibble and puts the next part in the low nibble.
            _serializedData[_offsetHelper.CurrentOffset] =
                (byte)((_serializedData[_offsetHelper.CurrentOffset] & 0x0F) | (int.Parse(sourcePhysAddress[0]) << 4));
            _serializedData[_offsetHelper.CurrentOffset] =
                (byte)((_serializedData[_offsetHelper.CurrentOffset] & 0xF0) | int.Parse(sourcePhysAddress[1]));
            _offsetHelper.MoveNext();

            _serializedData[_offsetHelper.CurrentOffset] =
                (byte)((_serializedData[_offsetHelper.CurrentOffset] & 0x0F) | (int.Parse(sourcePhysAddress[2]) << 4));
            _serializedData[_offsetHelper.CurrentOffset] =
                (byte)((_serializedData[_offsetHelper.CurrentOffset] & 0xF0) | int.Parse(sourcePhysAddress[3]));
            _offsetHelper.MoveNext();
        }

        private static bool IsValidPhysicalAddress(IList<string> splittedAddress)
        {
            // Parts are parsed as decimal, and anything above 15 fails. Text that int.Parse cannot
            // read throws instead of returning false.
            foreach (var hexDigit in splittedAddress)
            {
                if (int.Parse(hexDigit) > 0xF)
                {
                    return false;
                }
            }

            return true;
        }

        private void SerializeSupportFlags()
        {
            if (_hdmiVendorSpecificDataBlock.IsDVIDualSupported.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, DVIDualBitIndex);
            }

            if (_hdmiVendorSpecificDataBlock.IsYUV444Supported.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, YUV444BitIndex);
            }

            // ColorBitDepth is checked for 10, 12 and 16, which set bits 4, 5 and 6; any
            // combination may be set.
            if (_hdmiVendorSpecificDataBlock.ColorBitDepth.Contains("10"))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, DC30BitIndex);
            }

            if (_hdmiVendorSpecificDataBlock.ColorBitDepth.Contains("12"))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, DC36BitIndex);
            }

            if (_hdmiVendorSpecificDataBlock.ColorBitDepth.Contains("16"))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, DC48BitIndex);
            }

            if (_hdmiVendorSpecificDataBlock.IsAudioInfoSupported.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, AudioInfoBitIndex);
            }

            _offsetHelper.MoveNext();
        }

        private void SerializeMaxTMDS()
        {
            // Payloads shorter than 7 have no TMDS byte, so nothing is written and the offset
            // stays put. Otherwise the clock is stored in 5 MHz units, e.g. 340 gives 68, and
            // quotients above 255 throw.
            if (_hdmiVendorSpecificDataBlock.PayloadLength < 7)
            {
                return;
            }

            var maxTMDS = _hdmiVendorSpecificDataBlock.MaximumTMDSClock / 5;
            if (maxTMDS > 0xFF)
            {
                throw new EDIDReadWriteException("Invalid Max TMDS value");
            }

            _serializedData[_offsetHelper.CurrentOffset] = (byte)maxTMDS;
            _offsetHelper.MoveNext();
        }

        private void SerializeContentTypes()
        {
            // Sets bits 0 to 3 of the current byte without advancing; SerializeLatencyPresence
            // decides whether this byte is stepped over.
            if (_hdmiVendorSpecificDataBlock.SupportedContentTypes.Contains(ContentType.Graphics))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, GraphicsBitIndex);
            }

            if (_hdmiVendorSpecificDataBlock.SupportedContentTypes.Contains(ContentType.Photo))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, PhotoBitIndex);
            }

            if (_hdmiVendorSpecificDataBlock.SupportedContentTypes.Contains(ContentType.Cinema))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, CinemaBitIndex);
            }

            if (_hdmiVendorSpecificDataBlock.SupportedContentTypes.Contains(ContentType.Game))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, GameBitIndex);
            }
        }

        private void SerializeHDMIVideoPresence()
        {
            // Adds bit 5 to the same byte, again without advancing. The same flag later decides
            // whether 3D data is written.
            if (_hdmiVendorSpecificDataBlock.IsHdmiVideoPresent)
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, HDMIVideoPresenceBitIndex);
            }
        }

        private void SerializeLatencyPresence()
        {
            // With latency data, the block needs a payload length of at least 8 and gets bit 7,
            // plus bit 6 for interlaced data. It then advances and writes the latency bytes.
            // Without latency data, the byte is stepped over only when the payload is 8 or longer,
            // and shorter payloads leave the offset on it.
            if (HDMILatencyVSDB != null)
            {
                ValidatePayloadLength(HDMILatencyVSDB, 8);

                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, LatencyPresenceBitIndex);

                if (HDMILatencyVSDB.IsInterlacedLatencyDataAvailable)
                {
                    SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, InterlacedLatencyPresenceBitIndex);
                }

                _offsetHelper.MoveNext();

                SerializeLatencyData(HDMILatencyVSDB);
            }
            else if (_hdmiVendorSpecificDataBlock.PayloadLength >= 8)
            {
                _offsetHelper.MoveNext();
            }
        }

        private void SerializeLatencyData(ICEAHDMILatencyVSDB hdmiLatencyVSDB)
        {
            // Each latency is stored as value / 2 + 1, e.g. 20 becomes 11. Progressive values need
            // a payload of at least 10, interlaced ones at least 12.
            ValidatePayloadLength(hdmiLatencyVSDB, 10);

            _serializedData[_offsetHelper.CurrentOffset] = (byte) (hdmiLatencyVSDB.VideoLatency / 2 + 1);
            _offsetHelper.MoveNext();

            _serializedData[_offsetHelper.CurrentOffset] = (byte)(hdmiLatencyVSDB.AudioLatency / 2 + 1);
            _offsetHelper.MoveNext();

            if (hdmiLatencyVSDB.IsInterlacedLatencyDataAvailable)
            {
                ValidatePayloadLength(hdmiLatencyVSDB, 12);

                _serializedData[_offsetHelper.CurrentOffset] = (byte)(hdmiLatencyVSDB.InterlacedVideoLatency / 2 + 1);
                _offsetHelper.MoveNext();

                _serializedData[_offsetHelper.CurrentOffset] = (byte)(hdmiLatencyVSDB.InterlacedAudioLatency / 2 + 1);
                _offsetHelper.MoveNext();
            }
        }

        private void Serialize3DData()
        {
            // Start of the 3D data: 9, plus 2 for progressive latency bytes and 2 more for
            // interlaced ones, e.g. 13 with both. The payload must be longer than this, so 14 is
            // the minimum in that case.
            int startOffset = Initial3DDataStartOffset;

            if (HDMILatencyVSDB != null)
            {
                startOffset += 2;
                if (HDMILatencyVSDB.IsInterlacedLatencyDataAvailable)
                {
                    startOffset += 2;
                }
            }

            // Without HDMI video present there is no 3D data, and the length check below is
            // skipped.
            if (!_hdmiVendorSpecificDataBlock.IsHdmiVideoPresent)
            {
                return;
            }

            if (_hdmiVendorSpecificDataBlock.PayloadLength < startOffset + 1)
            {
                throw new EDIDReadWriteException("Invalid payload length.");
            }

            // The 3D serializer continues from the current offset in the same buffer.
            var hdmi3DDataSerializer = new CEAHDMI3DDataSerializer(_hdmiVendorSpecificDataBlock, _serializedData, _offsetHelper, _dataBlocks);
            hdmi3DDataSerializer.Serialize();

        }

        private ICEAHDMILatencyVSDB HDMILatencyVSDB
        {
            // Null when the model does not implement ICEAHDMILatencyVSDB; this is how the code
            // decides whether latency fields exist.
            get { return _hdmiVendorSpecificDataBlock as ICEAHDMILatencyVSDB; }
        }

        private static void ValidatePayloadLength(ICEAHDMIVendorSpecificDataBlock vsdb, int minRequiredPayloadLength)
        {
            // Every failed length check throws the same generic message.
            if (vsdb.PayloadLength < minRequiredPayloadLength)
            {
                throw new EDIDReadWriteException("This EDID file contains invalid data and cannot be modified.");
            }
        }

        #endregion
    }
}
