/*
 * Appends one MonitorDescriptor holding the monitor name for each library name descriptor whose
 * BeginAddress equals the requested slot. Unlike the detailed timing builder, a slot value of 0
 * matches only entries that begin at 0. Each match gets a new object through the reset and the
 * lazy property, so several matches in one slot give separate list entries.
 */
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
  public class MonitorDescriptorBuilder : IEDIDContentDTOBuilder
  {
    private readonly IEDIDContentDTO _edidContentDTO;
    private readonly IEDIDMonitorNameDescriptor[] _monitorNameDescriptors;
    private readonly DescriptorAddress _descriptorAddress;
    private IMonitorDescriptor _monitorNameDescriptor;

    public MonitorDescriptorBuilder(IEDIDContentDTO edidContentDTO, IEDIDMonitorNameDescriptor[] monitorNameDescriptors, DescriptorAddress descriptorAddress)
    {
      _edidContentDTO = edidContentDTO;
      _monitorNameDescriptors = monitorNameDescriptors;
      _descriptorAddress = descriptorAddress;
    }

    public IEDIDContentDTO Build()
    {
      foreach (var descriptor in _monitorNameDescriptors)
      {
        if (descriptor.BeginAddress == (int)_descriptorAddress)
        {
          // Without this reset, a second match would rename the previous object and add the same
          // instance again.
          ResetCurrentMonitorNameDescriptor();
          CurrentMonitorNameDescriptor.DescriptorAddress = _descriptorAddress;
          CurrentMonitorNameDescriptor.MonitorName = descriptor.MonitorName;
          _edidContentDTO.VESABlock.Descriptors.Add(CurrentMonitorNameDescriptor);
        }
      }
      return _edidContentDTO;
    }

    private void ResetCurrentMonitorNameDescriptor()
    {
      _monitorNameDescriptor = null;
    }

    /// <summary>
    /// Created on first read after a reset; the address and name assignments in one pass hit the
    /// same object.
    /// </summary>
    private IMonitorDescriptor CurrentMonitorNameDescriptor
    {
      get { return _monitorNameDescriptor ?? (_monitorNameDescriptor = new MonitorDescriptor()); }
    }
  }
}
