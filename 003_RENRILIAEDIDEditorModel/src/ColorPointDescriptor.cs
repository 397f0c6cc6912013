/*
 * Descriptor holding a list of color points plus the required, reserved and address fields shared
 * with the other descriptor models. ColorPoints is created empty on first read and has no setter,
 * so it is never null.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public class ColorPointDescriptor : IColorPointDescriptor
    {
        private IList<IColorPoint> _colorPoints;        
        public IList<IColorPoint> ColorPoints { get { return _colorPoints ?? (_colorPoints = new List<IColorPoint>()); } }

        public int IsRequired { get; set; }

        public int IsReserved { get; set; }

        public DescriptorAddress DescriptorAddress { get; set; }
    }
}
