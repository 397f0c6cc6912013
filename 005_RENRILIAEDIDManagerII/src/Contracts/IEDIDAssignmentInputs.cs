/*
 * Supplies the data for an assignment: the selected EDID, plus either the chosen inputs or all
 * inputs that should receive it.
 */
using RENRILIA.EDIDManager.II.Contracts.IO;
using System;
using System.Collections.Generic;

namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface IEDIDAssignmentInputs : IDisposable
    {
        IEnumerable<IEDIDInputVM> GetToAssignAllInputs();
        IEnumerable<IEDIDInputVM> GetToAssignInputs();
        IEDIDVM GetSelectedEDID();
    }
}
