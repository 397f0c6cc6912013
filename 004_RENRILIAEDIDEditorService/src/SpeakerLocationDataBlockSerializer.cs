/*
 * Writes a speaker location data block at the offset helper's current position. The base class
 * writes the header and the extended tag code. Each speaker entry then follows, taking two bytes,
 * or five when it carries coordinates. Every byte written advances the helper by one.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
  public class SpeakerLocationDataBlockSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
  {
    private readonly ISpeakerLocationDataBlock _speakerLocationDataBlock;
    private readonly byte[] _serializedData;
    private readonly IOffsetHelper _offsetHelper;

    public SpeakerLocationDataBlockSerializer(ISpeakerLocationDataBlock speakerLocationDataBlock, byte[] serializedData, IOffsetHelper offsetHelper) : base(serializedData, offsetHelper)
    {
      _speakerLocationDataBlock = speakerLocationDataBlock;
      _serializedData = serializedData;
      _offsetHelper = offsetHelper;
    }

    public void Serialize()
    {
      SerializeDataBlockHeader(_speakerLocationDataBlock);
      SerializeExtendedTagCode(_speakerLocationDataBlock);
      WriteBlockData();
    }

    private void WriteBlockData()
    {
      foreach (var item in _speakerLocationDataBlock.ListOfSLD)
      {
        // The flags share the first byte with the channel index. Channel 3, active and with
        // coordinates, gives 3 | 0x20 | 0x40 = 0x63.
        var active = item.Active ? 0x20 : 0;
        var coord = item.COORD ? 0x40 : 0;
        var byte1 = item.ChannelIndex | active | coord;
        _serializedData[_offsetHelper.CurrentOffset] = (byte)byte1;
        _offsetHelper.MoveNext();

        _serializedData[_offsetHelper.CurrentOffset] = (byte)item.SpeakerID;
        _offsetHelper.MoveNext();

        // Only entries with COORD set emit the three coordinate bytes, so entries in one block can
        // have different sizes.
        if (item.COORD)
        {
          // Each coordinate cast keeps only its low eight bits.
          _serializedData[_offsetHelper.CurrentOffset] = (byte) item.Coord_X;
          _offsetHelper.MoveNext();

          _serializedData[_offsetHelper.CurrentOffset] = (byte) item.Coord_Y;
          _offsetHelper.MoveNext();

          _serializedData[_offsetHelper.CurrentOffset] = (byte)item.Coord_Z;
          _offsetHelper.MoveNext();
        }
      }
    }
  }
}
