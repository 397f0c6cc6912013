/*
 * Converts the range-limit descriptors at the requested slot into MonitorRangeLimits entries on
 * the VESA descriptor list. Each entry holds the maximum and minimum scan rates as
 * Orientation-keyed pairs, the maximum pixel clock, and the secondary GTF support as text. Every
 * helper step writes through the lazy MonitorRangeLimitsDescriptor property, so all steps in one
 * loop pass target one object until the next reset.
 */
using System.Collections.Generic;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
  public class MonitorRangeLimitsBuilder : IEDIDContentDTOBuilder
  {
    private readonly IEDIDContentDTO _edidContentDTO;
    private readonly IEDIDMonitorRangeLimitsDescriptor[] _monitorRangeLimitsDescriptors;
    private readonly DescriptorAddress _descriptorAddress;
    private IMonitorRangeLimits _monitorRangeLimitsDescriptor;

    public MonitorRangeLimitsBuilder(IEDIDContentDTO edidContentDTO, IEDIDMonitorRangeLimitsDescriptor[] monitorRangeLimitsDescriptors, DescriptorAddress descriptorAddress)
    {
      _edidContentDTO = edidContentDTO;
      _monitorRangeLimitsDescriptors = monitorRangeLimitsDescriptors;
      _descriptorAddress = descriptorAddress;
    }

    public IEDIDContentDTO Build()
    {
      foreach (var descriptor in _monitorRangeLimitsDescriptors)
      {
        if (descriptor.BeginAddress == (int)_descriptorAddress)
        {
          // The reset gives each matching entry its own object; otherwise later matches would
          // overwrite and re-add the earlier one.
          ResetCurrentMonitorRangeLimitDescriptor();
          MonitorRangeLimitsDescriptor.DescriptorAddress = _descriptorAddress;

          BuildMaximumScanRangeRate(descriptor.MaxHorizontalRate, descriptor.MaxVerticalRate);
          BuildMinimumScanRangeRate(descriptor.MinHorizontalRate, descriptor.MinVerticalRate);
          BuildMaxPixelClock(descriptor.MaxSupportedPixelClock);
          // The secondary GTF value is stored as its ToString text rather than as a typed value.
          BuildSecondaryGTFSupport(descriptor.SecondaryGTFSupport.ToString());
          
          _edidContentDTO.VESABlock.Descriptors.Add(MonitorRangeLimitsDescriptor);
        }
      }
      return _edidContentDTO;
    }

    private void BuildMaximumScanRangeRate(int horizontalMaximumScanRangeRate, int verticalMaximumScanRangeRate)
    {
      // Clearing before Add keeps IDictionary.Add from throwing on Horizontal or Vertical keys
      // that are already present.
      MonitorRangeLimitsDescriptor.MaximumScanRangeRate.Clear();
      AddDictionaryValues(MonitorRangeLimitsDescriptor.MaximumScanRangeRate, horizontalMaximumScanRangeRate, verticalMaximumScanRangeRate);
    }

    private void BuildMaxPixelClock(int maxPixelClock)
    {
      MonitorRangeLimitsDescriptor.MaximumSupportedPixelClock = maxPixelClock;
    }

    private void BuildMinimumScanRangeRate(int horizontalMinimumScanRangeRate, int verticalMinimumScanRangeRate)
    {
      MonitorRangeLimitsDescriptor.MinimumScanRangeRate.Clear();
      AddDictionaryValues(MonitorRangeLimitsDescriptor.MinimumScanRangeRate, horizontalMinimumScanRangeRate, verticalMinimumScanRangeRate);
    }
    
    private void BuildSecondaryGTFSupport(string gtfSupport)
    {
      MonitorRangeLimitsDescriptor.SecondaryGTFSupport = gtfSupport;
    }

    private void ResetCurrentMonitorRangeLimitDescriptor()
    {
      _monitorRangeLimitsDescriptor = null;
    }

    /// <summary>
    /// Creates a new MonitorRangeLimits on the first read after a reset and returns that same
    /// object until the next reset.
    /// </summary>
    private IMonitorRangeLimits MonitorRangeLimitsDescriptor
    {
      get { return _monitorRangeLimitsDescriptor ?? (_monitorRangeLimitsDescriptor = new MonitorRangeLimits()); }
    }

    /// <summary>
    /// Adds exactly two keys, Horizontal and Vertical, and throws if either already exists.
    /// </summary>
    private static void AddDictionaryValues(IDictionary<Orientation, int> dictionary, int horizontalValue, int verticalValue)
    {
      dictionary.Add(Orientation.Horizontal, horizontalValue);
      dictionary.Add(Orientation.Vertical, verticalValue);
    }

  }
}
