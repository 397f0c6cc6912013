/*
 * Adds a SerialNumberDescriptor to the VESA descriptor list when the single library serial number
 * descriptor begins at the requested slot; otherwise the DTO is returned unchanged.
 */
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
  public class SerialNumberDescriptorBuilder : IEDIDContentDTOBuilder
  {
    private readonly IEDIDContentDTO _edidContentDTO;
    private readonly IEDIDMonitorSerialNumberDescriptor _serialNumberDescriptor;
    private readonly DescriptorAddress _descriptorAddress;

    public SerialNumberDescriptorBuilder(IEDIDContentDTO edidContentDTO, IEDIDMonitorSerialNumberDescriptor serialNumberDescriptor, DescriptorAddress descriptorAddress)
    {
      _edidContentDTO = edidContentDTO;
      _serialNumberDescriptor = serialNumberDescriptor;
      _descriptorAddress = descriptorAddress;
    }

    public IEDIDContentDTO Build()
    {
      // There is no loop here: one descriptor object is read, and it must be non-null.
      // DescriptorBuilder checks for null before creating this builder.
      if (_serialNumberDescriptor.BeginAddress == (int)_descriptorAddress)
      {
        _edidContentDTO.VESABlock.Descriptors.Add(new SerialNumberDescriptor {SerialNumber = _serialNumberDescriptor.MonitorSerialNumber, DescriptorAddress = _descriptorAddress});
      }

      return _edidContentDTO;
    }
  }
}
