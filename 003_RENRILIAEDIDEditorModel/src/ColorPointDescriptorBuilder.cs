/*
 * Turns the colour-point descriptors of an EDID into editor colour-point descriptors and appends
 * them to the VESA block of a content DTO. Build scans every source descriptor and handles only
 * those whose begin address equals the configured descriptor address. For each one it clears the
 * cached descriptor, so the lazy ColorPointDescriptor property creates a fresh object. It then
 * fills that object with converted colour points and adds it to the DTO. The same DTO instance
 * passed to the constructor is changed in place and returned.
 */
using Lanterex.EDIDLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RENRILIA.EDIDEditor.Model
{
    public class ColorPointDescriptorBuilder : IEDIDContentDTOBuilder
    {
        private readonly IEDIDContentDTO _edidContentDTO;
        private readonly IEDIDMonitorColorPointDescriptor[] _colorPointDescriptors;
        private readonly DescriptorAddress _descriptorAddress;
        private IColorPointDescriptor _colorPointDescriptor;

        public ColorPointDescriptorBuilder(IEDIDContentDTO edidContentDTO, IEDIDMonitorColorPointDescriptor[] colorPointDescriptors, DescriptorAddress descriptorAddress)
        {
            _edidContentDTO = edidContentDTO;
            _colorPointDescriptors = colorPointDescriptors;
            _descriptorAddress = descriptorAddress;
        }

        /// <summary>
        /// If several source descriptors share the address, each adds its own descriptor. If none
        /// match, the DTO comes back unchanged.
        /// </summary>
        public IEDIDContentDTO Build()
        {
            foreach (IEDIDMonitorColorPointDescriptor colorDescriptor in _colorPointDescriptors)
            {
                if (colorDescriptor.BeginAddress == (int)_descriptorAddress)
                {
                    // Without this reset the property would hand back the descriptor already added
                    // for an earlier match, and that same object would be cleared, refilled and
                    // added again.
                    ResetCurrentColorPointDescriptor();
                    ColorPointDescriptor.DescriptorAddress = _descriptorAddress;
                    BuildColorPoint(colorDescriptor.ColorPoints.ToList());
                    _edidContentDTO.VESABlock.Descriptors.Add(ColorPointDescriptor);
                }
            }

            return _edidContentDTO;
        }

        /// <summary>
        /// Each source point becomes a new ColorPoint that copies its gamma, white-point index and
        /// white X/Y chromaticity. Because the ColorPoint is new, each axis key is added only once.
        /// </summary>
        private void BuildColorPoint(IList<IEDIDColorPoint> colorPoints)
        {
            if(colorPoints == null)
            {
                throw new ArgumentNullException("colorPoints", "colorPoints should never be null");
            }

            // Only affects a freshly created descriptor here, since Build resets the cache before
            // every call.
            ColorPointDescriptor.ColorPoints.Clear();
            foreach (IEDIDColorPoint cp in colorPoints)
            {
                ColorPoint colorPoint = new ColorPoint();
                colorPoint.ColorPointGamma = cp.Gamma;
                colorPoint.WhitePointIndex = cp.WhitePointIndexNumber;
                colorPoint.WhiteChromaticity.Add(ChromaAxis.X, cp.WhiteX);
                colorPoint.WhiteChromaticity.Add(ChromaAxis.Y, cp.WhiteY);
                ColorPointDescriptor.ColorPoints.Add(colorPoint);
            }
        }

        private void ResetCurrentColorPointDescriptor()
        {
            _colorPointDescriptor = null;
        }

        private IColorPointDescriptor ColorPointDescriptor
        {
            get
            {
                return _colorPointDescriptor ?? (_colorPointDescriptor = new ColorPointDescriptor());
            }
        }

    }

}
