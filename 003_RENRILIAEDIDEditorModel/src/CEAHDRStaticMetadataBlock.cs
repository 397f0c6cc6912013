/*
 * Answers HDR static metadata support questions by reading flags of a wrapped EDID library HDR
 * metadata block, and holds a luminance table keyed by Luminance that starts empty and is filled
 * by callers.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using Lanterex.EDIDLib;

    using System.Collections.Generic;

    public class CEAHDRStaticMetadataBlock : CEADataBlock, ICEAHDRStaticMetadataBlock
    {
        private readonly ICEAHDRMetadataBlock _hdrMetadataBlock;
        private IDictionary<Luminance, double> _luminanceValues;

        public CEAHDRStaticMetadataBlock(ICEAHDRMetadataBlock hdrMetadataBlock)
        {
            _hdrMetadataBlock = hdrMetadataBlock;
        }

        public IDictionary<Luminance, double> LuminanceValues => _luminanceValues ?? (_luminanceValues = new Dictionary<Luminance, double>());

        /// <summary>
        /// Maps SDR, HDR, SMPTE and HLG to the ET0 to ET3 flags in that order; a flag counts as Yes
        /// only when it equals eIsSupported, so for example HLG is Yes only when ET3 is
        /// eIsSupported.
        /// </summary>
        public Supported IsEOTFSupported(EOTF eotf)
        {
            switch (eotf)
            {
                case EOTF.SDR:
                    return _hdrMetadataBlock.ET0.Equals(IsSupported.eIsSupported) ? Supported.Yes : Supported.No;
                case EOTF.HDR:
                    return _hdrMetadataBlock.ET1.Equals(IsSupported.eIsSupported) ? Supported.Yes : Supported.No;
                case EOTF.SMPTE:
                    return _hdrMetadataBlock.ET2.Equals(IsSupported.eIsSupported) ? Supported.Yes : Supported.No;
                case EOTF.HLG:
                    return _hdrMetadataBlock.ET3.Equals(IsSupported.eIsSupported) ? Supported.Yes : Supported.No;
                default:
                    return Supported.No;
            }
        }

        /// <summary>
        /// Only Type1 is checked, against SM0; every other descriptor value returns No without
        /// reading the wrapped block.
        /// </summary>
        public Supported IsMetadataDescriptorSupported(MetadataDescriptor metadataDescriptor)
        {
            switch (metadataDescriptor)
            {
                case MetadataDescriptor.Type1:
                    return _hdrMetadataBlock.SM0.Equals(IsSupported.eIsSupported) ? Supported.Yes : Supported.No;
                default:
                    return Supported.No;
            }
        }
    }
}
