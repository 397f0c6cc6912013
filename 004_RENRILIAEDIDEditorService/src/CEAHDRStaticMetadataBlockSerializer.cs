/*
 * Writes an HDR static metadata data block into the shared EDID buffer. After the header and
 * extended tag code from the base class, it writes an EOTF flags byte and a metadata-descriptor
 * byte. Up to three coded luminance bytes follow, depending on PayloadLength and on which
 * LuminanceValues keys exist. Each step continues from the offset the previous one left.
 */
namespace RENRILIA.EDIDEditor.Service
{
    using System;

    using RENRILIA.EDIDEditor.Model;

    public class CEAHDRStaticMetadataBlockSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
    {
        private readonly ICEAHDRStaticMetadataBlock _hdrStaticMetadataBlock;
        private readonly byte[] _serializedData;
        private readonly IOffsetHelper _offsetHelper;

        public CEAHDRStaticMetadataBlockSerializer(ICEAHDRStaticMetadataBlock hdrStaticMetadataBlock, byte[] serializedData, IOffsetHelper offsetHelper) : base(serializedData, offsetHelper)
        {
            _hdrStaticMetadataBlock = hdrStaticMetadataBlock;
            _serializedData = serializedData;
            _offsetHelper = offsetHelper;
        }

        public void Serialize()
        {
            SerializeDataBlockHeader(_hdrStaticMetadataBlock);
            SerializeExtendedTagCode(_hdrStaticMetadataBlock);
            SerializeEOTF();
            SerializeMetadataDescriptor();
            SerializeLuminanceData();
        }

        private void SerializeEOTF()
        {
            // Bits 0 to 3 stand for SDR, HDR, SMPTE and HLG in that order; no other bits are set.
            if (_hdrStaticMetadataBlock.IsEOTFSupported(EOTF.SDR).Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
            }

            if (_hdrStaticMetadataBlock.IsEOTFSupported(EOTF.HDR).Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
            }

            if (_hdrStaticMetadataBlock.IsEOTFSupported(EOTF.SMPTE).Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
            }
            
            if (_hdrStaticMetadataBlock.IsEOTFSupported(EOTF.HLG).Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 3);
            }

            _offsetHelper.MoveNext();
        }

        private void SerializeMetadataDescriptor()
        {
            // Only Type1 is written, as bit 0.
            if (_hdrStaticMetadataBlock.IsMetadataDescriptorSupported(MetadataDescriptor.Type1).Equals(Supported.Yes))
            {
                SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
            }

            _offsetHelper.MoveNext();
        }

        private void SerializeLuminanceData()
        {
            // A payload of 3 ends the block after the descriptor byte.
            if (_hdrStaticMetadataBlock.PayloadLength == 3)
            {
                return;
            }

            // Max needs a payload above 3, average above 4 and min above 5, and each also needs
            // its key. A missing key writes nothing and does not advance, so the next value lands
            // in its place.
            SerializeMaxLuminance();
            SerializeAverageLuminance();
            SerializeMinLuminance();
        }

        private void SerializeMaxLuminance()
        {
            if (_hdrStaticMetadataBlock.PayloadLength > 3
                && _hdrStaticMetadataBlock.LuminanceValues.ContainsKey(Luminance.Max))
            {
                var maxLuminance = _hdrStaticMetadataBlock.LuminanceValues[Luminance.Max];
                _serializedData[_offsetHelper.CurrentOffset] = GetMaxCodedValue(maxLuminance);
                _offsetHelper.MoveNext();
            }
        }

        private void SerializeAverageLuminance()
        {
            if (_hdrStaticMetadataBlock.PayloadLength > 4
                && _hdrStaticMetadataBlock.LuminanceValues.ContainsKey(Luminance.MaxFrameAverage))
            {
                var avgLuminance = _hdrStaticMetadataBlock.LuminanceValues[Luminance.MaxFrameAverage];
                _serializedData[_offsetHelper.CurrentOffset] = GetMaxCodedValue(avgLuminance);
                _offsetHelper.MoveNext();
            }
        }

        private void SerializeMinLuminance()
        {
            if (_hdrStaticMetadataBlock.PayloadLength > 5
                && _hdrStaticMetadataBlock.LuminanceValues.ContainsKey(Luminance.Min))
            {
                var minLuminance = _hdrStaticMetadataBlock.LuminanceValues[Luminance.Min];
                _serializedData[_offsetHelper.CurrentOffset] = GetMinCodedValue(minLuminance);
                _offsetHelper.MoveNext();
            }
        }

        /// <summary>
        /// Codes 32 × log2(L / 50), rounded with Math.Round's default round-half-to-even rule; e.g.
        /// 1000 gives 32 × 4.32 ≈ 138.3, stored as 138.
        /// </summary>
        private static byte GetMaxCodedValue(double luminanceValue)
        {
            return (byte)Math.Round(Math.Log(luminanceValue / 50.0d) / Math.Log(2.0d) * 32.0d);
        }

        private byte GetMinCodedValue(double minLuminanceValue)
        {
            // Codes 255 × sqrt(100 × min / max) using the Max luminance entry; e.g. min 0.05 with
            // max 1000 gives 255 × 0.0707 ≈ 18.
            double maxLuminanceValue = _hdrStaticMetadataBlock.LuminanceValues[Luminance.Max];
            return (byte)Math.Round(Math.Sqrt(100.0d * minLuminanceValue / maxLuminanceValue) * 255.0d);
        }
    }
}
