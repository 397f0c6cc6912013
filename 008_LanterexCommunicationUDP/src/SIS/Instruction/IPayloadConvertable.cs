/*
 * Shared by both payload sections, so either can be emitted as a byte array or as hex text.
 */
namespace Lanterex.Communication.UDP.SIS.Instruction
{
    public interface IPayloadConvertable
    {
        string ToHex();
        byte[] ToArray();
    }
}
