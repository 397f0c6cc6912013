/*
 * The input kinds the live-validating controls check as the user types (characters allowed, length).
 */
namespace Lanterex.Windows.Controls
{
    public enum ValidationScheme
    {
        None,
        IPv4Address,
        Subnet,
        Gateway,
        Dns,
        HostName,
        HostNameOrIPv4Address,
        DnsOrIPv4Address,
        TelnetPort,
        StartingPort,
        PresetName,
        InputName,
        OutputName,
        FileName,
        Password
    }
}
