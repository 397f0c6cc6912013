/*
 * Video capability data block contract that answers support for each VideoCapability value.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAVideoCapabilityDataBlock : ICEADataBlock
    {
        bool IsVideoCapabilitySupported(VideoCapability videoCapability);
    }
}
