/*
 * Output wrapper that exposes its EDID content; unlike IEDIDInputVM it is only IDisposable.
 */
using System;

namespace RENRILIA.EDIDManager.II.Contracts.IO
{
    public interface IEDIDOutputVM : IDisposable
    {
        #region Members
        IEDIDContentVM EDIDContent { get; }
        #endregion

    }
}
