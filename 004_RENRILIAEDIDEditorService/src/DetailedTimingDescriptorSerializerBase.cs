/*
 * Writes the fields of a detailed timing descriptor into a caller-owned byte array, in place.
 * Serialize runs a fixed sequence of field writers, and each turns a relative field offset into a
 * buffer index through the abstract GetPropertyBeginOffset, so a subclass decides where the
 * descriptor sits. Fields whose high bits share a byte with other fields (relative bytes 4, 7, 11,
 * 14 and the flags byte 17) are merged by read-modify-write masking. No size check is made before
 * indexing, and an unknown stereo mode throws EDIDReadWriteException part-way, leaving earlier
 * writes in the buffer.
 */
using System;
using RENRILIA.EDIDEditor.Model;
using Lanterex.EDIDLib;
using StereoMode = RENRILIA.EDIDEditor.Model.StereoMode;

namespace RENRILIA.EDIDEditor.Service
{
    public abstract class DetailedTimingDescriptorSerializerBase : IEDIDContentDTOSerializer
    {
        readonly IDetailedTimingDescriptor _detailedTimingDescriptor;
        /// <summary>
        /// The caller's array is written directly, so the results are visible to the caller once
        /// Serialize returns.
        /// </summary>
        Byte[] _serializedData;

        const Int32 InterlaceMask = 127;
        /// <summary>
        /// 231 is 0xE7: ANDing with it clears bits 4 and 3 of the flags byte.
        /// </summary>
        const Int32 SyncSchemeMask = 231;
        const Int32 VerticalPolarityMask = 251;
        const Int32 HorizontalPolarityMask = 253;
        /// <summary>
        /// 159 is 0x9F: ANDing with it clears bits 6 and 5 of the flags byte and keeps the rest.
        /// </summary>
        const Int32 StereoMask = 159;

        protected abstract Int32 DTDBeginOffset { get; }

        /// <summary>
        /// Maps a field offset relative to the descriptor start to an absolute buffer index; every
        /// field writer except the pixel clock uses it.
        /// </summary>
        protected abstract Int32 GetPropertyBeginOffset(Int32 propertyAddress);
        
        protected DetailedTimingDescriptorSerializerBase(IDetailedTimingDescriptor detailedTimingDescriptor, Byte[] serializedData)
        {
            _detailedTimingDescriptor = detailedTimingDescriptor;
            _serializedData = serializedData;
        }

        /// <summary>
        /// Order matters little because shared bytes are masked: for example the four sync writers
        /// all update relative byte 11, each keeping the bits of the other three.
        /// </summary>
        public void Serialize()
        {
            SerializePixelClock();
            SerializeActiveTime();
            SerializeBlankingTime();
            SerializeSyncOffset();
            SerializeSyncPulse();
            SerializeImageSize();
            SerializeBorder();
            SerializeFlags();
        }

        void SerializePixelClock()
        {
            // The value is scaled by 100 and cast to Int32, dropping any fraction (148.5 becomes
            // 14850); EDIDCalculator splits it into the bytes stored at relative offsets 0 and 1.
            Int32 pixelClock = (Int32)(_detailedTimingDescriptor.PixelClock * 100);

            Byte byte0 = EDIDCalculator.GetLSBByte0(pixelClock);
            Byte byte1 = EDIDCalculator.GetLSBByte1(pixelClock);

            _serializedData[DTDBeginOffset] = byte0;
            _serializedData[DTDBeginOffset + 1] = byte1;
        }

        void SerializeActiveTime()
        {
            SerializeHorizontalActive();
            SerializeVerticalActive();
        }

        void SerializeBlankingTime()
        {
            SerializeHorizontalBlanking();
            SerializeVerticalBlanking();
        }

        void SerializeSyncOffset()
        {
            SerializeHorizontalSyncOffset();
            SerializeVerticalSyncOffset();
        }

        void SerializeSyncPulse()
        {
            SerializeHorizontalSyncPulse();
            SerializeVerticalSyncPulse();
        }

        void SerializeImageSize()
        {
            SerializeHorizontalImageSize();
            SerializeVerticalImageSize();
        }

        void SerializeBorder()
        {
            SerializeHorizontalBorder();
            SerializeVerticalBorder();
        }

