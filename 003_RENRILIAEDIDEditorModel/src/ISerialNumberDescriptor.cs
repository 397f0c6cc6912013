/*
 * Descriptor type that adds a settable serial number string to IDescriptor.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ISerialNumberDescriptor : IDescriptor
    {
        string SerialNumber { get; set; }
    }
}
