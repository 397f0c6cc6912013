/*
 * Display parameters variant that adds the digital interface standard and a holder for the color
 * space list.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface IEDIDv14DisplayParameters : IDisplayParameters
    {
        #region Properties

        DigitalVideoInterfaceStandard DigitalVideoInterfaceStandard { get; set; }
        IColorSpace ColorSpace { get; set; }

        #endregion
    }
}
