/*
 * Works out which color encodings a display supports, either computing them from the
 * digital-features block, the CEA extension blocks and the EDID version, or taking a ready-made
 * list. The computed list is built once, on the first read of ColorSpaces, and cached, so later
 * changes to the wrapped library data are not reflected. RGB444 always comes first, followed by
 * any YCbCr formats found in the VESA features and in the first CEA block, with duplicates
 * skipped.
 */
using System.Collections.Generic;
using System.Linq;

namespace RENRILIA.EDIDEditor.Model
{
    public class ColorSpace : IColorSpace
    {
        private readonly Lanterex.EDIDLib.IEDIDDisplayDigitalFeatures _displayDigitalFeatures;

        private readonly Lanterex.EDIDLib.ICEA861EBlock[] _ceaBlocks;

        private readonly System.Version _edidVersion;

        private const int EDID13 = 0x03;

        private const int EDID14 = 0x04;
        
        private IList<ColorSpaceValue> _colorSpaces;

        /// <summary>
        /// Keeps the library inputs for later use, and nothing is computed until ColorSpaces is
        /// read.
        /// </summary>
        public ColorSpace(Lanterex.EDIDLib.IEDIDDisplayDigitalFeatures displayDigitalFeatures, Lanterex.EDIDLib.ICEA861EBlock[] ceaBlocks, System.Version edidVersion)
        {
            _displayDigitalFeatures = displayDigitalFeatures;
            _ceaBlocks = ceaBlocks;
            _edidVersion = edidVersion;
        }

        /// <summary>
        /// When given a list, ColorSpaces returns it as is and the library inputs are not used.
        /// </summary>
        public ColorSpace(IList<ColorSpaceValue> colorSpaces)
        {
            _colorSpaces = colorSpaces;
        }

        public IList<ColorSpaceValue> ColorSpaces
        {
            get
            {
                return _colorSpaces ?? (_colorSpaces = InitializeColorSpaces());
            }
        }

        /// <summary>
        /// For example, an EDID 1.4 whose features say YCbCr_444_AND_422 and whose first CEA block
        /// has a 4:2:0 video data block gives RGB444, YCbCr444, YCbCr422, YCbCr420.
        /// </summary>
        private IList<ColorSpaceValue> InitializeColorSpaces()
        {
            var colorSpaces = new List<ColorSpaceValue>()
            {
                ColorSpaceValue.RGB444
            };

            // The VESA color encoding field is consulted only when the version's minor number is
            // 4, and any other EDID version goes straight to the CEA checks.
            if(_edidVersion.Minor == EDID14)
            {
                AddColorSpaceSupportInVESABlock(colorSpaces);
            }

            AddColorSpaceSupportInCEABlock(colorSpaces);
            return colorSpaces;
        }

        private void AddColorSpaceSupportInVESABlock(IList<ColorSpaceValue> colorSpaces)
        {
            if (_displayDigitalFeatures != null)
            {
                // Formats outside the three YCbCr cases add nothing.
                switch (_displayDigitalFeatures.ColorEncodingFormat)
                {
                    default:
                        return;
                    case Lanterex.EDIDLib.ColorEncodingFormat.YCbCr_444:
                        colorSpaces.Add(ColorSpaceValue.YCbCr444);
                        break;
                    case Lanterex.EDIDLib.ColorEncodingFormat.YCbCr_422:
                        if (!colorSpaces.Contains(ColorSpaceValue.YCbCr422))
                        {
                            colorSpaces.Add(ColorSpaceValue.YCbCr422);
                        }
                        break;
                    case Lanterex.EDIDLib.ColorEncodingFormat.YCbCr_444_AND_422:
                        if (!colorSpaces.Contains(ColorSpaceValue.YCbCr444))
                        {
                            colorSpaces.Add(ColorSpaceValue.YCbCr444);
                        }
                        if (!colorSpaces.Contains(ColorSpaceValue.YCbCr422))
                        {
                            colorSpaces.Add(ColorSpaceValue.YCbCr422);
                        }
                        break;
                }
            }
        }


        private void AddColorSpaceSupportInCEABlock(IList<ColorSpaceValue> colorSpaces)
        {
            if (_ceaBlocks != null && _ceaBlocks.Count() > 0)
            {
                // Only the first CEA block is read, so flags in later extension blocks do not
                // contribute.
                var displaySupport = _ceaBlocks.FirstOrDefault().Segments.CEADisplaySupport;
                if (displaySupport.YCbCr444.Equals(Lanterex.EDIDLib.YCbCr444.Supported) && !colorSpaces.Contains(ColorSpaceValue.YCbCr444))
                {
                    colorSpaces.Add(ColorSpaceValue.YCbCr444);
                }
                if (displaySupport.YCbCr422.Equals(Lanterex.EDIDLib.YCbCr422.Supported) && !colorSpaces.Contains(ColorSpaceValue.YCbCr422))
                {
                    colorSpaces.Add(ColorSpaceValue.YCbCr422);
                }
                var segment = _ceaBlocks.FirstOrDefault().Segments;
                // The presence of either 4:2:0 block is enough to add YCbCr420, whatever the block
                // contains.
                if (segment.CEAYCbCr420VideoDataBlock != null || segment.CEAYCbCr420CapabilityMapDataBlock != null)
                {
                    colorSpaces.Add(ColorSpaceValue.YCbCr420);
                }
            }
        }
    }
}
