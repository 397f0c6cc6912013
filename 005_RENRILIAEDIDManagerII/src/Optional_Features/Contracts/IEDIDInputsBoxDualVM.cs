/*
 * Inputs box with a second tab, held as a settable IEDIDInputsBoxTabVM.
 */
using RENRILIA.EDIDManager.II.Contracts;

namespace RENRILIA.EDIDManager.II.Optional_Features.Contracts
{
    public interface IEDIDInputsBoxDualVM : IEDIDInputsBoxVM
    {
        #region Properties
        IEDIDInputsBoxTabVM Tab2EDIDInputBox { get; set; }

        #endregion
    }
}
