/*
 * Splits a reply payload into its standard and custom sections; ParseDualNics takes an IP address
 * string.
 */
namespace Lanterex.Communication.UDP.SIS.Instruction
{
    public interface IPacketDetails
    {
        IDefaultPayload Default { get; }
        ICustomPayload Custom { get; }
        void ParseDualNics(string ip);
        
    }
}
