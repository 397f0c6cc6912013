/*
 * Walks a list of display descriptors and hands each one to the serializer for its interface type.
 * All serializers write into the byte array given to the constructor. Each concrete serializer is
 * created, run and dropped inside its own helper method. No state passes between descriptors apart
 * from the array itself. The color point and data string serializers pick their write position
 * from the descriptor's own DescriptorAddress, not from its place in the list.
 */
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
  public class DescriptorSerializer : IEDIDContentDTOSerializer
  {
    /// <summary>
    /// Descriptors are processed in list order. When two of them write the same bytes, the later
    /// one's bytes remain.
    /// </summary>
    private readonly IList<IDescriptor> _descriptors;
    private byte[] _serializedData;

    public DescriptorSerializer(IList<IDescriptor> descriptors, byte[] serializedData)
    {
      _descriptors = descriptors;
      _serializedData = serializedData;
    }

    public void Serialize()
    {
      foreach (var descriptor in _descriptors)
      {
        SerializeDescriptor(descriptor);
      }
    }

    /// <summary>
    /// The checks are independent ifs, not an else chain. An object implementing several of these
    /// interfaces is serialized once per matching interface, in the order below, and the last
    /// writer wins on shared bytes.
    /// </summary>
    private void SerializeDescriptor(IDescriptor descriptor)
    {
      var detailedTimingDescriptor = descriptor as IDetailedTimingDescriptor;
      if (detailedTimingDescriptor != null)
      {
        SerializeDetailedTimingDescriptor(detailedTimingDescriptor);
      }

      // The monitor descriptor interface is routed to MonitorNameDescriptorSerializer.
      var monitorNameDescriptor = descriptor as IMonitorDescriptor;
      if (monitorNameDescriptor != null)
      {
        SerializeMonitorNameDescriptor(monitorNameDescriptor);
      }

      var monitorRangeLimits = descriptor as IMonitorRangeLimits;
      if (monitorRangeLimits != null)
      {
        SerializeMonitorRangeLimits(monitorRangeLimits);
      }

      var serialNumberDescriptor = descriptor as ISerialNumberDescriptor;
      if (serialNumberDescriptor != null)
      {
        SerializeSerialNumberDescriptor(serialNumberDescriptor);
      }

      var dataStringDescriptor = descriptor as IDataStringDescriptor;
      if (dataStringDescriptor != null)
      {
        SerializeDataStringDescriptor(dataStringDescriptor);
      }

      var colorPointDescriptor = descriptor as IColorPointDescriptor;
      if (colorPointDescriptor != null)
      {
        SerializeColorPointDescriptor(colorPointDescriptor);
      }

      var standardTimingDescriptor = descriptor as IStandardTimingDescriptor;
      if (standardTimingDescriptor != null)
      {
        SerializeStandardTimingDescriptor(standardTimingDescriptor);
      }

      // A descriptor matching none of the eight interfaces is skipped, and its bytes stay
      // untouched.
      var dummyDescriptor = descriptor as IDummyDescriptor;
      if (dummyDescriptor != null)
      {
        SerializeDummyDescriptor(dummyDescriptor);
      }
    }

    /// <summary>
    /// Each helper builds a new serializer over the shared array and runs Serialize at once. An
    /// exception from it leaves Serialize and stops the loop, but descriptors written earlier keep
    /// their bytes.
    /// </summary>
    private void SerializeDetailedTimingDescriptor(IDetailedTimingDescriptor detailedTimingDescriptor)
    {
      var detailedTimingDescriptorSerializer = new DetailedTimingDescriptorSerializer(detailedTimingDescriptor, _serializedData);
      detailedTimingDescriptorSerializer.Serialize();
    }

    private void SerializeMonitorNameDescriptor(IMonitorDescriptor monitorDescriptor)
    {
      var monitorDescriptorSerializer = new MonitorNameDescriptorSerializer(monitorDescriptor, _serializedData);
      monitorDescriptorSerializer.Serialize();
    }

    private void SerializeMonitorRangeLimits(IMonitorRangeLimits monitorRangeLimits)
    {
      var monitorRangeLimitsSerializer = new MonitorRangeLimitsSerializer(monitorRangeLimits, _serializedData);
      monitorRangeLimitsSerializer.Serialize();
    }

    private void SerializeSerialNumberDescriptor(ISerialNumberDescriptor serialNumberDescriptor)
    {
      var serialNumberDescriptorSerializer = new SerialNumberDescriptorSerializer(serialNumberDescriptor, _serializedData);
      serialNumberDescriptorSerializer.Serialize();
    }

    private void SerializeDataStringDescriptor(IDataStringDescriptor dataStringDescriptor)
    {
      var dataStringDescriptorSerializer = new DataStringDescriptorSerializer(dataStringDescriptor, _serializedData);
      dataStringDescriptorSerializer.Serialize();
    }

    private void SerializeColorPointDescriptor(IColorPointDescriptor colorPointDescriptor)
    {
      var colorPointDescriptorSerializer = new ColorPointDescriptorSerializer(colorPointDescriptor, _serializedData);
      colorPointDescriptorSerializer.Serialize();
    }

    private void SerializeStandardTimingDescriptor(IStandardTimingDescriptor standardTimingDescriptor)
    {
      var standardTimingDescriptorSerializer = new StandardTimingDescriptorSerializer(standardTimingDescriptor, _serializedData);
      standardTimingDescriptorSerializer.Serialize();
    }

    private void SerializeDummyDescriptor(IDummyDescriptor dummyDescriptor)
    {
      var dummyDescriptorSerializer = new DummyDescriptorSerializer(dummyDescriptor, _serializedData);
      dummyDescriptorSerializer.Serialize();
    }

  }
}
