/*
 * Copies standard timing identifications into VESABlock.StandardTimings, creating each entry
 * through StandardTimingHelper and skipping entries with fewer than one active pixel in either
 * direction.
 */
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
  public class StandardTimingBuilder : IEDIDContentDTOBuilder
  {
    private readonly IEDIDContentDTO _edidContentDTO;
    private readonly IEDIDStandardTimingID[] _standardTimingIDs;

    public StandardTimingBuilder(IEDIDContentDTO edidContentDTO, IEDIDStandardTimingID[] standardTimingIDs)
    {
      _edidContentDTO = edidContentDTO;
      _standardTimingIDs = standardTimingIDs;
    }

    public IEDIDContentDTO Build()
    {
      foreach (var standardTiming in _standardTimingIDs)
      {
        // Example: an entry with 0 horizontal active pixels is skipped. The list is only appended
        // to, and TimingsBuilder clears it before calling this builder.
        if (standardTiming.ActivePixelsHorizontal >= 1 && standardTiming.ActivePixelsVertical >= 1)
        { 
          var edidStandardTiming = StandardTimingHelper.CreateNewStandardTiming(standardTiming);
          _edidContentDTO.VESABlock.StandardTimings.Add(edidStandardTiming);
        }
      }

      return _edidContentDTO;
    }
  }
}
