/*
 * Converts the library's HDR static metadata blocks into editor model blocks and appends them to
 * the CEA data block list of the content DTO given at construction. Build copies each source
 * block's tag, extended tag and payload length as numbers. It translates every luminance key
 * through GetMappedLuminance and keeps the value unchanged. It then returns the same DTO instance
 * it was handed, so several builders can work in turn on one DTO.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using System;
    using Lanterex.EDIDLib;

    public class CEAHDRMetadataBlockBuilder : IEDIDContentDTOBuilder
    {
        private readonly Lanterex.EDIDLib.ICEAHDRMetadataBlock[] _hdrMetadataBlock;

        private readonly IEDIDContentDTO _edidContentDTO;

        public CEAHDRMetadataBlockBuilder(IEDIDContentDTO edidContentDTO, Lanterex.EDIDLib.ICEAHDRMetadataBlock[] hdrMetadataBlock)
        {
            _edidContentDTO = edidContentDTO;
            _hdrMetadataBlock = hdrMetadataBlock;
        }

        public IEDIDContentDTO Build()
        {
            // A null source array leaves the DTO untouched. An empty array also adds nothing,
            // because the loop body never runs.
            if (_hdrMetadataBlock == null)
            {
                return _edidContentDTO;
            }

            foreach (var block in _hdrMetadataBlock)
            {
                var hdrStaticMetadataBlock = new CEAHDRStaticMetadataBlock(block);
                hdrStaticMetadataBlock.BlockTypeTag = (int)block.CEADataBlockTagCode;
                hdrStaticMetadataBlock.ExtendedTag = (int)block.ExtendedTagCode;
                hdrStaticMetadataBlock.PayloadLength = block.PayloadLength;

                foreach (var buildValue in block.LuminanceValues)
                {
                    hdrStaticMetadataBlock.LuminanceValues.Add(GetMappedLuminance(buildValue.Key), buildValue.Value);
                }

                this._edidContentDTO.CEABlock.DataBlocks.Add(hdrStaticMetadataBlock);
            }

            return _edidContentDTO;
        }

        /// <summary>
        /// Maps each of the three library luminance kinds onto one model value. Any other value
        /// throws, which stops Build with the blocks of earlier entries already appended to the
        /// DTO.
        /// </summary>
        private static Luminance GetMappedLuminance(Lanterex.EDIDLib.Luminance luminance)
        {
            switch (luminance)
            {
                case Lanterex.EDIDLib.Luminance.MaximumLuminance:
                    return Luminance.Max;
                case Lanterex.EDIDLib.Luminance.MaximumFrameAverageLuminance:
                    return Luminance.MaxFrameAverage;
                case Lanterex.EDIDLib.Luminance.MinimumLuminance:
                    return Luminance.Min;
                default:
                    throw new ArgumentException("The luminance value cannot be mapped.");
            }
        }
    }
}
