/*
 * Custom section of a reply payload, readable as named commands or as name-to-text pairs, and as
 * bytes or hex through IPayloadConvertable.
 */
using System.Collections.Generic;

namespace Lanterex.Communication.UDP.SIS.Instruction
{
    public interface ICustomPayload : IPayloadConvertable
    {
        IDictionary<string, IUdpCommand> ToCommandDictionary();
        IDictionary<string, string> ToDictionary();
    }
}
