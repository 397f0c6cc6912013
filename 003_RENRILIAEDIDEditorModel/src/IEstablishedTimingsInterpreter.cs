/*
 * Interpreter contract that also writes the supported established timings into a given EDID DTO.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface IEstablishedTimingsInterpreter : IEDIDContentInterpreter
    {
        #region Functions

        void InterpretSupportedEstablishedTimings(IEDIDContentDTO edidContentDTO);

        #endregion
    }
}
