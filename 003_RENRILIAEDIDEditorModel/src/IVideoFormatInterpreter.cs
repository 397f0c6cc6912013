using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    /// <summary>
    /// Contract for a summary video format interpreter; all summary video format
    /// interpreters must implement this contract.
    /// </summary>
    public interface IVideoFormatInterpreter : IEDIDContentInterpreter
    {
        DetailedVideoFormat InterpretVideoFormat(eSummaryVideoFormat videoFormat);
    }
}
