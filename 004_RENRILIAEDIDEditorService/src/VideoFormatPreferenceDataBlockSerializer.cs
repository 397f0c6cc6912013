/*
 * Writes a video format preference data block at the offset helper's current position. The base
 * class writes the header and the extended tag code, then each entry of ListOfSVR becomes one byte
 * in list order. An empty list leaves only the header and tag code.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Service
{
  using Model;

  public class VideoFormatPreferenceDataBlockSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
  {
    private readonly IVideoFormatPreferenceDataBlock _videoFormatPreferenceDataBlock;
    private readonly byte[] _serializedData;
    private readonly IOffsetHelper _offsetHelper;

    public VideoFormatPreferenceDataBlockSerializer(IVideoFormatPreferenceDataBlock videoFormatPreferenceDataBlock, byte[] serializedData, IOffsetHelper offsetHelper) : base(serializedData, offsetHelper)
    {
      _videoFormatPreferenceDataBlock = videoFormatPreferenceDataBlock;
      _serializedData = serializedData;
      _offsetHelper = offsetHelper;
    }

    public void Serialize()
    {
      SerializeDataBlockHeader(_videoFormatPreferenceDataBlock);
      SerializeExtendedTagCode(_videoFormatPreferenceDataBlock);
      WriteBlockData(_videoFormatPreferenceDataBlock.ListOfSVR);
    }

    private void WriteBlockData(IList<int> listOfSVR)
    {
      foreach (var item in listOfSVR)
      {
        // The cast keeps the low eight bits in an unchecked context, so 300 would be written as
        // 44.
        _serializedData[_offsetHelper.CurrentOffset] = (byte) item;
        _offsetHelper.MoveNext();
      }
    }
  }
}
