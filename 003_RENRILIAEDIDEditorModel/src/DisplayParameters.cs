/*
 * Holds basic display parameters as text plus a per-orientation maximum image size. The EDID 1.4
 * variant inherits all of these fields and adds a digital interface standard and a color space.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public class EDIDv14DisplayParameters : DisplayParameter, IEDIDv14DisplayParameters
    {
        public DigitalVideoInterfaceStandard DigitalVideoInterfaceStandard { get; set; }
        public IColorSpace ColorSpace { get; set; }        
    }

    public class DisplayParameter : IDisplayParameters
    {
        public string VideoSignalInterface { get; set; }

        public string ColorBitDepth { get; set; }

        private IDictionary<Orientation, int> _maxImageSize;
        public IDictionary<Orientation, int> MaxImageSize { get { return _maxImageSize ?? (_maxImageSize = new Dictionary<Orientation, int>()); } }

        public string PowerManagement { get; set; }
    }
}