        void SerializeHorizontalActive()
        {
            // Writes relative bytes 2 and 4; byte 4 is shared with SerializeHorizontalBlanking, so
            // its current lower nibble is merged in rather than overwritten.
            Int32 beginOffset = GetPropertyBeginOffset(2);

            Byte byte1 = EDIDCalculator.GetLSBByte0(_detailedTimingDescriptor.ActiveTime[Orientation.Horizontal]);
            Byte byte2 = EDIDCalculator.ShiftToUpperNibble(EDIDCalculator.GetLSBByte1(_detailedTimingDescriptor.ActiveTime[Orientation.Horizontal]));

            Byte rightByte = EDIDCalculator.GetLowerNibble(_serializedData[beginOffset + 2]);
            Byte byte3 = (Byte)(byte2 | rightByte);

            _serializedData[beginOffset] = byte1;
            _serializedData[beginOffset + 2] = byte3;
        }

        void SerializeHorizontalBlanking()
        {
            Int32 beginOffset = GetPropertyBeginOffset(3);

            Byte byte1 = EDIDCalculator.GetLSBByte0(_detailedTimingDescriptor.BlankingTime[Orientation.Horizontal]);
            Byte byte2 = EDIDCalculator.GetLSBByte1(_detailedTimingDescriptor.BlankingTime[Orientation.Horizontal]);

            // Relative byte 4 keeps only its upper nibble, owned by horizontal active, before the
            // blanking high bits are ORed in.
            Byte rightByte = _serializedData[beginOffset + 1];
            rightByte &= 0xF0;
            byte2 |= rightByte;

            _serializedData[beginOffset] = byte1;
            _serializedData[beginOffset + 1] = byte2;
        }

        void SerializeVerticalActive()
        {
            Int32 beginOffset = GetPropertyBeginOffset(5);

            Byte byte1 = (Byte)(_detailedTimingDescriptor.ActiveTime[Orientation.Vertical] & 0xFF);
            Byte byte2 = _serializedData[beginOffset];
            Byte rightByte = (Byte)((_detailedTimingDescriptor.ActiveTime[Orientation.Vertical] & 0xF_00) >> 4);
            byte2 &= 0xF;
            byte2 |= rightByte;

            _serializedData[beginOffset] = byte1;
            _serializedData[beginOffset + 2] = byte2;
        }

        void SerializeVerticalBlanking()
        {
            // Bits 0-7 go to relative byte 6 and bits 8-11 to the lower nibble of relative byte 7,
            // whose upper nibble is kept. Example: 300 (0x12C) writes 0x2C and ORs 0x1 into byte
            // 7.
            Int32 beginOffset = GetPropertyBeginOffset(6);

            Byte byte1 = (Byte)(_detailedTimingDescriptor.BlankingTime[Orientation.Vertical] & 0xFF);
            Byte byte2 = _serializedData[beginOffset + 1];
            Byte rightByte = (Byte)((_detailedTimingDescriptor.BlankingTime[Orientation.Vertical] & 0xF_00) >> 8);
            byte2 &= 0xF0;
            byte2 |= rightByte;

            _serializedData[beginOffset] = byte1;
            _serializedData[beginOffset + 1] = byte2;
        }

        void SerializeHorizontalSyncOffset()
        {
            // A 10-bit value: bits 0-7 go to relative byte 8, bits 8-9 to bits 7-6 of byte 11.
            // Example: 344 (0x158) writes 0x58 and ORs 0x40 into byte 11.
            Int32 beginOffset = GetPropertyBeginOffset(8);

            Byte byte1 = (Byte)(_detailedTimingDescriptor.SyncOffset[Orientation.Horizontal] & 0xFF);
            Byte byte2 = _serializedData[beginOffset + 3];
            Byte rightByte = (Byte)((_detailedTimingDescriptor.SyncOffset[Orientation.Horizontal] & 0x3_FF) >> 8);
            rightByte = (Byte)(rightByte << 6);
            // 0x3F keeps bits 5-0 of byte 11, which the other three sync writers own.
            byte2 &= 0x3F;
            byte2 |= rightByte;

            _serializedData[beginOffset] = byte1;
            _serializedData[beginOffset + 3] = byte2;
        }

        void SerializeHorizontalSyncPulse()
        {
            // Bits 0-7 go to relative byte 9, bits 8-9 to bits 5-4 of byte 11. Example: 300
            // (0x12C) writes 0x2C and ORs 0x10.
            Int32 beginOffset = GetPropertyBeginOffset(9);

            Byte byte1 = (Byte)(_detailedTimingDescriptor.SyncPulseWidth[Orientation.Horizontal] & 0xFF);
            Byte byte2 = _serializedData[beginOffset + 2];
            Byte rightByte = (Byte)((_detailedTimingDescriptor.SyncPulseWidth[Orientation.Horizontal] & 0x3_FF) >> 8);
            rightByte = (Byte)(rightByte << 4);
            byte2 &= 0xCF;
            byte2 |= rightByte;

            _serializedData[beginOffset] = byte1;
            _serializedData[beginOffset + 2] = byte2;
        }

