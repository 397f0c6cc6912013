/*
 * Holds one short InfoFrame descriptor as three settable strings: frame type, IEEE registration ID
 * and payload.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IShortInfoFrameDescriptorVM
    {
        string FrameType { get; set; }

        string IEEERegistrationID { get; set; }

        string Payload { get; set; }
    }
}
