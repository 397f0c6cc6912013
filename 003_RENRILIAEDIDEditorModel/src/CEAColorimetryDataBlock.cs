/*
 * Answers whether a given colorimetry is supported by reading the matching flag of a wrapped EDID
 * library colorimetry data block, on top of the common data block tag and length fields.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using Lanterex.EDIDLib;

    public class CEAColorimetryDataBlock : CEADataBlock, ICEAColorimetryDataBlock
    {
        /// <summary>
        /// The wrapped library block is read on every call, so later changes to it show through; it
        /// must be non-null for any colorimetry that has a case.
        /// </summary>
        private readonly Lanterex.EDIDLib.ICEAColorimetryDataBlock _colorimetryDataBlock;

        public CEAColorimetryDataBlock(Lanterex.EDIDLib.ICEAColorimetryDataBlock colorimetryDataBlock)
        {
            _colorimetryDataBlock = colorimetryDataBlock;
        }

        /// <summary>
        /// Each case compares the library flag against that flag's own Supported member; for
        /// example AdobeRGB returns true only when Adobe_RGB equals Adobe_RGB.Supported, and any
        /// other flag value gives false.
        /// </summary>
        public bool IsColorimetrySupported(Colorimetry colorimetry)
        {
            switch (colorimetry)
            {
                case Colorimetry.AdobeRGB:
                    return _colorimetryDataBlock.Adobe_RGB.Equals(Adobe_RGB.Supported);
                case Colorimetry.AdobeYCC601:
                    return _colorimetryDataBlock.Adobe_YCC601.Equals(Adobe_YCC601.Supported);
                case Colorimetry.sYCC601:
                    return _colorimetryDataBlock.sYCC601.Equals(sYCC601.Supported);
                case Colorimetry.xvYCC601:
                    return _colorimetryDataBlock.xyYCC601.Equals(xyYCC601.Supported);
                case Colorimetry.xvYCC709:
                    return _colorimetryDataBlock.xyYCC709.Equals(xyYCC709.Supported);
                case Colorimetry.MD0:
                    return _colorimetryDataBlock.MD0.Equals(MD0.Supported);
                case Colorimetry.MD1:
                    return _colorimetryDataBlock.MD1.Equals(MD1.Supported);
                case Colorimetry.MD2:
                    return _colorimetryDataBlock.MD2.Equals(MD2.Supported);
                case Colorimetry.MD3:
                    return _colorimetryDataBlock.MD3.Equals(MD3.Supported);
                case Colorimetry.BT2020RGB:
                    return _colorimetryDataBlock.BT2020RGB.Equals(BT2020RGB.Supported);
                case Colorimetry.BT2020YCC:
                    return _colorimetryDataBlock.BT2020YCC.Equals(BT2020YCC.Supported);
                case Colorimetry.BT2020cYCC:
                    return _colorimetryDataBlock.BT2020cYCC.Equals(BT2020cYCC.Supported);
                // Any enum value without a case, including values cast from unknown integers, is
                // reported as unsupported without reading the wrapped block.
                default:
                    return false;
            }
        }
    }
}
