using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
  public class CEAHDMI3DSpeakerAllocationDescriptorSerializer : IEDIDContentDTOSerializer
  {
    readonly ICEAHDMI3DSpeakerAllocationDescriptor _hdmi3DSpeakerAllocationDescriptor;
    readonly byte[] _serializedData;
    readonly IOffsetHelper _offsetHelper;

    private const int ACATMask = 0x0F;
    private const int ACATTrailingBits = 4;

    public CEAHDMI3DSpeakerAllocationDescriptorSerializer(ICEAHDMI3DSpeakerAllocationDescriptor hdmi3DSpeakerAllocationDescriptor, byte[] serializedData, IOffsetHelper offsetHelper)
    {
      _hdmi3DSpeakerAllocationDescriptor = hdmi3DSpeakerAllocationDescriptor;
      _serializedData = serializedData;
      _offsetHelper = offsetHelper;
    }

    public void Serialize()
    {
      switch (_hdmi3DSpeakerAllocationDescriptor.AllocationType)
      {
        case HDMI3DSpeakerAllocationDescriptorType.SpeakerAllocation10Channel:
          Serialize10ChannelAllocationDescriptor();
          break;
        case HDMI3DSpeakerAllocationDescriptorType.SpeakerAllocation22Channel:
          Serialize22ChannelAllocationDescriptor();
          break;
        case HDMI3DSpeakerAllocationDescriptorType.SpeakerAllocation30Channel:
          Serialize30ChannelAllocationDescriptor();
          break;
        default:
          throw new EDIDReadWriteException("Invalid Allocation Type.");
      }
    }

    private void Serialize10ChannelAllocationDescriptor()
    {
      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FL].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
      }         
      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FR].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
      }
      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.LFE1].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
      }        
      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FC].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 3);
      }
      _offsetHelper.MoveNext();

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FLC].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
      }       
      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.RRC].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 3);
      }
      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FLW].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 4);
      }
      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FRW].
         Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 5);
      }
      _offsetHelper.MoveNext();
      _offsetHelper.MoveNext();
      SerializeACAT();
    }

    private void Serialize22ChannelAllocationDescriptor()
    {
      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FL].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FR].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.LFE1].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FC].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 3);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.RL].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 4);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.RR].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 5);
      }
      _offsetHelper.MoveNext();

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FLC].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FRC].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.RLC].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FLW].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 4);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FRW].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 5);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.LFE2].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 6);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.BFC].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 7);
      }
      _offsetHelper.MoveNext();

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FLH].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FRH].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FCH].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
      }
      _offsetHelper.MoveNext();

      SerializeACAT();
    }

    private void Serialize30ChannelAllocationDescriptor()
    {
      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FL].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FR].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.LFE1].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FC].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 3);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.RL].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 4);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.RR].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 5);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.RC].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 7);
      }
      _offsetHelper.MoveNext();

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FLC].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FRC].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.RLC].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.RRC].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 3);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FLW].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 4);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FRW].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 5);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.LFE2].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 6);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.BFC].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 7);
      }
      _offsetHelper.MoveNext();

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FLH].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FRH].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.FCH].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.TC].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 3);
      }

      if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[SpeakerAllocationChannel3D.RCH].
          Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 4);
      }
      _offsetHelper.MoveNext();

      SerializeACAT();

    }

    private void SerializeACAT()
    {
      _serializedData[_offsetHelper.CurrentOffset] = (byte)(_serializedData[_offsetHelper.CurrentOffset] & ACATMask |
      (byte)_hdmi3DSpeakerAllocationDescriptor.AllocationType << ACATTrailingBits);
      _offsetHelper.MoveNext();
    }
  }
}
