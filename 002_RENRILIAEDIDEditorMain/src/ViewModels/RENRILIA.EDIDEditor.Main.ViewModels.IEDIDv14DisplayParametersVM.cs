/*
 * Extends the display parameters with colour bit depth, the digital interface standard and the
 * colour encoding formats, all as strings.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IEDIDv14DisplayParametersVM : IDisplayParametersVM
    {
        string ColorBitDepth { get; }
        string DigitalVideoInterfaceStandardSupported { get; }
        string ColorEncodingFormats { get; }
    }
}
