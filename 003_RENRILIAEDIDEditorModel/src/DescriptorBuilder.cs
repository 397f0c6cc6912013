/*
 * Fills the content DTO's VESA descriptor list from the EDID's VESA block segments, one descriptor
 * slot at a time. Build visits the four DescriptorAddress slots in order. For each slot,
 * BuildDescriptor hands every descriptor kind present in the segments to its own builder, and
 * those builders append entries to VESABlock.Descriptors; dummy descriptors are handled inline.
 * The shown sub-builders keep only entries whose BeginAddress equals the slot. Entries are
 * therefore grouped by slot, and within one slot they follow the order of the checks in
 * BuildDescriptor. The same DTO instance is mutated by every step and then returned.
 */
using System.Linq;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
  public class DescriptorBuilder : IEDIDContentDTOBuilder
  {
    private readonly IEDIDContentDTO _edidContentDTO;
    private readonly IEDID _edid;

    public DescriptorBuilder(IEDIDContentDTO edidContentDTO, IEDID edid)
    {
      _edidContentDTO = edidContentDTO;
      _edid = edid;
    }

    public IEDIDContentDTO Build()
    {
      // The four calls run in slot order so that appended descriptors are grouped as slot 1, 2, 3,
      // 4; reordering these calls reorders the resulting list.
      BuildDescriptor(DescriptorAddress.Descriptor1);
      BuildDescriptor(DescriptorAddress.Descriptor2);
      BuildDescriptor(DescriptorAddress.Descriptor3);
      BuildDescriptor(DescriptorAddress.Descriptor4);

      return _edidContentDTO;
    }

    private void BuildDescriptor(DescriptorAddress address)
    {
      // Only the first four kinds are checked for null before use; the last four collections are
      // counted directly, so the segments must supply them non-null, even when empty.
      var descriptors = _edid.Blocks.EDIDVesaBlock.Segments;

      if (descriptors.EDIDDetailedTimingDescriptors != null)
      {
        BuildDetailedTiming(address);
      }

      if (descriptors.EDIDMonitorNameDescriptor != null)
      {
        BuildMonitorName(address);
      }

      // Range limits are skipped both when the collection is null and when it is empty, so no
      // builder is created for an empty array.
      if (descriptors.EDIDMonitorRangeLimitsDescriptors != null && descriptors.EDIDMonitorRangeLimitsDescriptors.Count() > 0)
      {
        BuildMonitorRangeLimits(address);
      }

      if (descriptors.EDIDMonitorSerialNumberDescriptor != null)
      {
        BuildSerialNumber(address);
      }

      // Count() comes from System.Linq and enumerates the collection, which is why that using is
      // needed.
      if(descriptors.EDIDMonitorASCIIStringDescriptors.Count() > 0)
      {
        BuildDataString(address);
      }

      if(descriptors.EDIDMonitorColorPointDescriptors.Count() > 0)
      {
        BuildColorPointData(address);
      }

      if(descriptors.EDIDMonitorStandardTimingsDescriptors.Count() > 0)
      {
        BuildAdditionalStandardTimings(address);
      }

      if (descriptors.EDIDMonitorDummyDescriptors.Count() > 0)
      {
        BuildDummyDescriptor(address);
      }
    }

    private void BuildDataString(DescriptorAddress address)
    {
      var builder = new DataStringDescriptorBuilder(_edidContentDTO, _edid.Blocks.EDIDVesaBlock.Segments.EDIDMonitorASCIIStringDescriptors, address);
      builder.Build();
    }

    private void BuildDetailedTiming(DescriptorAddress address)
    {
      var detailedTimingDescriptors = _edid.Blocks.EDIDVesaBlock.Segments.EDIDDetailedTimingDescriptors;
      var builder = new DetailedTimingDescriptorBuilder(_edidContentDTO, DTDLocation.VESA, detailedTimingDescriptors, address);
      builder.Build();
    }

    private void BuildMonitorName(DescriptorAddress address)
    {
      // When there is no name descriptor, this returns without adding anything, so it can be
      // called on its own without a prior check.
      if (_edid.Blocks.EDIDVesaBlock.Segments.EDIDMonitorNameDescriptor == null)
      {
        return;
      }

      var builder = new MonitorDescriptorBuilder(_edidContentDTO, _edid.Blocks.EDIDVesaBlock.Segments.EDIDMonitorNameDescriptor, address);
      builder.Build();
    }

    private void BuildMonitorRangeLimits(DescriptorAddress address)
    {
      var builder = new MonitorRangeLimitsBuilder(_edidContentDTO, _edid.Blocks.EDIDVesaBlock.Segments.EDIDMonitorRangeLimitsDescriptors, address);
      builder.Build();
    }

    private void BuildSerialNumber(DescriptorAddress address)
    {
      var builder = new SerialNumberDescriptorBuilder(_edidContentDTO, _edid.Blocks.EDIDVesaBlock.Segments.EDIDMonitorSerialNumberDescriptor, address);
      builder.Build();
    }

    private void BuildColorPointData(DescriptorAddress address)
    {
      var builder = new ColorPointDescriptorBuilder(_edidContentDTO, _edid.Blocks.EDIDVesaBlock.Segments.EDIDMonitorColorPointDescriptors, address);
      builder.Build();
    }
    
    private void BuildAdditionalStandardTimings(DescriptorAddress address)
    {
      var builder = new TimingsDescriptorBuilder(_edidContentDTO, _edid.Blocks.EDIDVesaBlock.Segments.EDIDMonitorStandardTimingsDescriptors, address);
      builder.Build();
    }

    private void BuildDummyDescriptor(DescriptorAddress address)
    {
      // One DummyDescriptor is added for each dummy entry whose BeginAddress matches, so two
      // dummies at the same slot produce two list entries.
      foreach (var descriptor in _edid.Blocks.EDIDVesaBlock.Segments.EDIDMonitorDummyDescriptors)
      {
        if(descriptor.BeginAddress == (int)address)
        {
          // A dummy carries only its slot address; no other data is copied from the library
          // descriptor.
          _edidContentDTO.VESABlock.Descriptors.Add(new DummyDescriptor {DescriptorAddress = address});
        }
      }
    }
  }
}
