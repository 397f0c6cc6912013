/*
 * Writes an HDMI Forum vendor-specific data block from its model into a shared EDID byte buffer,
 * one field at a time, at the position held by an offset helper. Serialize writes the header
 * through the base class, then the registration ID, version, TMDS rate and capability bytes, and
 * uses PayloadLength to choose how many VRR and DSC bytes follow. Every step reads and advances
 * the same offset helper, so the steps must run in the order Serialize calls them. A few steps
 * write without advancing so that the next step can add bits to the same byte. Out-of-range field
 * values throw EDIDReadWriteException.
 */
namespace RENRILIA.EDIDEditor.Service
{
    using System;

    using RENRILIA.EDIDEditor.Model;

    // ReSharper disable once ClassNeverInstantiated.Global
    public class CEAHDMIForumVSDBSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
    {
        /// <summary>
        /// The model being written; it is only read here, never changed.
        /// </summary>
        private readonly ICEAHDMIForumVendorSpecificDataBlock _hdmiForumVSDB;
        /// <summary>
        /// Output buffer shared with the base class. Bytes are written in place at the helper's
        /// current offset, and the flag steps only set bits for supported features without writing
        /// the other bits.
        /// </summary>
        private readonly byte[] _serializedData;
        /// <summary>
        /// Cursor into _serializedData. The same instance is passed to the base class, so the
        /// offset advanced by the header write carries on into this class's writes.
        /// </summary>
        private readonly IOffsetHelper _offsetHelper;

        /// <summary>
        /// Bit positions in the support-flags byte written by SerializeSupportFlags; bit 5 has no
        /// constant and is not set there.
        /// </summary>
        private const int OSD3DDisparityBitIndex = 0;

        private const int DualViewBitIndex = 1;

        private const int IndependentViewBitIndex = 2;

        private const int LTE340McscScrambleBitIndex = 3;

        private const int CCBPCIBitIndex = 4;

        private const int RRCapableBitIndex = 6;

        private const int SCDCPresentBitIndex = 7;

        /// <summary>
        /// Bit positions in the byte that SerializeMAXFRLRate fills first and
        /// SerializeDeepColor420Support then adds these bits to.
        /// </summary>
        private const int DC30Bit420BitIndex = 0;

        private const int DC36Bit420BitIndex = 1;

        private const int DC48Bit420BitIndex = 2;

        /// <summary>
        /// Bit positions in the VRR settings byte written by SerializeVRRSettings.
        /// </summary>
        private const int MDeltaBit = 5;

        private const int CinemaVRRBit = 4;

        private const int CNMVRRBit = 3;

        private const int FVABit = 2;

        private const int ALLMBit = 1;

        private const int FAPABit = 0;

        /// <summary>
        /// Bit positions in the DSC support byte; bits 4 and 5 are not set by
        /// SerializeDSCbitSupport.
        /// </summary>
        private const int DSC1p2Bit = 7;

        private const int DSCNative420Bit = 6;

        private const int DSCAllBppBit = 3;

        private const int DSC16BpcBit = 2;

        private const int DSC12BpcBit = 1;

        private const int DSC10BpcBit = 0;

        /// <summary>
        /// Radix used to parse IEEERegID as a hexadecimal string.
        /// </summary>
        private const int HexBase = 16;

        /// <summary>
        /// PayloadLength that selects the longest layout, which is the only one that also writes
        /// the three DSC bytes.
        /// </summary>
        private const int HDMIFORUM2_1PAYLOAD = 13;

        private const int HDMIFORUM2_1SETTINGS_OFFSET = 6;

        #region Constructor

        /// <summary>
        /// Hands the same buffer and offset helper to the base class, so SerializeDataBlockHeader
        /// writes into the same stream at the same cursor.
        /// </summary>
        public CEAHDMIForumVSDBSerializer(ICEAHDMIForumVendorSpecificDataBlock hdmiForumVSDB, byte[] serializedData, IOffsetHelper offsetHelper) : base(serializedData, offsetHelper)
        {
            _hdmiForumVSDB = hdmiForumVSDB;
            _serializedData = serializedData;
            _offsetHelper = offsetHelper;
        }
        #endregion

