/*
 * Descriptor contract holding the monitor name string.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface IMonitorDescriptor : IDescriptor
    {
        #region Properties

        string MonitorName { get; set; }

        #endregion
    }
}
