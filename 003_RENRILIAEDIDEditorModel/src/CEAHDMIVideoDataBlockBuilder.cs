using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
  /// <summary>
  /// Builds a HDMIVideoDataBlock object.
  /// </summary>
  public class CEAHDMIVideoDataBlockBuilder : IEDIDContentDTOBuilder
  {
    #region member data

    private readonly IHDMIVideoDataBlock[] _hdmiVideoDataBlock;

    private readonly IEDIDContentDTO _edidContentDTO;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="CEAHDMIVideoDataBlockBuilder" /> class.
    /// </summary>
    /// <param name="edidContentDTO">The edid content dto.</param>
    /// <param name="hdmiVideoDataBlock">The HDMI video data block.</param>
    public CEAHDMIVideoDataBlockBuilder(IEDIDContentDTO edidContentDTO, IHDMIVideoDataBlock[] hdmiVideoDataBlock)
    {
      _edidContentDTO = edidContentDTO;
      _hdmiVideoDataBlock = hdmiVideoDataBlock;
    }

    #region IEDIDContentDTOBuilder Members

    /// <summary>
    /// Builds this instance.
    /// </summary>
    /// <returns></returns>
    public IEDIDContentDTO Build()
    {
      if (_hdmiVideoDataBlock == null)
      {
        return _edidContentDTO;
      }

      foreach (var hdmiVideoDataBlock in _hdmiVideoDataBlock)
      {
        var block = new CEAHDMIVideoDataBlock();
        block.BlockTypeTag = (int)hdmiVideoDataBlock.CEADataBlockTagCode;
        block.ExtendedTag = (int)hdmiVideoDataBlock.ExtendedTagCode;
        block.PayloadLength = hdmiVideoDataBlock.PayloadLength;

        block.Payload.Clear();
        foreach (byte payload in hdmiVideoDataBlock.Payload)
        {
          block.Payload.Add(payload);
        }

        _edidContentDTO.CEABlock.DataBlocks.Add(block);
      }

      return _edidContentDTO;
    }

    #endregion
  }
}