        void SerializeVerticalSyncOffset()
        {
            // A 6-bit value: bits 0-3 fill the upper nibble of relative byte 10 and bits 4-5 fill
            // bits 3-2 of byte 11. Example: 35 (0x23) gives 0x30 in byte 10 and ORs 0x08 into byte
            // 11.
            Int32 beginOffset = GetPropertyBeginOffset(10);

            Byte byte1 = (Byte)(_detailedTimingDescriptor.SyncOffset[Orientation.Vertical] & 0xF);
            byte1 = (Byte)(byte1 << 4);
            Byte rightByte = _serializedData[beginOffset];
            rightByte &= 0xF;
            byte1 |= rightByte;

            _serializedData[beginOffset] = byte1;

            Byte byte2 = (Byte)((_detailedTimingDescriptor.SyncOffset[Orientation.Vertical] & 0x30) >> 4);
            byte2 = (Byte)(byte2 << 2);

            Byte byte3 = _serializedData[beginOffset + 1];
            byte3 &= 0xF3;
            byte3 |= byte2;

            _serializedData[beginOffset + 1] = byte3;
        }

        void SerializeVerticalSyncPulse()
        {
            // Shares relative offset 10 with the sync offset: bits 0-3 fill the lower nibble of
            // byte 10, bits 4-5 fill bits 1-0 of byte 11. Example: 18 (0x12) writes 0x2 and ORs
            // 0x1.
            Int32 beginOffset = GetPropertyBeginOffset(10);

            Byte byte1 = (Byte)(_detailedTimingDescriptor.SyncPulseWidth[Orientation.Vertical] & 0xF);
            Byte byte2 = _serializedData[beginOffset];
            // Keeping the upper nibble preserves the vertical sync offset, so the call order of
            // the two vertical writers does not matter.
            byte2 &= 0xF0;
            byte1 |= byte2;

            _serializedData[beginOffset] = byte1;

            Byte rightByte = (Byte)((_detailedTimingDescriptor.SyncPulseWidth[Orientation.Vertical] & 0x30) >> 4);
            Byte byte3 = _serializedData[beginOffset + 1];
            byte3 &= 0xFC;
            byte3 |= rightByte;

            _serializedData[beginOffset + 1] = byte3;
        }

        void SerializeHorizontalImageSize()
        {
            Int32 beginOffset = GetPropertyBeginOffset(12);

            Byte byte1 = EDIDCalculator.GetLSBByte0(_detailedTimingDescriptor.ImageSize[Orientation.Horizontal]);

            Byte byte2 = EDIDCalculator.GetLSBByte1(_detailedTimingDescriptor.ImageSize[Orientation.Horizontal]);
            Byte rightByte = EDIDCalculator.GetLowerNibble(_serializedData[beginOffset + 1]);
            byte2 = EDIDCalculator.ShiftToUpperNibble(byte2);
            byte2 |= rightByte;

            _serializedData[beginOffset] = byte1;
            _serializedData[beginOffset + 2] = byte2;
        }

        void SerializeVerticalImageSize()
        {
            // Relative byte 13 takes the low byte; relative byte 14 keeps its upper nibble and
            // receives the second byte from EDIDCalculator, masked to 0x0F, in its lower nibble.
            Int32 beginOffset = GetPropertyBeginOffset(13);

            Byte byte1 = EDIDCalculator.GetLSBByte0(_detailedTimingDescriptor.ImageSize[Orientation.Vertical]);
            Byte byte2 = EDIDCalculator.GetLSBByte1(_detailedTimingDescriptor.ImageSize[Orientation.Vertical]);
            Byte rightByte = _serializedData[beginOffset + 1];
            byte2 &= 0x0F;
            rightByte &= 0xF0;
            byte2 |= rightByte;

            _serializedData[beginOffset] = byte1;
            _serializedData[beginOffset + 1] = byte2;
        }

        void SerializeHorizontalBorder()
        {
            // Borders take one byte each, at relative bytes 15 and 16, with no bits stored
            // elsewhere.
            Int32 beginOffset = GetPropertyBeginOffset(15);

            Byte byte1 = EDIDCalculator.GetLSBByte0(_detailedTimingDescriptor.Border[Orientation.Horizontal]);
            
            _serializedData[beginOffset] = byte1;
        }

