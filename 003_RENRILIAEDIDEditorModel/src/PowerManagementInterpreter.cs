/*
 * Builds a comma-separated list of the power-saving modes a display reports, reading whichever
 * feature set the VESA segments carry.
 */
using System.Text;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model {
    internal class PowerManagementInterpreter : IEDIDContentInterpreter {
        private readonly IEDIDVesaSegments _edidVesaSegments;

        public PowerManagementInterpreter(IEDIDVesaSegments edidVesaSegments) {
            _edidVesaSegments = edidVesaSegments;
        }

        public string Interpret() {
            // The cast lets ?? choose between the two feature types: analog features are used when
            // present, otherwise the digital ones.
            IEDIDDisplayFeatures edidDisplayFeature = (IEDIDDisplayFeatures)_edidVesaSegments.EDIDDisplayAnalogFeatures ?? _edidVesaSegments.EDIDDisplayDigitalFeatures;

            var result = new StringBuilder();

            if (edidDisplayFeature.Standby == Standby.StandbySupported) {
                result.Append("Standby");
            }

            if (edidDisplayFeature.Suspend == Suspend.SuspendSupported) {
                // A separator is written only after an earlier mode has been appended. Example:
                // standby plus low power gives "Standby, Active off/Sleep", and no supported modes
                // gives an empty string.
                if (result.Length > 0) {
                    result.Append(", ");
                }

                result.Append("Suspend");
            }

            if (edidDisplayFeature.LowPower == LowPower.LowPowerSupported) {
                if (result.Length > 0) {
                    result.Append(", ");
                }

                result.Append("Active off/Sleep");
            }

            return result.ToString();
        }

    }
}