        #region Serialize
        /// <summary>
        /// Writes the whole block starting at the helper's current offset. Every path ends with a
        /// MoveNext, so on return the offset points just past the last byte written.
        /// </summary>
        public void Serialize()
        {
            //1Byte =  Block length (6-14)
            //1Byte = Extended tag code
            //3Byte = HDMI Forum OUI – C4-D8-5D = 'IEEE # 0xC45DD8'
            //1 - dec = 0x01 - Version
            //1 - dec = 0xa  - Max_TMDS_Character_Rate x 5 = Max TMDS Char. Rate in Mhz ( max 1275Mhz)
            SerializeDataBlockHeader(_hdmiForumVSDB);
            // Fixed part of the block: each call below starts at the offset the previous one left.
            SerializeIEEERegID();
            SerializeVersion();
            SerializeMaxTMDSCharacterRate();
            SerializeSupportFlags();
            // Writes the rate without advancing, so the next call's deep-colour bits go into the
            // same byte. Swapping these two calls would let this whole-byte write erase those
            // bits.
            SerializeMAXFRLRate();
            SerializeDeepColor420Support();
            // PayloadLength picks the tail. A length of 8 adds the VRR settings byte. A length of
            // 10 adds VRRmin and VRRMax after it, two bytes in all, because VRRmin shares its byte
            // with VRRMax's high bits. Any other length, apart from 13 below, writes no tail.
            if (_hdmiForumVSDB.PayloadLength == 8)
            {
                SerializeVRRSettings();
            }

            if (_hdmiForumVSDB.PayloadLength == 10)
            {
                SerializeVRRSettings();
                SerializeVRRmin();
                SerializeVRRMax();
            }
            // Longest layout: the same VRR bytes as length 10, then the DSC flags byte, the DSC
            // FRL/slices byte and the chunk count byte.
            if (_hdmiForumVSDB.PayloadLength == HDMIFORUM2_1PAYLOAD)
            {
                SerializeVRRSettings();
                SerializeVRRmin();
                SerializeVRRMax();
                SerializeDSCbitSupport();
                SerializeDSCFRLSupport();
                SerializeDSCChuncks();
            }
        }

        /// <summary>
        /// Parses IEEERegID as hex and writes its three bytes lowest first, advancing after each;
        /// for C45DD8 the bytes D8, 5D, C4 go out in that order. Whatever the variable names say,
        /// the first byte written is the lowest. Values above 0xFFFFFF throw before anything is
        /// written.
        /// </summary>
        private void SerializeIEEERegID()
        {
            //Convert hex to decimal
            int ieeeRegIDAsDecimal = Convert.ToInt32(_hdmiForumVSDB.IEEERegID, HexBase);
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

        private void SerializeVersion()
        {
            // Version must fit in one byte; larger values throw instead of being truncated.
            if (_hdmiForumVSDB.Version <= 0xFF)
            {
                _serializedData[_offsetHelper.CurrentOffset] = (byte)_hdmiForumVSDB.Version;
                _offsetHelper.MoveNext();
            }
            else
            {
                throw new EDIDReadWriteException("Invalid HDMI Forum Version.");
            }
        }

        private void SerializeMaxTMDSCharacterRate()
        {
            // The byte holds the rate in units of 5 MHz, e.g. 600 gives 120; a quotient above 255
            // throws.
            var maxTMDSCharRate = _hdmiForumVSDB.MaxTMDSCharacterRate / 5;
            if (maxTMDSCharRate > 0xFF)
            {
                throw new EDIDReadWriteException("Invalid Max TMDS Character Rate");
            }

            _serializedData[_offsetHelper.CurrentOffset] = (byte)maxTMDSCharRate;
            _offsetHelper.MoveNext();
        }

        private void SerializeSupportFlags()
        {
            // Each supported feature sets its bit in the current byte, and unsupported ones leave
            // it untouched. The offset advances once, after all seven checks.
            if (_hdmiForumVSDB.OSDDisparity3D.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, OSD3DDisparityBitIndex);
            }

            if (_hdmiForumVSDB.DualView.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, DualViewBitIndex);
            }

            if (_hdmiForumVSDB.IndependentView.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, IndependentViewBitIndex);
            }

