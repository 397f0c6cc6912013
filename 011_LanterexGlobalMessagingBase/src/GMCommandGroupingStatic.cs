/*
 * Holds the fixed names of command groups as public string constants, so each name is spelled in
 * one place. The values are display text with spaces and slashes, and some differ from their
 * member names, such as PortExp for 'Port Expansion'.
 */
using Lanterex.GlobalMessaging.Base.Data;
using Lanterex.GlobalMessaging.Base.Utility;

namespace Lanterex.GlobalMessaging.Base
{
    /// <summary>
    /// Being const, each value is copied into referencing assemblies at compile time, so changing
    /// one needs those assemblies rebuilt.
    /// </summary>
    public static class GMCommandGroupingStatic
    {
        public const string General = "General";

        public const string System = "System";

        public const string Events = "Events";

        public const string DeviceInfo = "Device Information";

        public const string MailSettings = "Mail Settings";

        public const string NetworkSettings = "Network Settings";

        public const string DateTimeSettings = "Date/Time Settings";

        public const string PasswordSettings = "Password Settings";

        public const string Script = "Script";

        public const string Debugging = "Debugging";

        public const string Ports = "Ports";

        public const string PortExp = "Port Expansion";

        public const string eBus = "eBus Specific";

        public const string TLI = "TLI Specific";

        public const string TLP = "TLP Specific";

        public const string SystemReset = "System Reset";

        public const string LinkLicense = "Link License";

        public const string DC12 = "DC 12 Volt";

        public const string Player = "Player";

        public const string Discovery = "Discovery";

        public const string SNMP = "SNMP";

        public const string VTLP = "VTLP";

        public const string TLPScheduler = "TLP Scheduler";

        public const string DualNic = "Dual NIC";

        public const string CertificateManager = "Certificate Manager";

        public const string Authentication = "Authentication";

        /// <summary>
        /// The value is 'TLP Debug commands', not the member name reversed, so match on the
        /// constant, not on a spelling guessed from the name.
        /// </summary>
        public const string DebugTLP = "TLP Debug commands";

        public const string Sensors = "Sensors";
    }

}
