/*
 * Extends the general display parameters builder for analog inputs: it makes sure the content
 * object holds VGA display parameters, runs the base build, then adds the signal level standard
 * and a text list of supported sync inputs from the analog features segment. The two extra steps
 * write only when the stored display parameters implement IVGADisplayParameters and analog
 * features are present.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using Lanterex.EDIDLib;

    using System;
    using System.Text;

    public class VGADisplayParametersBuilder : DisplayParametersBuilder, IEDIDContentDTOBuilder
    {
        private readonly IEDIDVesaSegments _edidVESASegments;
        private readonly IEDIDContentDTO _edidContentDTO;

        public VGADisplayParametersBuilder(IEDIDContentDTO edidContentDTO, IEDIDVesaSegments edidVESASegments) : base(edidContentDTO, edidVESASegments)
        {
            _edidContentDTO = edidContentDTO;
            _edidVESASegments = edidVESASegments;
        }

        /// <summary>
        /// InstantiateDisplayParameter runs before base.Build so that, when no display parameters
        /// exist yet, a VGA object is in place first; if a non-VGA object is already stored it is
        /// kept, and both VGA-only steps then do nothing.
        /// </summary>
        public override IEDIDContentDTO Build()
        {
            InstantiateDisplayParameter();
            base.Build();
            BuildSignalLevelStandard();
            BuildSyncInputsSupported();
            return EDIDContentDTO;
        }

        private void BuildSignalLevelStandard()
        {
            if (EDIDContentDTO.VESABlock.DisplayParameters is IVGADisplayParameters displayParameters)
            {
                if (_edidVESASegments.EDIDDisplayAnalogFeatures != null)
                {
                    // The library value is stored in its ToString text form.
                    displayParameters.SignalLevelStandard = _edidVESASegments.EDIDDisplayAnalogFeatures.SignalLevelStandard.ToString();
                }
            }
        }

        private void BuildSyncInputsSupported()
        {
            if (_edidVESASegments != null && EDIDContentDTO.VESABlock.DisplayParameters is IVGADisplayParameters displayParameters)
            {
                if (_edidVESASegments.EDIDDisplayAnalogFeatures != null)
                {
                    // Builds a comma-separated list in the fixed order Separate, Composite,
                    // Composite Green, Serration, adding the separator only when text already
                    // exists. For example, the separate and green-on-sync flags give "Separate,
                    // Composite Green"; with no flags set the property becomes an empty string.
                    var syncInputsSupported = new StringBuilder();
                    if (_edidVESASegments.EDIDDisplayAnalogFeatures.SeparateSyncs.Equals(SeparateSyncs.eSeparateSyncs))
                    {
                        syncInputsSupported.Append("Separate");
                    }

                    if (_edidVESASegments.EDIDDisplayAnalogFeatures.CompositeSyncs.Equals(CompositeSyncs.eCompositeSyncs))
                    {
                        if (syncInputsSupported.Length > 0)
                        {
                            syncInputsSupported.Append(", ");
                        }

                        syncInputsSupported.Append("Composite");
                    }

                    if (_edidVESASegments.EDIDDisplayAnalogFeatures.GreenOnSyncs.Equals(GreenOnSyncs.eGreenOnSyncs))
                    {
                        if (syncInputsSupported.Length > 0)
                        {
                            syncInputsSupported.Append(", ");
                        }

                        syncInputsSupported.Append("Composite Green");
                    }

                    if (_edidVESASegments.EDIDDisplayAnalogFeatures.SerrationVsyncs.Equals(SerrationVsyncs.eSerrationVsyncs))
                    {
                        if (syncInputsSupported.Length > 0)
                        {
                            syncInputsSupported.Append(", ");
                        }

                        syncInputsSupported.Append("Serration");
                    }

                    displayParameters.SyncInputsSupported = syncInputsSupported.ToString();
                }
            }
        }

        /// <summary>
        /// Only fills an empty slot, so display parameters already set on the content object, of
        /// whatever type, are left untouched.
        /// </summary>
        protected override void InstantiateDisplayParameter()
        {
            if (_edidContentDTO.VESABlock.DisplayParameters == null)
            {
                _edidContentDTO.VESABlock.DisplayParameters = new VGADisplayParameters();
            }
        }
    }
}
