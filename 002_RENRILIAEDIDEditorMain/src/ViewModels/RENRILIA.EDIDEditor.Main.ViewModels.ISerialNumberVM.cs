/*
 * A descriptor view model that holds a serial number string.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ISerialNumberVM : IDescriptorVM
    {
        string SerialNumber { get; }
    }
}