            if (_hdmiForumVSDB.CCBPCI.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, CCBPCIBitIndex);
            }

            if (_hdmiForumVSDB.LTE340McscScramble.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, LTE340McscScrambleBitIndex);
            }

            if (_hdmiForumVSDB.RRCapable.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, RRCapableBitIndex);
            }

            if (_hdmiForumVSDB.SCDC.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, SCDCPresentBitIndex);
            }

            _offsetHelper.MoveNext();
        }

        private void SerializeMAXFRLRate()
        {
            // Replaces the whole byte with the cast FixedLinkRate value and leaves the offset in
            // place for SerializeDeepColor420Support.
            _serializedData[_offsetHelper.CurrentOffset] = (byte)_hdmiForumVSDB.FixedLinkRate;
        }

        private void SerializeDeepColor420Support()
        {
            // Adds bits 0 to 2 to the byte that already holds the FRL rate, then advances past it.
            if (_hdmiForumVSDB.DC30Bit420.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, DC30Bit420BitIndex);
            }

            if (_hdmiForumVSDB.DC36Bit420.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, DC36Bit420BitIndex);
            }

            if (_hdmiForumVSDB.DC48Bit420.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, DC48Bit420BitIndex);
            }

            _offsetHelper.MoveNext();
        }

        private void SerializeVRRSettings()
        {
            // Sets up to six flag bits, 5 down to 0, in the VRR settings byte; bits 6 and 7 are
            // not written here. The offset advances once at the end.
            if (_hdmiForumVSDB.MDelta.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, MDeltaBit);
            }

            if (_hdmiForumVSDB.CinemaVRR.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, CinemaVRRBit);
            }

            if (_hdmiForumVSDB.CNMVRR.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, CNMVRRBit);
            }

            if (_hdmiForumVSDB.FastVActive.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, FVABit);
            }

            if (_hdmiForumVSDB.ALLM.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, ALLMBit);
            }

            if (_hdmiForumVSDB.FAPA_Start.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, FAPABit);
            }

            _offsetHelper.MoveNext();
        }

        private void SerializeVRRmin()
        {
            // Rejects the reserved range 49 to 63. It then writes VRRMin as a whole byte without
            // advancing, so SerializeVRRMax can put its two high bits into the same byte.
            if (_hdmiForumVSDB.VRRMin >= 49 && _hdmiForumVSDB.VRRMin <= 63)
            {
                throw new EDIDReadWriteException("Invalid VRRMin (Values 49-63 are reserved)");

            }

            _serializedData[_offsetHelper.CurrentOffset] = (byte)_hdmiForumVSDB.VRRMin;
        }

        private void SerializeVRRMax()
        {
            // Rejects 1 to 99; a value of 0, or 100 and above, passes.
            if (_hdmiForumVSDB.VRRMax <= 99 && _hdmiForumVSDB.VRRMax >= 1)
            {
                throw new EDIDReadWriteException("Invalid VRRMax (Values 1-99 are not supported)");

            }
            var tmpLittleEndian = (byte)(_hdmiForumVSDB.VRRMax & 0xFF);
            // Moves VRRMax bits 8 and 9 to bits 6 and 7 and ORs them into the byte VRRMin just
            // wrote; the low eight bits go into the next byte. Example: 600 is 0x258, which puts
            // 0x80 into the shared byte and 0x58 after it.
            var secondLSB = ((_hdmiForumVSDB.VRRMax & 0x300) >> 2);
            _serializedData[_offsetHelper.CurrentOffset] = (byte)(secondLSB | _serializedData[_offsetHelper.CurrentOffset]);

            _offsetHelper.MoveNext();
            _serializedData[_offsetHelper.CurrentOffset] = tmpLittleEndian;


            _offsetHelper.MoveNext();
        }

        private void SerializeDSCbitSupport()
        {
            // Sets DSC flag bits 7, 6, 3, 2, 1 and 0 for supported features, then advances once.
            if (_hdmiForumVSDB.DSC1p2.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, DSC1p2Bit);
            }

            if (_hdmiForumVSDB.DSCNative420.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset,
                    DSCNative420Bit);
            }

            if (_hdmiForumVSDB.DSCAllBpp.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset,
                    DSCAllBppBit);
            }

            if (_hdmiForumVSDB.DSC16Bpc.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset,
                    DSC16BpcBit);
            }

            if (_hdmiForumVSDB.DSC12Bpc.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset,
                    DSC12BpcBit);
            }

            if (_hdmiForumVSDB.DSC10Bpc.Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset,
                    DSC10BpcBit);
            }
            _offsetHelper.MoveNext();
        }

        private void SerializeDSCFRLSupport()
        {
            var frlRate = (byte)_hdmiForumVSDB.DSC_Max_FRL_Rate;
            var slices = (byte)_hdmiForumVSDB.DSCMaxSlices;

            // DSC_Max_FRL_Rate and DSCMaxSlices are each cast to byte and combined with OR into
            // one byte. Their bits must not overlap if the two values are to be read back apart.
            _serializedData[_offsetHelper.CurrentOffset] = (byte)(frlRate | slices);
            _offsetHelper.MoveNext();
        }

        private void SerializeDSCChuncks()
        {
            // Values above 0x3F (63) throw before anything is written.
            if (_hdmiForumVSDB.DSCTotalChunkBytes > 0x3F)
            {
                throw new EDIDReadWriteException("Invalid DSC Chunks");
            }

            //Zero means not supported
            var chunks = (byte)(_hdmiForumVSDB.DSCTotalChunkBytes);
            _serializedData[_offsetHelper.CurrentOffset] = chunks;
            _offsetHelper.MoveNext();
        }
        #endregion
    }
}
