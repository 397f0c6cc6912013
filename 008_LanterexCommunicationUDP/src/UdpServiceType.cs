/*
 * Flags naming discovery services; each value is a distinct bit, so values can be combined.
 */
using System;

namespace Lanterex.Communication.UDP
{

    [Flags]
    public enum UdpServiceType
    {
        None = 0,
        Default = 1,
        ICRON = 2,
        GCPro = 4
    }
}