        void SerializeVerticalBorder()
        {
            Int32 beginOffset = GetPropertyBeginOffset(16);

            Byte byte1 = EDIDCalculator.GetLSBByte0(_detailedTimingDescriptor.Border[Orientation.Vertical]);

            _serializedData[beginOffset] = byte1;
        }

        void SerializeFlags()
        {
            // Relative byte 17 packs interlace (bit 7), stereo (bits 6-5 and 0), sync type (bits
            // 4-3) and polarity; each writer changes only its own bits.
            Int32 beginOffset = GetPropertyBeginOffset(17);
            SerializeInterlace(beginOffset);
            SerializeStereo(beginOffset);
            SerializeSyncScheme(beginOffset);
        }

        void SerializeInterlace(Int32 offset)
        {
            // The bit is set or cleared explicitly, so no earlier value in the buffer survives.
            if (_detailedTimingDescriptor.IsInterlaced)
            {
                SerializationHelper.SetBit(_serializedData, offset, 7);
            }
            else
            {
                Byte interlaceByte = EDIDCalculator.ClearBit(_serializedData[offset], 7);
                _serializedData[offset] = interlaceByte;
            }
        }

        void SerializeStereo(Int32 offset)
        {
            Int32 leftRightBytes = 0;
            Boolean isBit0Set = false;

            // Gives the value for bits 6-5 and the state of bit 0; for example
            // TwoWayInterleavedLeftImage gives 2 with bit 0 set, so the byte gets 0x40 plus bit 0.
            switch (_detailedTimingDescriptor.StereoMode)
            {
                case StereoMode.NoStereo:
                    leftRightBytes = 0;
                    isBit0Set = false;
                    break;
                case StereoMode.FieldSequentialRightImage:
                    leftRightBytes = 1;
                    isBit0Set = false;
                    break;
                case StereoMode.FieldSequentialLeftImage:
                    leftRightBytes = 2;
                    isBit0Set = false;
                    break;
                case StereoMode.TwoWayInterleavedRightImage:
                    leftRightBytes = 1;
                    isBit0Set = true;
                    break;
                case StereoMode.TwoWayInterleavedLeftImage:
                    leftRightBytes = 2;
                    isBit0Set = true;
                    break;
                case StereoMode.FourWayInterleaved:
                    leftRightBytes = 3;
                    isBit0Set = false;
                    break;
                case StereoMode.SideBySideInterleaved:
                    leftRightBytes = 3;
                    isBit0Set = true;
                    break;
                // Any other mode aborts after the interlace bit is already written.
                default:
                    throw new EDIDReadWriteException("Invalid Stereo Mode");
            }

            SerializeStereo(leftRightBytes, isBit0Set, offset);
        }

        void SerializeStereo(Int32 stereo2BitValue, Boolean isBit0Set, Int32 offset)
        {
            Byte leftRightByte = _serializedData[offset];
            _serializedData[offset] = (Byte)((leftRightByte & StereoMask) | (stereo2BitValue << 5));

            if (isBit0Set)
            {
                SerializationHelper.SetBit(_serializedData, offset, 0);
            }
            else
            {
                _serializedData[offset] = EDIDCalculator.ClearBit(_serializedData[offset], 0);
            }
        }

        void SerializeSyncScheme(Int32 offset)
        {
            // Bits 4-3 are cleared and then both set, so they always end up as 11 whatever the
            // descriptor holds.
            Int32 syncSchemeByte = (_serializedData[offset] & SyncSchemeMask) | 0x18;
            _serializedData[offset] = (Byte)syncSchemeByte;

            SerializePolarity(offset, Orientation.Vertical, BitIndex.Index2);
            SerializePolarity(offset, Orientation.Horizontal, BitIndex.Index1);
        }

        void SerializePolarity(Int32 offset, Orientation orientation, BitIndex bitIndex)
        {
            // Positive sets the bit; every other Polarity value clears it.
            if (_detailedTimingDescriptor.Polarity[orientation] == Polarity.Positive)
            {
                SerializationHelper.SetBit(_serializedData, offset, (Byte)bitIndex);
            }
            else
            {
                Byte polarityByte = EDIDCalculator.ClearBit(_serializedData[offset], (Int32)bitIndex);
                _serializedData[offset] = polarityByte;
            }
        }
    }
}
