/*
 * Event data that carries an EDID file view model and a callback taking a bool result, both set
 * once in the constructor.
 */
using System;
using RENRILIA.EDIDManager.II.Contracts;

namespace RENRILIA.EDIDManager.II.Services
{
    public class EDIDExistsEventArgs : EventArgs
    {
        public IEDIDFileVM EDID { get; private set; }
        private Action<bool> ExistsResultAction;

        public EDIDExistsEventArgs(IEDIDFileVM edid, Action<bool> existsResult)
        {
            EDID = edid;
            ExistsResultAction = existsResult;
        }
    }
}
