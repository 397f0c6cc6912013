/*
 * Top-level reply payload, giving its sections, a two-level string dictionary view, and Inflate.
 */
using System.Collections.Generic;

namespace Lanterex.Communication.UDP.SIS.Instruction
{
    public interface IPayload
    {
        IPacketDetails Details { get; }
        IDictionary<string, IDictionary<string, string>> ToDictionary();
        /// <summary>
        /// Generic over T, so the result has the same static type as the object passed in.
        /// </summary>
        T Inflate<T>(T customObject);
    }
}
