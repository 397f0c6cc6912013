/*
 * Disposable contract that assigns one EDID view model to a sequence of input view models.
 */
using RENRILIA.EDIDManager.II.Contracts.IO;
using System;
using System.Collections.Generic;

namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface IEDIDAssignment : IDisposable
    {
        void AssignEDIDToInputs(IEDIDVM ToAssignEDID, IEnumerable<IEDIDInputVM> InputsList);
    }
}
