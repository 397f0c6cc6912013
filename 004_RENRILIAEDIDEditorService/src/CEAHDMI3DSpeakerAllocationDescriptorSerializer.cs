/*
 * Writes a 3D speaker allocation descriptor into a shared byte buffer at the cursor held by an
 * offset helper, advancing that cursor as it goes. Serialize accepts only three allocation types.
 * The speaker loop then sets flag bits across three bytes, and a fourth byte receives the
 * allocation type in its upper nibble, so four bytes are consumed in all.
 */
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
  public class CEAHDMI3DSpeakerAllocationDescriptorSerializer : IEDIDContentDTOSerializer
  {
    readonly ICEAHDMI3DSpeakerAllocationDescriptor _hdmi3DSpeakerAllocationDescriptor;
    /// <summary>
    /// The output buffer is written in place. The offset helper is the same cursor the calling
    /// block serializer uses, so writing continues where that serializer left off.
    /// </summary>
    readonly byte[] _serializedData;
    readonly IOffsetHelper _offsetHelper;

    /// <summary>
    /// In the ACAT byte, the low four bits are kept from the buffer and the allocation type is
    /// shifted into the upper four.
    /// </summary>
    private const int ACATMask = 0x0F;
    private const int ACATTrailingBits = 4;

    public CEAHDMI3DSpeakerAllocationDescriptorSerializer(ICEAHDMI3DSpeakerAllocationDescriptor hdmi3DSpeakerAllocationDescriptor, byte[] serializedData, IOffsetHelper offsetHelper)
    {
      _hdmi3DSpeakerAllocationDescriptor = hdmi3DSpeakerAllocationDescriptor;
      _serializedData = serializedData;
      _offsetHelper = offsetHelper;
    }

    /// <summary>
    /// Any other allocation type throws before a single byte is written.
    /// </summary>
    public void Serialize()
    {
      switch (_hdmi3DSpeakerAllocationDescriptor.AllocationType)
      {
        case HDMI3DSpeakerAllocationDescriptorType.SpeakerAllocation10Channel:
        case HDMI3DSpeakerAllocationDescriptorType.SpeakerAllocation22Channel:
        case HDMI3DSpeakerAllocationDescriptorType.SpeakerAllocation30Channel:
          SerializeSpeakerAllocations();
          break;
        default:
          throw new EDIDReadWriteException("Invalid Allocation Type.");
      }
    }

    // Bytes 0-2 of the descriptor: one bit a speaker pair (HDMI 2.0 3D speaker allocation layout).
    private static readonly Dictionary<SpeakerAllocationChannel3D, int> SpeakerBits = new Dictionary<SpeakerAllocationChannel3D, int>
    {
      { SpeakerAllocationChannel3D.FLFR, 0 }, { SpeakerAllocationChannel3D.LFE1, 1 }, { SpeakerAllocationChannel3D.FC, 2 },
      { SpeakerAllocationChannel3D.BLBR, 3 }, { SpeakerAllocationChannel3D.BC, 4 }, { SpeakerAllocationChannel3D.FLCFRC, 5 },
      { SpeakerAllocationChannel3D.FLWFRW, 7 }, { SpeakerAllocationChannel3D.TpFLTpFR, 8 }, { SpeakerAllocationChannel3D.TpC, 9 },
      { SpeakerAllocationChannel3D.TpFC, 10 }, { SpeakerAllocationChannel3D.LSRS, 11 }, { SpeakerAllocationChannel3D.LFE2, 12 },
      { SpeakerAllocationChannel3D.TpBC, 13 }, { SpeakerAllocationChannel3D.SiLSiR, 14 }, { SpeakerAllocationChannel3D.TpSiLTpSiR, 15 },
      { SpeakerAllocationChannel3D.TpBLTpBR, 16 }, { SpeakerAllocationChannel3D.BtFC, 17 }, { SpeakerAllocationChannel3D.BtFLBtFR, 18 },
      { SpeakerAllocationChannel3D.TpLSTpRS, 19 }, { SpeakerAllocationChannel3D.LSdLRd, 20 }
    };

    /// <summary>
    /// Bits are only ever set, never cleared, so a speaker not marked Supported.Yes or missing from
    /// the table leaves its bit as the buffer already had it. Bit numbers span the three bytes: 15
    /// (TpSiLTpSiR) lands at offset+1, bit 7, and 20 (LSdLRd) at offset+2, bit 4.
    /// </summary>
    private void SerializeSpeakerAllocations()
    {
      foreach (var allocation in _hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations)
      {
        if (allocation.Value.Equals(Supported.Yes) && SpeakerBits.TryGetValue(allocation.Key, out int bit))
        {
          SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset + bit / 8, (byte)(bit % 8));
        }
      }
      // The cursor stays put during the loop and moves past all three flag bytes only afterwards.
      _offsetHelper.MoveNext();
      _offsetHelper.MoveNext();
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
