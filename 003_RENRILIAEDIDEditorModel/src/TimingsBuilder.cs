/*
 * Fills the established and standard timing lists of the VESA block; each part runs only when its
 * source is non-null. Established timings are cleared and then written into the DTO by an
 * interpreter, and standard timings are cleared and then appended by StandardTimingBuilder.
 * Because of the clearing, running Build again replaces both lists instead of adding duplicates.
 */
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
  public class TimingsBuilder : IEDIDContentDTOBuilder
  {
    private readonly IEDIDContentDTO _edidContentDTO;
    private readonly IEDIDEstablishedTimings _establishedTimings;
    private readonly IEDIDStandardTimings _standardTimings;

    public TimingsBuilder(IEDIDContentDTO edidContentDTO, IEDIDEstablishedTimings establishedTimings, IEDIDStandardTimings standardTimings)
    {
      _edidContentDTO = edidContentDTO;
      _establishedTimings = establishedTimings;
      _standardTimings = standardTimings;
    }

    public IEDIDContentDTO Build()
    {
      BuildEstablishedTimings();
      BuildStandardTimings();

      return _edidContentDTO;
    }

    private void BuildEstablishedTimings()
    {
      if (_establishedTimings != null)
      {
        var interpreter = new EstablishedTimingsInterpreter(_establishedTimings);
        // The list is cleared after the interpreter is created but before it writes, so only the
        // interpreter's output remains.
        _edidContentDTO.VESABlock.EstablishedTimings.Clear();
        interpreter.InterpretSupportedEstablishedTimings(_edidContentDTO);
      }
    }

    private void BuildStandardTimings()
    {
      if (_standardTimings != null)
      {
        // This clear is required because StandardTimingBuilder only appends.
        _edidContentDTO.VESABlock.StandardTimings.Clear();
        var builder = new StandardTimingBuilder(_edidContentDTO, _standardTimings.STDTimingIdentifications);
        builder.Build();
      }
    }
  }
}
