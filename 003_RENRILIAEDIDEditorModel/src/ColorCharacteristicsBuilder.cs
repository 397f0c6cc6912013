/*
 * Fills the color-characteristics section of the VESA block in a shared content DTO from parsed
 * VESA segments: the four chromaticity points, a default-color-space label and the gamma value.
 * Build runs the three steps and returns the same DTO instance it was given, so it can be chained
 * with other builders that work on that DTO. Each step leaves the DTO untouched when the segments
 * it needs are null.
 */
using System;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public class ColorCharacteristicsBuilder : IEDIDContentDTOBuilder
    {
        private readonly IEDIDContentDTO _edidContentDTO;
        private readonly IEDIDVesaSegments _edidVESASegments;

        public ColorCharacteristicsBuilder(IEDIDContentDTO edidContentDTO, IEDIDVesaSegments edidVESASegments)
        {
            _edidContentDTO = edidContentDTO;
            _edidVESASegments = edidVESASegments;
        }

        /// <summary>
        /// The three steps write separate fields, so their order does not change the result, and
        /// the object returned is the one passed to the constructor.
        /// </summary>
        public IEDIDContentDTO Build()
        {
            BuildChroma();
            BuildDefaultColorspace();
            BuildGamma();
            return _edidContentDTO;
        }

        private void BuildChroma()
        {
            if (_edidVESASegments != null && _edidVESASegments.EDIDColorCharacteristics != null)
            {
                // Clearing first means a repeated Build replaces the four points instead of
                // stacking them on the earlier ones; when the color characteristics are null the
                // existing points are kept.
                _edidContentDTO.VESABlock.ColorCharacteristics.Chroma.Clear();

                _edidContentDTO.VESABlock.ColorCharacteristics.Chroma.Add(
                    ChromaColor.Red, new ChromaData()
                    {   
                        X = _edidVESASegments.EDIDColorCharacteristics.RedX,
                        Y = _edidVESASegments.EDIDColorCharacteristics.RedY
                    });
                _edidContentDTO.VESABlock.ColorCharacteristics.Chroma.Add(
                    ChromaColor.Green, new ChromaData()
                    {   
                        X = _edidVESASegments.EDIDColorCharacteristics.GreenX,
                        Y = _edidVESASegments.EDIDColorCharacteristics.GreenY
                    });
                _edidContentDTO.VESABlock.ColorCharacteristics.Chroma.Add(
                    ChromaColor.Blue, new ChromaData()
                    {   
                        X = _edidVESASegments.EDIDColorCharacteristics.BlueX,
                        Y = _edidVESASegments.EDIDColorCharacteristics.BlueY
                    });
                _edidContentDTO.VESABlock.ColorCharacteristics.Chroma.Add(
                    ChromaColor.White, new ChromaData()
                    {   
                        X = _edidVESASegments.EDIDColorCharacteristics.WhiteX,
                        Y = _edidVESASegments.EDIDColorCharacteristics.WhiteY
                    });
            }
        }

        private void BuildDefaultColorspace()
        {
            if (_edidVESASegments != null)
            {
                // Analog features win when present; the digital features are used only when the
                // analog ones are null.
                var edidDisplayFeatures = _edidVESASegments.EDIDDisplayAnalogFeatures == null
                                              ? (IEDIDDisplayFeatures) _edidVESASegments.EDIDDisplayDigitalFeatures
                                              : _edidVESASegments.EDIDDisplayAnalogFeatures;

                // The label is "Default" only when the library reports NotDefinedSRGB; every other
                // color-space value gives "Not Default".
                _edidContentDTO.VESABlock.ColorCharacteristics.DefaultColorSpace =
                    edidDisplayFeatures.StandardDefaultColorSpace.Equals(Lanterex.EDIDLib.StandardDefaultColorSpace.NotDefinedSRGB)
                        ? "Default"
                        : "Not Default";
            }
        }

        private void BuildGamma()
        {
            if (_edidVESASegments != null)
            {
                var edidDisplayFeatures = _edidVESASegments.EDIDDisplayAnalogFeatures == null
                                              ? (IEDIDDisplayFeatures) _edidVESASegments.EDIDDisplayDigitalFeatures
                                              : _edidVESASegments.EDIDDisplayAnalogFeatures;

                // Gamma is copied as-is from whichever feature set was chosen above, using the
                // same analog-first rule as the color-space step.
                _edidContentDTO.VESABlock.ColorCharacteristics.Gamma = edidDisplayFeatures.Gamma;
            }
        }
    }
}
