/*
 * Contract for a colorimetry data block that answers whether a given Colorimetry value is
 * supported.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAColorimetryDataBlock : ICEADataBlock
    {
        bool IsColorimetrySupported(Colorimetry colorimetry);
    }
}
