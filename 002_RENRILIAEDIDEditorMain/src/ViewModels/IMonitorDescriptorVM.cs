/*
 * A descriptor view model whose only added content is the monitor name.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IMonitorDescriptorVM : IDescriptorVM
    {
        string MonitorName { get; }
    }
}
