/*
 * Contract for view models that expose a settable save-EDID command.
 */
using RENRILIA.Infrastructure.Control;

namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface ISaveEDIDVM
    {
        #region Properties 
        CommandControl SaveEDID { get; set; }
        #endregion
    }
}
