/*
 * Answers yes/no queries about a wrapped library video capability block, reading the library
 * fields at call time instead of copying them. Each capability is checked against one specific
 * library value, so a field holding any other value yields false.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class CEAVideoCapabilityDataBlock : CEADataBlock, ICEAVideoCapabilityDataBlock
    {
        private readonly Lanterex.EDIDLib.ICEAVideoCapabilityDataBlock _vcdb;
        public CEAVideoCapabilityDataBlock(Lanterex.EDIDLib.ICEAVideoCapabilityDataBlock vcdb)
        {
            _vcdb = vcdb;
        }

        public bool IsVideoCapabilitySupported(VideoCapability videoCapability)
        {
            switch (videoCapability)
            {
                // QS is true only for Supported and QY only when the field says RGB defaults to
                // YCC. Each case ending in 0 tests its field against UnderscannedDefault, each
                // case ending in 1 tests against OverscannedDefault, and an unlisted capability
                // gives false.
                case VideoCapability.QS:
                    return _vcdb.QS.Equals(Lanterex.EDIDLib.QS.Supported);
                case VideoCapability.QY:
                    return _vcdb.QY.Equals(Lanterex.EDIDLib.QY.RGBDefaultIsYCC);
                case VideoCapability.SCE0:
                    return _vcdb.S_CE0.Equals(Lanterex.EDIDLib.S_CE0.UnderscannedDefault);
                case VideoCapability.SCE1:
                    return _vcdb.S_CE1.Equals(Lanterex.EDIDLib.S_CE1.OverscannedDefault);
                case VideoCapability.SIT0:
                    return _vcdb.S_IT0.Equals(Lanterex.EDIDLib.S_IT0.UnderscannedDefault);
                case VideoCapability.SIT1:
                    return _vcdb.S_IT1.Equals(Lanterex.EDIDLib.S_IT1.OverscannedDefault);
                case VideoCapability.SPT0:
                    return _vcdb.S_PT0.Equals(Lanterex.EDIDLib.S_PT0.UnderscannedDefault);
                case VideoCapability.SPT1:
                    return _vcdb.S_PT1.Equals(Lanterex.EDIDLib.S_PT1.OverscannedDefault);
                default:
                    return false;
            }
        }
    }
}
