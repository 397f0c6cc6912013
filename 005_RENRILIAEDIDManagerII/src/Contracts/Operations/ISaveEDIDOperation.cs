/*
 * Internal save operation that exposes the EDID file it saved.
 */
namespace RENRILIA.EDIDManager.II.Contracts.Operations
{
    internal interface ISaveEDIDOperation : IEDIDOperation
    {
        #region Properties
        IEDIDFileVM SavedEDIDFile { get; }
        #endregion
    }
}
