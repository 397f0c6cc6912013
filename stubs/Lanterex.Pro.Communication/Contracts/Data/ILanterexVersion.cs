// Stand-in for the maker's Lanterex.Pro.Communication library: the version contract, with the members its implementation offers.
using System;

namespace Lanterex.Pro.Communication.Contracts.Data
{
    public interface ILanterexVersion
    {
        bool IsRunning { get; set; }

        Version Version { get; set; }

        string VersionTag { get; set; }

        string MiscInfo { get; set; }

        DateTime? InstalledDateTime { get; set; }
    }
}
