/*
 * One named command in the custom payload, with its raw bytes, position index and response text.
 */
namespace Lanterex.Communication.UDP.SIS.Instruction
{
    public interface IUdpCommand
    {
        byte[] Command { get; }
        int Index { get; }
        string Name { get; }
        string Response { get; }
    }
}
