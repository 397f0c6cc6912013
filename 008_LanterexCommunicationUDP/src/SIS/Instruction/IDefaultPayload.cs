/*
 * Standard section of a reply payload: fixed device values, a name-to-text view, and bytes or hex
 * through IPayloadConvertable.
 */
using System.Collections.Generic;

namespace Lanterex.Communication.UDP.SIS.Instruction
{
    public interface IDefaultPayload : IPayloadConvertable
    {
        string Firmware { get; }
        string HostName { get; }
        string IPAddress { get; }
        string MacAddress { get; }
        string PartNumber { get; }
        bool CanInflate { get; }
        IDictionary<string, string> ToDictionary();
    }
}
